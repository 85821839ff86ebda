// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoReflectionType, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoReflectionType
    {
        msoReflectionTypeMixed = -2,
        msoReflectionTypeNone = 0,
        msoReflectionType1 = 1,
        msoReflectionType2 = 2,
        msoReflectionType3 = 3,
        msoReflectionType4 = 4,
        msoReflectionType5 = 5,
        msoReflectionType6 = 6,
        msoReflectionType7 = 7,
        msoReflectionType8 = 8,
        msoReflectionType9 = 9
    }
}
