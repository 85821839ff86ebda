/*
 * Name-and-text rows for the settings tree, each with an observable row height. The narrow
 * subclass differs only in that height.
 */
using Pridania.Miriro.Common.Extensions;

namespace Pridania.Miriro.Common.Model.Settings
{
    using Base;
    using Data;
    using Patterns;

    public class SettingsNodeLabel : PridaniaTreeNode
    {
        private readonly NotifiableObject<string> _displayText;
        private readonly NotifiableObject<int> _height;

        public SettingsNodeLabel(string name, string tooltip, string text) 
            : base(new Annotation(name, string.Empty, tooltip))
        {
            // The default row height is 42. The text is a snapshot of the string passed in.
            _height = new NotifiableObject<int>(42);
            _displayText = new NotifiableObject<string>(text);
        }

        public NotifiableObject<string> DisplayText => _displayText;

        public NotifiableObject<int> Height => _height;
    }

    public class SettingsNodeLabelNarrow : SettingsNodeLabel
    {
        public SettingsNodeLabelNarrow(string name, string tooltip, string text)
            : base(name, tooltip, text)
        {
            // This runs after the base constructor has set 42 and overwrites it with 24, giving
            // compact rows such as the system listings.
            Height.Value = 24;
        }
    }
}
