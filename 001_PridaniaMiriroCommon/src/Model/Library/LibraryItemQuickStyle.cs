/*
 * Saves a quick style from a selected PowerPoint shape and applies it back to other shapes. Saving
 * copies the first selected shape into a new presentation without a window, saves it as the item's
 * PowerPoint file, then stores the item through LibraryLoader. Applying opens that file, picks up
 * the formatting of its first shape and either pastes it onto the target shape or, for tables,
 * copies fill and font values into each selected cell. The apply command is both listed and set as
 * the double-click action.
 */
using System.Drawing;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Infrastructure;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Model.Library.Commands;

namespace Pridania.Miriro.Common.Model.Library {
    public class LibraryItemQuickStyle : LibraryItem {

        public LibraryItemQuickStyle(string name, string image, bool isLegacy) : base(name, LibraryItemType.QuickStyle, image, isLegacy) {
            InitializeCommands();
        }

        public LibraryItemQuickStyle(string name, Image image) : base(name, LibraryItemType.QuickStyle, image) {
            InitializeCommands();
        }

        private void InitializeCommands() {
            CommandBase command = (CommandBase)PridaniaFactory.CreateByType<ICommandApplyQuickStyle>(this);
            // The same command instance serves double-click and the command list, so both run the
            // same action.
            this.CommandDoubleClick = command;
            this.Commands.Add(command);
        }

        public override void UpdateFromShapeRange(Selection selection) {
            var shapeRange = selection.ShapeRange;
            // msoFalse here means the presentation is created without a window, so the user does
            // not see it.
            var presentation = PridaniaFactory.TryGetInstance<Application>().Presentations.Add(MsoTriState.msoFalse);
            // COM collections start at 1, so this is the first selected shape; an empty selection
            // fails here.
            var selectedShape = shapeRange[1];
            presentation.Slides.Add(PpSlideLayout.ppLayoutBlank);
            selectedShape.Copy();
            presentation.Slides[1].Shapes.PasteSpecial(PpPasteDataType.ppPasteDefault);
            // Leaves only the master the pasted shape uses, keeping the saved file small.
            presentation.DeleteUnusedMaster();
            presentation.SaveAs(this.BackPptFile(), PpSaveAsFileType.ppSaveAsDefault, MsoTriState.msoTriStateMixed);
            presentation.Close();
            // Saved after the PowerPoint file is written and closed, so the file is complete when
            // the library entry is stored.
            new LibraryLoader().Save(this);
        }

        public override LibraryItem Clone() {
            // Copies the name, the thumbnail string and the legacy flag; the new item builds its
            // own commands.
            return new LibraryItemQuickStyle(this.Name, this._thumbnailStr, this.IsLegacy);
        }

        public void ApplyToShape(Microsoft.Office.Interop.PowerPoint.Shape shape) {
            var pptFile = BackPptFile();
            var presentation = PridaniaFactory.TryGetInstance<Application>().Presentations.Open(pptFile, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoFalse);
            // PickUp copies the style of the stored shape for the later Apply in the non-table
            // branch.
            presentation.Slides[1].Shapes[1].PickUp();
            if (shape.HasTable == MsoTriState.msoTrue) {
                for (var i = 1; i <= shape.Table.Rows.Count; i++) {
                    for (var o = 1; o <= shape.Table.Columns.Count; o++) {
                        // Only selected cells are restyled; cell fills and font name, size and
                        // colors are copied one value at a time, because the picked-up style is
                        // applied to whole shapes only.
                        if (shape.Table.Cell(i, o).Selected) {
                            shape.Table.Cell(i, o).Shape.Fill.ForeColor = presentation.Slides[1].Shapes[1].Fill.ForeColor;
                            shape.Table.Cell(i, o).Shape.Fill.BackColor = presentation.Slides[1].Shapes[1].Fill.BackColor;
                            shape.Table.Cell(i, o).Shape.TextFrame2.TextRange.Font.Name = presentation.Slides[1].Shapes[1].TextFrame2.TextRange.Font.Name;
                            shape.Table.Cell(i, o).Shape.TextFrame2.TextRange.Font.Size = presentation.Slides[1].Shapes[1].TextFrame2.TextRange.Font.Size;
                            shape.Table.Cell(i, o).Shape.TextFrame2.TextRange.Font.Fill.ForeColor = presentation.Slides[1].Shapes[1].TextFrame2.TextRange.Font.Fill.ForeColor;
                            shape.Table.Cell(i, o).Shape.TextFrame2.TextRange.Font.Fill.BackColor = presentation.Slides[1].Shapes[1].TextFrame2.TextRange.Font.Fill.BackColor;
                        }
                    }
                }
            } else {
                // Pastes the formatting picked up from the stored shape onto the target shape.
                shape.Apply();
            }
            presentation.Close();
            // A new undo entry is started after the change, so the restyling can be undone apart
            // from earlier edits.
            PridaniaFactory.TryGetInstance<Application>().NewUndoEntry();
        }
    }
}
