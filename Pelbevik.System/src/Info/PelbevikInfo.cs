/*
 * Reads device identity values from the native PelbevikSystem.dll: serial number, Bluetooth ID,
 * platform ID, manufacturer ID and version. Each public getter checks its static field against its
 * starting marker, an empty string or -1. It calls the matching private loader only while that
 * marker is still in place, so later reads return the stored value. Each loader passes a
 * 20-character StringBuilder and its capacity to the native call, then stores the text on success
 * or a fixed message on failure. The serial and Bluetooth loaders each fill two fields from a
 * single call.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Pelbevik.System.Info
{
	public class PelbevikInfo
	{
		// DLL	  #####################################################
		#region private DLL

		[DllImport("PelbevikSystem.dll", EntryPoint = "GetPelbevikSerialNo", SetLastError = true)]
		static extern bool _GetPelbevikSerialNo(
			StringBuilder strBuffer,
			Int32 nBufferSize,
			ref Int32 nDataSize,
			ref Int32 nRewriteCnt
			);

		[DllImport("PelbevikSystem.dll", EntryPoint = "GetPelbevikBluetoothID", SetLastError = true)]
		static extern bool _GetPelbevikBluetoothID(
			StringBuilder strBuffer,
			Int32 nBufferSize,
			ref Int32 nDataSize,
			ref Int32 nRewriteCnt
			);

		[DllImport("PelbevikSystem.dll", EntryPoint = "GetPelbevikPlatformID", SetLastError = true)]
		static extern bool _GetPelbevikPlatformID(
			StringBuilder strBuffer,
			Int32 nBufferSize,
			ref Int32 nDataSize
			);

		[DllImport("PelbevikSystem.dll", EntryPoint = "GetPelbevikManufactureID", SetLastError = true)]
		static extern bool _GetPelbevikManufactureID(
			StringBuilder strBuffer,
			Int32 nBufferSize,
			ref Int32 nDataSize
			);

		[DllImport("PelbevikSystem.dll", EntryPoint = "GetPelbevikVersion", SetLastError = true)]
		static extern bool _GetPelbevikVersion(
			StringBuilder strBuffer,
			Int32 nBufferSize,
			ref Int32 nDataSize
			);

		#endregion

		// 정적 변수	  ########################################
		#region private (static) var
		/// <summary>Pelbevik Serial number</summary>
		private static string	strSerial = string.Empty;
		/// <summary>Serial number Rewrite count</summary>
		private static Int32	nSerialRewriteCount = -1;
		/// <summary>Pelbevik Bluetooth ID</summary>
		private static string	strBluetoothID = string.Empty;
		/// <summary>Bluetooth Rewrite count</summary>
		private static Int32	nBtRewriteCount = -1;
		/// <summary>Pelbevik Platform ID (type of platform)</summary>
		private static string	strPlatformID = string.Empty;
		/// <summary>Pelbevik Manufacture ID</summary>
		private static string  strManufactureID = string.Empty;
		/// <summary>Pelbevik Version ID</summary>
		private static string strVersion = string.Empty;
		#endregion

		// Public Property	  ########################
		#region public Property
		/// <summary>Pelbevik Serial number</summary>
		public static string Serial
		{
			get
			{
				// A successful call that returns an empty string leaves the field empty, so the
				// next read calls the native function again.
				if (strSerial == string.Empty) GetSerial(); return strSerial;
			}
		}
		/// <summary>Serial number Rewrite count</summary>
		public static Int32 SerialRewriteCount
		{
			get
			{
				// GetSerial fills the serial and this count together, so reading either property
				// first loads both.
				if (nSerialRewriteCount == -1) GetSerial(); return nSerialRewriteCount;
			}
		}
		/// <summary>Pelbevik Bluetooth ID</summary>
		public static string BluetoothID
		{
			get
			{
				if (strBluetoothID == string.Empty) GetBluetoothID(); return strBluetoothID;
			}
		}
		/// <summary>Bluetooth Rewrite count</summary>
		public static Int32 BtIDRewriteCount
		{
			get
			{
				// On failure the count is set to 0 and the ID to a non-empty message, so neither
				// getter calls the native function again.
				if (nBtRewriteCount == -1) GetBluetoothID(); return nBtRewriteCount;
			}
		}
		/// <summary>Pelbevik Platform ID (type of platform)</summary>
		public static string PlatformID
		{
			get
			{
				if (strPlatformID == string.Empty) GetPlatformID(); return strPlatformID;
			}
		}
		/// <summary>Pelbevik Manufacture ID</summary>
		public static string ManufactureID
		{
			get
			{
				if (strManufactureID == string.Empty) GetManufactureID(); return strManufactureID;
			}
		}
		/// <summary>Pelbevik Version ID</summary>
		public static string Version
		{
			get
			{
				if (strVersion == string.Empty) GetVersion(); return strVersion;
			}
		}
		#endregion

		// private, static method  ##################
		#region Private static methods

		private static void GetSerial()
		{
			// The capacity of this builder is the size handed to the native call as nBufferSize.
			StringBuilder str = new StringBuilder(20);
			Int32 nBufSize = str.Capacity;
			Int32 nDataSize = 0; Int32 nRewrite = 0;
			 if (_GetPelbevikSerialNo(str, nBufSize, ref nDataSize,ref nRewrite ))
			 {
				 strSerial = str.ToString();
				 nSerialRewriteCount = nRewrite;
			 }
			 else
			 {
				 // The message is non-empty, so it stays stored and is returned by every later
				 // read of Serial.
				 strSerial = "Cannot get Serial number";
				 nSerialRewriteCount = 0;
			 }
		}
		private static void GetBluetoothID()
		{
			StringBuilder str = new StringBuilder(20);
			Int32 nBufSize = str.Capacity;
			Int32 nDataSize = 0; Int32 nRewrite = 0; 
			if (_GetPelbevikBluetoothID(str, nBufSize, ref nDataSize, ref nRewrite))
			 {
				 strBluetoothID = str.ToString();
				 nBtRewriteCount = nRewrite;
			 }
			 else
			 {
				 strBluetoothID = "Cannot get Bluetooth ID";
				 nBtRewriteCount = 0;
			 }
		}
		private static void GetPlatformID()
		{
			StringBuilder str = new StringBuilder(20);
			Int32 nBufSize = str.Capacity;
			Int32 nDataSize = 0;
			 // Only the returned bool decides success; nDataSize is filled by the call but not
			 // used here.
			 if (_GetPelbevikPlatformID(str, nBufSize, ref nDataSize))
			 {
				 strPlatformID = str.ToString();
			 }
			 else
			 {
				 strPlatformID = "Cannot get Platform ID";
			 }
		}
		private static void GetManufactureID()
		{
			StringBuilder str = new StringBuilder(20);
			Int32 nBufSize = str.Capacity;
			Int32 nDataSize = 0;
			 if (_GetPelbevikManufactureID(str, nBufSize, ref nDataSize))
			 {
				 strManufactureID = str.ToString();
			 }
			 else
			 {
				 strManufactureID = "Cannot get Manufacture ID";
			 }
		}
		private static void GetVersion()
		{
			StringBuilder str = new StringBuilder(20);
			Int32 nBufSize = str.Capacity;
			Int32 nDataSize = 0;
			if (_GetPelbevikVersion(str, nBufSize, ref nDataSize))
			{
				strVersion = str.ToString();
			}
			else
			{
				strVersion = "Cannot get Version info";
			}
		}

		#endregion
	}
}
