// Stand-in for the PowerPoint enumerations (Microsoft.Office.Interop.PowerPoint): PpMouseActivation, with the values Office gives its members.
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpMouseActivation
    {
        ppMouseClick = 1,
        ppMouseOver = 2
    }
}
