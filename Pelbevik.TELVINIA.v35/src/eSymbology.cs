/*
 * Barcode types as byte values with explicit numbers, so reordering the members does not change
 * any value. Zero is NOTAPPLICABLE, which is also what an uninitialised eSymbology holds. The
 * named types run from 17 (0x11) to 68 (0x44), and nothing is assigned to 1 through 16. Casting a
 * byte to this type keeps any value, so a number outside these names yields an unnamed eSymbology
 * rather than an error.
 */
namespace Pelbevik.TELVINIA.v35 {
    /// <summary>
    /// Symbology values
    /// </summary>
    public enum eSymbology : byte {
        NOTAPPLICABLE	        = 0,        // Not Applicable
        /// <summary>
        /// UPC_A starts the run at 17, and each later member is one more than the one before. The
        /// trailing hex comments match the decimal values.
        /// </summary>
        UPC_A           	    = 17,       //0x11
        UPC_E               	= 18,       //0x12
        UPC_E1              	= 19,       //0x13
        EAN8                	= 20,       //0x14
        EAN13               	= 21,       //0x15
        SUPPLEMENTCODE      	= 22,       //0x16
        UCC_COUPON_EXTENDED 	= 23,       //0x17
        CODE39              	= 24,       //0x18
        CODE93              	= 25,       //0x19
        CODE128             	= 26,       //0x1A
        INTERLEAVED2OF5		    = 27,       //0x1B
        INDUSTRIAL2OF5      	= 28,       //0x1C
        CODABAR             	= 29,       //0x1D
        KOREAN_POST         	= 30,       //0x1E
        CODE11              	= 31,       //0x1F
        MSI                 	= 32,       //0x20
        CHINESE_POST		    = 33,       //0x21
        RSS			            = 34,       //0x22
        PDF417	              	= 35,       //0x23
        ISBT128             	= 36,       //0x24
        IATA25              	= 37,       //0x25
        TELEPEN		            = 38,       //0x26
        MATRIX2OF5             	= 39,       //0x27
        COMPOSITE              	= 40,       //0x28
        DATAMATRIX          	= 41,       //0x29
        MAXICODE            	= 42,       //0x2A
        AZTECCODE           	= 43,       //0x2B
        MICROPDF            	= 44,       //0x2C
        QRCODE              	= 45,       //0x2D
        TRIOPTICCODE        	= 46,       //0x2E
        PLESSEY             	= 47,       //0x2F
        CODE32              	= 48,       //0x30
        POSICODE            	= 49,       //0x31
        JAPANESE_POST		    = 50,       //0x32
        AUSTRALIAN_POST		    = 51,       //0x33
        BRITISH_POST		    = 52,       //0x34
        CANADIAN_POST		    = 53,       //0x35
        NETHERLANDS_POST	    = 54,       //0x36
        POSTNET             	= 55,       //0x37
        OCR                 	= 56,       //0x38
        AZTEC_MESA          	= 57,       //0x39
        CODE49              	= 58,       //0x3A
        CODABLOCK           	= 59,       //0x3B
        PLANET              	= 60,       //0x3C
        TLC39		            = 61,       //0x3D
        STRAIGHT2OF5		    = 62,       //0x3E
        CODE16K		            = 63,       //0x3F
        DISCRETE2OF5  	       	= 64,       //0x40
        UK_PLESSEY	            = 65,       //0x41
        AZTEC_RUNES		        = 66,       //0x42
        USPS4CB			        = 67,       //0X43
        /// <summary>
        /// IDTAG is the highest value at 68 (0x44). C# allows the trailing comma after it, so
        /// appending a member needs no change to this line.
        /// </summary>
        IDTAG		            = 68,       //0X44
    }
}
