// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoTriState, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoTriState
    {
        msoTrue = -1,
        msoFalse = 0,
        msoCTrue = 1,
        msoTriStateToggle = -3,
        msoTriStateMixed = -2
    }
}
