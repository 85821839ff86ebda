/*
 * An on/off row that also shows sample text matching the current switch state.
 */
using System.ComponentModel;

namespace Pridania.Miriro.Common.Model.Settings
{
    using Data;
    using Patterns;

    public class SettingsNodeOnOffWithExampleText : SettingsNodeOnOff
    {
        private readonly string _exampleOn;
        private readonly string _exampleOff;
        private readonly NotifiableObject<string> _exampleText;

        public SettingsNodeOnOffWithExampleText(string displayName, string tooltip, NotifiableObject<bool> value, string exampleOn, string exampleOff)
            : base(displayName, tooltip, value)
        {
            _exampleOn = exampleOn;
            _exampleOff = exampleOff;
            _exampleText = new NotifiableObject<string>();
            // Subscribing keeps ExampleText in step with later toggles. The direct call with null
            // arguments sets the initial text, which would otherwise stay unset until the first
            // change.
            this.Value.PropertyChanged += Value_PropertyChanged;
            Value_PropertyChanged(null, null);
        }

        public string ExampleOn => _exampleOn;

        public string ExampleOff => _exampleOff;

        public NotifiableObject<string> ExampleText => _exampleText;

        private void Value_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // True selects the on-example, and false selects the off-example.
            _exampleText.Value = Value.Value ? _exampleOn : _exampleOff;
        }
    }
}
