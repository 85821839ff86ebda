/*
 * DateColumnConfiguration holds a date column's settings: the format string, the LCID and the
 * ordered list of conditional DateFormatRules. Format and LCID are not stored here; they read and
 * write the owning DateColumn, and change notifications fire only when the column actually
 * accepted the new value. Serialize and Deserialize write and read these settings, plus the
 * grouping mode, as XML next to the base configuration.
 */
namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal
{
    using Pridania.Miriro.Ppt.Model;
    using System.Collections.Generic;
    using System.Xml.Linq;
    using Pridania.Miriro.Common.Contribution.Interfaces;
    using Pridania.Miriro.Ppt.Components.TableDesigner.View;
    using Pridania.Miriro.Common;
    using Microsoft.Office.Interop.PowerPoint;
    using Column = Pridania.Miriro.Ppt.Components.TableDesigner.Model.Column;
    using System.ComponentModel;
    using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model.Formating;

    public class DateColumnConfiguration : ColumnConfiguration
    {
        public const string DefaultFormat = TableDesigner.View.Format.DefaultDate;

        #region Constructor

        public DateColumnConfiguration(Column column)
            : base(column)
        { }

        #endregion

        #region Public properties
        /// <summary>
        /// The list order is the evaluation order used by DateColumn.BuildSummaryText, including
        /// where StopIfTrue stops. Deserialize clears and refills this list in place, because the
        /// setter is private.
        /// </summary>
        public List<DateFormatRule> FormatRules { get; private set; } = new List<DateFormatRule>();
        #endregion
        #region Private properties
        private DateColumn thisDateColumn => (DateColumn)Column;
        #endregion
        #region Handle events
        /// <summary>
        /// Applies format and LCID together. Notification is disabled so the column's LCID setter
        /// does not refresh on its own. Then one refresh runs if either value changed and stuck.
        /// The finally block turns notification back on even if a setter throws.
        /// </summary>
        internal void SetFormatAndLcid(string format, int lcid)
        {
            Column.SetFormatNotificationEnabled(false);
            try
            {
                bool retVal = false;
                if (format != Column.Format)
                {
                    Column.Format = format;
                    // The value is read back because the column may not keep the assigned value;
                    // only an accepted change counts.
                    if (format == Column.Format)
                    {
                        retVal = true;
                        OnPropertyChanged(propertyName: nameof(Format));
                    }
                }

                if (lcid != thisDateColumn.LCID)
                {
                    thisDateColumn.LCID = lcid;
                    if (lcid == thisDateColumn.LCID)
                    {
                        retVal = true;
                        OnPropertyChanged(propertyName: nameof(LCID));
                    }
                }

                if (retVal)
                {
                    Column.Table.Columns.RefreshSummaryCells(Column);
                }
            }
            finally
            {
                Column.SetFormatNotificationEnabled(true);
            }
        }
        #endregion

        #region Public properties
        [DefaultValue(1033)]
        public int LCID
        {
            get
            {
                return thisDateColumn.LCID;
            }
            set
            {
                // The value is re-read after assignment, so PropertyChanged fires only when the
                // column really holds the new LCID.
                if (value != thisDateColumn.LCID)
                {
                    thisDateColumn.LCID = value;
                    if (value == thisDateColumn.LCID)
                    {
                        OnPropertyChanged();
                    }
                }
            }
        }

        [DefaultValue("dd/MM/yyyy")]
        public string Format
        {
            get
            {
                return Column.Format;
            }
            set
            {
                // As with LCID, the change is notified only if Column.Format actually ends up
                // equal to the assigned value.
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
        #endregion

        #region Methods

        /// <summary>
        /// Order of the output: base settings, then format, grouping mode and LCID written
        /// invariantly, then a formatRules element with one child per rule in list order. An empty
        /// list still writes an empty formatRules element.
        /// </summary>
        public override XElement Serialize()
        {
            XElement retVal = SerializeInternal();

            retVal.Add(new XElement(_FORMAT, Format));
            retVal.Add(new XElement(_GROUPING_MODE, GroupingMode.ToInvariantString<GroupingMode>()));
            retVal.Add(new XElement(_LCID, LCID.ToInvariantString()));

            XElement formatRules = new XElement(nameof(FormatRules).LowercaseFirstChar());
            foreach (var rule in FormatRules)
            {
                formatRules.Add(rule.Serialize());
            }
            retVal.Add(formatRules);

            return retVal;
        }

        public override void Deserialize(XElement element)
        {
            DeserializeInternal(element);

            // HasDeserialized becomes true only when a format element is present. That is the flag
            // DateColumn's constructors check before applying default settings.
            if (element?.Element(_FORMAT) != null)
            {
                Format = element.Element(_FORMAT).Value;
                HasDeserialized = true;
            }

            // The current grouping mode is passed in as the fallback, so a missing or unreadable
            // value keeps it.
            GroupingMode = element.FromInvariantString(_GROUPING_MODE, GroupingMode);
            if (element?.Element(_LCID) != null)
            {
                LCID = element.FromInvariantString(_LCID, LCID);
            }

            // Existing rules are always cleared, so a missing formatRules element leaves no rules.
            // Child elements are read in document order, which preserves rule priority.
            FormatRules.Clear();
            if (element?.Element(nameof(FormatRules).LowercaseFirstChar()) != null)
            {
                foreach (var ruleElement in element.Element(nameof(FormatRules).LowercaseFirstChar()).Elements())
                {
                    DateFormatRule rule = new DateFormatRule();
                    rule.FromXElement(ruleElement);
                    FormatRules.Add(rule);
                }
            }
        }
        #endregion
        #region Privates

        #endregion
    }
}
