using System.Runtime.InteropServices;

namespace Pridania.Miriro.Common.Service.OLE
{
    /// <summary>
    /// The calls the Excel add-in offers other programs through its automation object
    /// </summary>
    [ComVisible(true)]
    public interface IExternalCalls
    {
        void MiriroSendMail(string topic);

        void MiriroStartScript(string topic);
    }
}
