// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): holds in memory what the add-in sets and reads back.
namespace Microsoft.Office.Interop.Outlook
{
    public class Attachment
    {
        internal Attachment(string pathName, string displayName)
        {
            PathName = pathName;
            FileName = System.IO.Path.GetFileName(pathName);
            DisplayName = displayName;
        }

        public string PathName { get; }

        public string FileName { get; }

        public string DisplayName { get; set; }
    }
}
