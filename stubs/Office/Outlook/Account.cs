// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): holds in memory what the add-in sets and reads back.
namespace Microsoft.Office.Interop.Outlook
{
    public class Account
    {
        /// <summary>
        /// Nothing sets these, so they are always null here, unlike Outlook's, which give the
        /// account's values.
        /// </summary>
        public string SmtpAddress { get; }

        public string DisplayName { get; }

        public string UserName { get; }
    }
}
