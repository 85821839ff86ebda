/*
 * DateColumn is a table-designer column whose cells show dates, formatted with the column's format
 * string and a culture chosen by its LCID. It can also be styled by conditional rules held in its
 * DateColumnConfiguration. BuildSummaryText writes the cell text and applies the matching rules'
 * colours and bold directly to the shape. The three bounding-shape methods read the cell's bound
 * date and look for a matching rule. When one matches, they hand the shared bounding style a
 * rule-aware filter, so properties the rule controls are treated differently when copying to and
 * from the shape and when comparing them. GroupingAllowedAttribute marks a column class with a
 * grouping flag.
 */
namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal
{
    using Pridania.Miriro.Ppt.Model;
    using Pridania.Miriro.Common.Contribution.Interfaces;
    using Pridania.Miriro.Common.Contribution.Models;
    using Microsoft.Office.Interop.PowerPoint;
    using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
    using Column = Pridania.Miriro.Ppt.Components.TableDesigner.Model.Column;
    using Table = Pridania.Miriro.Ppt.Components.TableDesigner.Model.Table;
    using System;
    using Pridania.Miriro.Ppt.Components.TableDesigner.View;
    using System.Xml.Linq;
    using Microsoft.Office.Core;
    using Pridania.Miriro.Common;
    using System.Globalization;
    using Pridania.Miriro.Common.Extensions;
    using Pridania.Miriro.Common.Model.Base;
    using Pridania.Miriro.Ppt.Components.TableDesigner.Model.Formating;

    [ColumnImage("Components.TableDesigner.Model.ColumnsInternal.Images.date.png")]
    [System.ComponentModel.DisplayName("Date")]
    [GroupingAllowed(true)]
    public class DateColumn : Column
    {
        /// <summary>
        /// Starts as 1033, the same value as the DefaultValue on DateColumnConfiguration.LCID.
        /// </summary>
        private int _lcid = 1033;

        #region Constructor

        public DateColumn(Table parent, float left, float top, int slideId, int dataSourceIndex, string caption, Common.Model.PridaniaPptTableLayoutColumn layout)
            : base(parent, left, top, slideId, dataSourceIndex, caption, layout)
        {
            // The lifted comparison is false when Configuration is null, so defaults are applied
            // only when a configuration exists but was not filled from XML; a deserialized column
            // keeps its stored format and grouping.
            if (Configuration?.HasDeserialized == false)
            {
                _format = TableDesigner.View.Format.DefaultDate;
                // Replaces whatever configuration the base constructor created with a
                // date-specific one, so later casts to DateColumnConfiguration succeed.
                Configuration = new DateColumnConfiguration(this);

                this._groupingMode = GroupingMode.NoGrouping;
            }
        }

        public DateColumn(Table parent, int slideId, int dataSourceIndex, string caption, Shape boundingShape, Common.Model.PridaniaPptTableLayoutColumn layout)
            : base(parent, slideId, dataSourceIndex, caption, boundingShape, layout)
        {
            // Same default initialisation as the other constructor, for a column built around an
            // existing bounding shape.
            if (Configuration?.HasDeserialized == false)
            {
                _format = TableDesigner.View.Format.DefaultDate;
                Configuration = new DateColumnConfiguration(this);

                this._groupingMode = GroupingMode.NoGrouping;
            }
        }
        #endregion

        #region Public properties

        /// <summary>
        /// The locale identifier (LCID) used to format the dates.
        /// </summary>
        public int LCID
        {
            get
            {
                return _lcid;
            }
            set
            {
                // Summary cells are refreshed only on a real change, and only while format
                // notification is enabled. DateColumnConfiguration.SetFormatAndLcid turns
                // notification off so that format and LCID changes cause one refresh instead of
                // two.
                if (value != _lcid)
                {
                    _lcid = value;
                    if (IsFormatNotificationEnabled())
                    {
                        Table.Columns.RefreshSummaryCells(this);
                    }
                }
            }
        }
        #endregion

        #region Base overrides

        public override float DefaultWidth
        {
            get
            {
                // The default width is 2 cm converted to points.
                return 2f.CentimeterToPoints();
            }
        }

        protected override void CreateConfiguration(XElement element)
        {
            // A fresh configuration is created before deserializing, so rules from any previous
            // configuration are not carried over.
            Configuration = new DateColumnConfiguration(this);

            Configuration.Deserialize(element);
        }

        public override bool FormatAllowed
        {
            get { return true; }
        }

        public override bool SummaryAvailable
        {
            get { return false; }
        }

        internal override void CopyPropertiesFrom(Column e)
        {
            base.CopyPropertiesFrom(e);

            // LCID is copied only from another DateColumn. It goes through the setter, so it may
            // trigger a summary refresh.
            var src = e as DateColumn;
            if (src != null)
            {
                this.LCID = src.LCID;
            }
        }

        public override bool SupportsConditionalFormating => true;

        /// <summary>
        /// Conditional formatting counts as in use exactly when at least one rule exists; the cast
        /// throws if Configuration is not a DateColumnConfiguration.
        /// </summary>
        public override bool UseConditionalFormating => ((DateColumnConfiguration)Configuration).FormatRules.Count > 0;

        public override int ConditionalFormatingCount => ((DateColumnConfiguration)Configuration).FormatRules.Count;
        #endregion  

        #region Private properties
        private DateColumnConfiguration ColumnConfiguration => (DateColumnConfiguration)Configuration;
        #endregion

        #region ICell properties
        /// <summary>
        /// Returns the cell text and, as a side effect, styles the shape. The text starts as the
        /// raw DisplayValue and is reformatted only when Format is non-blank and a date could be
        /// read, where DateTime.MinValue means no date. Rules are checked in list order. Each
        /// matching rule overwrites font colour, bold, fill and line with its non-transparent or
        /// set values, so a later match can override an earlier one. A match with StopIfTrue ends
        /// the loop.
        /// </summary>
        internal override string BuildSummaryText(Shape shape, DataItem value)
        {
            var stringValue = value.DisplayValue;
            try
            {
                var dateTimeValue = value.TryGetDateTimeValue();

                if (!string.IsNullOrWhiteSpace(Format))
                {
                    // An LCID that CultureInfo.GetCultureInfo rejects falls back to the current
                    // culture inside getCurrentCulture, so an invalid locale never aborts
                    // formatting.
                    CultureInfo info = getCurrentCulture();
                    if (dateTimeValue != DateTime.MinValue)
                    {
                        stringValue = dateTimeValue.ToString(Format, info);
                    }
                }


                if (ColumnConfiguration.FormatRules.Count > 0)
                {
                    if (dateTimeValue != DateTime.MinValue)
                    {
                        foreach (DateFormatRule rule in ColumnConfiguration.FormatRules)
                        {
                            var ruleResult = DateFormatRuleExtensions.RuleMatches(rule, dateTimeValue);
                            if (ruleResult && !rule.FontColor.IsTransparent())
                            {

                                shape.TextFrame2.TextRange.Font.Fill.ForeColor.RGB = rule.FontColor.ToOle();
                            }

                            if (ruleResult && rule.FontBold.HasValue)
                            {
                                shape.TextFrame2.TextRange.Font.Bold = rule.FontBold == true ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                            }

                            if (ruleResult && !rule.BackColor.IsTransparent())
                            {
                                shape.Fill.ForeColor.RGB = rule.BackColor.ToOle();
                                shape.Fill.Transparency = rule.BackColor.A.ToFloatTransparency();
                                // Setting the colour alone would not show a hidden fill, so it is
                                // made visible explicitly; the same applies to the line below.
                                shape.Fill.Visible = MsoTriState.msoTrue;
                            }

                            if (ruleResult && !rule.BorderColor.IsTransparent())
                            {
                                shape.Line.ForeColor.RGB = rule.BorderColor.ToOle();
                                shape.Line.Transparency = rule.BorderColor.A.ToFloatTransparency();
                                shape.Line.Visible = MsoTriState.msoTrue;
                            }

                            if (ruleResult && rule.StopIfTrue)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            catch
            {
                stringValue = value.DisplayValue;
            }

            return stringValue;
        }

        /// <summary>
        /// Reads bounding-style values from the cell's shape into the column layout. When a rule
        /// matches the bound date, IsLessThanWhatYouMightExpect filters the properties that rule
        /// controls; otherwise every property is read unfiltered.
        /// </summary>
        public override void BoundingShapeFromSource(CellAdorner adorner)
        {
            using (PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(nameof(DateColumn), nameof(BoundingShapeFromSource)))
            {
                if (adorner.BoundingShape.UnderlyingShape == null)
                {
                    // A cell without an underlying shape is rejected before any style work.
                    throw new ArgumentException();
                }

                DateTime dateTimeValue = GetBoundDateTime(adorner);

                DateFormatRule rule = null;
                if (UseConditionalFormating && DateFormatRuleExtensions.FindMatchingDateRule(ColumnConfiguration.FormatRules, dateTimeValue, ref rule))
                {
                    Layout.BoundingStyle.DoFromSource(adorner.BoundingShape.UnderlyingShape,
                        Common.Model.PridaniaPptTableLayoutColumn.BOUNDING_STYLE_NAME,
                        doCheckPropertyValue: (prop, prname, val) => IsLessThanWhatYouMightExpect(rule, prop, prname, val));
                }
                else
                {
                    Layout.BoundingStyle.DoFromSource(adorner.BoundingShape.UnderlyingShape,
                        Common.Model.PridaniaPptTableLayoutColumn.BOUNDING_STYLE_NAME,
                        doCheckPropertyValue: null);
                }
            }
        }

        /// <summary>
        /// Mirror of BoundingShapeFromSource: writes the layout's bounding style onto the shape.
        /// When a rule matches, IsGreaterThanWhatYouMightWant filters the written properties.
        /// </summary>
        public override void BoundingShapeToTarget(CellAdorner adorner)
        {
            using (PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(nameof(DateColumn), nameof(BoundingShapeToTarget)))
            {
                if (adorner.BoundingShape.UnderlyingShape == null)
                {
                    throw new ArgumentException();
                }

                DateTime dateTimeValue = GetBoundDateTime(adorner);
                DateFormatRule getTheRuleEvenItIsNotTrue = null;

                if (UseConditionalFormating && DateFormatRuleExtensions.FindMatchingDateRule(ColumnConfiguration.FormatRules, dateTimeValue, ref getTheRuleEvenItIsNotTrue))
                {
                    Layout.BoundingStyle.DoToTarget(adorner.BoundingShape.UnderlyingShape,
                        Common.Model.PridaniaPptTableLayoutColumn.BOUNDING_STYLE_NAME,
                        doCheckPropertyValue: (prop, prname, val) => IsGreaterThanWhatYouMightWant(getTheRuleEvenItIsNotTrue, prop, prname, val));
                }
                else
                {
                    Layout.BoundingStyle.DoToTarget(adorner.BoundingShape.UnderlyingShape,
                        Common.Model.PridaniaPptTableLayoutColumn.BOUNDING_STYLE_NAME,
                        doCheckPropertyValue: null);
                }
            }
        }

        /// <summary>
        /// Compares the shape against the layout's bounding style. When a rule matches,
        /// HasMatchingProperties judges the properties that rule controls against the rule's
        /// colours rather than the layout's.
        /// </summary>
        public override Common.Model.Base.SameResult HasValidBoundingShapePropertyValues(CellAdorner adorner)
        {
            using (PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(nameof(DateColumn), nameof(HasValidBoundingShapePropertyValues)))
            {
                if (adorner.BoundingShape.UnderlyingShape == null)
                {
                    throw new ArgumentException();
                }

                DateTime dateTimeValue = GetBoundDateTime(adorner);
                DateFormatRule getTheRuleEvenItIsNotTrue = null;

                if (UseConditionalFormating && DateFormatRuleExtensions.FindMatchingDateRule(ColumnConfiguration.FormatRules, dateTimeValue, ref getTheRuleEvenItIsNotTrue))
                {
                    return Layout.BoundingStyle.DoHasSamePropertyValues(adorner.BoundingShape.UnderlyingShape,
                        Common.Model.PridaniaPptTableLayoutColumn.BOUNDING_STYLE_NAME,
                        isEqualMethod: (prop, prname, val, cmp) => HasMatchingProperties(getTheRuleEvenItIsNotTrue, prop, prname, val, cmp));
                }
                else
                {
                    return Layout.BoundingStyle.DoHasSamePropertyValues(adorner.BoundingShape.UnderlyingShape,
                        Common.Model.PridaniaPptTableLayoutColumn.BOUNDING_STYLE_NAME,
                        null);
                }

            }
        }
        #endregion
        #region Conditional formating
        /// <summary>
        /// Checks the rule's font, then fill, then border, each only if that colour is not
        /// transparent. A later check runs only while the earlier result satisfies
        /// IsNullOrNotProceed. When the rule has no visible colours, the result is
        /// SamePropertyValues.None.
        /// </summary>
        private Common.Model.Base.SamePropertyValues HasMatchingProperties(DateFormatRule rule, Common.Model.Base.ModelProperties prop, string prname, object val, object cmp)
        {
            Common.Model.Base.SamePropertyValues retVal = Common.Model.Base.SamePropertyValues.None;

            Common.Model.Base.SamePropertyValues? isPropertySame = null;

            if (!rule.FontColor.IsTransparent())
            {
                isPropertySame = SamePropertyExtensions.CompareSharedFormatValue(prop, prname, val, cmp, rule.FontColor.ToOle(), rule.FontBold);
            }

            if (isPropertySame.IsNullOrNotProceed() && !rule.BackColor.IsTransparent())
            {
                isPropertySame = SamePropertyExtensions.CompareFillValue(prop, prname, val, cmp, rule.BackColor.ToOle());
            }

            if (isPropertySame.IsNullOrNotProceed() && !rule.BorderColor.IsTransparent())
            {
                isPropertySame = SamePropertyExtensions.CompareLineValue(prop, prname, val, cmp, rule.BorderColor.ToOle());
            }

            return isPropertySame ?? retVal;
        }

        /// <summary>
        /// Runs the text, fill and line filters of ShapeFormatFilters in that order, each only for
        /// a non-transparent rule colour. The next filter is consulted only while the current
        /// result satisfies NullOrTrue. The result is true when no filter ran.
        /// </summary>
        private bool IsLessThanWhatYouMightExpect(DateFormatRule rule, Common.Model.Base.ModelProperties prop, string prname, object val)
        {
            bool retVal = true;

            bool? isPropertyLessThat = null;
            if (!rule.FontColor.IsTransparent())
            {
                isPropertyLessThat = ShapeFormatFilters.IsIgnoredTextProperty(prop, prname, val);
            }

            if (isPropertyLessThat.NullOrTrue() && !rule.BackColor.IsTransparent())
            {
                isPropertyLessThat = ShapeFormatFilters.IsIgnoredFillProperty(prop, prname, val);
            }

            if (isPropertyLessThat.NullOrTrue() && !rule.BorderColor.IsTransparent())
            {
                isPropertyLessThat = ShapeFormatFilters.IsIgnoredLineProperty(prop, prname, val);
            }

            return isPropertyLessThat ?? retVal;
        }

        /// <summary>
        /// Same chain as IsLessThanWhatYouMightExpect, but it uses the CellFormatFilters skip
        /// checks used when writing to the shape.
        /// </summary>
        private bool IsGreaterThanWhatYouMightWant(DateFormatRule rule, Common.Model.Base.ModelProperties prop, string prname, object val)
        {
            bool retVal = true;

            bool? isPropertyGreaterThat = null;
            if (!rule.FontColor.IsTransparent())
            {
                isPropertyGreaterThat = CellFormatFilters.IsSkippedTextProperty(prop, prname, val);
            }

            if (isPropertyGreaterThat.NullOrTrue() && !rule.BackColor.IsTransparent())
            {
                isPropertyGreaterThat = CellFormatFilters.IsSkippedShapeFillProperty(prop, prname, val);
            }

            if (isPropertyGreaterThat.NullOrTrue() && !rule.BorderColor.IsTransparent())
            {
                isPropertyGreaterThat = CellFormatFilters.IsSkippedShapeLineProperty(prop, prname, val);
            }

            return isPropertyGreaterThat ?? retVal;
        }
        #endregion
        #region Privates

        private CultureInfo getCurrentCulture()
        {
            // Any exception from the LCID lookup is swallowed and the current culture is used
            // instead.
            CultureInfo info = null;
            try
            {
                info = CultureInfo.GetCultureInfo(LCID);
            }
            catch
            {
                info = CultureInfo.CurrentCulture;
            }

            return info;
        }

        /// <summary>
        /// Converts the cell's bound value to a date. If direct conversion gives DateTime.MinValue,
        /// it tries a number and treats a non-zero value as an OLE Automation date; for example,
        /// 1.5 becomes noon one day after the OA base date. Zero, or a value that converts to
        /// neither, yields DateTime.MinValue, which callers treat as no date.
        /// </summary>
        private DateTime GetBoundDateTime(CellAdorner adorner)
        {
            var dataBoundValue = adorner.Parent.DataBoundValue();
            DateTime dateTimeValue = dataBoundValue.TryGetConvertedValue(DateTime.MinValue);
            if (dateTimeValue == DateTime.MinValue)
            {
                double doubleValue = dataBoundValue.TryGetConvertedValue(0d);
                if (doubleValue != 0)
                {
                    dateTimeValue = DateTime.FromOADate(doubleValue);
                }
            }

            return dateTimeValue;
        }
        #endregion
    }

    /// <summary>
    /// Only one instance is allowed per class, and it applies only to classes. DateColumn carries
    /// it with true.
    /// </summary>
    [System.AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class GroupingAllowedAttribute : Attribute
    {
        public readonly bool Value;

        public GroupingAllowedAttribute(bool value)
        {
            Value = value;
        }
    }
}
