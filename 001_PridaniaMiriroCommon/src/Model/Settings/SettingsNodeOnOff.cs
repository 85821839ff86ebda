/*
 * An on/off settings row bound to a caller's boolean observable, with a separate observable that
 * enables or disables the switch.
 */
using Pridania.Miriro.Common.Patterns;

namespace Pridania.Miriro.Common.Model.Settings
{
    using Data;

    public class SettingsNodeOnOff : PridaniaTreeNode
    {
        private readonly NotifiableObject<bool> _value;
        private readonly NotifiableObject<bool> _isEnabled;

        /// <summary>
        /// Without an explicit flag, the switch gets its own enabled-by-default flag, which no
        /// other object shares.
        /// </summary>
        public SettingsNodeOnOff(string displayName, string tooltip, NotifiableObject<bool> value)
            : this(displayName, tooltip, value, new NotifiableObject<bool>(true))
        { }

        public SettingsNodeOnOff(string displayName, string tooltip, NotifiableObject<bool> value, NotifiableObject<bool> isEnabled)
            : base(new Annotation(displayName, string.Empty, tooltip))
        {
            _value = value;
            _isEnabled = isEnabled;
        }

        public NotifiableObject<bool> Value => _value;
        public NotifiableObject<bool> IsEnabled => _isEnabled;
    }
}
