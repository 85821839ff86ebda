// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoGradientColorType, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoGradientColorType
    {
        msoGradientColorMixed = -2,
        msoGradientOneColor = 1,
        msoGradientTwoColors = 2
    }
}
