// Stand-in for the VSTO runtime (Microsoft.VisualStudio.Tools.Applications.Runtime): the calls the host makes on an add-in, in this order.
using Microsoft.Office.Core;

namespace Microsoft.VisualStudio.Tools.Applications.Runtime
{
    public interface IEntryPoint
    {
        void Initialize();

        void InitializeDataBindings();

        void FinishInitialization();

        IRibbonExtensibility CreateRibbonExtensibilityObject();

        object RequestComAddInAutomationService();

        void OnShutdown();
    }
}
