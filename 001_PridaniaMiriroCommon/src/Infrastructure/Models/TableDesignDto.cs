/*
 * Data shape of a table design or table layout library file, read and written by XmlSerializer
 * through LibraryLoader. Element names come from the property names, so renaming a property
 * changes the file format, and older files then leave that value at its default. The public
 * parameterless constructor is needed both by XmlSerializer and by the new() constraint on
 * FileSerializer.Deserialize.
 */
using Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Infrastructure.Models
{
    public class TableDesignDto
    {
        private string _name;
        private string _thumbnail;
        private float _rowsMargin;
        private float _columnsMargin;
        private bool _isFinalSeperatorVisible;
        private bool _isSummaryVisible;
        /// <summary>
        /// A PowerPoint interop enum, which XmlSerializer stores by member name.
        /// </summary>
        private PpSlideLayout _slideLayout;
        private float _left;
        private float _top;
        private float _height;
        private string[] _columnNames;

        public TableDesignDto()
        {
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Thumbnail
        {
            get { return _thumbnail; }
            set { _thumbnail = value; }
        }

        public float RowsMargin
        {
            get { return _rowsMargin; }
            set { _rowsMargin = value; }
        }

        public float ColumnsMargin
        {
            get { return _columnsMargin; }
            set { _columnsMargin = value; }
        }

        public bool IsFinalSeperatorVisible
        {
            get { return _isFinalSeperatorVisible; }
            set { _isFinalSeperatorVisible = value; }
        }

        public bool IsSummaryVisible
        {
            get { return _isSummaryVisible; }
            set { _isSummaryVisible = value; }
        }

        public PpSlideLayout SlideLayout
        {
            get { return _slideLayout; }
            set { _slideLayout = value; }
        }

        public float Left
        {
            get { return _left; }
            set { _left = value; }
        }

        public float Top
        {
            get { return _top; }
            set { _top = value; }
        }

        public float Height
        {
            get { return _height; }
            set { _height = value; }
        }

        /// <summary>
        /// Written as one element per column name.
        /// </summary>
        public string[] ColumnNames
        {
            get { return _columnNames; }
            set { _columnNames = value; }
        }
    }
}
