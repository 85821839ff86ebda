// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoShadowType, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoShadowType
    {
        msoShadowMixed = -2
    }
}
