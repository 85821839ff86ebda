// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoEditingType, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoEditingType
    {
        msoEditingAuto = 0,
        msoEditingSmooth = 2
    }
}
