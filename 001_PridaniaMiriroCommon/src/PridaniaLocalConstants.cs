namespace Pridania.Miriro.Common
{
    /// <summary>
    ///     Namen der lokal konfigurierten Bibliotheksziele.
    /// </summary>
    public static class PridaniaLocalConstants
    {
        /// <summary>
        ///     Der Einstellungsname des Pfades der Firmenbibliothek.
        /// </summary>
        public static readonly string CompanyDestination = "Company";
    }
}
