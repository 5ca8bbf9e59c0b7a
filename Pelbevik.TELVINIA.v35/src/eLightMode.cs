/*
 * Light modes as byte values 0 to 3 in declaration order.
 */
namespace Pelbevik.TELVINIA.v35 {
	/// <summary>
	/// Scanner light control mode.
	/// </summary>
	public enum eLightMode : byte {
		SCAN_OFF,
		SCAN_ILLUM_ON,
		SCAN_AIMER_ON,
		SCAN_ON
	}
}
