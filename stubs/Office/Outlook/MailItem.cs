// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): holds in memory what the add-in sets and reads back.
namespace Microsoft.Office.Interop.Outlook
{
    public class MailItem
    {
        internal MailItem(Application application)
        {
            Application = application;
        }

        public Application Application { get; }

        public string To { get; set; } = string.Empty;

        public string CC { get; set; } = string.Empty;

        public string BCC { get; set; } = string.Empty;

        public string Subject { get; set; } = string.Empty;

        public string Body { get; set; } = string.Empty;

        public string HTMLBody { get; set; } = string.Empty;

        public string SentOnBehalfOfName { get; set; } = string.Empty;

        public string VotingOptions { get; set; } = string.Empty;

        public Account SendUsingAccount { get; set; }

        public Attachments Attachments { get; } = new Attachments();

        public bool Displayed { get; private set; }

        // No mail window exists here: Display only records that it was asked for.
        public void Display(object Modal = null)
        {
            Displayed = true;
        }
    }
}
