/*
 * Exposes some of the static Labels lookups as instance properties on one shared instance, so
 * bindings can reach them. Each getter asks the resource manager again on every read, so it
 * follows Labels.Culture at that moment.
 */
using Pridania.Miriro.Common.Patterns;

namespace Pridania.Miriro.Common.UI
{
    /// <summary>
    /// The <see cref="Labels"/> of the library dialogs as instance properties, for bindings.
    /// </summary>
    public class LocalizedStrings : Singleton<LocalizedStrings>
    {
        /// <summary>
        /// Returns the Quick Styles label, not a slide label, despite the property name.
        /// </summary>
        public string LibrarySlideQuickStyle => Labels.Library_Quick_Styles;

        public string LibrarySlideQuickStyleHelpLink => Labels.Library_Quick_Styles_DocLink;

        public string TooltipLibraryApplyQuickStyle => Labels.Tooltip_Library_Apply_Quick_Style;

        public string TooltipLibraryClone => Labels.Tooltip_Library_Clone;

        public string TooltipLibraryDelete => Labels.Tooltip_Library_Delete;

        public string TooltipLibraryRename => Labels.Tooltip_Library_Rename;
    }
}
