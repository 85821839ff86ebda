namespace Pridania.Miriro.Common.Model.Settings
{
    /// <summary>
    /// View model behind the settings and about dialog.
    /// </summary>
    public interface ISettingsDocument
    {
        string HelpLink { get; }
    }
}
