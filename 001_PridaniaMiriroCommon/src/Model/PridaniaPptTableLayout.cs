using System.Collections.Generic;
using System.Drawing;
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

        public List<PridaniaPptTableLayoutColumn> Columns { get; set; } = new List<PridaniaPptTableLayoutColumn>();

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
            Columns = read.Columns;
            return root;
        }
    }
}
