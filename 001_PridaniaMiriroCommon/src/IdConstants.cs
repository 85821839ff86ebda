namespace Pridania.Miriro.Common
{
    /// <summary>
    ///     Kennungen des Add-ins: sein Name in der Konfiguration und die Ids von Ribbon-Steuerelementen.
    /// </summary>
    public static class IdConstants
    {
        /// <summary>
        ///     Der Name des Add-ins.
        /// </summary>
        public static readonly string AddInAppName = "PridaniaMiriro";

        /// <summary>
        ///     Die Id des Ribbon-Schalters, der den Eintrag im Kontextmenü ein- und ausblendet.
        /// </summary>
        public static readonly string AddInContextMenu = "ContextMenuToggleButton";

        /// <summary>
        ///     Die Id des Ribbon-Schalters, der den Farbbereich ein- und ausblendet.
        /// </summary>
        public static readonly string AddInColorsPane = "ShowHideColorsPane";
    }
}
