/*
 * Drives a G-sensor through three native functions in bbappapi.dll: open, read the x, y and z
 * values, and close. Each wrapper returns the native success flag and turns exceptions into false.
 */
using System.Runtime.InteropServices;
namespace Pelbevik.Device
{
	/// <summary>
	/// Gセンサーを操作するクラスです。
	/// </summary>
	public class GSensor
	{
		[DllImport("bbappapi.dll", EntryPoint = "BBGSensorOpen")]
		private static extern bool _BBGSensorOpen();
		[DllImport("bbappapi.dll", EntryPoint = "BBGSensorGetData")]
		private static extern bool _BBGSensorGetData(ref int x,ref int y,ref int z);
		[DllImport("bbappapi.dll", EntryPoint = "BBGSensorClose")]
		private static extern bool _BBGSensorClose();
		/// <summary>
		/// Changes only when the native open or close reports success; a failed or throwing call
		/// leaves it as it was.
		/// </summary>
		private bool isOpened = false;
		/// <summary>
		/// オープンが成功しているかを示す値を得ます。
		/// </summary>
		public bool IsOpened
		{
			get
			{
				return this.isOpened;
			}
		}
		/// <summary>
		/// Gセンサーとの通信を開始します。
		/// </summary>
		public bool Open()
		{
			bool ret = false;
			try  
			{
				ret = _BBGSensorOpen();
				if (ret)
				{
					this.isOpened = true;
				}
			} 
			catch 
			{
				// Any exception, such as a missing DLL or entry point, is returned as false
				// instead of propagating.
				ret = false;
			}
			return ret;
		}
		/// <summary>
		/// Gセンサーのデータを取得します。
		/// </summary>
		/// <param name="x">Gセンサーのｘ軸の値</param>
		/// <param name="y">Gセンサーのｙ軸の値</param>
		/// <param name="z">Gセンサーのｚ軸の値</param>
		public bool GetData(ref int x,ref int y,ref int z)
		{
			bool ret = false;
			try  
			{
				// Writes the axis values straight into the caller's variables; IsOpened is not
				// checked, so calling Open first is up to the caller.
				ret = _BBGSensorGetData(ref x,ref y,ref z);
			} 
			catch 
			{
				ret = false;
			}
			return ret;
		}
		/// <summary>
		/// Gセンサーとの通信を終了します。
		/// </summary>
		public bool Close()
		{
			bool ret = false;
			try  
			{
				ret = _BBGSensorClose();
				if (ret)
				{
					this.isOpened = false;
				}
			} 
			catch 
			{
				ret = false;
			}
			return ret;
		}
	}
}
