namespace Pridania.Miriro.Common.Configuration
{
    /// <summary>
    ///     Die Betriebsarten, zwischen denen die Einstellung <see cref="Settings.Mode" /> wählt.
    /// </summary>
    public enum ExecutionMode
    {
        Default,
        Debug
    }
}
