/*
 * Setting options as byte values assigned implicitly from zero in declaration order, so the
 * trailing comments 0 through 53 are the actual values. A member's number depends only on its
 * position. Moving, removing or inserting a member shifts every member after it and changes what
 * any stored or exchanged number means. Because the underlying type is byte, the list can grow to
 * 256 members before values run out.
 */
namespace Pelbevik.TELVINIA.v35 {
    /// <summary>
    /// Scanner settings option.
    /// </summary>
    public enum eParamOption : byte {
        /// <summary>
        /// This first member has value 0. It is also what an unset eParamOption field holds, since
        /// an enum defaults to 0.
        /// </summary>
        OPT_SYMBOLOGY,                      //0
        OPT_ABC_CODE_ONLY,                  //1
        OPT_BOOKLAND,                       //2
        OPT_CHECK_DIGIT,                    //3
        OPT_CHECK_DIGIT_ALGORITHM,          //4
        OPT_CLSI_EDITING,                   //5
        OPT_COMPOSITE_ON_UCC_EAN,           //6
        OPT_CONVERT_A_TO_X,                 //7
        OPT_CONVERT_CODE39_TO_CODE32,       //8
        OPT_CONVERT_EAN_8_TO_EAN_13,        //9
        OPT_CONVERT_INTERLEAVED2OF5_TO_EAN_13, //10
        OPT_CONVERT_RSS_TO_UPC_EAN,         //11
        OPT_CONVERT_UPC_E_TO_UPC_A,         //12
        OPT_CONVERT_UPC_E1_TO_UPC_A,        //13
        OPT_CX_CODE_ONLY,                   //14
        OPT_EXPAND_VERSION_E,               //15
        OPT_FONT,                           //16
        OPT_FULL_ASCII,                     //17
        OPT_GROUP_G,                        //18
        OPT_GROUP_H,                        //19
        OPT_IGNORE_LINK_FLAG,               //20
        OPT_INSERT_SPACE,                   //21
        OPT_INTER_CHARACTER_GAP_CHECK,      //22
        OPT_LEADING_ZERO,                   //23
        /// <summary>
        /// OPT_LENGTH_MIN is 24 and OPT_LENGTH_MAX is 25 only because of where they sit in the
        /// list; neither value is assigned explicitly.
        /// </summary>
        OPT_LENGTH_MIN,                     //24
        OPT_LENGTH_MAX,                     //25
        OPT_LIMITED,                        //26
        OPT_MESA_CODE39,                    //27
        OPT_MESA_CODE93,                    //28
        OPT_MESA_CODE128,                   //29
        OPT_MESA_EAN13,                     //30
        OPT_MESA_INTERLEAVED2OF5,           //31
        OPT_MESA_UPC_A,                     //32
        OPT_NOTIS_EDITING,                  //33
        OPT_OLDSTYLE,                       //34
        OPT_OUTPUT_MODE,                    //35
        OPT_SUPPLEMENTCODE2,                //36
        OPT_SUPPLEMENTCODE5,                //37
        OPT_SUPPLEMENTCODE_SEPARATOR,       //38
        OPT_TEMPLATE,                       //39
        OPT_TRANSMIT_APPLICATION_IDENTIFIER, //40
        OPT_TRANSMIT_CHECK_DIGIT,           //41
        OPT_TRANSMIT_DASH,                  //42
        OPT_TRANSMIT_ISBN,                  //43
        OPT_TRANSMIT_ISSN,                  //44
        OPT_TRANSMIT_ISMN,                  //45
        OPT_TRANSMIT_LEADING_A,             //46
        OPT_TRANSMIT_NUMERIC_SYSTEM_DIGIT,  //47
        OPT_TRANSMIT_S_CODE_AS_INTERLEAVED2OF5, //48
        OPT_TRANSMIT_START_STOP,            //49
        OPT_TRIOPTIC_CODE39,                //50
        OPT_UCCEAN_128,                     //51
        OPT_UPCEAN_SECURITY_LEVEL,          //52
        /// <summary>
        /// The last member has value 53. Options added after it leave all existing values
        /// unchanged.
        /// </summary>
        OPT_APPEND                          //53
    }
}
