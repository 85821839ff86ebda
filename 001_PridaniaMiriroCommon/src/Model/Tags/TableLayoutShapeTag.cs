/*
 * Holds metadata for a table-layout shape as a Tag whose identifier is the constant TAG, passed to
 * the base constructor. Every member is a plain field with a getter and setter and no validation.
 * Values therefore stay 0, false or null until assigned.
 */
namespace Pridania.Miriro.Common.Model.Tags
{
    public class TableLayoutShapeTag : Tag
    {
        public TableLayoutShapeTag() : base(TAG)
        {

        }

        /// <summary>
        /// Every instance passes this same value to the base constructor; being static readonly, it
        /// is set once when the class initialises.
        /// </summary>
        public static readonly string TAG = "PoTableShape";

        private int columnIndex;

        public int ColumnIndex
        {
            get { return columnIndex; }
            set { columnIndex = value; }
        }

        private bool isGrouped;

        public bool IsGrouped
        {
            get { return isGrouped; }
            set { isGrouped = value; }
        }

        private bool isColumnHeader;

        public bool IsColumnHeader
        {
            get { return isColumnHeader; }
            set { isColumnHeader = value; }
        }

        private string part;

        public string Part
        {
            get { return part; }
            set { part = value; }
        }

        private string columnConfiguration;

        public string ColumnConfiguration
        {
            get { return columnConfiguration; }
            set { columnConfiguration = value; }
        }

        private string modelColumnTypeName;

        public string ModelColumnTypeName
        {
            get { return modelColumnTypeName; }
            set { modelColumnTypeName = value; }
        }

        private bool isExtraShape;

        public bool IsExtraShape
        {
            get { return isExtraShape; }
            set { isExtraShape = value; }
        }

    }
}
