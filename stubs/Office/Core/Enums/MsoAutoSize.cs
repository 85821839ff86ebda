// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoAutoSize, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoAutoSize
    {
        msoAutoSizeMixed = -2,
        msoAutoSizeNone = 0,
        msoAutoSizeShapeToFitText = 1,
        msoAutoSizeTextToFitShape = 2
    }
}
