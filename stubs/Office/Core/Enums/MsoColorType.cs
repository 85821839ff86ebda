// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoColorType, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoColorType
    {
        msoColorTypeMixed = -2,
        msoColorTypeRGB = 1,
        msoColorTypeScheme = 2
    }
}
