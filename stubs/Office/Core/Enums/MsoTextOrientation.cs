// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoTextOrientation, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoTextOrientation
    {
        msoTextOrientationHorizontal = 1
    }
}
