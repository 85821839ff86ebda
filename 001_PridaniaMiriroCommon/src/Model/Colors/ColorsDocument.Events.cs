/*
 * Ties a colours document to the two theme and shade display settings and to PowerPoint's window
 * selection changes. The constructor subscribes and Dispose unsubscribes the same handlers.
 */
namespace Pridania.Miriro.Common.Model.Colors
{
    public partial class ColorsDocument
    {
        /// <summary>
        /// The settings and the PowerPoint application keep references to these handlers, so this
        /// object stays alive until Dispose removes them.
        /// </summary>
        public ColorsDocument()
        {
            this.PaletteGroup = new PaletteGroup();
            var settings = PridaniaFactory.GetInstance<Configuration.Settings>();
            settings.ColorsPane_IsShowThemeColor.PropertyChanged += properties_PropertyChanged;
            settings.ColorsPane_IsShowShadeColor.PropertyChanged += properties_PropertyChanged;
            PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().WindowSelectionChange += Application_SelectionChange;
        }

        /// <summary>
        /// Removes exactly the subscriptions made by the constructor before the base disposal runs.
        /// </summary>
        public override void Dispose()
        {
            var settings = PridaniaFactory.GetInstance<Configuration.Settings>();
            settings.ColorsPane_IsShowThemeColor.PropertyChanged -= properties_PropertyChanged;
            settings.ColorsPane_IsShowShadeColor.PropertyChanged -= properties_PropertyChanged;
            PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().WindowSelectionChange -= Application_SelectionChange;
            base.Dispose();
        }
    }
}
