/*
 * Dials and hangs up RAS connections through coredll.dll. Entry, User and Password fill a
 * dial-parameters struct; Connect queues ConnectSync on the thread pool, which copies that struct
 * to unmanaged memory and dials with a hidden message window as notifier. That window passes each
 * dial message's WParam to SetEvent, which moves onto the thread that built the TextBox and raises
 * OnStatusChanged. The connection handle is one static field shared by every instance;
 * GetConnectionStatus refreshes it and clears it once the connection reports Disconnected or the
 * query fails. Static helpers enumerate connections and devices and hang up by handle or entry
 * name.
 */
namespace Pelbevik.Network.Modem
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Threading;

	using System.Runtime.InteropServices;
	using Microsoft.WindowsCE.Forms;

	public class Ras : IDisposable
	{
		/// <summary>
		/// Read back from RasGetConnectStatus and also cast straight from raw WParam integers in
		/// SetEvent, so each value must equal the native number for that state.
		/// </summary>
		public enum RAS_STATUS
		{
			OpenPort = 0,
			PortOpened = 1,
			ConnectDevice = 2,
			DeviceConnected = 3,
			AllDevicesConnected = 4,
			Authenticate = 5,
			AuthNotify = 6,
			AuthRetry = 7,
			AuthCallback = 8,
			AuthChangePassword = 9,
			AuthProject = 10,
			AuthLinkSpeed = 11,
			AuthAck = 12,
			ReAuthenticate = 13,
			Authenticated = 14,
			PrepareForCallback = 15,
			WaitForModemReset = 16,
			WaitForCallback = 17,
			Projected = 18,
			/// <summary>
			/// Interactive through PasswordExpired start at PAUSED (0x1000 = 4096), and Connected
			/// and Disconnected start at DONE (0x2000 = 8192).
			/// </summary>
			Interactive = 4096,
			RetryAuthentication = 4097,
			CallbackSetByCaller = 4098,
			PasswordExpired = 4099,
			Connected = 8192,
			Disconnected = 8193,
		};

		/// <summary>
		/// Managed copy of one enumerated connection, holding only its handle and entry name;
		/// DisconnectAll matches on the name and hangs up by the handle.
		/// </summary>
		public struct RAS_CONNECTION_INFO
		{
			public IntPtr hRasConn;
			public string strEntryName;
		};

		public struct RAS_DEVICE_INFO 
		{
			public string strDeviceType;
			public string strDeviceName;
		};

		/// <summary>
		/// The ByValTStr sizes below add one to each limit for the terminating null; changing a
		/// limit changes Marshal.SizeOf of the structs and so every dwSize sent to the native
		/// calls.
		/// </summary>
		private const int MAX_ENTRY_NAME = 20;
		private const int MAX_DEVICE_NAME = 128;
		private const int MAX_DEVICE_TYPE = 16;
		private const int MAX_DEVICE_KEY = 32;
		private const int MAX_DEVICE_VALUE = 128;
		private const int MAX_PHONE_NUMBER = 128;
		private const int MAX_CALLBACK_NUMBER = 48;
		private const int MAX_IP_ADDRESS = 15;
		private const int MAX_IP_X_ADDRESS = 21;
		private const int MAX_AREA_CODE = 10;
		private const int MAX_PAD_TYPE = 32;
		private const int MAX_X25_ADDRESS = 200;
		private const int MAX_FACILITIES = 200;
		private const int MAX_USER_DATA = 200;
		private const int UNLEN = 256;
		private const int PWLEN = 256;
		private const int CNLEN = 15;
		private const int DNLEN = 15;
		private const int PAUSED = 0x00001000;
		private const int DONE = 0x00002000;

		/// <summary>
		/// MsgHandler raises status events only for messages with this number and ignores all
		/// others.
		/// </summary>
		private const int WM_RASDIALEVENT = 0xCCED;

		private const string FILE_NAME = "\\RasLog.txt";

		public class RasEventArgs : EventArgs
		{
			private RAS_STATUS m_status;

			public RasEventArgs()
			{
				// Holds Disconnected until SetEvent overwrites it with the received value.
				m_status = RAS_STATUS.Disconnected;
			}

			public RAS_STATUS Status
			{
				get
				{
					return m_status;
				}
				set
				{
					m_status = value;
				}
			}
		}

		public delegate void RasEventHandler(object sender, RasEventArgs e);
		public event RasEventHandler OnStatusChanged;

		/// <summary>
		/// Hidden window whose Hwnd ConnectSync hands to RasDial; a message arriving while
		/// OnStatusChanged has no subscribers is dropped, not queued.
		/// </summary>
		private class MsgHandler: MessageWindow
		{
			private Ras m_parent;

			public MsgHandler(Ras parent)
				: base()
			{
				m_parent = parent;
			}

			protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message m)
			{
				switch(m.Msg)
				{
					case WM_RASDIALEVENT:
						if(m_parent.OnStatusChanged != null)
						{
							m_parent.SetEvent(m.WParam);
						}
						break;

					default:
						break;
				}
			}
		}

		private MsgHandler msgHandler;
		/// <summary>
		/// Used only for InvokeRequired and Invoke in SetEvent; it belongs to the thread that
		/// constructs Ras, so events are raised on that thread.
		/// </summary>
		private TextBox _TxtBox = new TextBox();

		/// <summary>
		/// Static, so every Ras instance sees and can hang up the same connection; zero means no
		/// known connection.
		/// </summary>
		private static IntPtr m_hRasConn = IntPtr.Zero;													// RAS connection handle

		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
		private struct RASCONN
		{
			/// <summary>
			/// Must hold Marshal.SizeOf(RASCONN) in every array element passed to
			/// RasEnumConnections, which the enumeration helpers set before each call.
			/// </summary>
			public int dwSize;																			// size of RASCONN structure
			public IntPtr hRasConn;																		// ras connection handle
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_ENTRY_NAME+1)]
			public string szEntryName;																	// name of the connections' entry
		};

		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
		private struct RASCONNSTATUS
		{
			public int dwSize;																			// size of RASCONNSTATUS structure
			public RAS_STATUS rasconnstate;																// status indicator
			public UInt32 dwError;																		// error code, if any
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_DEVICE_TYPE+1)]
			public string szDeviceType;																	// device type of connection
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_DEVICE_NAME+1)]
			public string szDeviceName;																	// device name of connection
		};

		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
		private struct RASDEVINFO
		{
			public int dwSize;																			// size of RASDEVINFO structure
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_DEVICE_TYPE+1)]
			public string szDeviceType;																	// type of device
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_DEVICE_NAME+1)]
			public string szDeviceName;																	// name of device
		};

		/// <summary>
		/// ConnectSync copies this struct into unmanaged memory at dial time; strings longer than a
		/// field's SizeConst are cut to fit by the marshaler.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
		private struct RASDIALPARAMS
		{
			public int dwSize;																			// size of RASDIALPARAMS structure
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_ENTRY_NAME+1)]
			public string szEntryName;																	// phonebook entry name
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PHONE_NUMBER+1)]
			public string szPhoneNumber;																// phone number to dial
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_CALLBACK_NUMBER+1)]
			public string szCallbackNumber;																// callback number to dial
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = UNLEN+1)]
			public string szUserName;																	// user name
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = PWLEN+1)]
			public string szPassword;																	// password
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = DNLEN+1)]
			public string szDomain;																		// domain where the user validation occurs
		};

		public Ras(string strEntry)
		{
			// Created first so the window handle exists before any dial can run.
			msgHandler = new MsgHandler(this);

			m_tRasDialParams = new RASDIALPARAMS();
			// dwSize is set here once; ConnectSync sizes its unmanaged buffer from it.
			m_tRasDialParams.dwSize = Marshal.SizeOf(typeof(RASDIALPARAMS));
			Entry = strEntry;
		}

		/// <summary>
		/// Only clears subscribers and destroys the window and TextBox; the connection and the
		/// shared static handle stay as they are, so call Disconnect first to end the call.
		/// </summary>
		public void Dispose()
		{
			OnStatusChanged = null;
			_TxtBox.Dispose();

			if (msgHandler != null)
			{
				msgHandler.Dispose();
				msgHandler = null;
			}
		}

		/// <summary>
		/// Held by value: property setters write into it, and a change made after ConnectSync has
		/// copied it does not affect that dial.
		/// </summary>
		private RASDIALPARAMS m_tRasDialParams;

		public string Entry
		{
			set
			{
				m_tRasDialParams.szEntryName = value; 
			}
			get
			{
				return m_tRasDialParams.szEntryName;
			}
		}

		public string User
		{
			set
			{
				m_tRasDialParams.szUserName = value; 
			}
			get
			{
				return m_tRasDialParams.szUserName;
			}
		}

		public string Password
		{
			set
			{
				m_tRasDialParams.szPassword = value; 
			}
			get
			{
				return m_tRasDialParams.szPassword;
			}
		}

		/// <summary>
		/// Returns the shared static field as stored, without calling GetConnectionStatus to
		/// refresh it.
		/// </summary>
		public IntPtr hRasConn
		{
			get 
			{ 
				return m_hRasConn;
			}
		}

		public RAS_CONNECTION_INFO[] Connections
		{
			get
			{
				try
				{
					// Any exception becomes null, so null means either no connections or a failed
					// enumeration.
					return GetConnections();
				}
				catch
				{
					return null;
				}
			}
		}

		public RAS_DEVICE_INFO[] Devices
		{
			get
			{
				try
				{
					return GetDevices();
				}
				catch
				{
					return null;
				}
			}
		}

		public RAS_STATUS Status
		{
			get
			{
				return 	GetConnectionStatus();
			}
		}

		/// <summary>
		/// First call uses a one-element buffer; cbBuffer after the call is taken as the bytes
		/// needed or used, so if it comes back as three element sizes, cConnections becomes 3 and
		/// the call is repeated with a three-element array.
		/// </summary>
		private static RAS_CONNECTION_INFO[] GetConnections()
		{
			int cbSize = Marshal.SizeOf(typeof(RASCONN));
			RASCONN[] connections = new RASCONN[1];
			connections[0].dwSize = cbSize;
			int cbBuffer = cbSize;
			int cConnections = 0;
			int nRet = 0;

			nRet = _RasEnumConnections(connections, ref cbBuffer, out cConnections);

			switch(nRet)
			{
				case ErrorCodes.SUCCESS:
				case ErrorCodes.TOO_SMALL_BUFFER:
					// The count derived from bytes replaces the count the native call wrote, and
					// TOO_SMALL_BUFFER is treated like success.
					cConnections = cbBuffer / cbSize;

					if (cConnections <= 0)
					{
						// No connections gives null, not an empty array.
						return null;
					}
					break;

				default:
					throw new Win32Exception(nRet, "RasEnumConnections");
			}

			// With exactly one connection the first buffer already holds it, so no second call is
			// made.
			if (cConnections > 1)
			{
				connections = new RASCONN[cConnections];
				for (int i = 0; i < cConnections; ++i)
				{
					connections[i].dwSize = cbSize;
				}

				// Any nonzero result here throws, including TOO_SMALL_BUFFER if another connection
				// appeared between the two calls.
				nRet = _RasEnumConnections(connections, ref cbBuffer, out cConnections);

				switch(nRet)
				{
					case ErrorCodes.SUCCESS:
						break;

					default:
						throw new Win32Exception(nRet, "RasEnumConnections");

				}
			}

			RAS_CONNECTION_INFO[] infos = new RAS_CONNECTION_INFO[cConnections];
			for (int i = 0; i < cConnections; ++i)
			{
				infos[i].hRasConn = connections[i].hRasConn;
				infos[i].strEntryName = connections[i].szEntryName;
			}

			return infos;
		}

		/// <summary>
		/// Same two-call pattern as GetConnections, applied to RASDEVINFO; no devices gives null.
		/// </summary>
		private static RAS_DEVICE_INFO[] GetDevices()
		{
			int cbSize = Marshal.SizeOf(typeof(RASDEVINFO));
			RASDEVINFO[] devices = new RASDEVINFO[1];
			devices[0].dwSize = cbSize;
			int cbBuffer = cbSize;
			int cDevices = 0;
			int nRet = 0;

			nRet = _RasEnumDevices(devices, ref cbBuffer, ref cDevices);

			switch(nRet)
			{
				case ErrorCodes.SUCCESS:
				case ErrorCodes.TOO_SMALL_BUFFER:
					cDevices = cbBuffer / cbSize;

					if (cDevices <= 0)
					{
						return null;
					}
					break;

				default:
					throw new Win32Exception(nRet, "RasEnumDevices");
			}

			if (cDevices > 1)
			{
				devices = new RASDEVINFO[cDevices];
				for (int i = 0; i < cDevices; ++i)
				{
					devices[i].dwSize = cbSize;
				}

				nRet = _RasEnumDevices(devices, ref cbBuffer, ref cDevices);

				switch(nRet)
				{
					case ErrorCodes.SUCCESS:
						break;

					default:
						throw new Win32Exception(nRet, "RasEnumConnections");

				}
			}

			RAS_DEVICE_INFO[] infos = new RAS_DEVICE_INFO[cDevices];
			for (int i = 0; i < cDevices; ++i)
			{
				infos[i].strDeviceName = devices[i].szDeviceName;
				infos[i].strDeviceType = devices[i].szDeviceType;
			}

			return infos;
		}

		/// <summary>
		/// Returns at once; the outcome is seen only through OnStatusChanged or by polling Status,
		/// and no exception from dialing reaches the caller.
		/// </summary>
		public void Connect()
		{
			ThreadPool.QueueUserWorkItem(new WaitCallback(ConnectSync));
		}

		/// <summary>
		/// Refreshing first avoids hanging up a handle the platform has already dropped; a failed
		/// hang-up is swallowed and raises no event.
		/// </summary>
		public void Disconnect()
		{
			// update connection status and handle
			// in case the connection has been closed for some reason
			GetConnectionStatus();

			if (m_hRasConn != IntPtr.Zero)
			{
				try
				{
					Disconnect(m_hRasConn);
				}
				catch (Win32Exception )
				{
				}
			}
		}

		/// <summary>
		/// On hang-up failure it throws before CloseHandle, so the handle and the shared field stay
		/// set; after success the field is cleared only when it holds this same handle.
		/// </summary>
		public static void Disconnect(IntPtr hRasConn)
		{
			if (hRasConn != IntPtr.Zero)
			{
				int nRet = _RasHangUp(hRasConn);

				if (nRet != ErrorCodes.SUCCESS)
				{
					throw new Win32Exception(nRet, "RasHangUp");
				}

				_CloseHandle(hRasConn);
				// reset info if we closed our connection
				if (m_hRasConn.Equals(hRasConn))
				{
					m_hRasConn = IntPtr.Zero;
				}
			}
		}

		public static void DisconnectAll()
		{
			DisconnectAll(string.Empty);
		}

		/// <summary>
		/// An empty strEntry matches every connection; otherwise a substring match by IndexOf, so
		/// "GPRS" also matches "My GPRS 2". Exceptions from enumeration or hang-up propagate, so
		/// one failure stops the loop.
		/// </summary>
		public static void DisconnectAll(string strEntry)
		{
			RAS_CONNECTION_INFO[] infos = null;

			infos = GetConnections();

			if (infos == null)
			{
				return;
			}

			for (int i=0 ; i<infos.Length ; i++)
			{
				if (strEntry == string.Empty
					|| infos[i].strEntryName.IndexOf(strEntry) >= 0)
				{
					if (infos[i].hRasConn != IntPtr.Zero)
					{
						Disconnect(infos[i].hRasConn);
					}
				}
			}
		}

		/// <summary>
		/// With no handle it returns Disconnected without a native call; otherwise it may clear the
		/// shared handle as a side effect, which is why callers run it before checking that field.
		/// </summary>
		private RAS_STATUS GetConnectionStatus()
		{
			RAS_STATUS statusRas = RAS_STATUS.Disconnected;

			//if there is a connection open
			if (!m_hRasConn.Equals(IntPtr.Zero))
			{
				RASCONNSTATUS statusConn = new RASCONNSTATUS();
				statusConn.dwSize = Marshal.SizeOf(typeof(RASCONNSTATUS));
				int nRet = _RasGetConnectStatus(m_hRasConn, ref statusConn);

				// Read before nRet is checked, but on error it is replaced by Disconnected below.
				statusRas = statusConn.rasconnstate;

				//if RasGetConnectStatus did not return an error
				if (nRet == ErrorCodes.SUCCESS)
				{
					//if status indicates we are disconnected
					if (statusRas == RAS_STATUS.Disconnected)
					{
						//reset connection info
						m_hRasConn = IntPtr.Zero;
					}
				}
				//we got an error
				else
				{
					//reset/assume we are disconnected
					statusRas = RAS_STATUS.Disconnected;

					//reset connection info
					m_hRasConn = IntPtr.Zero;
				}
			}

			return statusRas;
		}

		/// <summary>
		/// Runs on a thread-pool thread and dials only when the refreshed shared handle is zero;
		/// RasDial writes the new handle straight into that static field by ref.
		/// </summary>
		private void ConnectSync(object state)
		{
			// update connection status and handle
			// in case the connection has been closed for some reason
			GetConnectionStatus();

			//if we are not already connected
			if (m_hRasConn.Equals(IntPtr.Zero))
			{
				int nRet = ErrorCodes.SUCCESS;
				IntPtr pRasDialParams = IntPtr.Zero;
				
				try
				{
					// The buffer is fresh, so StructureToPtr is told not to free old contents; the
					// finally block always frees it, whether or not the dial succeeds.
					pRasDialParams = Marshal.AllocHGlobal(m_tRasDialParams.dwSize);
					Marshal.StructureToPtr(m_tRasDialParams, pRasDialParams, false);
					
					//Dial
					nRet = _RasDial(IntPtr.Zero, //no custom dial extentions
						null,	//default phone book (\\Application Data\\Microsoft\\Network\\Connections\\Pbk\\RasPhoneBook.pbk)
						pRasDialParams,
						0xFFFFFFFF,
						msgHandler.Hwnd,//the callback window handle
						ref m_hRasConn);

					if (nRet != ErrorCodes.SUCCESS)
					{
						throw new Win32Exception(nRet, "RasDial");
					}
				}
				catch (Win32Exception )
				{
					// A RasDial failure is reported as one event carrying the refreshed status;
					// any other exception is swallowed without an event.
					if (OnStatusChanged != null)
					{
						SetEvent((IntPtr)(int)GetConnectionStatus());
					}
				}
				catch (System.Exception )
				{
				}
				finally
				{ 
					if (pRasDialParams != IntPtr.Zero)
					{
						Marshal.FreeHGlobal(pRasDialParams);
					}
				}
			}
		}

		/// <summary>
		/// Off the TextBox's thread, Invoke calls this method again on that thread and blocks the
		/// caller until the handlers return; sender is always null.
		/// </summary>
		private void SetEvent(IntPtr WParam)
		{
			if (_TxtBox.InvokeRequired)
			{
				SetEventCallback _Callback = new SetEventCallback(SetEvent);
				_TxtBox.Invoke(_Callback, new object[] { WParam });
			}
			else
			{                            
				RasEventArgs e = new RasEventArgs();
				e.Status = (RAS_STATUS)(int)WParam;
				OnStatusChanged(null, e);
			} 
		} 

		public delegate void SetEventCallback(IntPtr WParam); 

		[DllImport("coredll.dll", EntryPoint="RasDial", SetLastError=true)]
		private static extern Int32 _RasDial
		(
			IntPtr dialExtensions, 		//no custom extentions
			string phoneBookPath,		//phonebook path
			IntPtr rasDialParam, 
			UInt32 NotifierType, 
			IntPtr lpvNotifier, 
			ref IntPtr pRasConn
		);

		[DllImport("coredll.dll", EntryPoint="RasHangUp", SetLastError=true)]
		private static extern Int32 _RasHangUp(IntPtr hRasConn);

		/// <summary>
		/// [In, Out] makes the marshaler copy the elements back after the call, which is how the
		/// filled RASCONN entries reach GetConnections.
		/// </summary>
		[DllImport("coredll.dll", EntryPoint="RasEnumConnections", SetLastError=true)]
		private static extern Int32 _RasEnumConnections 
		(
			[In, Out] RASCONN[] lprasconn,  // buffer to receive connections data 
			[In, Out] ref Int32 lpcb,        // size in bytes of buffer 
			out Int32 lpcConnections // number of connections written to buffer 
		); 
		
		[DllImport("coredll.dll", EntryPoint="RasEnumDevices", SetLastError=true)]
		private static extern Int32 _RasEnumDevices
		(
			[In, Out] RASDEVINFO[] lpRasDevInfo,  // buffer to receive device data 
			[In, Out] ref Int32 lpcb,             // size in bytes of buffer 
			[In, Out] ref Int32 lpcDevices        // number of RASDEVINFO structures written to buffer 
		); 

		[DllImport("coredll.dll", EntryPoint="RasGetConnectStatus", SetLastError=true)]
		private static extern Int32 _RasGetConnectStatus
		(
			IntPtr rasconn,          // connection handle
			ref RASCONNSTATUS lprasconnstatus // buffer to receive status data 
		);

		[DllImport("coredll.dll", EntryPoint="CloseHandle", SetLastError=true)]
		private static extern Int32 _CloseHandle(IntPtr hObject);
	}
}
