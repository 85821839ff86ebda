/*
 * Holds one column of a table layout: where its data comes from, its width and configuration
 * element, and six shape styles, three for the body and three for the summary. The XML serializer
 * writes only the plain values and the configuration element, because the styles and the pickup
 * shape carry XmlIgnore. CloneMe makes an independent copy from a member-wise copy, a fresh
 * configuration element and cloned styles. The layout's FromSource calls CloneMe for each column
 * and uses the static style Clone for its own three styles.
 */
using System.Xml.Linq;
using System.Xml.Serialization;
using Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Model
{
    /// <summary>
    /// A column of a <see cref="PridaniaPptTableLayout"/>: its caption (or kind in a design), type, width, configuration and the styles of its shapes.
    /// </summary>
    public class PridaniaPptTableLayoutColumn
    {
        public const string BOUNDING_STYLE_NAME = "BoundingStyle";

        public PridaniaPptTableLayoutColumn()
        {
        }

        /// <summary>
        /// The uuid argument goes to ExcelColumn and the label to Name. The six styles are stored
        /// as given, not cloned, so this column shares those style objects with the caller.
        /// </summary>
        public PridaniaPptTableLayoutColumn(int uuid, string label, string typename, float width, int dataSourceIndex, XElement configuration,
            PridaniaPptShapeStyle boundingStyle, PridaniaPptShapeStyle content1Style, PridaniaPptShapeStyle content2Style,
            PridaniaPptShapeStyle boundingStyleSummary, PridaniaPptShapeStyle content1StyleSummary, PridaniaPptShapeStyle content2StyleSummary)
        {
            ExcelColumn = uuid;
            Name = label;
            ModelColumnTypeName = typename;
            Width = width;
            DataSourceIndex = dataSourceIndex;
            ColumnConfiguration = configuration;
            BoundingStyle = boundingStyle;
            ContentStyle1 = content1Style;
            ContentStyle2 = content2Style;
            SummaryBoundingStyle = boundingStyleSummary;
            SummaryContentStyle1 = content1StyleSummary;
            SummaryContentStyle2 = content2StyleSummary;
        }

        public string Name { get; set; }

        /// <summary>
        /// The Excel column the column's data comes from.
        /// </summary>
        public int ExcelColumn { get; set; }

        /// <summary>
        /// Full name of the table designer's column type.
        /// </summary>
        public string ModelColumnTypeName { get; set; }

        public float Width { get; set; }

        public int DataSourceIndex { get; set; }

        public XElement ColumnConfiguration { get; set; }

        /// <summary>
        /// The shape the styles were read from, to pick its format up.
        /// </summary>
        [XmlIgnore]
        public Shape PickupShape { get; set; }

        [XmlIgnore]
        public PridaniaPptShapeStyle BoundingStyle { get; set; } = new PridaniaPptShapeStyle();

        [XmlIgnore]
        public PridaniaPptShapeStyle ContentStyle1 { get; set; } = new PridaniaPptShapeStyle();

        [XmlIgnore]
        public PridaniaPptShapeStyle ContentStyle2 { get; set; } = new PridaniaPptShapeStyle();

        [XmlIgnore]
        public PridaniaPptShapeStyle SummaryBoundingStyle { get; set; } = new PridaniaPptShapeStyle();

        [XmlIgnore]
        public PridaniaPptShapeStyle SummaryContentStyle1 { get; set; } = new PridaniaPptShapeStyle();

        [XmlIgnore]
        public PridaniaPptShapeStyle SummaryContentStyle2 { get; set; } = new PridaniaPptShapeStyle();

        public PridaniaPptTableLayoutColumn CloneMe()
        {
            // MemberwiseClone copies every field at once, so at first the copy shares the
            // configuration element, the pickup shape and all six style objects with this column.
            var clone = (PridaniaPptTableLayoutColumn)MemberwiseClone();
            // Building an XElement from another XElement makes a deep copy, so editing the clone's
            // configuration leaves this column's element unchanged; a null configuration stays
            // null.
            clone.ColumnConfiguration = ColumnConfiguration == null ? null : new XElement(ColumnConfiguration);
            // Swapping the shared styles for clones makes the copy independent; PickupShape stays
            // the same reference in both columns.
            clone.FromSource(this);
            return clone;
        }

        /// <summary>
        /// Takes the styles of the source's shapes.
        /// </summary>
        public void FromSource(PridaniaPptTableLayoutColumn source)
        {
            // Each style is cloned rather than assigned, so later edits to this column's styles
            // leave the source alone.
            BoundingStyle = Clone(source.BoundingStyle);
            ContentStyle1 = Clone(source.ContentStyle1);
            ContentStyle2 = Clone(source.ContentStyle2);
            SummaryBoundingStyle = Clone(source.SummaryBoundingStyle);
            SummaryContentStyle1 = Clone(source.SummaryContentStyle1);
            SummaryContentStyle2 = Clone(source.SummaryContentStyle2);
        }

        internal static PridaniaPptShapeStyle Clone(PridaniaPptShapeStyle style)
        {
            // The null-conditional call turns a null style into null instead of throwing, and the
            // cast gives back a typed style.
            return (PridaniaPptShapeStyle)style?.Clone();
        }
    }
}
