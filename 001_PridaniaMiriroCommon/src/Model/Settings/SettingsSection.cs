/*
 * Top-level settings sections with a name, a help URL and a help command; the About variant adds a
 * shared update-available flag.
 */
namespace Pridania.Miriro.Common.Model.Settings
{
    using Commands;
    using Configuration;
    using Data;
    using Patterns;

    public class SettingsSection : PridaniaTreeNode
    {
        private readonly CommandBase _commandHelp;
        private readonly NotifiableObject<string> _helpUrl;

        /// <summary>
        /// One-argument sections get an empty help URL.
        /// </summary>
        public SettingsSection(string name) : this(name, string.Empty)
        { }

        public SettingsSection(string name, string helpUrl)
            : base(new Annotation(name))
        {
            // No comparer is set, so children keep the order they are added in.
            SortingComparer = null;
            _helpUrl = new NotifiableObject<string>(helpUrl);
            // The command takes the URL's value at construction, so later changes to HelpUrl do
            // not change which link it opens.
            _commandHelp = new Model.Commands.CommandOpenLink(HelpUrl.Value,  new Annotation("Help", string.Empty, ""));
        }

        public string Name => Annotation.Title.Value;

        public CommandBase CommandHelp => _commandHelp;

        public NotifiableObject<string> HelpUrl => _helpUrl;
    }

    /// <summary>
    /// Holds the update node's flag object, not a copy.
    /// </summary>
    public class SettingsSectionAbout : SettingsSection
    {
        private readonly NotifiableObject<bool> _updateAvailable;

        public SettingsSectionAbout(string name, NotifiableObject<bool> updateAvailable) : base(name)
        {
            _updateAvailable = updateAvailable;
        }

        public NotifiableObject<bool> IsUpdateAvailable => _updateAvailable;
    }
}
