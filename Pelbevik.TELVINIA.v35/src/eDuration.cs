/*
 * Beep lengths as uint values numbered 0 to 7 by declaration order; inserting a member renumbers
 * every later one.
 */
namespace Pelbevik.TELVINIA.v35 {
    /// <summary>
    /// Beep duration
    /// </summary>
    public enum eDuration : uint {
        DUR_SHORT,          //0
        DUR_LONG,           //1
        DUR_FASTWARBLE,     //2
        DUR_SLOWWARBLE,     //3
        DUR_MIX1,           //4
        DUR_MIX2,           //5
        DUR_MIX3,           //6
        DUR_MIX4            //7
    }
}
