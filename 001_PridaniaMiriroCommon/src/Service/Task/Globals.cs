namespace Pridania.Miriro.Common.Service.Task
{
    /// <summary>
    ///     Knoten- und Einstellungsnamen der Konfigurationsdatei.
    /// </summary>
    public static class Globals
    {
        /// <summary>
        ///     Der Knoten der Dateiversion und allgemeiner Konfigurationsschalter.
        /// </summary>
        public static readonly string ConfigurationSection = "FileVersion";

        /// <summary>
        ///     Der Name der Einstellungsversion im <see cref="ConfigurationSection" />.
        /// </summary>
        public static readonly string SettingsVersionEntry = "Version";

        /// <summary>
        ///     Der Knoten der allgemeinen Einstellungen.
        /// </summary>
        public static readonly string DefaultSectionGroup = "General";

        /// <summary>
        ///     Der Name der Einstellung "Präsentation vereinfachen".
        /// </summary>
        public static readonly string SimplifyPresentationEntry = "IsSimplifyPresentation";

        /// <summary>
        ///     Der Name der Einstellung "zwischengespeicherte Dateien verwerfen".
        /// </summary>
        public static readonly string DropCachedFilesEntry = "IsDropCachedFiles";

        /// <summary>
        ///     Der Name der Einstellung "erfolgreiches Einfügen melden".
        /// </summary>
        public static readonly string NotifyDropEntry = "IsNotifyDrop";
    }
}
