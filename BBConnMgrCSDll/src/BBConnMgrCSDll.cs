using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace BBConnMgrCSDll
{

	//*************** Some global constants *******

	public enum ConnMgrParam : uint
	{
		GUIDDESTNET=0x00000001,
		MAXCOST=0x00000002,
		MINRCVBW=0x00000004,
		MAXCONNLATENCY=0x00000008
	}


	public enum ConnMgrProxyFlag : uint
	{
		HTTP=0x00000001,
		WAP=0x00000002,
		SOCKS4=0x00000004,
		SOCKS5=0x00000008,
		SUSPEND_AWARE=0x00000010,
		REGISTERED_HOME=0x00000020,
		NO_ERROR_MSGS=0x00000040,
		WAKE_ON_INCOMING=0x00000080
	}

	public enum ConnMgrCtrlFlag : uint
	{
		SUSPEND_AWARE=0x00000010,
		REGISTERED_HOME=0x00000020,
		NO_ERROR_MSGS=0x00000040,
		WAKE_ON_INCOMING=0x00000080
	}
	//The connection priority value is a priority index that can contain the following value in 
	//order. Any value above CM_PRIORITY_DISCONNECTED can be considered part of an "On"
	//state in terms of connectivity.
	public enum ConnMgrPriority : uint
	{
		ALWAYS_ON=0x00000001,
		CACHED=0x00000002,
		CLOWBKGND=0x00000008,
		EXTERNALINTERACTIVE=0x00000020,
		IDLEBKGND=0x00000080,
		HIPRIBKGND=0x00000200,
		USERIDLE=0x00000800,
		USERBACKGROUND=0x00002000,
		USERINTERACTIVE=0x00008000,
		VOICE=0x00020000	
	}
	/*
   These values may be reported via the _T("ConnMgrDevicesChanged") message as described below.
   The first group of statuses are active conditions which indicate some type of "connected" state.
	*/
	public enum ConnMgrStatus : uint
	{
		CONNECTED=0x00000010,
		SUSPENDED=0x00000011,
		DISCONNECTED=0x00000020,
		CONNECTIONFAILED=0x00000021,
		CONNECTIONCANCELED=0x00000022,
		CONNECTIONDISABLED=0x00000023,
		NOPATHTODESTINATION=0x00000024,
		WAITINGFORPATH=0x00000025,
		WAITINGFORPHONE=0x00000026,
		PHONEOFF=0x00000027,
		EXCLUSIVECONFLICT=0x00000028,
		NORESOURCES=0x00000029,
		CONNECTIONLINKFAILED=0x0000002A,
		AUTHENTICATIONFAILED=0x0000002B,
		NOPATHWITHPROPERTY=0x0000002C,
		WAITINGCONNECTION=0x00000040,
		WAITINGFORRESOURCE=0x00000041,
		WAITINGFORNETWORK=0x00000042,
		WAITINGDISCONNECTION=0x00000080,
		WAITINGCONNECTIONABORT=0x00000081
	}
	//*************** Some global signatures *********

	[StructLayout(LayoutKind.Sequential)]
		public struct ConnectionInfo   // This structure is used in connection between CF
		//and CoreDLL
	{
		public uint cbSize;
		public ConnMgrParam dwParams;
		public ConnMgrProxyFlag dwFlags;
		public ConnMgrPriority dwPriority;
		public int bExclusive;
		public int bDisabled;
		public Guid guidDestNet;
		public IntPtr hWnd;
		public uint uMsg;
		public uint lParam;
		public uint ulMaxCost;
		public uint ulMinRcvBw;
		public uint ulMaxConnLatency;
	}

	/// <summary>
	/// Define RAS structure, please refer to the following MSDN page for detail:
	/// ms-help://MS.MSDNQTR.2003JAN.1033/wcesdkr/html/_wcesdk_ras_structures.htm
	/// </summary>

	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
	public struct RASCONN
	{
		public int dwSize;
		public IntPtr hrasconn;		
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=21)]
		public String szEntryName;
	}
	public class BBConnMgrCSDll
	{
		// Define constants that are used in connection
		public const int S_OK=0;
		public const uint INFINITE=0xFFFFFFFF;  // Infinite timeout

		// Define return value from Ras function
		public const int SUCCESS	=0;
		public const int ERROR_NOT_ENOUGH_MEMORY = 8; // From WINERROR.H
		public const int RASBASE = 600;
		public const int ERROR_BUFFER_TOO_SMALL = (RASBASE+3);
		public const int ERROR_INVALID_SIZE =(RASBASE+32);

		public static Hashtable ht = new Hashtable();

		//***************************** Connection between DLL and CoreDLL ********

		/// <summary>
		/// ConnMgrMapURL - Map a URL to a GUID so that Connection Manager (CM) APIs
		/// can be used with URLs instead of GUIDs. Mapping of a URL to a GUID is
		/// necessary as CM only operates on GUIDs. To divert known endpoints as
		/// TCP-acceptible HTTP endpoints, use (a = ANY, b = ANY, c = 80). If
		/// reserved == 0, an "HTTP://" in front of a URL is optional. If reserved > 0,
		/// it must not contain "HTTP://". Also, "www." must not be included in the URL
		/// </summary>
		/// <param name="pwszURL">URL to be mapped</param>
		/// <param name="pguid">GUID which maps the URL</param>
		/// <param name="pdwIndex">Reserved. Use null</param>
		/// <returns> S_OK if successful</returns>
		[DllImport("cellcore.dll")]
		static extern int ConnMgrMapURL(string pwszURL, ref Guid pguid,IntPtr pdwIndex);

		/// <summary>
		/// ConnMgrEstablishConnection - Asynchronous method on establishing connection for
		/// a given GUID
		/// </summary>
		/// <param name="connInfo">A ConnectionInfo structure pointer that the caller must allocate</param>
		/// <param name="phConnection">Pointer specifying a handle receiving the connection. This handle
		/// should be used in conjunction with other APIs specified in this document.
		/// </param>
		/// <returns>S_OK if sucessful</returns>
		[DllImport("CellCore.dll")]
		static extern int ConnMgrEstablishConnection(ref ConnectionInfo connInfo,ref IntPtr phConnection);

		/// <summary>
		/// ConnMgrEstablishConnectionSync - Synchronous method forconnection establishment. 
		/// This  method in turn calls the ConnMgrEstablishConnection method.
		/// </summary>
		/// <param name="connInfo">A ConnectionInfo structure pointer that the caller must allocate</param>
		/// <param name="phConnection">Pointer specifying a handle receiving the connection. This handle
		/// should be used in conjunction with other APIs specified in this document.
		/// </param>
		/// <param name="dwTimeout">Timeout value for the connection. Specify INFINITE to wait for an infinite
		/// time interval. </param>
		/// <param name="pdwStatus">Returned connection status. For a list of statuses, see ConnMgrStatus.
		/// </param>
		/// <returns>S_OK if sucessful</returns>
		[DllImport("cellcore.dll")]
		static extern int ConnMgrEstablishConnectionSync(ref ConnectionInfo connInfo,ref IntPtr phConnection,uint dwTimeout,ref uint pdwStatus);

		/// <summary>
		/// ConnMgrConnectionStatus - Gets the connection status for the connection handle
		/// </summary>
		/// <param name="hConnection">Connection handle whose status is to be checked</param>
		/// <param name="status">Status of the connection</param>
		/// <returns>S_OK if sucessful</returns>

		[DllImport("CellCore.dll")]
		static extern int ConnMgrConnectionStatus(IntPtr hConnection,ref ConnMgrStatus status);

		/// <summary>
		/// ConnMgrReleaseConnection - Release the connection allocated before by the 
		/// establish connection methods
		/// </summary>
		/// <param name="hConnection">The connection handle allocated when the connection
		/// was established</param>
		/// <param name="bCache">Cache flag. If set to TRUE, the connection priority drops one level
		/// and the connection is released after 10 seconds.</param>
		/// <returns>S_OK if sucessful</returns>

		[DllImport("cellcore.dll")]
		static extern int ConnMgrReleaseConnection(IntPtr hConnection,int bCache);

		[DllImport("coredll.dll")]
		static extern int CloseHandle(IntPtr hObject);

		//*************** Ras related operations ****************

		/// <summary>
		/// RasHangUp - Begins to terminate an active remote access connection. To determine the
		/// progress of the termination, call RasGetConnectStatus.
		/// </summary>
		/// <param name="pRasConn">Handle of remote access connection returned from RasDial or
		/// RasEnumConnections</param>
		/// <returns>Windows CE error code. 0 if sucessful</returns>
		[DllImport("coredll.dll",SetLastError=false)]
		static extern uint  RasHangUp(IntPtr pRasConn);

		/// <summary>
		/// RasEnumConnections - Round up the active RAS connection
		/// </summary>
		/// <param name="rasconn">RASCONN structure which contains zero or more hrasconn(s)
		/// that are enumerated</param>
		/// <param name="cb">Size of the structure</param>
		/// <param name="connections">Number of connection enumerated</param>
		/// <returns>Windows CE error code. 0 if sucessful</returns>
		[DllImport("coredll.dll", EntryPoint="RasEnumConnections",CharSet=CharSet.Auto,SetLastError=true)]
		[return: MarshalAs(UnmanagedType.U4)]
		private static extern uint RasEnumConnections([In,Out]RASCONN[] rasconn,[In, Out]ref Int32 cb,
													  out Int32 connections);


		/************************Wrapper for connection operations *************************/
	
		
		/// <summary>
		/// Connect to the connection site specified
		/// </summary>
		/// <param name="connSite">Connection site, e.g. http://www.yahoo.com. Note it must
		/// be in the registry</param>
		/// <returns>Void</returns>
		public static void Connect(String connSite,ref ConnectionInfo connInfo)
		{
			IntPtr hConnection = IntPtr.Zero;   // Handle of connection
			uint pdwStatus =0;

			// If connection exist before, directly return
			if(ht[connSite]!=null)
				return;

			// Try to establish connection to the given connection site
			if(ConnMgrMapURL(connSite,ref connInfo.guidDestNet,
							IntPtr.Zero)!=S_OK)
				return;

			if(ConnMgrEstablishConnectionSync(ref connInfo,ref hConnection,INFINITE,ref pdwStatus)!=S_OK)
				return;

			ht[connSite] = hConnection; // Save connection handle

		}

		/// <summary>
		/// Disconnect from the connection site specified and hang up the remaining RAS connections
		/// </summary>
		/// <param name="disConnSite">Connection site passed to Connect</param>
		/// <returns>Void</returns>
		public static void DisConnect(String disConnSite)
		{
			IntPtr hConnection = IntPtr.Zero;
			if(ht[disConnSite]==null)
				return;

			hConnection = (IntPtr )ht[disConnSite];
			if(ConnMgrReleaseConnection(hConnection,1)!=S_OK)
				return;
			CloseHandle(hConnection);
	
			ht.Remove(disConnSite);

			// Enumerate the active RAS connections and hang them up
			RASCONN[] rasConn = new RASCONN[1];
			RASCONN[] rasConns = rasConn;
			rasConn[0].dwSize = Marshal.SizeOf(typeof(RASCONN));
			int cb = rasConn[0].dwSize;
			int connections = 0;
			uint ret = RasEnumConnections(rasConn,ref cb,out connections);
			if(ret==ERROR_INVALID_SIZE)
				throw new Exception("RAS: RASCONN data structure has invalid format");
			if(ret==ERROR_BUFFER_TOO_SMALL && cb!=0)
			{
				rasConns = new RASCONN[cb/Marshal.SizeOf(typeof(RASCONN))];
				rasConns[0] = rasConn[0];
				ret = RasEnumConnections(rasConns,ref cb,out connections);
			}
			if(ret!=SUCCESS)
				throw new Exception("RAS returns error: " + ret);
			if(connections>rasConns.Length)
				throw new Exception("RAS: error retrieving correct connection count");
			if(connections==0)
				rasConns = new RASCONN[0];
			for(int i=0;i<rasConns.Length;i++)
				RasHangUp(rasConns[i].hrasconn);
		}
	}
}
