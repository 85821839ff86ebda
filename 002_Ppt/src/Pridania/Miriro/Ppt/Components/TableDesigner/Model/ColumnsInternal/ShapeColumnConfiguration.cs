/*
 * Holds a shape column's settings: the format string, which is stored on the column itself, the
 * grouping mode, and the ordered list of conditional format rules that ShapeColumn evaluates.
 * Serialize writes these as the Format, GroupingMode and FormatRules child elements alongside the
 * base data, and Deserialize reads them back.
 */
using System.Collections.Generic;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model.Formating;
using System.Linq;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal
{
    using System.ComponentModel;
    using Pridania.Miriro.Common.Extensions;
    using System.Xml.Linq;
    using Pridania.Miriro.Ppt.Model;
    using Common.Contribution;

    /// <summary>
    /// Shape column configuration class
    /// </summary>
    public class ShapeColumnConfiguration : ColumnConfiguration
    {
        /// <summary>
        /// The list is exposed directly through FormatRules, so callers change it in place; its
        /// order is the order in which rules are evaluated.
        /// </summary>
        private readonly List<ShapeFormatRule> formatRules = new List<ShapeFormatRule>();

        public ShapeColumnConfiguration(ShapeColumn column) :
            base(column)
        {
            // Value grouping becomes the default without raising the column's grouping-changed
            // notification.
            this.Column.ExecuteWithoutGroupingChanged(() =>
            {
                this.GroupingMode = GroupingMode.ValueGrouping;
            });
        }

        public List<ShapeFormatRule> FormatRules => this.formatRules;

        [DefaultValue("")]
        public string Format
        {
            get
            {
                return this.Column.Format;
            }

            set
            {
                // Writes through to the column and raises PropertyChanged only if reading the
                // column back gives the new value, so a value the column alters or rejects raises
                // no notification.
                if (value != this.Column.Format)
                {
                    this.Column.Format = value;
                    if (value == this.Column.Format)
                    {
                        this.OnPropertyChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Serialize to XML element
        /// </summary>
        /// <returns>XML representation of instance</returns>
        public override XElement Serialize()
        {
            var result = SerializeInternal();
            // Format is always written, even when it is empty.
            result.Add(new XElement(nameof(Format), this.Format));
            result.Add(new XElement(nameof(this.GroupingMode), this.GroupingMode.ToInvariantString()));
            var rules = new XElement("FormatRules");
            foreach (var rule in this.FormatRules)
            {
                rules.Add(rule.Serialize());
            }

            result.Add(rules);
            return result;
        }

        /// <summary>
        /// Deserialize from XML element
        /// </summary>
        /// <param name="element">Source element</param>
        public override void Deserialize(XElement element)
        {
            DeserializeInternal(element);
            // A missing Format element keeps the current format and leaves HasDeserialized
            // unchanged.
            if (element?.Element(nameof(Format)) != null)
            {
                this.Format = element.Element(nameof(Format)).Value;
                HasDeserialized = true;
            }

            GroupingMode = element.FromInvariantString(nameof(GroupingMode), GroupingMode);

            // Existing rules are cleared even when the element has no FormatRules child, so
            // loading replaces the rules rather than merging them. Every child element, whatever
            // its name, becomes one rule, in document order.
            FormatRules.Clear();
            if (element?.Element("FormatRules") != null)
            {
                foreach (var ruleElement in element.Element("FormatRules").Elements())
                {
                    var rule = new ShapeFormatRule();
                    rule.FromXElement(ruleElement);
                    FormatRules.Add(rule);
                }
            }
        }
    }
}
