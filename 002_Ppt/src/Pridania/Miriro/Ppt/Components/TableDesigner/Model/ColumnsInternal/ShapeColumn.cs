/*
 * Builds the text and formatting of table cells whose content is a slide shape. Each cell's text
 * comes from the bound data item, either through the column's format string or by converting a
 * byte-array source. Conditional format rules kept in ShapeColumnConfiguration are then applied to
 * the shape's font, fill and line. The three bounding-shape methods look up the rule matching the
 * cell's display value. When one matches, they hand the layout's bounding style a per-property
 * callback so that rule-controlled text, fill and line properties are handled separately. All rule
 * members assume Configuration was set by CreateConfiguration.
 */
using System.Collections.Generic;
using System.Linq;
namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Reflection;
    using System.Xml.Linq;
    using Pridania.Miriro.Common;
    using Pridania.Miriro.Common.Contribution;
    using Pridania.Miriro.Common.Contribution.Models;
    using Pridania.Miriro.Common.Extensions;
    using Pridania.Miriro.Common.Model.Base;
    using Pridania.Miriro.Ppt.Model;
    using Pridania.Miriro.Common.Model;
    using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
    using MsoTriState = Microsoft.Office.Core.MsoTriState;
    using Model.Formating;

    /// <summary>
    /// Table column based on shape on slide
    /// </summary>
    [DisplayName("Shape")]
    [GroupingAllowed(true)]
    [ColumnImage("Components.TableDesigner.Model.ColumnsInternal.Images.shape.png")]
    public class ShapeColumn : Column
    {
        public ShapeColumn(Table parent, float left, float top, int slideId, int dataSourceIndex, string caption, PridaniaPptTableLayoutColumn layout) :
            base(parent, left, top, slideId, dataSourceIndex, caption, layout)
        {
        }

        public ShapeColumn(Table parent, int slideId, int dataSourceIndex, string caption, Shape boundingShape, PridaniaPptTableLayoutColumn layout) :
            base(parent, slideId, dataSourceIndex, caption, boundingShape, layout)
        {
        }

        protected override void CreateConfiguration(XElement element)
        {
            // The configuration is created as the shape-specific type before the XML is read,
            // because every rule-related member below casts Configuration to
            // ShapeColumnConfiguration.
            Configuration = new ShapeColumnConfiguration(this);
            Configuration.Deserialize(element);
        }

        public override bool SummaryAvailable => false;

        public override bool SupportsConditionalFormating => true;

        /// <summary>
        /// Formatting counts as active once a single rule exists; no rule is evaluated here.
        /// </summary>
        public override bool UseConditionalFormating => this.ShapeConfiguration().FormatRules.Count > 0;

        public override int ConditionalFormatingCount => this.ShapeConfiguration().FormatRules.Count;

        /// <summary>
        /// This is a direct cast, so it throws InvalidCastException if Configuration holds any
        /// other configuration type.
        /// </summary>
        private ShapeColumnConfiguration ShapeConfiguration()
        {
            return (ShapeColumnConfiguration) Configuration;
        }

        /// <summary>
        /// Returns the cell text and, as a side effect, restyles the shape for every matching rule.
        /// Rules run in list order, so a later match overwrites what an earlier one set unless
        /// StopIfTrue ends the loop. For example, if rule 1 (red font) and rule 2 (blue font) both
        /// match, the font ends blue. Any exception, including one from string.Format or a COM
        /// call, falls back to the display value, and any styling already applied stays.
        /// </summary>
        internal override string BuildSummaryText(Shape shape, DataItem item)
        {
            var str = string.Empty;

            try
            {
                if (!this.IsByteArraySource)
                {
                    // With no format string, a null item gives null text. With a format string, a
                    // null item throws here, and the catch then returns null.
                    str = string.IsNullOrWhiteSpace(this.Format) ? item?.DisplayValue : string.Format(CultureInfo.CurrentCulture, this.Format, item.Value2IncludeParent);
                }
                else
                {
                    // Byte-array sources are converted by ByteArrayToString instead of being
                    // formatted.
                    str = this.ByteArrayToString(item.Value2IncludeParent, 64);
                }

                // Formating values matching rules
                if (UseConditionalFormating)
                {
                    // Rules match against the display value, not the formatted text, so the format
                    // string never changes which rule applies.
                    var value = item?.DisplayValue;
                    foreach (var rule in ShapeConfiguration().FormatRules)
                    {
                        var ruleMatched = rule.ValueMatchRule(value);
                        // A transparent colour means the rule leaves that property unchanged.
                        if (ruleMatched && !rule.FontColor.IsTransparent())
                        {
                            shape.TextFrame2.TextRange.Font.Fill.ForeColor.RGB = rule.FontColor.ToOle();
                        }

                        if (ruleMatched && rule.FontBold.HasValue)
                        {
                            // FontBold is nullable; null leaves the shape's boldness as it is.
                            shape.TextFrame2.TextRange.Font.Bold = rule.FontBold.GetValueOrDefault() ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                        }

                        if (ruleMatched && !rule.BackColor.IsTransparent())
                        {
                            shape.Fill.ForeColor.RGB = rule.BackColor.ToOle();
                            // The colour's alpha becomes the fill's transparency. Visible is
                            // forced on so the colour shows even if the shape had no fill.
                            shape.Fill.Transparency = rule.BackColor.A.ToFloatTransparency();
                            shape.Fill.Visible = MsoTriState.msoTrue;
                        }

                        if (ruleMatched && !rule.BorderColor.IsTransparent())
                        {
                            shape.Line.ForeColor.RGB = rule.BorderColor.ToOle();
                            shape.Line.Transparency = rule.BorderColor.A.ToFloatTransparency();
                            shape.Line.Visible = MsoTriState.msoTrue;
                        }

                        // Only a rule that both matches and has StopIfTrue set ends the loop; a
                        // non-matching rule never stops it.
                        if (ruleMatched && rule.StopIfTrue)
                        {
                            break;
                        }
                    }
                }
            }
            catch
            {
                str = item?.DisplayValue;
            }
            return str;
        }

        /// <summary>
        /// Runs the bounding style's DoFromSource on the cell's underlying shape and throws
        /// ArgumentException when there is none. With a matching rule, FilterFromSource decides
        /// each property; otherwise no callback is passed. The logger scope is disposed when the
        /// method ends.
        /// </summary>
        public override void BoundingShapeFromSource(CellAdorner adorner)
        {
            using (var logger = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(MethodBase.GetCurrentMethod().DeclaringType?.Name, MethodBase.GetCurrentMethod().Name))
            {
                if (adorner.BoundingShape.UnderlyingShape == null)
                {
                    throw new ArgumentException();
                }

                // When the cell has no bound value, null is passed to TryGetFormatRule.
                var value = adorner.Parent.DataBoundValue()?.DisplayValue;
                ShapeFormatRule rule = null;
                if (UseConditionalFormating && ShapeConfiguration().FormatRules.TryGetFormatRule(value, ref rule))
                {
                    // The lambda captures the matched rule, so every property callback sees the
                    // same rule.
                    var custom = new FromSourceCustom((model, property, propertyValue) => this.FilterFromSource(rule, model, property, propertyValue));
                    Layout.BoundingStyle.DoFromSource(adorner.BoundingShape.UnderlyingShape, ModelProperties.xy, custom);
                }
                else
                {
                    Layout.BoundingStyle.DoFromSource(adorner.BoundingShape.UnderlyingShape, ModelProperties.xy, null);
                }
            }
        }

        /// <summary>
        /// Mirrors BoundingShapeFromSource, but runs DoToTarget with FilterToTarget as the
        /// per-property callback.
        /// </summary>
        public override void BoundingShapeToTarget(CellAdorner adorner)
        {
            using (var logger = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(MethodBase.GetCurrentMethod().DeclaringType?.Name, MethodBase.GetCurrentMethod().Name))
            {
                if (adorner.BoundingShape.UnderlyingShape == null)
                {
                    throw new ArgumentException();
                }

                var value = adorner.Parent.DataBoundValue()?.DisplayValue;
                ShapeFormatRule rule = null;
                if (UseConditionalFormating && ShapeConfiguration().FormatRules.TryGetFormatRule(value, ref rule))
                {
                    // override values from rule if exists
                    var custom = new ToTargetCustom((model, property, propertyValue) => this.FilterToTarget(rule, model, property, propertyValue));
                    Layout.BoundingStyle.DoToTarget(adorner.BoundingShape.UnderlyingShape, ModelProperties.xy, custom);
                }
                else
                {
                    Layout.BoundingStyle.DoToTarget(adorner.BoundingShape.UnderlyingShape, ModelProperties.xy, null);
                }
            }
        }

        /// <summary>
        /// Reports through DoHasSamePropertyValues whether the shape's bounding properties agree
        /// with the layout. With a matching rule, properties are compared through
        /// CompareRuleValues.
        /// </summary>
        public override SameResult HasValidBoundingShapePropertyValues(CellAdorner adorner)
        {
            using (var logger = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(MethodBase.GetCurrentMethod().DeclaringType?.Name, MethodBase.GetCurrentMethod().Name))
            {
                if (adorner.BoundingShape.UnderlyingShape == null)
                {
                    throw new ArgumentException();
                }

                // Get corespondent format rule
                var value = adorner.Parent.DataBoundValue()?.DisplayValue;
                ShapeFormatRule rule = null;
                if (UseConditionalFormating && ShapeConfiguration().FormatRules.TryGetFormatRule(value, ref rule))
                {
                    // override values from rule if exists
                    var custom = new IsEqualCustomMethod((model, property, uiValue, modelValue) => this.CompareRuleValues(rule, model, property, uiValue, modelValue));
                    return Layout.BoundingStyle.DoHasSamePropertyValues(adorner.BoundingShape.UnderlyingShape, ModelProperties.xy, custom);
                }
                else
                {
                    return Layout.BoundingStyle.DoHasSamePropertyValues(adorner.BoundingShape.UnderlyingShape, ModelProperties.xy, null);
                }
            }
        }

        /// <summary>
        /// Checks the font group, then fill, then line, each only when the rule's colour for that
        /// group is not transparent. A later group runs only while the result is still null or not
        /// proceeded, and returns default(SamePropertyValues) when no group runs. FontBold is
        /// passed only inside the font branch, so a rule with bold set but a transparent font
        /// colour adds nothing here.
        /// </summary>
        private SamePropertyValues CompareRuleValues(ShapeFormatRule rule, ModelProperties model, string modelProperty, object uiValue, object modelValue)
        {
            SamePropertyValues? result = null;
            // fonts, note: for object with samevalueoptions inherited 
            if (!rule.FontColor.IsTransparent())
            {
                result = SamePropertyExtensions.CompareSharedFormatValue(model, modelProperty, uiValue, modelValue, rule.FontColor.ToOle(), rule.FontBold);
            }

            // if there is no result yet or it was not proceeded, continue and rewrite
            if (SamePropertyValuesExtensions.IsNullOrNotProceed(result) && !rule.BackColor.IsTransparent())
            {
                result = SamePropertyExtensions.CompareFillValue(model, modelProperty, uiValue, modelValue, rule.BackColor.ToOle());
            }

            if (SamePropertyValuesExtensions.IsNullOrNotProceed(result) && !rule.BorderColor.IsTransparent())
            {
                result = SamePropertyExtensions.CompareLineValue(model, modelProperty, uiValue, modelValue, rule.BorderColor.ToOle());
            }

            return result ?? default(SamePropertyValues);
        }

        /// <summary>
        /// Chains the text, fill and line filters in that order. A true result lets the next
        /// enabled group overwrite it, while a false result stops the chain. For example, if the
        /// font colour is set and IsIgnoredTextProperty returns false, the method returns false
        /// without checking fill or line. It returns true when the rule sets none of the three
        /// colours.
        /// </summary>
        private bool FilterFromSource(ShapeFormatRule rule, ModelProperties model, string modelProperty, object value)
        {
            bool? result = null;

            // fonts, note: for object with samevalueoptions inherited 
            if (!rule.FontColor.IsTransparent())
            {
                result = ShapeFormatFilters.IsIgnoredTextProperty(model, modelProperty, value);
            }

            // if there is no result yet or it is true, continue and rewrite
            if (result.NullOrTrue() && !rule.BackColor.IsTransparent())
            {
                result = ShapeFormatFilters.IsIgnoredFillProperty(model, modelProperty, value);
            }

            if (result.NullOrTrue() && !rule.BorderColor.IsTransparent())
            {
                result = ShapeFormatFilters.IsIgnoredLineProperty(model, modelProperty, value);
            }

            return result ?? true;
        }

        /// <summary>
        /// Uses the same chaining as FilterFromSource, but with the CellFormatFilters skip checks
        /// used when writing to the target.
        /// </summary>
        private bool FilterToTarget(ShapeFormatRule rule, ModelProperties model, string modelProperty, object value)
        {
            bool? result = null;

            // fonts, note: for object with samevalueoptions inherited 
            if (!rule.FontColor.IsTransparent())
            {
                result = CellFormatFilters.IsSkippedTextProperty(model, modelProperty, value);
            }

            // if there is no result yet or it is true, continue and rewrite
            if (result.NullOrTrue() && !rule.BackColor.IsTransparent())
            {
                result = CellFormatFilters.IsSkippedShapeFillProperty(model, modelProperty, value);
            }

            if (result.NullOrTrue() && !rule.BorderColor.IsTransparent())
            {
                result = CellFormatFilters.IsSkippedShapeLineProperty(model, modelProperty, value);
            }

            return result ?? true;
        }
    }
}
