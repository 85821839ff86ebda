// Stand-in for the Office ribbon callback interface (Microsoft.Office.Core.IRibbonControl): the host hands it to ribbon callbacks.
namespace Microsoft.Office.Core
{
    public interface IRibbonControl
    {
        string Id { get; }

        object Context { get; }

        string Tag { get; }
    }
}
