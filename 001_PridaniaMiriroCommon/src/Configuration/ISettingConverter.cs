namespace Pridania.Miriro.Common.Configuration
{
    /// <summary>
    ///     Überführt die Einstellungen der Konfigurationsdatei in eine neuere Version.
    /// </summary>
    public interface ISettingConverter
    {
        /// <summary>
        ///     Die Einstellungsversion, die nach dem Lauf vorliegt.
        /// </summary>
        decimal LatestVersion { get; }

        /// <summary>
        ///     Gibt an, ob die Konfiguration noch überführt werden muss.
        /// </summary>
        bool MustRun();

        /// <summary>
        ///     Überführt die Konfiguration.
        /// </summary>
        void Run();
    }
}
