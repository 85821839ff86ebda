using System.Globalization;
using System.Resources;

namespace Pridania.Miriro.Common.Properties
{
    /// <summary>
    /// Strongly typed access to the strings of Resources.resx.
    /// </summary>
    public static class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
            => resourceManager ?? (resourceManager = new ResourceManager("Pridania.Miriro.Common.Properties.Resources", typeof(Resources).Assembly));

        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// Looks up a localized string similar to Private.
        /// </summary>
        internal static string DisplayName_Private => ResourceManager.GetString("DisplayName_Private", Culture);

        /// <summary>
        /// Looks up a localized string similar to The library index is up to date.
        /// </summary>
        internal static string Library_State_OK => ResourceManager.GetString("Library_State_OK", Culture);

        /// <summary>
        /// Looks up a localized string similar to No library index was found.
        /// </summary>
        internal static string Library_State_NoIndex => ResourceManager.GetString("Library_State_NoIndex", Culture);

        /// <summary>
        /// Looks up a localized string similar to The library index is being built.
        /// </summary>
        internal static string Library_State_BuildingIndex => ResourceManager.GetString("Library_State_BuildingIndex", Culture);

        /// <summary>
        /// Looks up a localized string similar to The library index is out of date. Click to rebuild it.
        /// </summary>
        internal static string Library_State_CorruptIndex => ResourceManager.GetString("Library_State_CorruptIndex", Culture);

        /// <summary>
        /// Looks up a localized string similar to The library index is out of date and the library is read-only.
        /// </summary>
        internal static string Library_State_ReadOnlyCorruptIndex => ResourceManager.GetString("Library_State_ReadOnlyCorruptIndex", Culture);
    
        /// <summary>
        /// Looks up a localized string similar to Select one table and the shapes to place into its cells.
        /// </summary>
        public static string Message_Geometry_Error_TableFit => ResourceManager.GetString("Message_Geometry_Error_TableFit", Culture);

        /// <summary>
        /// Looks up a localized string similar to Fit shapes into table.
        /// </summary>
        public static string Message_Geometry_Error_TableFit_Title => ResourceManager.GetString("Message_Geometry_Error_TableFit_Title", Culture);

        /// <summary>
        /// Looks up a localized string similar to Merge shapes.
        /// </summary>
        public static string Analytics_Action_Shape_Merge => ResourceManager.GetString("Analytics_Action_Shape_Merge", Culture);

        /// <summary>
        /// Looks up a localized string similar to Paste in place.
        /// </summary>
        public static string Analytics_Action_Shape_PasteInPlace => ResourceManager.GetString("Analytics_Action_Shape_PasteInPlace", Culture);

        /// <summary>
        /// Looks up a localized string similar to Split shape.
        /// </summary>
        public static string Analytics_Action_Shape_Split => ResourceManager.GetString("Analytics_Action_Shape_Split", Culture);

        /// <summary>
        /// Looks up a localized string similar to Fit shapes into table.
        /// </summary>
        public static string Analytics_Action_Table_FitText => ResourceManager.GetString("Analytics_Action_Table_FitText", Culture);

        /// <summary>
        /// Looks up a localized string similar to Split table.
        /// </summary>
        public static string Analytics_Action_Table_Split => ResourceManager.GetString("Analytics_Action_Table_Split", Culture);

        /// <summary>
        /// Looks up a localized string similar to Geometry.
        /// </summary>
        public static string Analytics_Category_Geometry => ResourceManager.GetString("Analytics_Category_Geometry", Culture);
    }
}
