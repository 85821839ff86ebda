/*
 * A settings node for choosing one string from a fixed list. The selection is the caller's
 * observable, so a choice writes straight back into it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Pridania.Miriro.Common.Model.Settings
{
    using Data;
    using Patterns;

    public class SettingsNodeEnumeration : PridaniaTreeNode
    {
        private readonly ObservableCollection<string> _possibleValues;
        private readonly NotifiableObject<string> _value;

        public SettingsNodeEnumeration(NotifiableObject<string> value, string displayName, string tooltip, IEnumerable<string> possibleValues)
            : base(new Annotation(displayName, string.Empty, tooltip))
        {
            _value = value;
            // The candidates are copied into a new collection, so later changes to the source
            // sequence do not reach the node.
            _possibleValues = new ObservableCollection<string>(possibleValues);
        }

        public ObservableCollection<string> PossibleValues => _possibleValues;

        public NotifiableObject<string> SelectedValue => _value;
    }
}
