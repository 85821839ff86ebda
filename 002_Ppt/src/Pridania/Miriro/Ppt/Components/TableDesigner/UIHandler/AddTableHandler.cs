/*
 * Inserts a new table on the active slide from a ribbon command. IsAvailable turns the command off
 * in master, notes page, print preview and slide sorter views. OnAction first checks the selection
 * and works out a rectangle with CalculateRect, either from the first selected shape or from the
 * title placeholder. It then renders a table there with the host's default layout, applies the
 * slide layout and the default design, and deletes the selected shape that the table replaces.
 * Finally it shows the table pane, selects the new table, records an undo entry, starts a guided
 * tour and resets the TablePainterWatcher.
 */
using System;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Analytics;
using Pridania.Miriro.Common.Contracts;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Model.PridaniaMath;
using Pridania.Miriro.Common.Exceptions;
using Pridania.Miriro.Ppt.Base.UI;
using Pridania.Miriro.Ppt.Base.Panes;
using Pridania.Miriro.Ppt.Base.Service;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model;
using Pridania.Miriro.Ppt.Components.TableDesigner.Panes;
using Pridania.Miriro.Ppt.Model;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.UIHandler
{

    [HandlerId("AddTable")]
    public class AddTableHandler : SelectionChangedHandler
    {
        public override bool IsAvailable(IRibbonControl control)
        {
            PpViewType viewType = PridaniaFactory.GetInstance<Application>().ActiveWindow.ActivePane.ViewType;
            // Only the six listed view types disable the command; normal view and any other view
            // fall to default and return true.
            switch (viewType)
            {
                case PpViewType.ppViewSlideMaster:
                case PpViewType.ppViewNotesMaster:
                case PpViewType.ppViewHandoutMaster:
                case PpViewType.ppViewNotesPage:
                case PpViewType.ppViewPrintPreview:
                case PpViewType.ppViewSlideSorter:
                    return false;
                default:
                    return true;
            }
        }

        public override OnActionResult OnAction(IRibbonControl control)
        {
            Selection selection = PridaniaFactory.GetInstance<SelectionService>().Selection();

            // A missing selection, or an empty selection while the thumbnails pane is active,
            // gives an error result and no table is inserted.
            if (null == selection || (selection.Type == PpSelectionType.ppSelectionNone && PridaniaFactory.GetInstance<Application>().ActiveWindow.ActivePane.ViewType == PpViewType.ppViewThumbnails))
            {
                return new OnActionResult(new PridaniaException(Commands.InvalidSelectionForTableAdd));
            }

            RectF newShapeRect;
            int activeSlideId = PridaniaFactory.TryGetInstance<PresentationService>().ActiveSlideId;
            Slide activeSlide = PridaniaFactory.TryGetInstance<PresentationService>().ActivePresentation.FindSlide(activeSlideId);

            Shape titlePlaceholder = activeSlide.GetPlaceholder(PpPlaceholderType.ppPlaceholderTitle);
            // A text selection counts as well, because its ShapeRange still holds the shape that
            // contains the text.
            bool isSomethingSelected = selection.Type == PpSelectionType.ppSelectionShapes || selection.Type == PpSelectionType.ppSelectionText;

            var pane = PridaniaFactory.GetInstance<TaskPaneService>().Pane<SelectedTablePane2>();

            // The rectangle is computed before the selected shape is deleted further down, because
            // CalculateRect reads that shape's position and height.
            newShapeRect = CalculateRect(selection, isSomethingSelected, titlePlaceholder);

            var newTable = new TableSlideRenderer().AddNewTable(activeSlideId, newShapeRect.Left, newShapeRect.Top, newShapeRect.Width, newShapeRect.Height, PridaniaFactory.GetInstance<PridaniaPptServiceHost>().TableDefaultLayout);

            PridaniaPptTableLayout layout = newTable.Layout;
            // When no slide is found for the active id, null is passed instead of a slide layout.
            layout.UpdateSlideLayout(null == activeSlide ? (PpSlideLayout?)null : activeSlide.Layout);
            newTable.LoadDefaultDesign();

            if (isSomethingSelected)
            {
                // Only the first shape of the selection is removed, after the table has been
                // created in its place.
                selection.ShapeRange[1].Delete();
            }

            pane.Pane.Visible = true;

            ((SelectedTablePane2)pane.Pane.Control).ShowTasksSection();

            // Selecting the table's bounding shape leaves the new table as the current selection
            // once the command ends.
            newTable.Adorner.BoundingShape.Select();

            PridaniaFactory.GetInstance<Application>().NewUndoEntryLog(Commands.AddTableAbortUndo);

            PridaniaFactory.GetInstance<IProductGuideService>().StartTour(TableDesignerProductGuideId.AddTableProductGuide);

            // Resetting analytics tracker...
            PridaniaFactory.GetInstance<TablePainterWatcher>().Reset();

            return OnActionResult.EmptyPassed;
        }

        /// <summary>
        /// Width is always 1 cm. With a selected shape the table takes that shape's left, top and
        /// height. Otherwise it sits 0.5 cm below the title placeholder with a height of 12.6 cm,
        /// so a title ending 3 cm from the top gives a table top of 3.5 cm.
        /// </summary>
        private RectF CalculateRect(Selection selection, bool isSomethingSelected, Shape titlePlaceholder)
        {
            RectF NewRect = new RectF();

            if (isSomethingSelected)
            {
                // ShapeRange is indexed from 1, so this is the first selected shape.
                var selectedParentShape = selection.ShapeRange[1];
                NewRect.Left = selectedParentShape.Left();
                NewRect.Top = selectedParentShape.Top();

                NewRect.Width = 1f.CentimeterToPoints();
                NewRect.Height = selectedParentShape.Height();
            }
            else
            {
                // Position table at top of slide or below title

                if (titlePlaceholder != null)
                {
                    NewRect.Left = titlePlaceholder.Left;
                    NewRect.Top = titlePlaceholder.Top + titlePlaceholder.Height + 0.5f.CentimeterToPoints();
                }
                else
                {
                    // With no title placeholder the table starts at a fixed offset of 0.7 cm from
                    // the left and 2 cm from the top.
                    NewRect.Left = 0.7f.CentimeterToPoints();
                    NewRect.Top = 2f.CentimeterToPoints();
                }

                NewRect.Width = 1f.CentimeterToPoints();
                NewRect.Height = 12.6f.CentimeterToPoints();
            }

            return NewRect;
        }
    }
}
