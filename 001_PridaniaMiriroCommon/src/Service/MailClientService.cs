/*
 * Opens a new Outlook mail window filled from a MailMessage, using a running Outlook instance
 * through COM or starting one. CreateMail picks the sending account whose SMTP address matches,
 * ignoring case, and shows the item. It then sets the recipients, the subject, a body wrapped in a
 * font tag placed above the item's existing HTML, the voting options and the attachments. The mail
 * is shown to the user, and CreateMail does not send it.
 */
using Pridania.Miriro.Common.Logging;
using Pridania.Miriro.Common.Utils;
using Microsoft.Office.Interop.Outlook;
using MSOutlook = Microsoft.Office.Interop.Outlook;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Pridania.Miriro.Common.Service
{
    public class MailClientService
    {
        public MailClientService()
        {
        }

        public void CreateMail(MailMessage message)
        {
            var objApp = GetActiveOutlook();
            // CreateItem returns an untyped COM object, so the cast to MailItem is needed to reach
            // mail properties.
            var objMail = (MailItem)objApp.CreateItem(OlItemType.olMailItem);

            // If no account's SMTP address matches SendUsingAccount, SendUsingAccount is left
            // unset on the item.
            foreach (Account account in objApp.Session.Accounts)
            {
                if (string.Equals(account.SmtpAddress, message.SendUsingAccount, StringComparison.OrdinalIgnoreCase))
                {
                    objMail.SendUsingAccount = account;
                    break;
                }
            }

            objMail.SentOnBehalfOfName = message.SentOnBehalfOfName;
            // The window is shown before the recipients and body are set. The body is built by
            // reading objMail.HTMLBody afterwards, so whatever the item holds at that point stays
            // below the new text.
            objMail.Display();
            objMail.To = message.To;
            objMail.CC  = message.CC;
            objMail.BCC = message.BCC;

            objMail.Subject = message.Subject;
            // The caller's HTML is wrapped in a fixed font face, color and size, and a line break
            // separates it from the existing body.
            objMail.HTMLBody = "<font face=\"MS Sans Serif\" color=\"#282828\" size=\"2\">" + message.HTMLBody + "</font> <br> " + objMail.HTMLBody;

            objMail.VotingOptions = message.StrVotingButtons;

            // Attachments are added in list order. The first one that fails logs a warning and
            // throws an IOException naming that path, leaving earlier attachments on the mail that
            // is already displayed.
            for (int i = 0; i < message.Attachments.Count; i++)
            {
                try
                {
                    objMail.Attachments.Add(message.Attachments[i]);
                }
                catch (System.Exception ex)
                {
                    var logger = PridaniaFactory.GetInstance<ILogger>();
                    logger.LogWarning(ex);
                    throw new System.IO.IOException($"File <{message.Attachments[i].ToString()}> not available",ex);   
                }
            }
        }

        /// <summary>
        /// GetActiveObject throws when no Outlook instance is registered as running; any exception
        /// here starts a new instance instead.
        /// </summary>
        private MSOutlook.Application GetActiveOutlook()
        {
            MSOutlook.Application app = null;

            try
            {
                app = (MSOutlook.Application)Marshal.GetActiveObject("Outlook.Application");
            }
            catch (System.Exception)
            {
                app = new MSOutlook.ApplicationClass();
            }

            return app;
        }

        /// <summary>
        /// Quits the given Outlook instance and ignores any error Quit raises.
        /// </summary>
        private void Dispose(MSOutlook.Application app)
        {
            Execute.Call(app.Quit, Execute.CatchMode.CatchDoNothing);
        }

        /// <summary>
        /// Data for CreateMail. All string fields start empty except the voting-button string,
        /// which starts null. Attachments exposes the list itself, so callers add file paths to it
        /// directly.
        /// </summary>
        public class MailMessage
        {
            private bool automaticSending;
            private string strVotingButtons;
            private string sendUsingAccount = string.Empty;
            private string sentOnBehalfOfName = string.Empty;
            private string to = string.Empty;
            private string cc = string.Empty;
            private string bcc = string.Empty;
            private string subject = string.Empty;
            private string htmlBody = string.Empty;
            private List<string> attachments = new List<string>();

            public MailMessage()
            {
            }

            public string SendUsingAccount
            {
                get { return sendUsingAccount; }
                set { sendUsingAccount = value; }
            }

            public string SentOnBehalfOfName
            {
                get { return sentOnBehalfOfName; }
                set { sentOnBehalfOfName = value; }
            }

            public string To
            {
                get { return to; }
                set { to = value; }
            }

            public string CC
            {
                get { return cc; }
                set { cc = value; }
            }

            public string BCC
            {
                get { return bcc; }
                set { bcc = value; }
            }

            public string Subject
            {
                get { return subject; }
                set { subject = value; }
            }

            public string HTMLBody
            {
                get { return htmlBody; }
                set { htmlBody = value; }
            }

            public List<string> Attachments
            {
                get { return attachments; }
            }

            private void SetAttachments(List<string> value)
            {
                attachments = value;
            }

            public bool AutomaticSending
            {
                get { return automaticSending; }
                set { automaticSending = value; }
            }

            /// <summary>
            /// Passed unchanged to the mail's VotingOptions.
            /// </summary>
            public string StrVotingButtons
            {
                get { return strVotingButtons; }
                set { strVotingButtons = value; }
            }
        }
    }
}
