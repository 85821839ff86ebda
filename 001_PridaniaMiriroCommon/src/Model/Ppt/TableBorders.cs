/*
 * Holds the six border line formats of one PowerPoint table cell (left, top, right, bottom and
 * both diagonals) and moves them between the cell and the model. Each border is kept under its own
 * name and handed to a nested line-format model through DoFromSource, DoToTarget and
 * HasSamePropertyValues. The matching PpBorderType is chosen for each side. Reading visits all six
 * borders, writing visits only those present in the bag, and comparison stops at the first border
 * that is not Equal. TableCell keeps an instance under its Borders key and passes the Cell itself
 * to it.
 */
namespace Pridania.Miriro.Common.Model.Ppt
{
    using System;
    using System.Collections.Generic;
    using Pridania.Miriro.Common.Base;
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.PowerPoint;
    using Pridania.Miriro.Common.Model.Base;

    /// <summary>
    /// Works on a Cell rather than on a table, and its equality interfaces are declared against
    /// TableCell; the Equals method below compares with the Borders of the given cell.
    /// </summary>
    public class TableBorders : SyncProperties<Cell>, IExtendedEquatable<TableCell, Cell>, IEquatable<TableCell>
    {
        #region Propertyname constants

        /// <summary>
        /// Keys for the six borders. Each key pairs with one PpBorderType in FromSource, ToTarget
        /// and HasSamePropertyValues, so the pairing must match in all three methods.
        /// </summary>
        public const string LeftName = "Left";
        public const string TopName = "Top";
        public const string RightName = "Right";
        public const string BottomName = "Bottom";
        public const string DiagonalDownName = "DiagonalDown";
        public const string DiagonalUpName = "DiagonalUp";

        #endregion

        #region Constructor

        public TableBorders()
            : base()
        {

        }

        public TableBorders(ModelProperties parent, string instancePropertyName)
            : base(parent, instancePropertyName)
        {
        }

        #endregion

        #region GetValue/SetValue-Properties

        public Microsoft.Office.Interop.PowerPoint.LineFormat Left
        {
            get
            {
                // Returns null when nothing is stored under LeftName, otherwise the value stored
                // there. Top, Right, Bottom, DiagonalDown and DiagonalUp follow the same pattern
                // with their own keys.
                Microsoft.Office.Interop.PowerPoint.LineFormat result = null;
                if (HasValue(LeftName))
                {
                    result = Value<Microsoft.Office.Interop.PowerPoint.LineFormat>(LeftName);
                }
                return result;
            }
        }


        public Microsoft.Office.Interop.PowerPoint.LineFormat Top
        {
            get
            {
                Microsoft.Office.Interop.PowerPoint.LineFormat result = null;
                if (HasValue(TopName))
                {
                    result = Value<Microsoft.Office.Interop.PowerPoint.LineFormat>(TopName);
                }
                return result;
            }
        }


        public Microsoft.Office.Interop.PowerPoint.LineFormat Right
        {
            get
            {
                Microsoft.Office.Interop.PowerPoint.LineFormat result = null;
                if (HasValue(RightName))
                {
                    result = Value<Microsoft.Office.Interop.PowerPoint.LineFormat>(RightName);
                }
                return result;
            }
        }


        public Microsoft.Office.Interop.PowerPoint.LineFormat Bottom
        {
            get
            {
                Microsoft.Office.Interop.PowerPoint.LineFormat result = null;
                if (HasValue(BottomName))
                {
                    result = Value<Microsoft.Office.Interop.PowerPoint.LineFormat>(BottomName);
                }
                return result;
            }
        }


        public Microsoft.Office.Interop.PowerPoint.LineFormat DiagonalDown
        {
            get
            {
                Microsoft.Office.Interop.PowerPoint.LineFormat result = null;
                if (HasValue(DiagonalDownName))
                {
                    result = Value<Microsoft.Office.Interop.PowerPoint.LineFormat>(DiagonalDownName);
                }
                return result;
            }
        }


        public Microsoft.Office.Interop.PowerPoint.LineFormat DiagonalUp
        {
            get
            {
                Microsoft.Office.Interop.PowerPoint.LineFormat result = null;
                if (HasValue(DiagonalUpName))
                {
                    result = Value<Microsoft.Office.Interop.PowerPoint.LineFormat>(DiagonalUpName);
                }
                return result;
            }
        }

        #endregion

        #region Do-Methods

        public override void FromSource(Cell source, List<Exception> errorLog, string type, FromSourceCustom customPassed = null)
        {
            // A null cell throws at once, before the custom hook is consulted.
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            // If the custom hook declines, no border is read and earlier values stay in the bag.
            if (FromSourceCustomPassed(customPassed, string.Empty, source))
            {
                // Left
                Microsoft.Office.Interop.PowerPoint.LineFormat leftBorder = source.Borders[PpBorderType.ppBorderLeft];
                // The border is taken from the cell's Borders collection by PpBorderType, and the
                // nested model stored under the matching name reads it. Unlike in ToTarget, no
                // HasValue check comes first, so all six sides are read on every call.
                Value<LineFormat>(LeftName).DoFromSource(leftBorder, errorLog, type, customPassed);

                // Top
                Microsoft.Office.Interop.PowerPoint.LineFormat topBorder = source.Borders[PpBorderType.ppBorderTop];
                Value<LineFormat>(TopName).DoFromSource(topBorder, errorLog, type, customPassed);

                // Right
                Microsoft.Office.Interop.PowerPoint.LineFormat rightBorder = source.Borders[PpBorderType.ppBorderRight];
                Value<LineFormat>(RightName).DoFromSource(rightBorder, errorLog, type, customPassed);

                // Bottom
                Microsoft.Office.Interop.PowerPoint.LineFormat bottomBorder = source.Borders[PpBorderType.ppBorderBottom];
                Value<LineFormat>(BottomName).DoFromSource(bottomBorder, errorLog, type, customPassed);

                // DiagonalDown
                Microsoft.Office.Interop.PowerPoint.LineFormat diagonalDownBorder = source.Borders[PpBorderType.ppBorderDiagonalDown];
                Value<LineFormat>(DiagonalDownName).DoFromSource(diagonalDownBorder, errorLog, type, customPassed);

                // DiagonalUp
                Microsoft.Office.Interop.PowerPoint.LineFormat diagonalUpBorder = source.Borders[PpBorderType.ppBorderDiagonalUp];
                Value<LineFormat>(DiagonalUpName).DoFromSource(diagonalUpBorder, errorLog, type, customPassed);
            }
        }

        public override void ToTarget(Cell target, List<Exception> errorLog, string type, ToTargetCustom customPassed = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            // Sides are written independently and only where a value exists. A model holding only
            // Top and Bottom changes those two borders and leaves the other four borders of the
            // target cell as they are.
            if (ToTargetCustomPassed(customPassed, string.Empty, target))
            {
                // Left
                if (HasValue(LeftName))
                {
                    // The target border is looked up with the same PpBorderType used when reading,
                    // so a value read from the left side goes back to the left side.
                    Value<LineFormat>(LeftName).DoToTarget(target.Borders[PpBorderType.ppBorderLeft], errorLog, type, customPassed);
                }

                // Top
                if (HasValue(TopName))
                {
                    Value<LineFormat>(TopName).DoToTarget(target.Borders[PpBorderType.ppBorderTop], errorLog, type, customPassed);
                }

                // Right
                if (HasValue(RightName))
                {
                    Value<LineFormat>(RightName).DoToTarget(target.Borders[PpBorderType.ppBorderRight], errorLog, type, customPassed);
                }

                // Bottom
                if (HasValue(BottomName))
                {
                    Value<LineFormat>(BottomName).DoToTarget(target.Borders[PpBorderType.ppBorderBottom], errorLog, type, customPassed);
                }

                // DiagonalDown
                if (HasValue(DiagonalDownName))
                {
                    Value<LineFormat>(DiagonalDownName).DoToTarget(target.Borders[PpBorderType.ppBorderDiagonalDown], errorLog, type, customPassed);
                }

                // DiagonalUp
                if (HasValue(DiagonalUpName))
                {
                    Value<LineFormat>(DiagonalUpName).DoToTarget(target.Borders[PpBorderType.ppBorderDiagonalUp], errorLog, type, customPassed);
                }
            }
        }

        #endregion

        #region Equality members

        /// <summary>
        ///     Überprüft auf Gleichheit
        /// </summary>
        public override SameResult HasSamePropertyValues(Cell other, List<Exception> errorLog, string type, IsEqualCustomMethod isEqualMethod = null)
        {
            if (other == null)
            {
                // Unlike the Table comparison, a null cell is rejected here with
                // ArgumentNullException.
                throw new ArgumentNullException("other");
            }

            // Sides are compared in the fixed order left, top, right, bottom, diagonal down,
            // diagonal up, and the first result other than Equal is returned at once. If left and
            // top match but right gives MinorNotEqual, bottom and both diagonals are never
            // compared, so even a MajorNotEqual there stays hidden.
            SameResult result = SameResult.Equal;
            if ((result = Value<LineFormat>(LeftName).HasSamePropertyValues(other.Borders[PpBorderType.ppBorderLeft],
                                                                  errorLog,
                                                                  type,
                                                                  isEqualMethod)) != SameResult.Equal)
            {
                return result;
            }
            if ((result = Value<LineFormat>(TopName).HasSamePropertyValues(other.Borders[PpBorderType.ppBorderTop],
                                                                 errorLog,
                                                                 type,
                                                                 isEqualMethod)) != SameResult.Equal)
            {
                return result;
            }
            if ((result = Value<LineFormat>(RightName).HasSamePropertyValues(other.Borders[PpBorderType.ppBorderRight],
                                                                   errorLog,
                                                                   type,
                                                                   isEqualMethod)) != SameResult.Equal)
            {
                return result;
            }
            if ((result = Value<LineFormat>(BottomName).HasSamePropertyValues(other.Borders[PpBorderType.ppBorderBottom],
                                                                    errorLog,
                                                                    type,
                                                                    isEqualMethod)) != SameResult.Equal)
            {
                return result;
            }
            if ((result = Value<LineFormat>(DiagonalDownName).HasSamePropertyValues(other.Borders[PpBorderType.ppBorderDiagonalDown],
                                                                          errorLog,
                                                                          type,
                                                                          isEqualMethod)) != SameResult.Equal)
            {
                return result;
            }
            if ((result = Value<LineFormat>(DiagonalUpName).HasSamePropertyValues(other.Borders[PpBorderType.ppBorderDiagonalUp],
                                                                        errorLog,
                                                                        type,
                                                                        isEqualMethod)) != SameResult.Equal)
            {
                return result;
            }

            // Reached only when all six sides returned Equal, so result is Equal here.
            return result;
        }

        public bool Equals(TableCell other)
        {
            // Compares this model with the Borders model of the given cell rather than with the
            // cell itself. other must be non-null, because other.Borders is read before anything
            // else.
            return IsEqualModelProperties(other.Borders);
        }
        #endregion
    }
}
