// ---------------------------------------------------------------------------------------------------
//  スピーカーを制御するモジュールです。
// ---------------------------------------------------------------------------------------------------

namespace Pelbevik.Device
{
	/// <summary>
	/// ブザー制御モジュール
	/// </summary>
	public class Buzzer
	{
		/// <summary>
		/// ブザー音の種類
		/// </summary>
		public enum BUZZER_TYPE : byte
		{
			/// <summary>
			/// ブザーを切る
			/// </summary>
			OFF    = 0x00,	

			/// <summary>
			/// 高いレを鳴らす
			/// </summary>
			HIGH_RE = 0x01,

			/// <summary>
			/// 		高いミを鳴らす
			/// </summary>
			HIGH_MI = 0x02,

			/// <summary>
			/// 		高いファを鳴らす
			/// </summary>
			HIGH_FA = 0x03,

			/// <summary>
			/// 中ぐらいのレを鳴らす
			/// </summary>
			MID_RE = 0x04,

			/// <summary>
			/// 中ぐらいのミを鳴らす
			/// </summary>
			MID_MI = 0x05,

			/// <summary>
			/// 中ぐらいのファを鳴らす
			/// </summary>
			MID_FA = 0x06,

			/// <summary>
			/// 低いレを鳴らす
			/// </summary>
			LOW_RE = 0x07,

			/// <summary>
			/// 		低いミを鳴らす
			/// </summary>
			LOW_MI = 0x08,

			/// <summary>
			/// 低いファを鳴らす
			/// </summary>
			LOW_FA = 0x09
		}

		/// <summary>
		/// ブザーのオープン・ハンドル
		/// </summary>
		private System.IntPtr hBuzzer = System.IntPtr.Zero;

		#region DLLの関数プロトタイプ

		/// <summary> 
		/// スピーカのオープン関数 
		/// </summary> 
		[System.Runtime.InteropServices.DllImport("bbappapi.dll", EntryPoint = "BBPED_BuzzerOpen")]
		extern private static System.IntPtr _BBPED_BuzzerOpen();

		/// <summary>
		/// 音を鳴らす関数
		/// </summary>
		/// <param name="byBuzzer">音の種類</param>
		/// <param name="nInterval">制御周期　[100ms単位]</param>
		/// <returns>結果</returns>
		[System.Runtime.InteropServices.DllImport("bbappapi.dll", EntryPoint = "BBPED_BuzzerOn")]
		extern private static System.Int32 _BBPED_BuzzerOn(byte byBuzzer, System.Int32 nInterval);

		/// <summary>
		/// Buzzerを閉じる
		/// </summary>
		/// <param name="hBuzzer">ハンドル</param>
		[System.Runtime.InteropServices.DllImport("bbappapi.dll", EntryPoint = "BBPED_BuzzerClose")]
		extern private static void _BBPED_BuzzerClose(System.IntPtr hBuzzer);
	
		#endregion DLLの関数プロトタイプ

		/// <summary>
		/// Buzzerをオープン
		/// </summary>
		/// <returns>結果</returns>
		public bool Open()
		{
			bool result = false;

			//すでにOPENされていれば、そのまま返す
			if (hBuzzer != System.IntPtr.Zero)
				return result;

			try
			{
				hBuzzer = Buzzer._BBPED_BuzzerOpen();

				if (hBuzzer == System.IntPtr.Zero || hBuzzer.ToInt32() == -1)
				{
					hBuzzer = System.IntPtr.Zero;
					result = false;
				}
				else
				{
					result = true;
				}
			}
			catch
			{
				result = false;
			}

			return (result);
		}

		/// <summary>
		/// ブザーを鳴らす
		/// </summary>
		/// <param name="buz">ブザー音の種類</param>
		/// <param name="interval">周期</param>
		/// <returns>結果</returns>
		public bool Sound(Buzzer.BUZZER_TYPE buz, int interval)
		{
			bool result = false;

			try
			{
				//戻り値用
				System.Int32 ret = 0;

				//バイト型へ変換
				byte type = 0x00;
				
				switch (buz)
				{
					case BUZZER_TYPE.HIGH_RE:
					case BUZZER_TYPE.HIGH_MI:
					case BUZZER_TYPE.HIGH_FA:
						type = (byte)((byte)buz - 1);
						break;

					case BUZZER_TYPE.OFF:
						type = 0x03;
						break;

					case BUZZER_TYPE.MID_RE:
					case BUZZER_TYPE.MID_MI:
					case BUZZER_TYPE.MID_FA:
					case BUZZER_TYPE.LOW_RE:
					case BUZZER_TYPE.LOW_MI:
					case BUZZER_TYPE.LOW_FA:
						type = (byte)buz;
						break;

					default:
						type = 0x03;
						break;
				}

				ret = Buzzer._BBPED_BuzzerOn(type, interval);
				result = ret != 0;
			}
			catch
			{
				result = false;
			}

			return (result);
		}

		/// <summary>
		/// ブザーをクローズ
		/// </summary>
		/// <returns>結果</returns>
		public bool Close()
		{
			bool result = false;

			//Openしていない場合はそのまま返す
			if (hBuzzer == System.IntPtr.Zero)
				return result;

			try
			{
				Buzzer._BBPED_BuzzerClose(hBuzzer);
				hBuzzer = System.IntPtr.Zero;

				result = true;
			}
			catch
			{
				result = false;
			}

			return (result);
		}

		
		/// <summary>
		/// ブザーが開いているかどうか判定する
		/// </summary>
		public bool IsOpen
		{
			get
			{
				return hBuzzer != System.IntPtr.Zero;
			}
		}
	}
}
