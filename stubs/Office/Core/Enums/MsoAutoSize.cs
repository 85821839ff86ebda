// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoAutoSize, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoAutoSize
    {
        msoAutoSizeNone = 0,
        msoAutoSizeShapeToFitText = 1
    }
}
