// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): holds in memory what the add-in sets and reads back.
namespace Microsoft.Office.Interop.Outlook
{
    public class NameSpace
    {
        public Accounts Accounts { get; } = new Accounts();
    }
}
