// Stand-in for the VSTO runtime (Microsoft.Office.Tools.Factory): creates the runtime's objects for an add-in.
namespace Microsoft.Office.Tools
{
    public class Factory
    {
        private readonly Ribbon.RibbonFactory _ribbonFactory = new Ribbon.RibbonFactory();

        public Ribbon.RibbonFactory GetRibbonFactory()
        {
            return _ribbonFactory;
        }

        public CustomTaskPaneCollection CreateCustomTaskPaneCollection(object host, object hostWindow, string name, string primaryCookie, object owner)
        {
            return new CustomTaskPaneCollection();
        }
    }
}
