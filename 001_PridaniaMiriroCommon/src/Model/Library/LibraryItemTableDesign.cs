/*
 * Library entry holding table design or table layout settings rather than slide content: margins,
 * separator and summary visibility, slide layout, position, height and expected column names. The
 * detailed type given at construction decides which editing and rendering commands Init registers.
 * ContainsColumns scores how well a set of data headers fits the stored column names. Items are
 * filled from a legacy layout or by Clone and cannot be updated from a PowerPoint selection.
 */
using System.Collections.Generic;
using System.Linq;
using Pridania.Miriro.Common.Contribution.Models;
using Pridania.Miriro.Common.Extensions;
using Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Model.Library
{
    public class LibraryItemTableDesign : LibraryItem
    {
        public LibraryItemTableDesign(string name, string image, bool isLegacy, LibraryItemType detailedType)
            : base(name, detailedType, image, isLegacy)
        {
            _detailedType = detailedType;
            ColumnNames = new string[0];
            Init();
            ShowBorder = true;
        }

        /// <summary>
        /// This constructor always passes TableDesign to the base, so LibraryItemType can differ
        /// from _detailedType, which alone drives Init and Clone.
        /// </summary>
        public LibraryItemTableDesign(string name, System.Drawing.Image image, LibraryItemType detailedType)
            : base(name, LibraryItemType.TableDesign, image)
        {
            _detailedType = detailedType;
            ColumnNames = new string[0];
            Init();
            ShowBorder = true;
        }

        public float RowsMargin { get; set; }

        public float ColumnsMargin { get; set; }

        public bool IsFinalSeperatorVisible { get; set; }

        public bool IsSummaryVisible { get; set; }

        public PpSlideLayout SlideLayout { get; set; }

        public float Left { get; set; }
        public float Top { get; set; }
        public float Height { get; set; }

        private LibraryItemType _detailedType { get; }

        public string[] ColumnNames { get; set; }

        /// <summary>
        /// TableLayout commands are added only when the factory has the layout editor type loaded;
        /// otherwise such an item gets no commands. Any other type throws, which makes the
        /// constructor itself fail.
        /// </summary>
        private void Init()
        {
            if (_detailedType == LibraryItemType.TableDesign)
            {
                Commands.Add((CommandBase) PridaniaFactory.CreateByType<Commands.ICommandEditTableDesign>(new object[] {this}));
            }
            else if (_detailedType == LibraryItemType.TableLayout)
            {
                if (PridaniaFactory.IsLoaded(typeof (Commands.ICommandEditTableLayout)))
                {
                    Commands.Add((CommandBase) PridaniaFactory.CreateByType<Commands.ICommandEditTableLayout>(new object[] {this}));
                    Commands.Add((CommandBase) PridaniaFactory.CreateByType<Commands.ICommandRenderBySelection>(new object[] {this}));
                    Commands.Add((CommandBase) PridaniaFactory.CreateByType<Commands.ICommandRenderByFilter>(new object[] {this}));
                }
            }
            else
            {
                throw new System.InvalidOperationException($"Unknown Enum Type: {_detailedType}");
            }
        }

        public override void UpdateFromShapeRange(Selection selection)
        {
            // Selections cannot refresh this item; callers always get NotSupportedException.
            throw new System.NotSupportedException();
        }

        public void UpdateFromLegacyLayout(PridaniaPptTableLayout layout)
        {
            ColumnsMargin = layout.ColumnsMargin;
            IsFinalSeperatorVisible = layout.FinalSeperatorVisible;
            IsSummaryVisible = layout.SummaryVisible;
            RowsMargin = layout.RowsMargin;
            SlideLayout = layout.SlideLayout;
            Left = layout.Left;
            Top = layout.Top;
            Height = layout.Height;
            Thumbnail = layout.Thumbnail;
            // Only the column names are kept from the layout's columns.
            this.ColumnNames = layout.Columns.Select(column => column.Name).ToArray();  
        }

        public override LibraryItem Clone()
        {
            // Clone goes through the string constructor, so the copy's base type is _detailedType.
            // ColumnNames is the same array instance, not a copy.
            return new LibraryItemTableDesign(Name, _thumbnailStr, IsLegacy, _detailedType)
            {
                ColumnsMargin = ColumnsMargin,
                IsFinalSeperatorVisible = IsFinalSeperatorVisible,
                IsSummaryVisible = IsSummaryVisible,
                RowsMargin = RowsMargin,
                SlideLayout = SlideLayout,
                Left = Left,
                Top = Top,
                ColumnNames = ColumnNames,
                Height = Height
            };
        }
        /// <summary>
        /// Returns true if at least half the TableDesigns ColumnNames equal one of the given as a param 
        /// </summary>
        public bool ContainsColumns(IEnumerable<DataHeader> columnNames)
        {
            // Returns false outright when there are more stored names than headers. Otherwise it
            // counts stored names that match any header's DisplayValue via EqualsIgnoreCaseSafe.
            // The threshold uses integer division: with 3 stored names, 3 / 2 is 1, so one match
            // passes; with no stored names, 0 >= 0 returns true.
            var matchCount = 0;
            if (ColumnNames.Count() > columnNames.Count()) return false; 
            foreach (var columnName in ColumnNames)
            {
                if (columnNames.Any(header => columnName.EqualsIgnoreCaseSafe(header.DisplayValue)))
                {
                    matchCount ++;
                }
            }

            return matchCount >= ColumnNames.Count() / 2;
        }
    }
}
