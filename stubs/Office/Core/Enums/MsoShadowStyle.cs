// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoShadowStyle, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoShadowStyle
    {
        msoShadowStyleOuterShadow = 2
    }
}
