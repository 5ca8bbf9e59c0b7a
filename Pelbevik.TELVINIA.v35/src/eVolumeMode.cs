/*
 * Volume targets as int values: VOL_SYSTEM is 0 and VOL_BARCODE is 1.
 */
namespace Pelbevik.TELVINIA.v35 {
    /// <summary>
    /// System volume
    /// </summary>
    public enum eVolumeMode : int {
        VOL_SYSTEM,

        VOL_BARCODE,
    }
}
