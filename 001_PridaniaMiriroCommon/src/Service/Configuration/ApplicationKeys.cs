namespace Pridania.Miriro.Common.Service.Configuration
{
    /// <summary>
    /// Names of the Office host applications
    /// </summary>
    public static class ApplicationKeys
    {
        /// <summary>
        /// Display name of Excel, part of the title of its main windows
        /// </summary>
        public static readonly string Application_DisplayName = "Excel";
    }
}
