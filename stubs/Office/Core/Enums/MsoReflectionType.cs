// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoReflectionType, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoReflectionType
    {
        msoReflectionTypeMixed = -2,
        msoReflectionTypeNone = 0
    }
}
