/*
 * Stores a textbox column's grouping mode and ordered list of text format rules, and round-trips
 * them through XML. Serialize appends a grouping element and a rule container to the base element.
 * Deserialize reads both back, clearing the rule list first so that repeated loads do not
 * duplicate rules.
 */
namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal
{
    using System.Collections.Generic;
    using System.Xml.Linq;
    using Pridania.Miriro.Common.Extensions;
    using Pridania.Miriro.Ppt.Components.TableDesigner.Model.Formating;

    public class TextboxColumnConfiguration : ColumnConfiguration
    {
        private List<TextFormatRule> formatRules = new List<TextFormatRule>();

        public TextboxColumnConfiguration(TextboxColumn column) : base(column)
        { }

        public List<TextFormatRule> FormatRules
        {
            get { return this.formatRules; }
            private set { this.formatRules = value; }
        }

        public override XElement Serialize()
        {
            // Start 
            XElement root = this.SerializeInternal();

            // Grouping
            root.Add(new XElement("TextboxColumn_GroupingMode", this.GroupingMode.ToInvariantString<GroupingMode>()));

            // Formats
            XElement rules = new XElement("TextboxColumn_FormatRules");
            // Each rule serializes to its own child element in list order, so rule order and
            // StopIfTrue behaviour survive a save.
            foreach (TextFormatRule rule in this.formatRules)
            {
                rules.Add(rule.Serialize());
            }
            root.Add(rules);

            return root;
        }

        public override void Deserialize(XElement element)
        {
            this.DeserializeInternal(element);
            if (element != null)
            {
                // HasDeserialized is set only for a non-null element. The column constructors
                // check this flag to decide whether to apply their defaults.
                this.HasDeserialized = true;
            }

            // The current GroupingMode is passed as the fallback value for this setting.
            this.GroupingMode = element.FromInvariantString<GroupingMode>("TextboxColumn_GroupingMode", this.GroupingMode);

            // Clearing first makes deserialization replace the rule list rather than append to it.
            this.FormatRules.Clear();
            if (element?.Element("TextboxColumn_FormatRules") != null)
            {
                // Every child of the container becomes one rule, in document order.
                foreach (XElement ruleElement in element.Element("TextboxColumn_FormatRules").Elements())
                {
                    TextFormatRule rule = new TextFormatRule();
                    rule.FromXElement(ruleElement);
                    this.FormatRules.Add(rule);
                }
            }
        }
    }
}
