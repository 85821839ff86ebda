using System;
using System.Data;

namespace Pridania.Miriro.Common.Contribution.Acc
{
    /// <summary>
    /// Helper class for error handling when parsing
    /// access database tables.
    /// </summary>
    public static class AccTypeCodeConverter
    {
        /// <summary>
        /// Try to convert a typecode from DAO into a .Net type.
        /// Supports only types known by <see cref="TypeCodes"/>
        /// </summary>
        /// <param name="typeCode">DAO type code</param>
        /// <returns>null or the converted type</returns>
        public static Type TryConvertTypeCode(short typeCode)
        {
            // Stays null for any code without a case below, such as binary, long binary,
            // attachment or any complex type. Callers treat null as "skip this field".
            Type type = null;

            // The codes are const short. Supporting a new DAO type needs both a constant in
            // TypeCodes and a case here.
            switch (typeCode)
            {
                case TypeCodes.dbBoolean:
                    type = typeof(bool);
                    break;
                // The documented range of 0 through 255 fits byte exactly.
                case TypeCodes.dbByte:
                    type = typeof(byte);
                    break;
                // dbLong and dbInteger both map to int. The 2-byte range of -32768 through 32767
                // widens without loss.
                case TypeCodes.dbLong:
                    type = typeof(int);
                    break;
                case TypeCodes.dbInteger:
                    type = typeof(int);
                    break;
                // decimal holds the 8-byte scaled range exactly, including four decimal places,
                // e.g. 922337203685477.5807.
                case TypeCodes.dbCurrency:
                    type = typeof(decimal);
                    break;
                // dbSingle and dbFloat both map to the 32-bit float type.
                case TypeCodes.dbSingle:
                    type = typeof(float);
                    break;
                case TypeCodes.dbDouble:
                    type = typeof(double);
                    break;
                // dbDate and dbTime both map to DateTime.
                case TypeCodes.dbDate:
                    type = typeof(DateTime);
                    break;
                // dbText, dbMemo and dbChar all map to string, whatever their size limit.
                case TypeCodes.dbText:
                    type = typeof(string);
                    break;
                case TypeCodes.dbMemo:
                    type = typeof(string);
                    break;
                case TypeCodes.dbGUID:
                    type = typeof(Guid);
                    break;
                // The 8-byte signed integer has the same width as long.
                case TypeCodes.dbBigInt:
                    type = typeof(long);
                    break;
                case TypeCodes.dbChar:
                    type = typeof(string);
                    break;
                case TypeCodes.dbNumeric:
                    type = typeof(int);
                    break;
                // decimal covers ±79228162514264337593543950335, the same range documented for
                // dbDecimal.
                case TypeCodes.dbDecimal:
                    type = typeof(decimal);
                    break;
                case TypeCodes.dbFloat:
                    type = typeof(float);
                    break;
                case TypeCodes.dbTime:
                    type = typeof(DateTime);
                    break;
                case TypeCodes.dbTimeStamp:
                    type = typeof(TimeSpan);
                    break;
            }

            return type;
        }

        /// <summary>
        /// Simple wrapper method to set a value read from DAO
        /// </summary>
        /// <param name="row">>this one</param>
        /// <param name="column">>target adress</param>
        /// <param name="value">>value to set</param>
        public static void SafeSetValue(DataRow row, DataColumn column, object value)
        {
            // No conversion or catching happens here. The DataRow indexer applies the column type
            // and throws if the value cannot be stored in it.
            row[column] = value;
        }

        /// <summary>
        /// Type codes of the <see cref="Microsoft.Office.Interop.Access.Dao.Field"/> class.
        /// </summary>
        public static class TypeCodes
        {
            /// <summary>
            /// A Boolean value;  True or False.
            /// </summary>
            public const short dbBoolean = 1;
            /// <summary>
            /// A 1-byte unsigned integer with a valid range of 0 through 255, inclusive
            /// </summary>
            public const short dbByte = 2;
            /// <summary>
            /// A 2-byte integer with a valid range of -32768 through 32767, inclusive.
            /// </summary>
            public const short dbInteger = 3;
            /// <summary>
            /// A 4-byte integer with a valid range of -2147483648 through 2147483647, inclusive.
            /// </summary>
            public const short dbLong = 4;
            /// <summary>
            /// An 8-byte scaled integer with a valid range of -922337203685477.5808 through 922337203685477.5807, inclusive.
            /// </summary>
            public const short dbCurrency = 5;
            /// <summary>
            /// A 32-bit (4-byte) single-precision floating-point value with a valid negative range of –3.402823E38 to –1.401298E-45 and a valid positive range of 1.401298E-45 to 3.402823E38.
            /// </summary>
            public const short dbSingle = 6;
            /// <summary>
            /// A 64-bit (8-byte) double-precision floating-point value with a valid negative range of –1.79769313486231E308 to –4.94065645841247E-324 and a valid positive range of 4.94065645841247E-324 to 1.79769313486231E308.
            /// </summary>
            public const short dbDouble = 7;
            /// <summary>
            /// No constant provided. The valid range is 01/01/100 to 12/31/9999. The value is 8.
            /// </summary>
            public const short dbDate = 8;
            /// <summary>
            /// A text string. The maximum length can be set using the Field object's Size property and can be a maximum of 255 bytes.
            /// </summary>
            public const short dbText = 10;
            /// <summary>
            /// A long text string. The maximum length can be set using the Field object's Size property and can be a maximum of 65,536 bytes. The value is 12.
            /// </summary>
            public const short dbMemo = 12;
            /// <summary>
            /// A globally unique identifier (GUID).
            /// </summary>
            public const short dbGUID = 15;
            /// <summary>
            /// An 8-byte signed integer (XDAO Version 3.5)dbBigInt(XDAO) The value is 16.  
            /// </summary>
            public const short dbBigInt = 16;
            /// <summary>
            /// A 2-byte Unicode code (XDAO Version 3.5)dbChar(XDAO) The value is 18.   
            /// </summary>
            public const short dbChar = 18;
            /// <summary>
            /// A decimalvalue. (Used in replicated databases. In Microsoft Access databases, a Field object of this type is equivalent to a Field object with a dbDecimal type.) (XDAO Version 3.5)dbNumeric(XDAO). The value is 19.   
            /// </summary>
            public const short dbNumeric = 19;
            /// <summary>
            /// A 28-byte scaled integer with a valid range of -79228162514264337593543950335 through 79228162514264337593543950335, inclusive. Use this value to set Fields of the type Decimal. You can’t use it to create a field or set the Field object’s Type property. The value is 20.   
            /// </summary>
            public const short dbDecimal = 20;
            /// <summary>
            /// A floating point value. Use this value to set Fields of the type Float. You can’t use this value to create a field or set the Field object’s Type property.   dbFloat  The value is 21.
            /// </summary>
            public const short dbFloat = 21;
            /// <summary>
            /// A time-formatted field.   dbTime  The value is 22.
            /// </summary>
            public const short dbTime = 22;
            /// <summary>
            /// A timestamp-formatted field.   dbTimeStamp  The value is 23.
            /// </summary>
            public const short dbTimeStamp = 23;
            /// <summary>
            /// A long binary field (Microsoft Access OLE Object). The maximum length can be set using the Field object's Size property and can be a maximum of 1GB.   dbLongBinary  The value is 11.
            /// </summary>
            public const short dbLongBinary = 11;
            /// <summary>
            /// An attachment field. There are no constants, and the value is 101.
            /// </summary>
            public const short dbAttachment = 101;
            /// <summary>
            /// A binary value. The maximum length can bet set using the Size property and can be a maximum of 255 bytes.   dbBinary  The value is 9.
            /// </summary>
            public const short dbBinary = 9;
            /// <summary>
            /// An attachment containing a Byte.   No constant provided. The value is 102.
            /// </summary>
            public const short dbComplexByte = 102;
            /// <summary>
            /// An attachment containing a Currency value.   No constant provided. The value is 108.
            /// </summary>
            public const short dbComplexDecimal = 108;
            /// <summary>
            /// An attachment containing a Double value.   No constant provided. The value is 106.
            /// </summary>
            public const short dbComplexDouble = 106;
            /// <summary>
            /// An attachment containing a GUID value.   No constant provided. The value is 107.
            /// </summary>
            public const short dbComplexGUID = 107;
            /// <summary>
            /// An attachment containing an Integer value.   No constant provided. The value is 103.
            /// </summary>
            public const short dbComplexInteger = 103;
            /// <summary>
            /// An attachment containing a Long value.   No constant provided. The value is 104.
            /// </summary>
            public const short dbComplexLong = 104;
            /// <summary>
            /// An attachment containing a Single value.   No constant provided. The value is 105.
            /// </summary>
            public const short dbComplexSingle = 105;
            /// <summary>
            /// An attachment containing a String value.   No constant provided. The value is 109.
            /// </summary>
            public const short dbComplexText = 109;
            /// <summary>
            /// A value containing varying-length binary data. The maximum length can be set using the Field object's Size property and can be a maximum of 255 bytes. The value is 17.
            /// </summary>
            public const short dbVarBinary = 17;
        }
    }
}
