// Stand-in for the VSTO runtime (Microsoft.Office.Tools.Ribbon.RibbonCollectionBase): the add-in's collection of designer ribbons.
namespace Microsoft.Office.Tools.Ribbon
{
    public abstract class RibbonCollectionBase
    {
        protected RibbonCollectionBase(RibbonFactory factory)
        {
            Factory = factory;
        }

        public RibbonFactory Factory { get; }
    }
}
