/*
 * Wraps two coredll.dll power functions: one fills SYSTEM_POWER_STATUS_EX2 with AC and battery
 * readings, and the other requests a system power state. The enums type the byte and uint values
 * the native side writes or takes. GetSystemPowerStatus reports success only when the native
 * result equals the struct size it passed in.
 */
using System;
using System.Runtime.InteropServices;

using System.Text;

namespace Pelbevik.System.Power
{
	public class PowerMgr
	{
		public enum BATTERY_CHEMISTRY : byte
		{
			ALKALINE = 1,
			NICD,
			NIMH,
			LION,
			LIPOLY,
			ZINCAIR,
			UNKNOWN = 0xFF
		}

		public enum ACLINE_STATUS : byte
		{ 
			OFFLINE=0, 
			ONLINE, 
			BACKUP_POWER, 
			UNKNOWN=0xFF
		}

		/// <summary>
		/// UNKNOWN has all eight bits set, so a bit test for any other flag also matches it;
		/// compare against UNKNOWN by equality before testing single bits.
		/// </summary>
		[FlagsAttribute]
		public enum BATTERY_FLAG : byte
		{
			HIGH=1,
			LOW=2, 
			CRITICAL=4, 
			CHARGING=8, 
			NO_BATTERY=0x80, 
			UNKNOWN=0xFF
		}
		/// <summary>
		/// The field order, types and reserved bytes set the layout the native call fills.
		/// Marshal.SizeOf of this layout is both passed in and compared with the result, so adding,
		/// removing or reordering fields changes what counts as success.
		/// </summary>
		public struct SYSTEM_POWER_STATUS_EX2
		{
			public PowerMgr.ACLINE_STATUS ACLineStatus;
			public PowerMgr.BATTERY_FLAG BatteryFlag;
			public byte BatteryLifePercent;
			public byte Reserved1;
			public uint BatteryLifeTime;
			public uint BatteryFullLifeTime;
			public byte Reserved2;
			public PowerMgr.BATTERY_FLAG BackupBatteryFlag;
			public byte BackupBatteryLifePercent;
			public byte Reserved3;
			public uint BackupBatteryLifeTime;
			public uint BackupBatteryFullLifeTime;
			public uint BatteryVoltage;
			public uint BatteryCurrent;
			public uint BatteryAverageCurrent;
			public uint BatteryAverageInterval;
			public uint BatterymAHourConsumed;
			public uint BatteryTemperature;
			public uint BackupBatteryVoltage;
			public PowerMgr.BATTERY_CHEMISTRY BatteryChemistry;
		}
		/// <summary>
		/// STATE covers all of the upper 16 bits, so it can mask the state part out of a combined
		/// value.
		/// </summary>
		[FlagsAttribute]
		public enum POWER_STATE : uint
		{
			ON=0x00010000,
			OFF=0x00020000, 
			CRITICAL=0x00040000, 
			BOOT=0x00080000, 
			IDLE=0x00100000, 
			SUSPEND=0x00200000, 
			UNATTENDED=0x00400000, 
			RESET=0x00800000, 
			USERIDLE=0x01000000, 
			PASSWORD=0x10000000,
			STATE=0xFFFF0000
		}
		[DllImport("coredll.dll", EntryPoint = "GetSystemPowerStatusEx2", SetLastError=true)]
		private static extern uint _GetSystemPowerStatusEx2(ref PowerMgr.SYSTEM_POWER_STATUS_EX2 SystemPowerStatus, int Size, bool update);

		[DllImport("coredll.dll", EntryPoint = "SetSystemPowerState", SetLastError = true)]
		private static extern uint _SetSystemPowerState(StringBuilder psState, PowerMgr.POWER_STATE StateFlags, uint Options);

		#region *** Get Power Status

		/// <summary>
		/// isLastInfo is passed through as the native update argument, and powStatus is reset
		/// before the call, so on failure the caller gets zeroed fields.
		/// </summary>
		public static bool GetSystemPowerStatus(bool isLastInfo, ref PowerMgr.SYSTEM_POWER_STATUS_EX2 powStatus)
		{
			bool bRtn = false;
			int size = 0;
			uint result = 0;

			powStatus = new PowerMgr.SYSTEM_POWER_STATUS_EX2();
			size = Marshal.SizeOf(typeof(PowerMgr.SYSTEM_POWER_STATUS_EX2));

			result = _GetSystemPowerStatusEx2(ref powStatus, size, isLastInfo);

			// 성공인 경우 result != 0
			// 이 경우 실제 돌려받은 size가 돌려주고 실패인 경우 0을 리턴
			if( (uint)size == result )	bRtn = true;
		
			return bRtn;

		}

		public static bool SetSystemPowerState(POWER_STATE state)
		{
			// No state name and no options are passed, so only the flags select the state; a zero
			// native result is reported as success.
			uint nResult = _SetSystemPowerState(null, state, 0);

			if(nResult == 0)
				return true;

			return false;

		}
		#endregion
	}
}
