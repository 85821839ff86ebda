// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): holds in memory what the add-in sets and reads back.
namespace Microsoft.Office.Interop.Outlook
{
    // The creatable class behind Application, as in the interop assembly.
    public class ApplicationClass : Application
    {
    }
}
