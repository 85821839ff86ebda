/*
 * NumberColumn is a table-designer column for numeric data. It formats values with a numeric
 * format string, computes a Total or Average summary over the data-bound rows, and applies
 * conditional format rules (font colour, bold, fill, border) to shapes. NumberColumnConfiguration
 * owns the rule list and passes Format and SummaryMode through to the column, so the column and
 * its configuration share one state; it also reads and writes that state as XML. The
 * bounding-shape transfer and compare methods look up a rule for the cell's value and hand
 * rule-aware property filters to the layout's BoundingStyle.
 */
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Contribution.Models;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Model.Base;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model.Formating;
using Pridania.Miriro.Ppt.Components.TableDesigner.Service;
using Pridania.Miriro.Ppt.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal
{
    /// <summary>
    /// Implements Column types.
    /// </summary>
    [DisplayName("Number")]
    [ColumnImage("Components.TableDesigner.Model.ColumnsInternal.Images.number.png")]
    [GroupingAllowed(true)]
    public class NumberColumn : Column
    {
        #region fields

        /// <summary>
        /// Starts as Total, so a new column shows a summary until the mode is set to None, which is
        /// the only value that makes SummaryAvailable false.
        /// </summary>
        private NumberColumnSummaryMode summaryMode = NumberColumnSummaryMode.Total;

        #endregion

        #region ctor

        /// <summary>
        /// Internal ctor.
        /// Create instance from existing layout element for using external on table level.
        /// </summary>
        public NumberColumn(Table parent, float left, float top, int slideId, int dataSourceIndex, string caption, PridaniaPptTableLayoutColumn layout) :
            base(parent, left, top, slideId, dataSourceIndex, caption, layout)
        {
            // The null-conditional makes a null Configuration compare as not-false, so the default
            // is applied only when a configuration exists and did not read a Format element. In
            // en-US, "#,0.00" turns 1234.5 into "1,234.50".
            if (Configuration?.HasDeserialized == false)
            {
                _format = "#,0.00";
            }
        }

        /// <summary>
        /// Internal ctor.
        /// Create instance from existing bounding shape.
        /// </summary>
        public NumberColumn(Table parent, int slideId, int dataSourceIndex, string caption, Microsoft.Office.Interop.PowerPoint.Shape boundingShape, PridaniaPptTableLayoutColumn layout) :
            base(parent, slideId, dataSourceIndex, caption, boundingShape, layout)
        {
            // Same rule as the other constructor: a deserialized Format is kept, otherwise the
            // two-decimal grouped default is used.
            if (Configuration?.HasDeserialized == false)
            {
                _format = "#,0.00";
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets value which represent default with when adding new column using table wizard.
        /// </summary>
        public override float DefaultWidth
        {
            // Expressed in centimetres and converted through CentimeterToPoints, because shape
            // sizes elsewhere are in points.
            get { return 2f.CentimeterToPoints(); }
        }

        /// <summary>
        /// Gets value which determine if column type has ability to use Format property.
        /// </summary>
        public override bool FormatAllowed
        {
            get { return true; }
        }

        /// <summary>
        /// Gets value which indicates whether the column is allowed to display summary.
        /// </summary>
        public override bool SummaryAllowed
        {
            get { return true; }
        }

        /// <summary>
        /// Gets value which indicate if content column is able to display summary.
        /// </summary>
        public override bool SummaryAvailable
        {
            get { return summaryMode != NumberColumnSummaryMode.None; }
        }

        /// <summary>
        /// Gets or sets mode of Summary display.
        /// </summary>
        public NumberColumnSummaryMode SummaryMode
        {
            get { return summaryMode; }
            set
            {
                // Only stores the value; change notification is raised by
                // NumberColumnConfiguration.SummaryMode, which is the setter the designer binds
                // to.
                if (value != summaryMode)
                {
                    summaryMode = value;
                }
            }
        }

        /// <summary>
        /// Gets value which determine if column type has ability to use Format Conditions property.
        /// </summary>
        public override bool SupportsConditionalFormating
        {
            get { return true; }
        }

        /// <summary>
        /// Gets value indicating whether column use Format Conditions.
        /// </summary>
        public override bool UseConditionalFormating
        {
            get
            {
                // Goes through NumberConfiguration(), so it needs a configuration of type
                // NumberColumnConfiguration; a different type throws InvalidCastException and a
                // null one throws on FormatRules.
                return NumberConfiguration().FormatRules.Count > 0;
            }
        }

        /// <summary>
        /// Gets value indicating count of defined Format Conditions of column.
        /// </summary>
        public override int ConditionalFormatingCount
        {
            get
            {
                return NumberConfiguration().FormatRules.Count;
            }
        }

        #endregion

        #region private method

        /// <summary>
        /// Hard cast with no type check; CreateConfiguration is what guarantees the expected type.
        /// </summary>
        private NumberColumnConfiguration NumberConfiguration()
        {
            return (NumberColumnConfiguration)Configuration;
        }

        /// <summary>
        /// Creates configuration from xml element.
        /// </summary>
        protected override void CreateConfiguration(XElement element)
        {
            // The configuration is constructed first so its constructor defaults (ExcelGrouping,
            // grouping mode list) exist, and Deserialize then overwrites only the values present
            // in the element.
            Configuration = new NumberColumnConfiguration(this);
            Configuration.Deserialize(element);
        }

        #endregion

        #region Overridden

        internal override void FormatFromSource(Column source)
        {
            // The base copies the shared formatting; SummaryMode is copied only when the source is
            // also a NumberColumn, so other column types leave it unchanged.
            base.FormatFromSource(source);

            if (source is NumberColumn number)
            {
                SummaryMode = number.SummaryMode;
            }
        }

        /// <summary>
        /// Callers must check SummaryAvailable first, because None (or any other mode) throws
        /// IndexOutOfRangeException. The number is wrapped as both value and display value and
        /// formatted through BuildSummaryText with a null shape, so only Format applies and no rule
        /// colours are set.
        /// </summary>
        internal override string GetSumaryText(TablePaintMode tablePaintMode)
        {
            double value = 0;

            switch (SummaryMode)
            {
                case NumberColumnSummaryMode.Total:
                case NumberColumnSummaryMode.Average:
                    value = GetSummaryText(tablePaintMode, SummaryMode);
                    break;
                default:
                    throw new IndexOutOfRangeException();
            }

            return BuildSummaryText(null, new DataItem(value, value));
        }

        /// <summary>
        /// Returns 0 when the bound data column is not numeric; count then stays 0, so Average also
        /// yields 0.
        /// </summary>
        private double GetSummaryText(TablePaintMode tablePaintMode, NumberColumnSummaryMode summaryMode)
        {
            double sumValue = 0;
            int count = 0;
            if (Table.DataProvider.Columns2()[DataSourceIndex].IsNumberTypeDataColumn())
            {
                double value = 0;

                // Only calculate for values, not for captions - skip index 0. Skip last row if contains summery results (LastRowDataSourceIndex).
                switch (tablePaintMode)
                {
                    // Rows are walked from StartRowDataSourceIndex to the last index inclusive.
                    // When LastRowDataSourceIndex is null, TableSummaryLastRowIndex is used if it
                    // is above 0. If both are missing, the comparison against a null int? is
                    // false, the loop does not run and the sum is 0.
                    case TablePaintMode.PrimaryDataSourceType:
                        {
                            var rows = Table.DataProvider.Rows();

                            int rowIndex = Table.StartRowDataSourceIndex;
                            int? lastRowIndex = Table.LastRowDataSourceIndex;
                            if (!lastRowIndex.HasValue && Table.TableSummaryLastRowIndex > 0)
                            {
                                lastRowIndex = Table.TableSummaryLastRowIndex;
                            }

                            var mergedItems = new List<DataItem>();
                            for (int i = rowIndex; i <= lastRowIndex; i++)
                            {
                                // Items that fail conversion to double are skipped and do not
                                // count toward the average. Merged items count once per
                                // MergeSource: three rows merged from one source worth 10 add 10
                                // once and raise count by 1.
                                var item = rows[i][DataSourceIndex];
                                var numberValue = item.TryGetConvertedValue<double>(out var success);
                                if (success)
                                {
                                    if (item.IsMerged == false)
                                    {
                                        value += numberValue;
                                        count++;
                                    }
                                    else if (item.IsMerged && mergedItems.Contains(item.MergeSource) == false)
                                    {
                                        value += numberValue;
                                        count++;
                                        mergedItems.Add(item.MergeSource);
                                    }
                                }
                            }

                            break;
                        }
                    // Every item collection in DataSource2 is visited with no start or end bounds,
                    // using the element at DataSourceIndex. The same conversion and merge
                    // de-duplication rules apply as in the row branch.
                    default:
                        {
                            var mergedItems = new List<DataItem>();
                            foreach (var itemCollection in Table.DataProvider.DataSource2)
                            {
                                var item = itemCollection.ElementAt(DataSourceIndex);
                                var numberValue = item.TryGetConvertedValue<double>(out var success);
                                if (success)
                                {
                                    if (item.IsMerged == false)
                                    {
                                        value += numberValue;
                                        count++;
                                    }
                                    else if (item.IsMerged && mergedItems.Contains(item.MergeSource) == false)
                                    {
                                        value += numberValue;
                                        count++;
                                        mergedItems.Add(item.MergeSource);
                                    }
                                }
                            }
                            break;
                        }
                }

                sumValue = value;
            }
            else
            {
                sumValue = 0;
            }

            // The average divides by count, which includes only converted, de-duplicated items.
            // For 10, 20 and a non-numeric cell the result is 30 / 2 = 15. A count of 0 returns 0
            // instead of the NaN that 0/0 gives for doubles.
            if (summaryMode == NumberColumnSummaryMode.Average)
            {
                sumValue = count > 0 ? sumValue / count : 0;
            }
            return sumValue;
        }

        internal override string BuildSummaryText(Microsoft.Office.Interop.PowerPoint.Shape shape, DataItem sourceValue)
        {
            // The raw display value is the fallback whenever Format is blank, conversion fails, or
            // anything in the try block throws.
            string result = sourceValue.DisplayValue;
            try
            {
                if (!String.IsNullOrWhiteSpace(Format))
                {
                    double formatNumber = sourceValue.TryGetConvertedValue<double>(out bool success);
                    // Formats with the current culture, so separators follow the user's locale
                    // rather than the invariant one.
                    result = success ? formatNumber.ToString(Format, CultureInfo.CurrentCulture) : sourceValue.DisplayValue;
                }

                // Colouring needs a shape and at least one rule. Rules are tried in list order,
                // and a later matching rule overwrites properties set by an earlier one unless
                // StopIfTrue ends the loop.
                if (shape != null && NumberConfiguration().FormatRules.Count > 0)
                {
                    // Apply colors
                    var numberValue = sourceValue.TryGetConvertedValue<double>(out var success);
                    if (success)
                    {
                        foreach (var formatRule in NumberConfiguration().FormatRules)
                        {
                            var match = formatRule.ValueMatchRule(numberValue);
                            // A transparent rule colour means the rule leaves that property alone.
                            if (match && formatRule.FontColor.IsTransparent() == false)
                            {
                                shape.TextFrame2.TextRange.Font.Fill.ForeColor.RGB = formatRule.FontColor.ToOle();
                            }

                            if (match && formatRule.FontBold != null)
                            {
                                // FontBold is nullable: null leaves bold unchanged, true or false
                                // forces it.
                                shape.TextFrame2.TextRange.Font.Bold = formatRule.FontBold == true ? Microsoft.Office.Core.MsoTriState.msoTrue : Microsoft.Office.Core.MsoTriState.msoFalse;
                            }

                            if (match && formatRule.BackColor.IsTransparent() == false)
                            {
                                shape.Fill.ForeColor.RGB = formatRule.BackColor.ToOle();
                                // The rule colour's alpha is turned into fill transparency, and
                                // Visible is forced on so the colour shows even if the fill was
                                // hidden.
                                shape.Fill.Transparency = formatRule.BackColor.A.ToFloatTransparency();
                                shape.Fill.Visible = Microsoft.Office.Core.MsoTriState.msoTrue;
                            }

                            if (match && formatRule.BorderColor.IsTransparent() == false)
                            {
                                shape.Line.ForeColor.RGB = formatRule.BorderColor.ToOle();
                                shape.Line.Transparency = formatRule.BorderColor.A.ToFloatTransparency();
                                shape.Line.Visible = Microsoft.Office.Core.MsoTriState.msoTrue;
                            }

                            // StopIfTrue applies only on a match; non-matching rules never end the
                            // loop.
                            if (match && formatRule.StopIfTrue)
                            {
                                break;
                            }
                        }
                    }
                }

            }
            catch
            {
                // Any exception, including one from the COM shape calls, discards a formatted
                // result and returns the unformatted display value.
                result = sourceValue.DisplayValue;
            }

            return result;
        }

        /// <summary>
        /// Do transfer properties from to adorner bounding shape.
        /// </summary>
        public override void BoundingShapeFromSource(CellAdorner adorner)
        {
            // Needs an underlying shape, otherwise ArgumentException. The cell's bound value is
            // converted with 0 as the fallback, so a non-numeric cell is matched against the rules
            // as 0.
            using (PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(CategoryConstants.Main, "[NumberColumn].BoundingShapeFromSource"))
            {
                if (adorner.BoundingShape.UnderlyingShape == null)
                {
                    throw new ArgumentException();
                }

                double value = adorner.Parent.DataBoundValue().TryGetConvertedValue<double>(0);

                NumberFormatRule numberFormat = null;
                // With a matching rule, a per-property filter is passed so the properties the rule
                // controls are handled by DoCustomFromSourceMethodForProperty. Otherwise the plain
                // style transfer runs with a null filter.
                if (UseConditionalFormating && NumberConfiguration().FormatRules.TryGetFormatRule(value, ref numberFormat))
                {
                    FromSourceCustom customMethod = (properties, key, valueShape) => DoCustomFromSourceMethodForProperty(numberFormat, properties, key, valueShape);
                    Layout.BoundingStyle.DoFromSource(adorner.BoundingShape.UnderlyingShape, "TableShape Fill", customMethod);
                }
                else
                {
                    Layout.BoundingStyle.DoFromSource(adorner.BoundingShape.UnderlyingShape, "TableShape Fill", (FromSourceCustom)null);
                }
            }
        }

        /// <summary>
        /// Do transfer properties from the adorner's bounding shape to target indicated by current column type.
        /// </summary>
        public override void BoundingShapeToTarget(CellAdorner adorner)
        {
            // Same flow as BoundingShapeFromSource, but in the opposite direction, with
            // CellFormatFilters deciding which properties the rule takes over.
            using (PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(CategoryConstants.Main, "[NumberColumn].BoundingShapeToTarget"))
            {
                if (adorner.BoundingShape.UnderlyingShape == null)
                {
                    throw new ArgumentException();
                }

                double value = adorner.Parent.DataBoundValue().TryGetConvertedValue<double>(0);

                NumberFormatRule numberFormat = null;
                if (UseConditionalFormating && NumberConfiguration().FormatRules.TryGetFormatRule(value, ref numberFormat))
                {
                    ToTargetCustom customMethod = (properties, key, valueShape) => DoCustomToTargetMethodForProperty(numberFormat, properties, key, valueShape);
                    Layout.BoundingStyle.DoToTarget(adorner.BoundingShape.UnderlyingShape, "TableShape Fill", customMethod);
                }
                else
                {
                    Layout.BoundingStyle.DoToTarget(adorner.BoundingShape.UnderlyingShape, "TableShape Fill", (ToTargetCustom)null);
                }
            }
        }

        /// <summary>
        /// Test for equal property values against the specified adorner bounding shape.
        /// </summary>
        public override SameResult HasValidBoundingShapePropertyValues(CellAdorner adorner)
        {
            // Same rule lookup as the transfer methods; the result reports whether the shape
            // already matches the layout, with rule-controlled properties compared against the
            // rule's values.
            using (PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(CategoryConstants.Main, "[NumberColumn].HasFormatedBoundingShapeProperties"))
            {
                if (adorner.BoundingShape.UnderlyingShape == null)
                {
                    throw new ArgumentException();
                }

                double value = adorner.Parent.DataBoundValue().TryGetConvertedValue<double>(0);

                NumberFormatRule numberFormat = null;
                if (UseConditionalFormating && NumberConfiguration().FormatRules.TryGetFormatRule(value, ref numberFormat))
                {
                    IsEqualCustomMethod customMethod = (properties, key, valueShape, valueLayout) => DoCustomIsEqualMethodForProperty(numberFormat, properties, key, valueShape, valueLayout);
                    return Layout.BoundingStyle.DoHasSamePropertyValues(adorner.BoundingShape.UnderlyingShape, "TableShape Fill", customMethod);
                }
                else
                {
                    return Layout.BoundingStyle.DoHasSamePropertyValues(adorner.BoundingShape.UnderlyingShape, "TableShape Fill", (IsEqualCustomMethod)null);
                }
            }
        }

        /// <summary>
        /// Checks text (font colour and FontBold), then fill, then line, each only if the rule's
        /// colour is not transparent. A later check runs only while the earlier result is null or
        /// IsNullOrNotProceed. If no colour is set, no check runs and False is returned.
        /// </summary>
        SamePropertyValues DoCustomIsEqualMethodForProperty(NumberFormatRule formatRule, ModelProperties modelProperties, string key, object valueShape, object valueLayout)
        {
            SamePropertyValues sameResult = SamePropertyValues.False;

            SamePropertyValues? done = null;

            if (formatRule.FontColor.IsTransparent() == false)
            {
                done = SamePropertyExtensions.CompareSharedFormatValue(modelProperties, key, valueShape, valueLayout, formatRule.FontColor.ToOle(), formatRule.FontBold);
            }

            if (done.IsNullOrNotProceed() && formatRule.BackColor.IsTransparent() == false)
            {
                done = SamePropertyExtensions.CompareFillValue(modelProperties, key, valueShape, valueLayout, formatRule.BackColor.ToOle());
            }

            if (done.IsNullOrNotProceed() && formatRule.BorderColor.IsTransparent() == false)
            {
                done = SamePropertyExtensions.CompareLineValue(modelProperties, key, valueShape, valueLayout, formatRule.BorderColor.ToOle());
            }

            return done ?? sameResult;
        }

        /// <summary>
        /// Runs the text, fill and line ignore checks in that order, each gated by a
        /// non-transparent rule colour, and continues only while the last result is null or true.
        /// It returns true when the rule defines no colours.
        /// </summary>
        bool DoCustomFromSourceMethodForProperty(NumberFormatRule formatRule, ModelProperties modelProperties, string key, object valueShape)
        {
            bool done = true;

            bool? success = null;

            if (formatRule.FontColor.IsTransparent() == false)
            {
                success = ShapeFormatFilters.IsIgnoredTextProperty(modelProperties, key, valueShape);
            }

            if (success.NullOrTrue() && formatRule.BackColor.IsTransparent() == false)
            {
                success = ShapeFormatFilters.IsIgnoredFillProperty(modelProperties, key, valueShape);
            }

            if (success.NullOrTrue() && formatRule.BorderColor.IsTransparent() == false)
            {
                success = ShapeFormatFilters.IsIgnoredLineProperty(modelProperties, key, valueShape);
            }

            return success ?? done;
        }

        /// <summary>
        /// Mirrors DoCustomFromSourceMethodForProperty, but uses the CellFormatFilters skip checks
        /// for the transfer to the target.
        /// </summary>
        bool DoCustomToTargetMethodForProperty(NumberFormatRule formatRule, ModelProperties modelProperties, string key, object valueShape)
        {
            bool done = true;

            bool? success = null;

            if (formatRule.FontColor.IsTransparent() == false)
            {
                success = CellFormatFilters.IsSkippedTextProperty(modelProperties, key, valueShape);
            }

            if (success.NullOrTrue() && formatRule.BackColor.IsTransparent() == false)
            {
                success = CellFormatFilters.IsSkippedShapeFillProperty(modelProperties, key, valueShape);
            }

            if (success.NullOrTrue() && formatRule.BorderColor.IsTransparent() == false)
            {
                success = CellFormatFilters.IsSkippedShapeLineProperty(modelProperties, key, valueShape);
            }

            return success ?? done;
        }

        #endregion
    }

    /// <summary>
    /// Represents Adorner instance used by column for defining simple layout.
    /// </summary>
    public class NumberColumnCellAdorner : CellAdorner
    {
        #region ctor

        /// <summary>
        /// Internal ctor.
        /// Create base instance.
        /// </summary>
        public NumberColumnCellAdorner(Cell parent)
            : base(parent)
        {
        }

        #endregion

        #region Overridden

        /// <summary>
        /// Releases all resources used by the this object.
        /// </summary>
        public override void Dispose()
        {
            // Wraps the base disposal in a HeartBeat-category logger scope; disposal itself is
            // left entirely to CellAdorner.
            using (PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(CategoryConstants.HeartBeat, "[NumberColumnCellAdorner].Dispose"))
            {
                base.Dispose();
            }
        }

        #endregion
    }

    /// <summary>
    /// Configuration per column type instance.
    /// </summary>
    public class NumberColumnConfiguration : ColumnConfiguration
    {
        /// <summary>
        /// Same string the column constructors and the Format DefaultValue attribute use.
        /// </summary>
        public const string DefaultFormat = "#,0.00";

        #region Fields

        /// <summary>
        /// List order is both the order rules are applied in BuildSummaryText and the order they
        /// are written by Serialize.
        /// </summary>
        private List<NumberFormatRule> formatRules = new List<NumberFormatRule>();

        #endregion

        #region ctor

        /// <summary>
        /// Internal create of instance.
        /// </summary>
        public NumberColumnConfiguration(Column column)
            : base(column)
        {
            // ExcelGrouping is set as the default inside Column.ExecuteWithoutGroupingChanged.
            // Only value grouping and Excel grouping are offered as choices.
            Column.ExecuteWithoutGroupingChanged(() => GroupingMode = GroupingMode.ExcelGrouping);
            GroupingModesItems = new System.Collections.ObjectModel.ObservableCollection<GroupingMode>(new[] { GroupingMode.ValueGrouping, GroupingMode.ExcelGrouping });
        }

        #endregion

        #region Properties

        /// <summary>
        /// The private setter is not used by Deserialize, which clears and refills the list, so
        /// references held to it stay current.
        /// </summary>
        public List<NumberFormatRule> FormatRules { get => formatRules; private set => formatRules = value; }

        private NumberColumn Number()
        {
            return (NumberColumn)Column;
        }

        #endregion

        /// <summary>
        /// Gets or sets the Format for formating Numeric value.
        /// </summary>
        [DefaultValue("#,0.00")]
        public string Format
        {
            // Stored on the column, so the column and the configuration share one value.
            // PropertyChanged fires only if, read back after assignment, the column holds the new
            // value.
            get { return Column.Format; }
            set
            {
                if (value != Column.Format)
                {
                    Column.Format = value;
                    if (value == Column.Format)
                    {
                        OnPropertyChanged();
                    }
                }
            }
        }

        [DisplayName("Summary")]
        [Description("Show Summary at the end of the table.")]
        [DefaultValue(typeof(NumberColumnSummaryMode), "Total")]
        public NumberColumnSummaryMode SummaryMode
        {
            // Same pattern as Format: stored on the NumberColumn and notified only when the column
            // kept the new value.
            get { return Number().SummaryMode; }
            set
            {
                if (value != Number().SummaryMode)
                {
                    Number().SummaryMode = value;
                    if (value == Number().SummaryMode)
                    {
                        OnPropertyChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Gets configuration data as Xml element.
        /// </summary>
        public override XElement Serialize()
        {
            // Writes Format, GroupingMode and SummaryMode as invariant strings, then a FormatRules
            // element with one child per rule, using the element names Deserialize reads.
            XElement configuration = SerializeInternal();

            configuration.Add(
                new XElement("Format", Format),
                new XElement("GroupingMode", GroupingMode.ToInvariantString<GroupingMode>()),
                new XElement("SummaryMode", SummaryMode.ToInvariantString<NumberColumnSummaryMode>()));

            XElement rules = new XElement("FormatRules");

            foreach (var item in FormatRules)
            {
                rules.Add(item.Serialize());
            }

            configuration.Add(rules);

            return configuration;
        }

        /// <summary>
        /// Sets instances properties from values from an Xml element.
        /// </summary>
        public override void Deserialize(XElement element)
        {
            // HasDeserialized becomes true only when a Format element exists; the column
            // constructors test this to decide whether to apply their default format.
            DeserializeInternal(element);

            if (element?.Element("Format") != null)
            {
                Format = element.Element("Format").Value;
                HasDeserialized = true;
            }

            // The current value is passed as the fallback, so a missing GroupingMode or
            // SummaryMode element keeps the existing value.
            GroupingMode = element.FromInvariantString<GroupingMode>("GroupingMode", GroupingMode);

            SummaryMode = element.FromInvariantString<NumberColumnSummaryMode>("SummaryMode", SummaryMode);

            // Cleared unconditionally, so an element without FormatRules leaves the column with no
            // rules rather than the old ones.
            FormatRules.Clear();

            if (element?.Element("FormatRules") != null)
            {
                foreach (XElement item in element.Element("FormatRules").Elements())
                {
                    // Every child of FormatRules becomes a rule whatever its element name, and
                    // they are kept in document order.
                    NumberFormatRule numberFormat = new NumberFormatRule();
                    numberFormat.FromXElement(item);
                    FormatRules.Add(numberFormat);
                }
            }
        }
    }
}
