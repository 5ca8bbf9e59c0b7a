namespace Pelbevik.Network.Modem
{
	using System;
	using System.Windows.Forms;
	using System.Threading;
	using System.ComponentModel;
	using System.Runtime.InteropServices;
	using Microsoft.WindowsCE.Forms;

	public class ConnMgr: IDisposable
	{
		/// <summary>
		/// Connection Manager Flags. Used to specify additional information used for connection establishment.
		/// </summary>
		[Flags()]
		public enum CMI_Flags : int
		{
			// Connection Manager Flags
			HTTP = 0x00000001,
			WAP = 0x00000002,
			SOCKS4 = 0x00000004,
			SOCKS5 = 0x00000008,
			Suspend_Aware = 0x00000010,
			Registered_Home = 0x00000020,
			No_Error_Msgs = 0x00000040,
			Wake_On_Incoming = 0x00000080
		};

		/// <summary>
		/// Additional connection parameters.
		/// </summary>
		[Flags()]
		public enum CMI_Params : int
		{
			// Connection Manager Parameters
			GUIDDestNet		   = 0x00000001,
			MaxCost            = 0x00000002,
			MinRCVBW           = 0x00000004,
			MaxConnLatency     = 0x00000008
		};

		/// <summary>
		/// Connection Manager Priorities.
		/// </summary>
		public enum CMI_Priority : int
		{
			Always_On = 0x00000001,
			Cached = 0x00000002,
			ClowBKCND = 0x00000008,
			ExternalInteractive = 0x00000020,
			IdleBKGND = 0x00000080,
			HiPriBKGND = 0x00000200,
			UserIdle = 0x00000800,
			UserBackGround = 0x00002000,
			UserInteractive = 0x00008000,
			Voice = 0x00020000,
		};

		/// <summary>
		/// Connection Manager Status Values which we can query.
		/// </summary>
		public enum CM_Status: int
		{
			// Unknown state.
			Unknown = 0,

			// Status with level 1 in bits 0-3.
			Connected = (0x01 << 4) + 0x00,
			Suspended = (0x01 << 4) + 0x01,
			Disconnected = (0x02 << 4) + 0x00,

			// Status with level 2 in bits 0-3.
			ConnectionFailed        = (0x02 << 4) + 0x01,
			ConnectionCanceled      = (0x02 << 4) + 0x02,
			ConnectionDisabled      = (0x02 << 4) + 0x03,
			NoPathToDestination     = (0x02 << 4) + 0x04,
			WaitingForPath          = (0x02 << 4) + 0x05,
			WaitingForPhone         = (0x02 << 4) + 0x06,
			PhoneOff                = (0x02 << 4) + 0x07,
			ExclusiveConflict       = (0x02 << 4) + 0x08,
			NoResources             = (0x02 << 4) + 0x09,
			ConnectionLinkFailed    = (0x02 << 4) + 0x0A,
			AuthenticationFailed    = (0x02 << 4) + 0x0B,
			NoPathWithProperty      = (0x02 << 4) + 0x0C,
			
			// Status with level 3 in bits 0-3.
			WaitingConnection       = (0x04 << 4) + 0x00,
			WaitingForResource      = (0x04 << 4) + 0x01,
			WaitingForNetwork       = (0x04 << 4) + 0x02,

			// Status with level 4 in bits 0-3
			WaitingDisconnection    = (0x08 << 4) + 0x00,
			WaitingConnectionAbort  = (0x08 << 4) + 0x01
		};
		
		/// <summary>
		/// Arguments for event handler.
		/// </summary>
		public class ConnMgrEventArgs: EventArgs
		{
			private CM_Status m_status;
			
			public ConnMgrEventArgs()
				:base()
			{
				m_status = CM_Status.Unknown;
			}

			public CM_Status Status
			{
				get { return m_status; }
				set { m_status = value; }
			}
		}
		
		/// <summary>
		/// Delegate for event handler.
		/// </summary>
		public delegate void ConnMgrEventHandler(object sender, ConnMgrEventArgs e);
		public event ConnMgrEventHandler OnStatusChanged;

		/// <summary>
		/// The MessageWindow implement event handler.
		/// </summary> 
		private class MsgHandler: MessageWindow
		{
			private ConnMgr m_parent;

			public MsgHandler(ConnMgr parent)
				: base()
			{
				m_parent = parent;
			}

			protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message m)
			{
				switch(m.Msg)
				{
					case WM_CONNECTION_CHANGED:
						if (m_parent.OnStatusChanged != null)
						{
							m_parent.SetEvent(m.WParam);
						}
						break;

					default:
						break;
				}
			}
		}

		private const string DEFAULT_DEST = "www.device-portal.example";
		private const uint DEFAULT_TIMEOUT = 30;

		private const int WM_USER = 0x0400;
		private const int WM_CONNECTION_CHANGED = WM_USER + 0x0390;

		private const string FILE_NAME = "\\ConnMgrLog.txt";

		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
		private struct ConnectionInfo
		{
			public int nSize;

			public CMI_Params Params;
			public CMI_Flags Flags;
			public CMI_Priority Priority;

			public int bExclusive;
			public int bDisabled;

			public Guid guidDestNet;
			public IntPtr hWnd;
			public int nMsg;
			public IntPtr lParam;
			
			public UInt32 unMaxCost;
			public UInt32 unMinRcvBw;
			public UInt32 unMaxConnLatency;
		};

		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
		private struct DestInfo
		{
			public Guid guid;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string strDescription;
			public bool bSecure;
		};
		
		private IntPtr hConnMgr = IntPtr.Zero;					// connection manager handle
		private string m_strUri = string.Empty;					// uri string to map
		private uint m_unTimeout = DEFAULT_TIMEOUT;				// timeout in seconds for establishing connection
		private ConnMgr.MsgHandler msgHandler;

		private TextBox _TxtBox = new TextBox();
		
		private ConnectionInfo tConnInfo;

		/// <summary>
		/// Initialize a ConnMgr object with
		/// Internet as default URI and
		/// 30 seconds default timeout.
		/// </summary>
		public ConnMgr(): this(DEFAULT_DEST, DEFAULT_TIMEOUT)
		{
		}
		
		/// <summary>
		/// Initialize a ConnMgr object with
		/// given URI and default timeout of 30 seconds.
		/// </summary>
		/// <param name="uri">destination uri</param>
		public ConnMgr(string uri): this(uri, DEFAULT_TIMEOUT)
		{
		}
		
		/// <summary>
		/// Initialize a ConnMgr object with
		/// Internet as default URI and given timeout
		/// </summary>
		/// <param name="timeout">timeout in seconds</param>
		public ConnMgr(uint timeout): this(DEFAULT_DEST, timeout)
		{
		}
		
		/// <summary>
		/// Initialize a ConnMgr object with
		/// given URI and timeout
		/// </summary>
		/// <param name="uri">destination uri</param>
		/// <param name="timeout">timeout in seconds</param>
		public ConnMgr(string uri, uint timeout)
		{
			Uri = uri;
			Timeout = timeout;

			msgHandler = new MsgHandler(this);

			tConnInfo = new ConnectionInfo();
			tConnInfo.nSize = Marshal.SizeOf(typeof(ConnectionInfo));
			tConnInfo.Params = CMI_Params.GUIDDestNet;
			tConnInfo.Flags = CMI_Flags.HTTP;
			tConnInfo.Priority = CMI_Priority.UserInteractive;
			tConnInfo.guidDestNet = Guid.Empty;
			tConnInfo.bExclusive = 1;
			tConnInfo.bDisabled = 0;
			tConnInfo.hWnd = msgHandler.Hwnd;
			tConnInfo.nMsg = WM_CONNECTION_CHANGED;
			tConnInfo.lParam = IntPtr.Zero;
		}

		public void Dispose()
		{
			OnStatusChanged = null;
			Disconnect();
			_TxtBox.Dispose();

			if (msgHandler != null)
			{
				msgHandler.Dispose();
				msgHandler = null;
			}
		}

		/// <summary>
		/// Begin a connection session asynchronously to the Uri set by constructor or Uri property.
		/// If a connection session is already open, no additional connection will be made.
		/// You can poll the Status property to see progress.
		/// Established connection is not shared.
		/// </summary>
		public void Connect()
		{
			ThreadPool.QueueUserWorkItem(new WaitCallback(ConnectSync), null);
		}

		/// <summary>
		/// Closes an open connection handle.
		/// </summary>
		public void Disconnect()
		{
			Disconnect(0);
		}

		/// <summary>
		/// Closes an open connection handle.
		/// </summary>
		/// <param name="lCache">whether or not to cache</param>
		public void Disconnect(long lCache)
		{
			// update connection status and handle
			// in case the connection has been closed for some reason
			GetConnectionStatus();

			if (!hConnMgr.Equals(IntPtr.Zero))
			{
				try
				{
					ReleaseConnection(hConnMgr, lCache);
					hConnMgr = IntPtr.Zero;
				}
				catch (Win32Exception )
				{
				} 
			}

			if (OnStatusChanged != null)
			{
				SetEvent((IntPtr)(int)GetConnectionStatus());
			}
		}

		/// <summary>
		/// Destination URI, ie: "http://www.msn.com".
		/// </summary>
		public string Uri
		{
			get { return m_strUri; }
			set
			{
				// update connection status and handle
				// in case the connection has been closed for some reason
				GetConnectionStatus();

				if (hConnMgr != IntPtr.Zero)
				{
					throw new InvalidOperationException("URI can't be changed while connection is active.");
				}

				string strUri = value.Trim();

				//prepend http://
				if (!strUri.ToLower().StartsWith("http://") && !strUri.ToLower().StartsWith("https://"))
				{
					strUri = string.Format("http://{0}", strUri);
				}

				//make sure to have a trailing slash or else fail...
				if (!strUri.EndsWith("/"))
				{
					//append trailing slash
					strUri = string.Format("{0}/", strUri);
				}

				m_strUri = strUri;
			}
		}

		/// <summary>
		/// Connection manager status.
		/// </summary>
		public CM_Status Status
		{
			get { return GetConnectionStatus(); }
		}

		/// <summary>
		/// Sets the time in seconds before a network connection attemp aborts.
		/// <remarks>This is not a hard limit but an estimate since the timeout will occur after the total transaction is complete so the duration will be connect timeout plus the length of the specific transaction.</remarks>
		/// </summary>
		public uint Timeout
		{
			get { return m_unTimeout; }
			set { m_unTimeout = value; }
		}
		/// <summary>
		/// paramater information to determine connectivity
		/// </summary>
		public CMI_Params Params
		{
			set
			{
				tConnInfo.Params = value; 
			}
			get
			{
				return tConnInfo.Params;
			}
		}
		
		/// <summary>
		/// flags information to determine connectivity
		/// </summary>
		public CMI_Flags Flags
		{
			set
			{
				tConnInfo.Flags = value; 
			}
			get
			{
				return tConnInfo.Flags;
			}
		}
		
		/// <summary>
		/// priority information to determine connectivity
		/// </summary>
		public CMI_Priority Priority
		{
			set
			{
				tConnInfo.Priority = value; 
			}
			get
			{
				return tConnInfo.Priority;
			}
		}
		
		/// <summary>
		/// connectoid guid that is currently enabled for use
		/// if no guid found, empty guit will be returned
		/// </summary>
		public Guid DestNet
		{
			get
			{
				return tConnInfo.guidDestNet; 
			}
		}
	
		/// <summary>
		/// exclusivity information to determine connectivity
		/// </summary>
		public bool Exclusive
		{
			set
			{
				tConnInfo.bExclusive = ( value ? 1 : 0 ); 
			}
			get
			{
				return tConnInfo.bExclusive == 1;
			}
		}
		
		/// <summary>
		/// disabled information to determine connectivity
		/// </summary>
		public bool Disabled
		{
			set
			{
				tConnInfo.bDisabled = ( value ? 1 : 0 ); 
			}
			get
			{
				return tConnInfo.bDisabled == 1;
			}
		}

		private CM_Status GetConnectionStatus()
		{
			CM_Status statusConnMgr = CM_Status.Disconnected;

			//if there is a connection open
			if (!hConnMgr.Equals(IntPtr.Zero))
			{
				int nRet = _ConnMgrConnectionStatus(hConnMgr, out statusConnMgr);
				//if ConnMgrConnectionStatus did not return an error
				if (nRet == ErrorCodes.SUCCESS)
				{
					//if status indicates we are disconnected
					if ((statusConnMgr == CM_Status.Unknown) ||
						(statusConnMgr & CM_Status.Disconnected) != 0)	// this is a status of type 0010 xxxx 
					{
						//reset connection info
						hConnMgr = IntPtr.Zero;
					}
				}
				//we got an error
				else
				{
					//reset/assume we are disconnected
					statusConnMgr = CM_Status.Unknown;
					
					//reset connection info
					hConnMgr = IntPtr.Zero;
				}
			}
			return statusConnMgr;
		}
		
		private Guid GetDestination(string strUri)
		{
			Guid guidDestNetHandle = Guid.Empty;

			int nRet = _ConnMgrMapURL(strUri, ref guidDestNetHandle, IntPtr.Zero);

			if (nRet != ErrorCodes.SUCCESS)
			{
				throw new Win32Exception(nRet, "ConnMgrMapURL");
			}

			return guidDestNetHandle;
		}
		
		private void ReleaseConnection(IntPtr hConnection, long lCache)
		{
			int nRet = _ConnMgrReleaseConnection(hConnection, (int)lCache);
		
			if (nRet != ErrorCodes.SUCCESS)
			{
				throw new Win32Exception(nRet, "ConnMgrReleaseConnection");
			}

			tConnInfo.guidDestNet = Guid.Empty;
			_CloseHandle(hConnection);
		}
		
		private void ConnectSync(object state)
		{
			// update connection status and handle
			// in case the connection has been closed for some reason
			GetConnectionStatus();

			//if we are not already connected
			if (hConnMgr.Equals(IntPtr.Zero))
			{
				CM_Status status = CM_Status.Unknown;
				
				try
				{
					//cache the destination net
					tConnInfo.guidDestNet = GetDestination(Uri);

					//try to establish a connection synchronously
					hConnMgr = EstablishConnectionSync(Timeout, out status);
				}
				catch (Win32Exception )
				{
					tConnInfo.guidDestNet = Guid.Empty;
					Disconnect();
				}
			}
		}
		
		private IntPtr EstablishConnectionSync(uint dwTimeout, out ConnMgr.CM_Status status)
		{
			IntPtr hConn = IntPtr.Zero;

			//convert from seconds ( input param ) to milliseconds ( used by function )
			UInt32 unTimeout = dwTimeout * 1000;

			int nRet = _ConnMgrEstablishConnectionSync(ref tConnInfo, out hConn, unTimeout, out status);

			if (nRet != ErrorCodes.SUCCESS)
			{
				throw new Win32Exception(nRet, "ConnMgrEstablishConnectionSync");
			}
			
			return hConn;
		}

		private void SetEvent(IntPtr WParam)
		{
			if (_TxtBox.InvokeRequired)
			{
				SetEventCallback _Callback = new SetEventCallback(SetEvent);
				_TxtBox.Invoke(_Callback, new object[] { WParam });
			}
			else
			{
				ConnMgrEventArgs e = new ConnMgrEventArgs();
				e.Status = (CM_Status)(int)WParam;
				OnStatusChanged(null, e);
			} 
		} 

		public delegate void SetEventCallback(IntPtr WParam); 
		
		[DllImport("cellcore.dll", EntryPoint="ConnMgrMapURL", SetLastError=true)]
		private static extern int _ConnMgrMapURL
		(
			string pwszURL,
			ref Guid pguid,
			IntPtr pdwIndex
		);
		
		[DllImport("CellCore.dll", EntryPoint="ConnMgrEstablishConnection", SetLastError=true)]
		private static extern int _ConnMgrEstablishConnection
		(
			ref ConnectionInfo connInfo,
			out IntPtr phConnection
		);

		[DllImport("cellcore.dll", EntryPoint="ConnMgrEstablishConnectionSync", SetLastError=true)]
		private static extern int _ConnMgrEstablishConnectionSync
		(
			ref ConnectionInfo connInfo,
			out IntPtr phConnection,
			UInt32 dwTimeout,
			out ConnMgr.CM_Status status
		);
		
		[DllImport("CellCore.dll", EntryPoint="ConnMgrConnectionStatus", SetLastError=true)]
		private static extern int _ConnMgrConnectionStatus
		(
			IntPtr hConnection,
			out ConnMgr.CM_Status status
		);

		[DllImport("cellcore.dll", EntryPoint="ConnMgrReleaseConnection", SetLastError=true)]
		private static extern int _ConnMgrReleaseConnection
		(
			IntPtr hConnection,
			int lCache
		);
		
		[DllImport("cellcore.dll", EntryPoint="ConnMgrEnumDestinations", SetLastError=true)]
		private static extern int _ConnMgrEnumDestinations
		(
			int nIndex,
			ref DestInfo destinationInfo
		);
		
		[DllImport("cellcore.dll", EntryPoint="ConnMgrApiReadyEvent", SetLastError=true)]
		private static extern IntPtr _ConnMgrApiReadyEvent();
		
		[DllImport("cellcore.dll", EntryPoint="ConnMgrProviderMessage", SetLastError=true)]
		private static extern int _ConnMgrProviderMessage
		(
			IntPtr hConnection,
			[In]ref Guid pguidProvider,
			[In]ref int pdwIndex,
			int dwMsg1,
			int dwMsg2,
			IntPtr pParams,
			UInt64 cbParamSize
		);

		[DllImport("CellCore.dll", EntryPoint="ConnMgrRegisterForStatusChangeNotification", SetLastError=true)]
		private static extern int _ConnMgrRegisterForStatusChangeNotification
		(
			bool fEnable,
			IntPtr hWnd
		);

		[DllImport("cellcore.dll", EntryPoint="ConnMgrSetConnectionPriority", SetLastError=true)]
		private static extern int _ConnMgrSetConnectionPriority
		(
			IntPtr hConnection,
			ConnMgr.CMI_Priority dwPriority
		);
		
		[DllImport("cellcore.dll", EntryPoint="ConnMgrUnregisterScheduledConnection", SetLastError=true)]
		private static extern int _ConnMgrUnregisterScheduledConnection
		(
			string pwszToken
		);

		[DllImport("coredll.dll", EntryPoint="CloseHandle", SetLastError=true)]
		private static extern int _CloseHandle
		(
		 IntPtr hObject
		);
	}
}
