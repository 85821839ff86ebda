// Stand-in for the Outlook enumerations (Microsoft.Office.Interop.Outlook): OlItemType, with the values Office gives its members.
namespace Microsoft.Office.Interop.Outlook
{
    public enum OlItemType
    {
        olMailItem = 0
    }
}
