/*
 * Holds a settable shutdown flag; InvokerService rethrows invoke failures only while this flag is
 * false.
 */
namespace Pridania.Miriro.Common.Service
{
    public class ShutdownService
    {
        private bool isShutDown;

        public ShutdownService()
        {
        }

        public bool IsShutdown
        {
            get => isShutDown;
            set => isShutDown = value;
        }
    }
}
