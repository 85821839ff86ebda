/*
 * Holds the settings of one library table column: a name, an Excel column number, a width and a
 * column type string, each kept in its own private field behind a plain get/set property with no
 * checks.
 */
using Pridania.Miriro.Common.Model.Data;

namespace Pridania.Miriro.Common.Model.Library
{
    public class LibraryTableColumn : ModelBase
    {
        private string name;
        private int excelColumn;
        private float width;
        private string tableColumnType;

        /// <summary>
        /// Leaves every field at its default: null strings, 0 for the column and 0 for the width.
        /// </summary>
        public LibraryTableColumn() 
        { }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public int ExcelColumn
        {
            get { return excelColumn; }
            set { excelColumn = value; }
        }

        public float Width
        {
            get { return width; }
            set { width = value; }
        }

        public string TableColumnType
        {
            get { return tableColumnType; }
            set { tableColumnType = value; }
        }
    }
}
