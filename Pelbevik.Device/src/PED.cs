/*
 * Wraps native calls in bbappapi.dll that switch the module on or off and read its type, turning
 * each native result into a bool or an enum value. A native return of 1 counts as success, and a
 * failed or throwing call yields false or UNKNOWN.
 */
using System;
using System.Runtime.InteropServices;

namespace Pelbevik.Device
{
	public class PED
	{
		public enum PED_TYPE
		{
			A, B1, B2, C1, D1, D2, UNKNOWN
		};

		/// <summary>
		/// Native calls report success as 1, and any other return is treated as failure.
		/// </summary>
		const uint TRUE = 1;
		const uint FALSE = 0;

		[DllImport("bbappapi.dll", EntryPoint = "BBPED_Enable")]
		static extern uint _BBPED_Enable(bool bEnable);

		[DllImport("bbappapi.dll", EntryPoint = "BBPED_SetBootMode")]
		static extern uint _BBPED_SetBootMode(bool bOn);

		[DllImport("bbappapi.dll", EntryPoint = "BBPED_GetModuleType")]
		static extern uint _BBPED_GetModuleType(ref uint nModuleType); 

		public static bool SetPower(bool bOn)
		{
			bool res = false;

			try
			{
				if (_BBPED_Enable(bOn) == TRUE)
				{
					res = true;
				}
				else
				{
					res = false;
				}
			} 
			catch
			{
				res = false;
			}

			return res;
		}

		public static PED_TYPE Type
		{
			get
			{
				PED_TYPE type = PED_TYPE.UNKNOWN;

				try
				{
					uint modType = 0;
			
					// modType is read only when the call returns 1; otherwise it is ignored.
					if (_BBPED_GetModuleType(ref modType) == TRUE)
					{
						// Native codes map out of enum order: 1 gives C1 and 5 gives B1, while 4
						// and any code above 6 give UNKNOWN.
						switch(modType)
						{
							case 0 :
								type = PED_TYPE.A;
								break;
							case 1 :
								type = PED_TYPE.C1;
								break;
							case 2 :
								type = PED_TYPE.D1;
								break;
							case 3 :
								type = PED_TYPE.D2;
								break;
							case 4 :
								type = PED_TYPE.UNKNOWN;
								break;
							case 5 :
								type = PED_TYPE.B1;
								break;
							case 6 :
								type = PED_TYPE.B2;
								break;
							default :
								type = PED_TYPE.UNKNOWN;
								break;
						}
					}
					else
					{
						type = PED_TYPE.UNKNOWN;
					}
				} 
				catch
				{
					type = PED_TYPE.UNKNOWN;
				}

				return type;
			}
		}
	}
}
