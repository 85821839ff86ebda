namespace Pridania.Miriro.Xls.Components.TemplateTooling.Service
{
    using System;
    using System.Runtime.InteropServices;
    using Common.Contracts;

    /// <summary>
    /// Exposed to COM with a dual class interface so that Progress can be called across the COM
    /// boundary.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class TableDesignerServiceProgress : IProgressCallback, IProgressCallbackSubscriber
    {
        public event Action<string> ProgressOccured;

        public void Progress(string message)
        {
            // With no subscriber, the message is dropped.
            ProgressOccured?.Invoke(message);
        }
    }
}
