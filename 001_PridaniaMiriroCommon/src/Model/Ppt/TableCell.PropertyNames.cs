/*
 * These are the keys the TableCell model stores each copied cell property under. The same string
 * must be used wherever that property is read or written.
 */
namespace Pridania.Miriro.Common.Model.Ppt
{
    public partial class TableCell
    {
        #region Propertyname constants

        public const string FillName = "Fill";
        public const string TextFrameName = "TextFrame";
        public const string TextFrame2Name = "TextFrame2";
        public const string ShapeTypeName = "ShapeType";
        public const string PlaceholderFormatName = "PlaceholderFormat";
        /// <summary>
        /// Left, Top, Width and Height store the cell's position and size.
        /// </summary>
        public const string LeftName = "Left";
        public const string TopName = "Top";
        public const string WidthName = "Width";
        public const string HeightName = "Height";

        #endregion
    }
}
