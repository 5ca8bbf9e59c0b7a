/*
 * Trigger modes as byte values 0, 1 and 2 by position.
 */
namespace Pelbevik.TELVINIA.v35 {
    /// <summary>
    /// Scanner trigger mode.
    /// </summary>
    public enum eTriggerMode : byte {
        MODE_TRIGGER,
        MODE_CONTINUOUS,
        MODE_MULTIPLE
    }
}
