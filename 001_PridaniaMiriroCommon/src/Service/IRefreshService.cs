namespace Pridania.Miriro.Common.Service
{
    /// <summary>
    /// Refreshes the host add-in's user interface after the shared code changed what it shows
    /// </summary>
    public interface IRefreshService
    {
        /// <summary>
        /// Rebuilds the add-in's context menus
        /// </summary>
        /// <param name="activateApplication">True to activate the host application's window afterwards</param>
        void RefreshContextMenu(bool activateApplication = false);

        /// <summary>
        /// Refreshes the callouts shown over the document
        /// </summary>
        void RefreshCallout();
    }
}
