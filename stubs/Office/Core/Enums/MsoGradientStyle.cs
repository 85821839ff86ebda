// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoGradientStyle, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoGradientStyle
    {
        msoGradientMixed = -2
    }
}
