/*
 * COM-visible entry points, reachable only through IExternalCalls, that forward a topic string to
 * ExcelMailSender to send mails or to ScriptImporter to run a script by name.
 */
namespace Pridania.Miriro.Xls
{
    using System.Runtime.InteropServices;
    using Common.Contracts;
    using Common.Service.OLE;

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class ExternalCalls : IExternalCalls
    {
        public void MiriroSendMail(string topic)
        {
            ExcelMailSender.SendMailsFromSheet(topic);
        }
        public void MiriroStartScript(string topic)
        {
            ScriptImporter.RunScriptByName(topic);
        }
    }
}
