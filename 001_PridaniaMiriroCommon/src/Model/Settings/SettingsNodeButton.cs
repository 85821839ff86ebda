/*
 * A settings tree node that pairs a command with an observable display string and carries an empty
 * annotation, so the node has no title of its own.
 */
namespace Pridania.Miriro.Common.Model.Settings
{
    using Data;
    using Patterns;
    using Utils;

    public class SettingsNodeButton : PridaniaTreeNode
    {
        private readonly CommandBase _command;
        private readonly NotifiableObject<string> _displayValue;

        /// <summary>
        /// Without a display value, the node gets its own new observable string.
        /// </summary>
        public SettingsNodeButton(CommandBase command)
            : this(command, new NotifiableObject<string>())
        { }

        public SettingsNodeButton(CommandBase command, string displayValue)
            : this(command, new NotifiableObject<string>(displayValue))
        { }

        /// <summary>
        /// The observable is stored as given, so a shared object such as a settings timestamp stays
        /// live in the node.
        /// </summary>
        public SettingsNodeButton(CommandBase command, NotifiableObject<string> displayValue)
            : base(Annotation.Empty)
        {
            _command = command;
            _displayValue = displayValue;
        }
        
        public CommandBase Command => _command;
        
        public NotifiableObject<string> DisplayValue => _displayValue;
    }
}
