/*
 * Version query targets as byte values 0 to 2 by position.
 */
namespace Pelbevik.TELVINIA.v35 {
    /// <summary>
    /// Revision code
    /// </summary>
    public enum eRevision : byte {
        API,            //0
        DECODER,        //1
        DRIVER          //2
    }
}
