using Pridania.Miriro.Common.Model.ProductTour;

namespace Pridania.Miriro.Common.Contracts
{
    /// <summary>
    /// Registry of the product guide containers of the host windows
    /// </summary>
    public interface IProductGuideContainers
    {
        /// <summary>
        /// Registers a container for the current main window
        /// </summary>
        void Register(IProductGuideContainer container);

        /// <summary>
        /// Removes a registered container
        /// </summary>
        void UnRegister(IProductGuideContainer container);

        /// <summary>
        /// Returns the container of the current main window for the location
        /// </summary>
        /// <param name="location">Location of the step</param>
        /// <param name="lazyCreateRibbon">Open the ribbon guide pane if there is no ribbon container yet</param>
        IProductGuideContainer GetByLocation(TooltipLocation location, bool lazyCreateRibbon = true);
    }
}
