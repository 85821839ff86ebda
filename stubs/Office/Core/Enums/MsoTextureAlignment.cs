// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoTextureAlignment, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoTextureAlignment
    {
        msoTextureTopLeft = 0
    }
}
