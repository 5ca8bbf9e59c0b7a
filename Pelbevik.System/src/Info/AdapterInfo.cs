/*
 * Reads the network adapter list from the native GetAdaptersInfo call and turns it into managed
 * structs that hold strings and arrays instead of pointers. GetAdapters sizes an unmanaged buffer,
 * calls the native function once more if the buffer was too small, and walks the adapter chain
 * through each entry's Next pointer. ConvertAdapterInfo then follows the address chains inside
 * each entry and uses ConvertAddressString to turn the fixed byte fields into text. The buffer is
 * freed only after every entry has been converted. The result is a new array on each read, or null
 * on failure.
 */
using System;
using System.Runtime.InteropServices;

using System.Collections.Generic;

namespace Pelbevik.System.Info
{
	public class AdapterInfo
	{
		
		/// <summary>
		/// Native return code for a buffer that is too small; in that case the call also writes the
		/// needed byte count back into its size argument, which GetAdapters uses to grow the
		/// buffer.
		/// </summary>
		const int ERROR_BUFFER_OVERFLOW = 111;
		const int MAX_ADAPTER_DESCRIPTION_LENGTH = 128;
		const int MAX_ADAPTER_NAME_LENGTH = 256;
		const int MAX_ADAPTER_ADDRESS_LENGTH = 8;

		/// <summary>
		/// An unlisted number from the native Type field still fits in this enum and prints as the
		/// bare number from ToString.
		/// </summary>
		public enum ADAPTER_TYPE : int
		{
			OTHER				= 1,
			ETHERNET			= 6,
			TOKENRING			= 9,
			FDDI				= 15,
			PPP					= 23,
			LOOPBACK			= 24,
			SLIP				= 28,
			IEEE80211			= 71
		
		}
		#region *** structure

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		private struct _IP_ADDRESS_STRING
		{
			[MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 16)]
			public byte[] Address;
		};

		/// <summary>
		/// One node of a singly linked list; the first node sits inline in the adapter struct and
		/// each later node is reached through Next, with a zero pointer ending the list.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		private struct _IP_ADDR_STRING
		{
			// A pointer to the structure
			public IntPtr Next;
			public _IP_ADDRESS_STRING IpAddress;
			public _IP_ADDRESS_STRING IpMask;
			public Int32 Context;
		};

		/// <summary>
		/// Field order and array sizes set the byte offset of every later field, and PtrToStructure
		/// and Marshal.SizeOf rely on those offsets, so any change here shifts every field read
		/// after it.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		private struct _IP_ADAPTER_INFO
		{
			// Next entry
			// A pointer to the next structure
			public IntPtr Next;
			// Combination index
			public Int32 ComboIndex;
			// Adapter name
			[MarshalAsAttribute(UnmanagedType.ByValArray,
							SizeConst = MAX_ADAPTER_NAME_LENGTH + 4)]
			public byte[] AdapterName;
			// Description
			[MarshalAsAttribute(UnmanagedType.ByValArray,
							SizeConst = MAX_ADAPTER_DESCRIPTION_LENGTH + 4)]
			public byte[] AdapterDescription;
			// Length of physical address
			public UInt32 AddressLength;
			// Physical address
			[MarshalAsAttribute(UnmanagedType.ByValArray,
							SizeConst = MAX_ADAPTER_ADDRESS_LENGTH)]
			public byte[] Address;
			// Adapter index
			public Int32 Index;
			// Adapter type
			public ADAPTER_TYPE Type;
			// Is DHCP enabled?
			public Int32 DhcpEnabled;
			// point to structure
			public IntPtr CurrentIpAddress;
			// IP address list for this adapter
			public _IP_ADDR_STRING IpAddressList;
			// gateway IP address list
			public _IP_ADDR_STRING GatewayList;
			// DHCP server 
			public _IP_ADDR_STRING DhcpServer;
			// Do we have WINS? 
			public Int32 HaveWins;
			// Primary WINS server 
			public _IP_ADDR_STRING PrimaryWinsServer;
			// Secondary WINS server
			public _IP_ADDR_STRING SecondaryWinsServer;
			// Lease obtained
			public Int32 LeaseObtained;
			// Lease expires 
			public Int32 LeaseExpires;		
		};
		#endregion

		#region *** Public Properties

		public struct IP_ADDR_STRING
		{
			public string IpAddress;
			public string IpMask;
			public Int32 Context;
		};

		/// <summary>
		/// Holds only managed values, so it stays valid after GetAdapters frees the unmanaged
		/// buffer it was read from.
		/// </summary>
		public struct IP_ADAPTER_INFO
		{
			// Combination index
			public Int32 ComboIndex;
			// Adapter name
			public string AdapterName;
			// Description
			public string AdapterDescription;
			// Physical address
			public string Address;
			// Adapter index
			public Int32 Index;
			// Adapter type
			public ADAPTER_TYPE Type;
			// Is DHCP enabled?
			public bool DhcpEnabled;
			// point to structure
			public IP_ADDR_STRING CurrentIpAddress;
			// IP address list for this adapter
			public IP_ADDR_STRING[] IpAddressList;
			// gateway IP address list
			public IP_ADDR_STRING[] GatewayList;
			// DHCP server 
			public IP_ADDR_STRING DhcpServer;
			// Do we have WINS? 
			public bool HaveWins;
			// Primary WINS server 
			public IP_ADDR_STRING PrimaryWinsServer;
			// Secondary WINS server
			public IP_ADDR_STRING SecondaryWinsServer;
			// Lease obtained
			public DateTime LeaseObtained;
			// Lease expires 
			public DateTime LeaseExpires;

			/// <summary>
			/// Builds multi-line text, one label line followed by an indented value line per field;
			/// the DHCP lines appear only when DhcpEnabled is true, and the WINS servers only when
			/// HaveWins is true.
			/// </summary>
			public override string ToString()
			{
				string str = "";

				str += "Combo Index\r\n    - " + ComboIndex.ToString() + "\r\n";
				str += "Adapter Name\r\n    - " + AdapterName + "\r\n";
				str += "Adapter Description\r\n    - " + AdapterDescription + "\r\n";
				str += "Address\r\n    - " + Address + "\r\n";
				str += "Index\r\n    - " + Index.ToString() + "\r\n";
				str += "Type\r\n    - " + Type.ToString() + "\r\n";
				str += "Dhcp Enabled\r\n    - " + DhcpEnabled.ToString() + "\r\n";
				str += "Current IP Address\r\n    - " + CurrentIpAddress.IpAddress + " (" + CurrentIpAddress.IpMask + ")\r\n";
				str += "IP Address List";

				int i;
				// Arrays built by ConvertAdapterInfo always hold at least the inline first entry,
				// so the placeholder text shows only for a default or hand-built struct.
				if ((IpAddressList != null) && (IpAddressList.Length > 0))
				{
					for (i = 0; i < IpAddressList.Length; i++)
						str += "\r\n    - " + IpAddressList[i].IpAddress + " (" + IpAddressList[i].IpMask + ")";
					str += "\r\n";
				}
				else str += "\r\n    < No IP Address list >\r\n";
				
				str += "Gateway List";
				if ((GatewayList != null) && (GatewayList.Length > 0))
				{
					for (i = 0; i < GatewayList.Length; i++)
						str += "\r\n    - " + GatewayList[i].IpAddress + " (" + GatewayList[i].IpMask + ")";
					str += "\r\n";
				}
				else str += "\r\n    < No Gateway list >\r\n";
				if (DhcpEnabled)
				{
					str += "Dhcp Server\r\n    - " + DhcpServer.IpAddress + " (" + DhcpServer.IpMask + ")\r\n";
					str += "Lease Obtained\r\n    - " + LeaseObtained.ToString() + "\r\n";
					str += "Lease Expires\r\n    - " + LeaseExpires.ToString() + "\r\n";
				}
				str += "Have Wins\r\n    - " + HaveWins.ToString() + "\r\n";
				if (HaveWins)
				{
					str += "Primary Wins Server\r\n    - " + PrimaryWinsServer.IpAddress + " (" + PrimaryWinsServer.IpMask + ")\r\n";
					str += "Secondary Wins Server\r\n    - " + SecondaryWinsServer.IpAddress + " (" + SecondaryWinsServer.IpMask + ")\r\n";
				}
				return str;
			}
		};
		#endregion

		#region *** Private Dll

		[DllImport("iphlpapi.dll", EntryPoint = "GetAdaptersInfo", CharSet = CharSet.Auto)]
		private static extern int _GetAdaptersInfo(IntPtr pAdapterInfo, ref Int32 pBufOutLen);
		#endregion

		#region *** Public Method

		/// <summary>
		/// Each read calls the native function again and builds a new array, and it can return
		/// null, so callers should keep the result and check it.
		/// </summary>
		public static IP_ADAPTER_INFO[] Adapters
		{
			get { return GetAdapters(); }
		}

		private static IP_ADAPTER_INFO[] GetAdapters()
		{
			IntPtr pAdapters = IntPtr.Zero;
			Int32 outBufLen = 0;
			Int32 nRetVal = 0;

			// The first attempt offers room for exactly one adapter entry.
			outBufLen = Marshal.SizeOf(typeof(_IP_ADAPTER_INFO));
			pAdapters = Marshal.AllocHGlobal(outBufLen);

			nRetVal = _GetAdaptersInfo(pAdapters, ref outBufLen);

			// On overflow, outBufLen now holds the size the native call asked for, so the second
			// call gets a buffer of that size.
			if (nRetVal == ERROR_BUFFER_OVERFLOW)
			{
				pAdapters = Marshal.ReAllocHGlobal(pAdapters, new IntPtr(outBufLen)); 
				nRetVal = _GetAdaptersInfo(pAdapters, ref outBufLen);
			}

			if (nRetVal == 0)
			{
				// 어댑터 구성
				IntPtr pAdapter = pAdapters;
				List<_IP_ADAPTER_INFO> lstAdapters = new List<_IP_ADAPTER_INFO>();

				// Copies each entry out of unmanaged memory and moves on through its Next pointer
				// until a zero pointer ends the chain.
				while (pAdapter != IntPtr.Zero)
				{
					lstAdapters.Add((_IP_ADAPTER_INFO)
						Marshal.PtrToStructure(pAdapter, typeof(_IP_ADAPTER_INFO))
						);
					pAdapter = lstAdapters[lstAdapters.Count - 1].Next;
				}

				if (lstAdapters.Count <= 0)
				{
					Marshal.FreeHGlobal(pAdapters);
					return null;
				}

				IP_ADAPTER_INFO[] rtnAdapters = new IP_ADAPTER_INFO[lstAdapters.Count];

				// Conversion follows pointers held in the copied structs, so it has to finish
				// before the buffer is freed on the next lines.
				for (int i = 0; i < lstAdapters.Count; i++)
					rtnAdapters[i] = ConvertAdapterInfo(lstAdapters[i]);

				lstAdapters.Clear(); lstAdapters = null;
				Marshal.FreeHGlobal(pAdapters);

				return rtnAdapters;
			}
			if (pAdapters != IntPtr.Zero) Marshal.FreeHGlobal(pAdapters);
			return null;

		}

		private static IP_ADAPTER_INFO ConvertAdapterInfo(_IP_ADAPTER_INFO adapter)
		{
			IP_ADAPTER_INFO rtnInfo = new IP_ADAPTER_INFO();
			_IP_ADDR_STRING addr = new _IP_ADDR_STRING();
			List<_IP_ADDR_STRING> list = new List<_IP_ADDR_STRING>();
			IntPtr pAddr = IntPtr.Zero;

			rtnInfo.ComboIndex = adapter.ComboIndex;

			rtnInfo.AdapterName = "";
			// Copies bytes up to the first zero, mapping each byte to the char with the same code.
			for (int i = 0; i < adapter.AdapterName.Length; i++)
			{
				if (adapter.AdapterName[i] == 0) break;
				rtnInfo.AdapterName += Convert.ToChar(adapter.AdapterName[i]);
			}

			rtnInfo.AdapterDescription = "";
			for (int i = 0; i < adapter.AdapterDescription.Length; i++)
				if (adapter.AdapterDescription[i] == 0) break;
				else rtnInfo.AdapterDescription += Convert.ToChar(adapter.AdapterDescription[i]);

			rtnInfo.Address = "";
			// The cast to int happens before the subtraction, so a length of 0 gives -1 and the
			// loop does not run; subtracting on the uint would wrap to a huge bound instead. For 6
			// bytes 00 1A 2B 3C 4D 5E this loop writes "00:1A:2B:3C:4D:" and the line below
			// appends "5E".
			for (int i = 0; i < (int)adapter.AddressLength - 1; i++)
				rtnInfo.Address +=
					String.Format("{0:X2}:", adapter.Address[i]);
			if (adapter.AddressLength > 0)
				rtnInfo.Address += String.Format("{0:X2}",
							adapter.Address[adapter.AddressLength - 1]);

			rtnInfo.Index = adapter.Index;
			rtnInfo.Type = adapter.Type;
			// Only the exact value 1 maps to true.
			rtnInfo.DhcpEnabled = adapter.DhcpEnabled == 1;

			// When the current-address pointer is zero, the first entry of the adapter's address
			// list is used instead.
			addr = (adapter.CurrentIpAddress == IntPtr.Zero) ? adapter.IpAddressList :
				(_IP_ADDR_STRING)Marshal.PtrToStructure(
									adapter.CurrentIpAddress, typeof(_IP_ADDR_STRING));
			rtnInfo.CurrentIpAddress = ConvertAddressString(addr);

			// The list is shared by both chains, so it is cleared first; the inline head is added
			// before following Next, so each resulting array has at least one element.
			list.Clear(); list.Add(adapter.IpAddressList);
			pAddr = adapter.IpAddressList.Next;
			while (pAddr != IntPtr.Zero)
			{
				addr = (_IP_ADDR_STRING)Marshal.PtrToStructure(
									pAddr, typeof(_IP_ADDR_STRING));
				list.Add(addr);
				pAddr = addr.Next;
			}
			rtnInfo.IpAddressList = new IP_ADDR_STRING[list.Count];
			for (int i = 0; i < list.Count; i++)
				rtnInfo.IpAddressList[i] = ConvertAddressString(list[i]);

			list.Clear(); list.Add(adapter.GatewayList);
			pAddr = adapter.GatewayList.Next;
			while (pAddr != IntPtr.Zero)
			{
				addr = (_IP_ADDR_STRING)Marshal.PtrToStructure(
									pAddr, typeof(_IP_ADDR_STRING));
				list.Add(addr);
				pAddr = addr.Next;
			}
			rtnInfo.GatewayList = new IP_ADDR_STRING[list.Count];
			for (int i = 0; i < list.Count; i++)
				rtnInfo.GatewayList[i] = ConvertAddressString(list[i]);

			rtnInfo.DhcpServer = ConvertAddressString(adapter.DhcpServer);

			if (rtnInfo.DhcpEnabled)
			{
				// The native values are read as seconds from the Unix epoch; the epoch DateTime
				// has unspecified kind, which ToLocalTime treats as UTC, so 3600 becomes one hour
				// past the epoch shown in local time.
				rtnInfo.LeaseObtained =
					new DateTime(1970, 1, 1).AddSeconds(adapter.LeaseObtained).ToLocalTime();
				rtnInfo.LeaseExpires =
					new DateTime(1970, 1, 1).AddSeconds(adapter.LeaseExpires).ToLocalTime();
			}
			else
			{
				// Without DHCP both lease times stay at the default DateTime value.
				rtnInfo.LeaseObtained = new DateTime();
				rtnInfo.LeaseExpires = new DateTime();
			}
			rtnInfo.HaveWins = adapter.HaveWins == 1;
			rtnInfo.PrimaryWinsServer = ConvertAddressString(adapter.PrimaryWinsServer);
			rtnInfo.SecondaryWinsServer = ConvertAddressString(adapter.SecondaryWinsServer);

			return rtnInfo;
		}

		private static IP_ADDR_STRING ConvertAddressString(_IP_ADDR_STRING addr)
		{
			IP_ADDR_STRING rtnAddr = new IP_ADDR_STRING();

			rtnAddr.IpAddress = "";
			for (int i = 0; i < addr.IpAddress.Address.Length; i++)
			{
				if (addr.IpAddress.Address[i] == 0) break;
				rtnAddr.IpAddress += Convert.ToChar(addr.IpAddress.Address[i]);
			}
			if (rtnAddr.IpAddress.Length == 0) rtnAddr.IpAddress = "0.0.0.0";

			rtnAddr.IpMask = "";
			for (int i = 0; i < addr.IpMask.Address.Length; i++)
			{
				if (addr.IpMask.Address[i] == 0) break;
				rtnAddr.IpMask += Convert.ToChar(addr.IpMask.Address[i]);
			}
			if (rtnAddr.IpMask.Length == 0) rtnAddr.IpMask = "0.0.0.0";

			rtnAddr.Context = addr.Context;

			return rtnAddr;
		}

		#endregion
	}
}
