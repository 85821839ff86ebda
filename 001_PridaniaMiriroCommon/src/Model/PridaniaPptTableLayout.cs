using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using Microsoft.Office.Interop.PowerPoint;
using Pridania.Miriro.Common.Model.Base;

namespace Pridania.Miriro.Common.Model
{
    /// <summary>
    /// A table layout of the former table designer, as stored in its layout files.
    /// </summary>
    public class PridaniaPptTableLayout
    {
        public PridaniaPptTableLayout()
        {
        }

        public PridaniaPptTableLayout(string name, string content)
        {
            Name = name;
            new PridaniaPptTableLayoutDeserializer().DeserializeToInstance(this, content);
        }

        public string Name { get; set; }

        public string ID { get; set; }

        public PpSlideLayout SlideLayout { get; set; }

        public float RowsMargin { get; set; }

        public float ColumnsMargin { get; set; }

        public bool FinalSeperatorVisible { get; set; }

        public bool SummaryVisible { get; set; }

        public float Left { get; set; }

        public float Top { get; set; }

        public float Height { get; set; }

        [XmlIgnore]
        public Image Thumbnail { get; set; }

        /// <summary>
        /// The thumbnail as a layout file stores it (base64).
        /// </summary>
        public string ThumbnailStr { get; set; }

        /// <summary>
        /// True for a layout not yet saved to the library.
        /// </summary>
        [XmlIgnore]
        public bool IsNew { get; set; }

        public List<PridaniaPptTableLayoutColumn> Columns { get; set; } = new List<PridaniaPptTableLayoutColumn>();

        [XmlIgnore]
        public PridaniaPptShapeStyle SeperatorStyle { get; set; } = new PridaniaPptShapeStyle();

        [XmlIgnore]
        public PridaniaPptShapeStyle ColumnHeaderStyle { get; set; } = new PridaniaPptShapeStyle();

        [XmlIgnore]
        public PridaniaPptShapeStyle SummaryStyle { get; set; } = new PridaniaPptShapeStyle();

        /// <summary>
        /// The shapes besides the table that the layout puts on its slide.
        /// </summary>
        [XmlIgnore]
        public List<PridaniaPptTableLayoutXtraShape> XtraShapes { get; set; } = new List<PridaniaPptTableLayoutXtraShape>();

        public void UpdateSlideLayout(PpSlideLayout? slideLayout)
        {
            if (slideLayout.HasValue)
            {
                SlideLayout = slideLayout.Value;
            }
        }

        public void UpdateCoordinates(float left, float top, float height)
        {
            Left = left;
            Top = top;
            Height = height;
        }

        public void SetSummaryVisible(bool visible)
        {
            SummaryVisible = visible;
        }

        public PridaniaPptTableLayout Clone()
        {
            var clone = new PridaniaPptTableLayout { Name = Name, ID = ID, IsNew = IsNew };
            clone.FromSource(this);
            return clone;
        }

        /// <summary>
        /// Takes everything of the source but its name and ID: margins, visibilities, slide layout, place, thumbnail, styles, columns and extra shapes.
        /// </summary>
        public void FromSource(PridaniaPptTableLayout source)
        {
            SlideLayout = source.SlideLayout;
            RowsMargin = source.RowsMargin;
            ColumnsMargin = source.ColumnsMargin;
            FinalSeperatorVisible = source.FinalSeperatorVisible;
            SummaryVisible = source.SummaryVisible;
            Left = source.Left;
            Top = source.Top;
            Height = source.Height;
            Thumbnail = source.Thumbnail;
            ThumbnailStr = source.ThumbnailStr;
            SeperatorStyle = PridaniaPptTableLayoutColumn.Clone(source.SeperatorStyle);
            ColumnHeaderStyle = PridaniaPptTableLayoutColumn.Clone(source.ColumnHeaderStyle);
            SummaryStyle = PridaniaPptTableLayoutColumn.Clone(source.SummaryStyle);
            Columns = source.Columns.Select(c => c.CloneMe()).ToList();
            XtraShapes = source.XtraShapes.ToList();
        }

        /// <summary>
        /// Reads the values of this layout from the content of a layout file and returns the file's root element.
        /// </summary>
        public XElement DeserializeToInstance(string content)
        {
            XElement root = XElement.Parse(content);
            var read = root.Element(XmlTableLayoutConstants.ModelString).Deserialize<PridaniaPptTableLayout>();
            Name = read.Name;
            SlideLayout = read.SlideLayout;
            RowsMargin = read.RowsMargin;
            ColumnsMargin = read.ColumnsMargin;
            FinalSeperatorVisible = read.FinalSeperatorVisible;
            SummaryVisible = read.SummaryVisible;
            Left = read.Left;
            Top = read.Top;
            Height = read.Height;
            ThumbnailStr = read.ThumbnailStr;
            Columns = read.Columns;
            return root;
        }
    }
}
