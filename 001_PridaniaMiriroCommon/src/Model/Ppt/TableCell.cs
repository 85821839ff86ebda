/*
 * Captures and reapplies the formatting of one PowerPoint table cell: its fill, both text frame
 * variants when the cell shape has a text frame, and its borders through a nested TableBorders.
 * Fill and text go through the shape behind the cell, while the borders are handed the Cell
 * itself. Comparison against a live cell combines the parts into one SameResult. MajorNotEqual
 * from any part ends the check at once, and MinorNotEqual is kept and returned only if nothing
 * worse follows. Table builds one of these per grid cell.
 */
namespace Pridania.Miriro.Common.Model.Ppt
{
    using System;
    using System.Collections.Generic;
    using Pridania.Miriro.Common.Base;
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.PowerPoint;
    using Pridania.Miriro.Common.Model.Base;
    using NLog;
    using Pridania.Miriro.Common.Model.Library;

    public partial class TableCell : SyncProperties<Cell>, IExtendedEquatable<TableCell, Cell>, IEquatable<TableCell>
    {
        #region Propertyname constants

        /// <summary>
        /// Key under which the nested TableBorders model is stored.
        /// </summary>
        public const string BordersName = "Borders";

        #endregion

        #region Constructor

        public TableCell()
            : base()
        {

        }

        public TableCell(ModelProperties parent, string instancePropertyName)
            : base(parent, instancePropertyName)
        {
        }

        #endregion

        #region GetValue/SetValue-Properties

        public TableBorders Borders
        {
            get { return Value<TableBorders>(BordersName); }
        }

        #endregion

        #region Do-Methods

        public override void FromSource(Cell source, List<Exception> errorLog, string type, FromSourceCustom customPassed = null)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (FromSourceCustomPassed(customPassed, string.Empty, source))
            {
                // The fill is read on every call. The text frames are read only when the cell
                // shape reports msoTrue for HasTextFrame, so for a shape without one this call
                // leaves the text entries alone.
                Value<FillFormat>(FillName).DoFromSource(source.Shape.Fill, errorLog, type, customPassed);

                if (source.Shape.HasTextFrame == MsoTriState.msoTrue)
                {
                    // TextFrame and TextFrame2 are read together, so after one read either both
                    // are refreshed or neither is.
                    Value<TextFrame>(TextFrameName).DoFromSource(source.Shape.TextFrame, errorLog, type, customPassed);
                    Value<TextFrame2>(TextFrame2Name).DoFromSource(source.Shape.TextFrame2, errorLog, type, customPassed);
                }

                // The borders receive the Cell, not its Shape, because TableBorders fetches the
                // lines from Cell.Borders.
                Value<TableBorders>(BordersName).DoFromSource(source, errorLog, type, customPassed);
            }
        }

        public override void ToTarget(Cell target, List<Exception> errorLog, string type, ToTargetCustom customPassed = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            if (ToTargetCustomPassed(customPassed, string.Empty, target))
            {
                // Each part is written only if it is present in the bag. Borders go first, then
                // the fill, then the two text frames.
                if (HasValue(BordersName))
                {
                    Value<TableBorders>(BordersName).DoToTarget(target, errorLog, type, customPassed);
                }
                if (HasValue(FillName))
                {
                    Value<FillFormat>(FillName).DoToTarget(target.Shape.Fill, errorLog, type, customPassed);
                }
                if (HasValue(TextFrameName))
                {
                    Value<TextFrame>(TextFrameName).DoToTarget(target.Shape.TextFrame, errorLog, type, customPassed);
                }
                if (HasValue(TextFrame2Name))
                {
                    Value<TextFrame2>(TextFrame2Name).DoToTarget(target.Shape.TextFrame2, errorLog, type, customPassed);
                }
            }
        }

        #endregion

        #region Equality members

        public bool Equals(TableCell other)
        {
            return IsEqualModelProperties(other);
        }

        public override SameResult HasSamePropertyValues(Cell other, List<Exception> errorLog, string type, IsEqualCustomMethod isEqualMethod = null)
        {
            // result keeps the worst non-major outcome so far and starts at Equal; specificResult
            // holds each part's own answer.
            SameResult result = SameResult.Equal;
            SameResult specificResult = SameResult.Equal;

            // A missing fill value counts as MajorNotEqual, while a missing Borders entry below is
            // simply skipped and does not affect the result.
            if (HasValueLog(FillName, type))
            {
                specificResult = Value<FillFormat>(FillName).DoHasSamePropertyValues(other.Shape.Fill, errorLog, type, isEqualMethod);
                if (specificResult == SameResult.MajorNotEqual)
                {
                    return specificResult;
                }
                if (specificResult == SameResult.MinorNotEqual)
                {
                    result = specificResult;
                }
            }
            else
            {
                return SameResult.MajorNotEqual;
            }

            if (HasValue(BordersName))
            {
                specificResult = Value<TableBorders>(BordersName).DoHasSamePropertyValues(other, errorLog, type, isEqualMethod);
                if (specificResult == SameResult.MajorNotEqual)
                {
                    return specificResult;
                }
                if (specificResult == SameResult.MinorNotEqual)
                {
                    result = specificResult;
                }
            }

            // The text frames are compared only when the stored shape type is neither a group nor
            // a line. In that case both text frame values must exist, and a missing one makes the
            // cell MajorNotEqual.
            if (this.HasNotEqualValue(MsoShapeType.msoGroup, ShapeTypeName, type) && this.HasNotEqualValue(MsoShapeType.msoLine, ShapeTypeName, type))
            {
                if (HasValueLog(TextFrameName, type))
                {
                    specificResult = Value<TextFrame>(TextFrameName).DoHasSamePropertyValues(other.Shape.TextFrame, errorLog, type, isEqualMethod);
                    if (specificResult == SameResult.MajorNotEqual)
                    {
                        return specificResult;
                    }
                    if (specificResult == SameResult.MinorNotEqual)
                    {
                        result = specificResult;
                    }
                }
                else
                {
                    return SameResult.MajorNotEqual;
                }

                if (HasValueLog(TextFrame2Name, type))
                {
                    specificResult = Value<TextFrame2>(TextFrame2Name).DoHasSamePropertyValues(other.Shape.TextFrame2, errorLog, type, isEqualMethod);
                    if (specificResult == SameResult.MajorNotEqual)
                    {
                        return specificResult;
                    }
                    if (specificResult == SameResult.MinorNotEqual)
                    {
                        result = specificResult;
                    }
                }
                else
                {
                    return SameResult.MajorNotEqual;
                }
            }

            // The placeholder format is compared only when the stored shape type is
            // msoPlaceholder.
            if (this.HasEqualValue(MsoShapeType.msoPlaceholder, ShapeTypeName, type))
            {
                specificResult = Value<PlaceholderFormat>(PlaceholderFormatName).DoHasSamePropertyValues(other.Shape.PlaceholderFormat, errorLog, type, isEqualMethod);
                if (specificResult == SameResult.MajorNotEqual)
                {
                    return specificResult;
                }
                if (specificResult == SameResult.MinorNotEqual)
                {
                    result = specificResult;
                }
            }

            if (this.HasEqualValue(MsoShapeType.msoPlaceholder, ShapeTypeName, type))
            {
                specificResult = Value<PlaceholderFormat>(PlaceholderFormatName).DoHasSamePropertyValues(other.Shape.PlaceholderFormat, errorLog, type, isEqualMethod);
                if (specificResult == SameResult.MajorNotEqual)
                {
                    return specificResult;
                }
                if (specificResult == SameResult.MinorNotEqual)
                {
                    result = specificResult;
                }
            }

            // For the PridaniaPptSmartSticker library type, the shape's Left, Top, Width and
            // Height must also pass IsEqualLog. The first of the four that fails makes the whole
            // cell MajorNotEqual.
            if (type == LibraryItemType.PridaniaPptSmartSticker.ToString())
            {
                if (!IsEqualLog(other, LeftName, other.Shape.Left, isEqualMethod, type)) { return SameResult.MajorNotEqual; }
                if (!IsEqualLog(other, TopName, other.Shape.Top, isEqualMethod, type)) { return SameResult.MajorNotEqual; }
                if (!IsEqualLog(other, WidthName, other.Shape.Width, isEqualMethod, type)) { return SameResult.MajorNotEqual; }
                if (!IsEqualLog(other, HeightName, other.Shape.Height, isEqualMethod, type)) { return SameResult.MajorNotEqual; }
            }

            // Equal only if every compared part was Equal; MinorNotEqual if any part reported it
            // and none was major.
            return result;
        }
        #endregion
    }
}
