/*
 * A table-designer column that shows each cell's value as text and restyles the cell shape with
 * conditional format rules. BuildSummaryText turns the data item into text and walks the
 * configured rules in order, painting font, fill and line for each rule that matches. The three
 * bounding-shape methods (from source, to target, equality check) ask the rule list for a rule
 * matching the cell's display value. When one is found, they hand the layout's bounding style a
 * callback that treats the text, fill and line properties that rule sets differently; otherwise
 * the style runs without a callback. All rules live in the TextboxColumnConfiguration built by
 * CreateConfiguration.
 */
namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal
{
    using System.ComponentModel;
    using System.Globalization;
    using Pridania.Miriro.Common;
    using Pridania.Miriro.Common.Contribution.Models;
    using Pridania.Miriro.Common.Extensions;
    using Pridania.Miriro.Common.Model;
    using Pridania.Miriro.Common.Model.Base;
    using Pridania.Miriro.Common.Model.Ppt;
    using Pridania.Miriro.Ppt.Components.TableDesigner.Model.Formating;
    using Microsoft.Office.Core;
    using System.Linq;
    using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
    using Table = Pridania.Miriro.Ppt.Components.TableDesigner.Model.Table;


    [ColumnImage("Components.TableDesigner.Model.ColumnsInternal.Images.textbox.png")]
    [GroupingAllowed(true)]
    [DisplayName("Textbox")]
    public class TextboxColumn : Column
    {
        public TextboxColumn(
            Table parent,
            float left,
            float top,
            int slideId,
            int dataSourceIndex,
            string caption,
            PridaniaPptTableLayoutColumn layout)
            : base(parent, left, top, slideId, dataSourceIndex, caption, layout)
        {
            // `?.` yields a nullable bool, so a null Configuration gives null == false, which is
            // false. The grouping mode is therefore reset only for an existing configuration that
            // was not filled from XML.
            if (this.Configuration?.HasDeserialized == false)
            {
                // Fresh columns start without grouping, while a deserialized configuration keeps
                // the mode it stored.
                this._groupingMode = GroupingMode.NoGrouping;
            }
        }

        public TextboxColumn(
            Table parent,
            int slideId,
            int dataSourceIndex,
            string caption,
            Shape boundingShape,
            PridaniaPptTableLayoutColumn layout)
            : base(parent, slideId, dataSourceIndex, caption, boundingShape, layout)
        {
            if (this.Configuration?.HasDeserialized == false)
            {
                this._groupingMode = GroupingMode.NoGrouping;
            }
        }

        public override float DefaultWidth
        {
            // The default width is 5 centimetres, expressed in points.
            get { return 5.0f.CentimeterToPoints(); }
        }

        protected override void CreateConfiguration(System.Xml.Linq.XElement element)
        {
            // The configuration must be the textbox subtype because TextboxConfiguration() casts
            // to it. Deserializing straight away loads the stored grouping mode and rule list into
            // it.
            this.Configuration = new TextboxColumnConfiguration(this);
            this.Configuration.Deserialize(element);
        }

        public override bool SummaryAvailable => false;

        public override bool SupportsConditionalFormating => true;

        public override bool UseConditionalFormating
        {
            // Conditional formatting counts as in use exactly when at least one rule is
            // configured.
            get { return this.TextboxConfiguration().FormatRules.Count > 0; }
        }

        public override int ConditionalFormatingCount => this.TextboxConfiguration().FormatRules.Count;


        private TextboxColumnConfiguration TextboxConfiguration()
        {
            // A direct cast: it throws InvalidCastException if Configuration holds any other
            // configuration type.
            return (TextboxColumnConfiguration)this.Configuration;
        }

        internal override string BuildSummaryText(Shape shape, DataItem item)
        {
            // Always true, so the bold comparison below maps a rule's FontBold of true to msoTrue
            // and false to msoFalse.
            bool bold = true;


            string text;
            try {
                if (this.IsByteArraySource == false)
                {
                    // With a non-blank Format, the value is formatted with the current culture;
                    // for example, "{0:N2}" and 1234.5 give "1,234.50" under en-US. A blank Format
                    // falls back to DisplayValue.
                    text = string.IsNullOrWhiteSpace(this.Format) == false ?
                        string.Format(CultureInfo.CurrentCulture, this.Format, item.Value2IncludeParent) :
                        item.DisplayValue;
                }
                else
                {
                    // Try a little bit to convert encoded text contained in byte arrays
                    text = ByteArrayToString(item.Value2IncludeParent, 64);
                }

                // Rules are matched against DisplayValue rather than the formatted text, so
                // changing Format does not change which rules apply.
                if (this.TextboxConfiguration().FormatRules.Count > 0)
                {
                    string displayValue = item.DisplayValue;

                    // Rules run in list order, and each matching rule overwrites what earlier
                    // matches set. For example, a red-font rule followed by a blue-font rule, both
                    // matching, ends blue unless the first has StopIfTrue.
                    foreach (TextFormatRule rule in this.TextboxConfiguration().FormatRules)
                    {
                        bool matches = rule.ValueMatchRule(displayValue);

                        if (matches && !rule.FontColor.IsTransparent())
                        {
                            // A transparent rule colour means "not set", so only colours the rule
                            // actually defines are written to the shape.
                            shape.TextFrame2.TextRange.Font.Fill.ForeColor.RGB = rule.FontColor.ToOle();
                        }
                        if (matches && rule.FontBold.HasValue)
                        {
                            shape.TextFrame2.TextRange.Font.Bold = rule.FontBold.GetValueOrDefault() == bold ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                        }
                        if (matches && !rule.BackColor.IsTransparent())
                        {
                            shape.Fill.ForeColor.RGB = rule.BackColor.ToOle();
                            // The colour's alpha channel becomes the fill transparency, and the
                            // fill is switched visible so that a shape without fill shows the
                            // colour.
                            shape.Fill.Transparency = rule.BackColor.A.ToFloatTransparency();
                            shape.Fill.Visible = MsoTriState.msoTrue;
                        }
                        if (matches && !rule.BorderColor.IsTransparent())
                        {
                            shape.Line.ForeColor.RGB = rule.BorderColor.ToOle();
                            // The border follows the same pattern as the fill: colour, then
                            // transparency taken from the alpha channel, then forced visible.
                            shape.Line.Transparency = rule.BorderColor.A.ToFloatTransparency();
                            shape.Line.Visible = MsoTriState.msoTrue;
                        }

                        // StopIfTrue ends the walk only when its own rule matched; non-matching
                        // StopIfTrue rules are passed over.
                        if (matches && rule.StopIfTrue)
                        {
                            break;
                        }
                    }
                }
            }
            catch
            {
                // Any exception, whether from a bad format string or from applying a rule to the
                // shape, falls back to the plain display value. Formatting already written by
                // earlier rules stays on the shape.
                text = item.DisplayValue;
            }

            return text;
        }

        public override void BoundingShapeFromSource(CellAdorner adorner)
        {
            // The logger scope covers the whole operation and is disposed when the using block
            // ends, including on the exception below.
            using (PridaniaFactory.GetInstance<Pridania.Miriro.Ppt.Model.PridaniaPptServiceHost>().Logger("TextboxColumnFromSource", "adorner BoundingShape"))
            {
                // The adorner must carry a real bounding shape; without one the method throws
                // ArgumentException.
                if (adorner.BoundingShape.UnderlyingShape == null)
                {
                    throw new System.ArgumentException();
                }

                // Get the value from parent cell.
                string displayValue = adorner.Parent.DataBoundValue()?.DisplayValue;

                // If there is at least one format rule matching, choose the first, otherwise null
                TextFormatRule rule = null;
                // The && short-circuits, so TryGetFormatRule is only consulted when rules exist.
                // On success, `rule` holds the match captured by the callback below.
                if (this.UseConditionalFormating && this.TextboxConfiguration().FormatRules.TryGetFormatRule(displayValue, ref rule))
                {
                    FromSourceCustom custom = (ModelProperties properties, string name, object value) =>
                    {
                        // The callback is invoked by DoFromSource for each property, letting
                        // FilterFromSource decide how the rule-controlled properties are handled.
                        return this.FilterFromSource(rule, properties, name, value);
                    };

                    this.Layout.BoundingStyle.DoFromSource(adorner.BoundingShape.UnderlyingShape, PridaniaPptTableLayoutElementStyle.PropertiesString, custom);
                }
                else
                {
                    // With no matching rule, every property named in PropertiesString is taken
                    // from the shape without a callback.
                    this.Layout.BoundingStyle.DoFromSource(adorner.BoundingShape.UnderlyingShape, PridaniaPptTableLayoutElementStyle.PropertiesString);
                }
            }
        }


        public override void BoundingShapeToTarget(CellAdorner adorner)
        {
            // This mirrors BoundingShapeFromSource, but drives DoToTarget and uses FilterToTarget
            // as the per-property callback.
            using (PridaniaFactory.GetInstance<Pridania.Miriro.Ppt.Model.PridaniaPptServiceHost>().Logger("TextboxColumnToTarget", "adorner BoundingShape"))
            {
                if (adorner.BoundingShape.UnderlyingShape == null)
                {
                    throw new System.ArgumentException();
                }

                // Get the value from parent cell.
                string displayValue = adorner.Parent.DataBoundValue()?.DisplayValue;

                // If there is at least one format rule matching, choose the first, otherwise null
                TextFormatRule rule = null;
                if (this.UseConditionalFormating && this.TextboxConfiguration().FormatRules.TryGetFormatRule(displayValue, ref rule))
                {
                    ToTargetCustom custom = (ModelProperties properties, string name, object value) => {
                        return this.FilterToTarget(rule, properties, name, value);
                    };

                    this.Layout.BoundingStyle.DoToTarget(adorner.BoundingShape.UnderlyingShape, PridaniaPptTableLayoutElementStyle.PropertiesString, custom);
                }
                else
                {
                    this.Layout.BoundingStyle.DoToTarget(adorner.BoundingShape.UnderlyingShape, PridaniaPptTableLayoutElementStyle.PropertiesString);
                }
            }
        }


        public override SameResult HasValidBoundingShapePropertyValues(CellAdorner adorner)
        {
            // With a matching rule, CompareWithRule decides equality for the properties that rule
            // colours. Without one, the style's default comparison alone produces the result.
            using (PridaniaFactory.GetInstance<Pridania.Miriro.Ppt.Model.PridaniaPptServiceHost>().Logger("TextboxColumnHasValid", "adorner BoundingShape"))
            {
                if (adorner.BoundingShape.UnderlyingShape == null)
                {
                    throw new System.ArgumentException();
                }

                // Get the value from parent cell.
                string displayValue = adorner.Parent.DataBoundValue()?.DisplayValue;

                // If there is at least one format rule matching, choose the first, otherwise null
                TextFormatRule rule = null;
                if (this.UseConditionalFormating && this.TextboxConfiguration().FormatRules.TryGetFormatRule(displayValue, ref rule))
                {
                    IsEqualCustomMethod custom = (ModelProperties properties, string name, object value, object otherValue) => {
                        return this.CompareWithRule(rule, properties, name, value, otherValue);
                    };

                    return this.Layout.BoundingStyle.DoHasSamePropertyValues(adorner.BoundingShape.UnderlyingShape, PridaniaPptTableLayoutElementStyle.PropertiesString, custom);
                }
                else
                {
                    return this.Layout.BoundingStyle.DoHasSamePropertyValues(adorner.BoundingShape.UnderlyingShape, PridaniaPptTableLayoutElementStyle.PropertiesString);
                }
            }
        }

        /// <summary>
        /// Checks the font, fill and border colours in that order, each only when the rule sets
        /// that colour. A later check runs only while IsNullOrNotProceed holds for the earlier
        /// result. If no check ran, it returns SamePropertyValues.Nothing; for example, a rule with
        /// only BackColor set reaches only CompareFillValue.
        /// </summary>
        private SamePropertyValues CompareWithRule(TextFormatRule rule, ModelProperties properties, string name, object value, object otherValue)
        {
            SamePropertyValues result = SamePropertyValues.Nothing;

            SamePropertyValues? compared = null;

            // Text color
            if (!rule.FontColor.IsTransparent())
            {
                // The rule's FontBold is passed along with the font colour, so both are judged
                // together.
                compared = SamePropertyExtensions.CompareSharedFormatValue(properties, name, value, otherValue, rule.FontColor.ToOle(), rule.FontBold);
            }

            // Back color
            if (compared.IsNullOrNotProceed() && !rule.BackColor.IsTransparent())
            {
                compared = SamePropertyExtensions.CompareFillValue(properties, name, value, otherValue, rule.BackColor.ToOle());
            }

            // Border color
            if (compared.IsNullOrNotProceed() && !rule.BorderColor.IsTransparent())
            {
                compared = SamePropertyExtensions.CompareLineValue(properties, name, value, otherValue, rule.BorderColor.ToOle());
            }

            return compared == null ? result : compared.Value;
        }

        /// <summary>
        /// Same cascade as CompareWithRule: each filter runs only while the previous answer is null
        /// or true, and the result defaults to true when the rule sets no colour. For example, if
        /// the font filter returns false, the fill and line filters are skipped and false is
        /// returned.
        /// </summary>
        private bool FilterFromSource(TextFormatRule rule, ModelProperties properties, string name, object value)
        {
            bool result = true;
            bool? filtered = null;

            // Text color
            if (!rule.FontColor.IsTransparent())
            {
                filtered = ShapeFormatFilters.IsIgnoredTextProperty(properties, name, value);
            }

            // Back color
            if (filtered.NullOrTrue() && !rule.BackColor.IsTransparent())
            {
                filtered = ShapeFormatFilters.IsIgnoredFillProperty(properties, name, value);
            }

            // Border color
            if (filtered.NullOrTrue() && !rule.BorderColor.IsTransparent())
            {
                filtered = ShapeFormatFilters.IsIgnoredLineProperty(properties, name, value);
            }

            return filtered == null ? result : filtered.Value;
        }

        /// <summary>
        /// The counterpart of FilterFromSource for writing to the target, using the
        /// CellFormatFilters skip checks in the same font, fill, border order.
        /// </summary>
        private bool FilterToTarget(TextFormatRule rule, ModelProperties properties, string name, object value)
        {
            bool result = true;
            bool? filtered = null;

            // Text color
            if (!rule.FontColor.IsTransparent())
            {
                filtered = CellFormatFilters.IsSkippedTextProperty(properties, name, value);
            }

            // Back color
            if (filtered.NullOrTrue() && !rule.BackColor.IsTransparent())
            {
                filtered = CellFormatFilters.IsSkippedShapeFillProperty(properties, name, value);
            }

            // Border color
            if (filtered.NullOrTrue() && !rule.BorderColor.IsTransparent())
            {
                filtered = CellFormatFilters.IsSkippedShapeLineProperty(properties, name, value);
            }

            return filtered == null ? result : filtered.Value;
        }
    }
}
