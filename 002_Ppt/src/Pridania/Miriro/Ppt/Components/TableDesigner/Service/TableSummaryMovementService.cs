/*
 * Lets a user drag a table summary cell to a new column slot on the current PowerPoint slide,
 * driven by MouseService events. A mouse down on a shape tagged as a grid summary bounding cell
 * creates a SummaryLocationPreviewCallout. A mouse move that has travelled at least 20 pixels on
 * either axis places the callout as a thin vertical bar at the nearest column gap and records the
 * slot in newIndex. A mouse up disposes the callout and moves the summary cell's column to that
 * slot. The callout, the press location and newIndex are shared by the three handlers, and each
 * handler runs under one lock.
 */
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Win32;
using Pridania.Miriro.Ppt.Base.Service;
using Pridania.Miriro.Ppt.Components.TableDesigner.Callouts;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model;
using Pridania.Miriro.Ppt.Model;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using Column = Pridania.Miriro.Ppt.Components.TableDesigner.Model.Column;
using Utils = Pridania.Miriro.Common.Utils;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Service
{
    public class TableSummaryMovementService
    {
        /// <summary>
        /// Serializes the three mouse handlers, so the callout, the press location and newIndex are
        /// never changed by two of them at once.
        /// </summary>
        private object lockObject = new object();

        /// <summary>
        /// Non-null only between a qualifying mouse down and the next reset; MouseMove does nothing
        /// without it.
        /// </summary>
        private SummaryLocationPreviewCallout summaryLocationPreviewCallout;

        /// <summary>
        /// Screen location of the last mouse down, used as the origin for the drag distance checked
        /// in MouseMove.
        /// </summary>
        private Point mouseDownLocation;
        /// <summary>
        /// Column slot the summary would move to, from 0 up to the column count, where the count
        /// means after the last column; -1 means no slot, and Move then does nothing.
        /// </summary>
        private int newIndex;

        /// <summary>
        /// Subscribes all three handlers to the MouseService obtained from PridaniaFactory; no
        /// handler is removed in this class.
        /// </summary>
        public TableSummaryMovementService()
        {
            var mouseService = PridaniaFactory.GetInstance<MouseService>();

            // check if mouse is down ...
            mouseService.MouseDown += PridaniaMouseService_MouseDown;

            mouseService.MouseUp += PridaniaMouseService_MouseUp;

            // perform changes on summary preview element ...
            mouseService.MouseMove += PridaniaMouseService_MouseMove;
        }

        private SummaryLocationPreviewCallout GetSummaryLocationPreviewCallout()
        {
            return summaryLocationPreviewCallout;
        }

        private void SetSummaryLocationPreviewCallout(SummaryLocationPreviewCallout callout)
        {
            summaryLocationPreviewCallout = callout;
        }

        public Point MouseDownLocation => mouseDownLocation;

        private void SetMouseDownLocation(Point mouseDownLocation)
        {
            this.mouseDownLocation = mouseDownLocation;
        }

        #region MOUSE SERVICE

        /// <summary>
        /// Clearing newIndex and the old callout first leaves no stale target when the press is not
        /// on a summary. It also lets CreateSummaryPreview run, since that throws when a callout
        /// still exists. Each early return below leaves no callout, so the moves that follow are
        /// ignored.
        /// </summary>
        private void PridaniaMouseService_MouseDown(MouseEventArgs e)
        {
            lock (lockObject)
            {
                SetNewIndex(-1);

                SetMouseDownLocation(e.Location);

                ResetSummaryPreview();

                var activeWindow = PridaniaFactory.GetInstance<Application>().ActiveWindow(false);

                if (activeWindow == null)
                {
                    return;
                }

                var presentationService = PridaniaFactory.GetInstance<PresentationService>();

                if (!presentationService.HasActivePresentation)
                {
                    return;
                }

                var slideId = presentationService.ActiveSlideId;

                // Only tables whose dvn() equals the active slide id and that belong to the active
                // presentation count.
                var activeSlideTables = PridaniaFactory.GetInstance<TableService>().Tables.Where(x => x.dvn() == slideId).Where(x => x.Presentation == presentationService.ActivePresentation);

                if (!activeSlideTables.Any())
                {
                    return;
                }

                // RangeFromPoint hit-tests the screen point under the cursor; a non-Shape result,
                // or a shape without the summary bounding cell tag, ends the drag before it
                // starts.
                var summaryBoundingCell = activeWindow.RangeFromPoint(e.X, e.Y) as Shape;

                if (summaryBoundingCell == null)
                {
                    return;
                }

                if (!summaryBoundingCell.Tags.HasTag(PridaniaPptElementTags.Element, PridaniaPptElementTags.GridSummaryBoundingCell))
                {
                    return;
                }

                CreateSummaryPreview();
            }
        }

        private void PridaniaMouseService_MouseUp(MouseEventArgs e)
        {
            lock (lockObject)
            {
                // cim() must be read before ResetSummaryPreview, which closes, disposes and clears
                // the callout. If no drag started, summaryCell is null and Move returns at once;
                // if the last move found no slot, newIndex is -1 and Move does nothing as well.
                var summaryCell = GetSummaryLocationPreviewCallout()?.cim();

                ResetSummaryPreview();

                Move(summaryCell?.Column);
            }
        }

        private void PridaniaMouseService_MouseMove(MouseEventArgs e)
        {
            lock (lockObject)
            {
                // Works only while a button is held, a callout exists and the cursor is none of
                // the Default, IBeam, Hand, WaitCursor or Cross shapes checked by IsTrueMouseUp.
                if (!PridaniaFactory.GetInstance<MouseService>().IsMouseDown || GetSummaryLocationPreviewCallout() == null || !IsTrueMouseUp())
                {
                    return;
                }

                // On the first qualifying move the summary cell comes from the current selection,
                // not from the mouse-down hit. If none is found, this event is ignored and the
                // lookup is tried again on the next one. The cell is passed to cin, and its
                // bounding shape's screen rectangle to cip.
                if (GetSummaryLocationPreviewCallout().cim() == null)
                {
                    var summaryCell = GetSummaryCell();

                    if (summaryCell == null)
                    {
                        return;
                    }

                    GetSummaryLocationPreviewCallout().cin(summaryCell);
                    GetSummaryLocationPreviewCallout().cip(summaryCell.Adorner.BoundingShape.ScreenCoordinates());
                }

                var table = GetSummaryLocationPreviewCallout().cim().Table;
                var columns = table.Columns.AllItems();
                var tableBounds = table.Adorner.BoundingShape.ScreenCoordinates();

                var deltaX = e.Location.X - MouseDownLocation.X;
                var deltaY = e.Location.Y - MouseDownLocation.Y;

                // Small jitter near the press point is ignored; IsMouseMovement holds the 20 pixel
                // threshold.
                if (!IsMouseMovement(deltaX, deltaY))
                {
                    return;
                }

                var callout = GetSummaryLocationPreviewCallout();

                callout.cio();

                var mouseX = e.X;
                var found = false;

                var pptApp = PridaniaFactory.GetInstance<Application>();
                var dpi = PridaniaFactory.GetCreateInstance<Pridania.Miriro.Common.Service.GraphicsService>(new object[0]).Dpi;
                var zoom = pptApp.ActiveWindow.View.Zoom();

                // Converts points to pixels as points / 72 * dpi * zoom; for example, a 10 pt
                // margin at 96 dpi with zoom 1 gives 13.33, rounded to 13.
                var columnsMargin = Convert.ToInt32(table.ColumnsMargin / 72f * dpi.X * zoom);
                var previewWidth = 4;
                // The table top is converted to screen pixels and then scaled by 96 / dpi.Y, so at
                // 144 dpi a screen value of 300 becomes 200; the height is the table height in
                // pixels minus TableAdorner.LineWeight.
                var previewTop = Convert.ToInt32(pptApp.ActiveWindow.PointsToScreenPixelsY(table.Adorner.BoundingShape.Top) * 96 / dpi.Y);
                var previewHeight = Convert.ToInt32(table.Adorner.BoundingShape.Height / 72f * dpi.Y * zoom - TableAdorner.LineWeight);

                // The pointer counts as before the first column when it is left of the table, or
                // within half the first column's width measured from the table's left edge; the
                // target slot is then 0.
                if (mouseX <= tableBounds.Left ||
                    (table.Columns.Count > 0 && mouseX <= tableBounds.Left + table.Columns.First().Adorner.BoundingShape.ScreenCoordinates().Width / 2))
                {
                    // before the first column ...
                    var firstBounds = columns.First().Adorner.BoundingShape.ScreenCoordinates();

                    ShowSummaryPreview(callout, firstBounds.Left - previewWidth * 2, firstBounds.Top, previewWidth, previewHeight, 0);
                    found = true;
                }
                else if (mouseX >= tableBounds.Right ||
                         (table.Columns.Count > 0 && mouseX >= tableBounds.Right - table.Columns.Last().Adorner.BoundingShape.ScreenCoordinates().Width / 2))
                {
                    // after the last column ...
                    var lastBounds = columns.Last().Adorner.BoundingShape.ScreenCoordinates();

                    // After the last column the slot equals columns.Count, which Move turns into
                    // MoveToLast.
                    ShowSummaryPreview(callout, lastBounds.Left + lastBounds.Width + previewWidth, previewTop, previewWidth, previewHeight, columns.Count);
                    found = true;
                }
                else
                {
                    // between two columns ...
                    for (var i = 1; i < columns.Count; i++)
                    {
                        var previousBounds = columns[i - 1].Adorner.BoundingShape.ScreenCoordinates();
                        var column = columns[i];
                        var columnBounds = column.Adorner.BoundingShape.ScreenCoordinates();

                        var previousCenter = previousBounds.Left + previousBounds.Width / 2;
                        var columnCenter = columnBounds.Left + columnBounds.Width / 2;

                        // A gap is chosen when the pointer lies between the horizontal centres of
                        // columns i-1 and i, both ends included. For example, with centres 100 and
                        // 220 and mouseX 160, column i's Index becomes the target. With a 13 pixel
                        // margin the bar starts (13 + 4) / 2 = 8 pixels left of that column.
                        if (mouseX >= previousCenter && mouseX <= columnCenter)
                        {
                            ShowSummaryPreview(callout, columnBounds.Left - (columnsMargin + previewWidth) / 2, previewTop, previewWidth, previewHeight, column.Index);
                            found = true;
                            break;
                        }
                    }
                }

                // With no matching slot the target is cleared, so releasing now moves nothing, and
                // the bar is hidden.
                if (!found)
                {
                    SetNewIndex(-1);
                    callout.Visible = false;
                }
            }
        }

        /// <summary>
        /// Shows the callout only when it is hidden, then sets its screen bounds and records index
        /// as the current drop target.
        /// </summary>
        private void ShowSummaryPreview(SummaryLocationPreviewCallout callout, int left, int top, int width, int height, int index)
        {
            if (!callout.Visible)
            {
                callout.Show();
            }

            callout.Left = left;
            callout.Top = top;
            callout.Width = width;
            callout.Height = height;

            SetNewIndex(index);
        }

        private int GetNewIndex()
        {
            return newIndex;
        }

        private void SetNewIndex(int newIndex)
        {
            this.newIndex = newIndex;
        }

        /// <summary>
        /// An index below the column count moves the source before the column now at that index; an
        /// index equal to the count moves it to the end. The move runs under the TableObserver's
        /// SyncRoot, and ForceTick(100) is requested after it. newIndex is reset only after a move
        /// has run.
        /// </summary>
        private void Move(Column source)
        {
            if (source == null)
            {
                return;
            }

            if (GetNewIndex() < 0)
            {
                return;
            }

            using (PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(nameof(TableSummaryMovementService), nameof(Move)))
            {
                var observer = PridaniaFactory.GetInstance<TableObserver>();

                var table = source.Table;

                lock (observer.SyncRoot)
                {
                    if (GetNewIndex() < table.Columns.Count)
                    {
                        var target = table.Columns[GetNewIndex()];
                        source.MoveBefore(target);
                    }
                    else
                    {
                        source.MoveToLast();
                    }
                }

                PridaniaFactory.GetInstance<TickService>().ForceTick(100);
            }

            SetNewIndex(-1);
        }

        /// <summary>
        /// Throws InvalidOperationException when a callout already exists, so callers reset first,
        /// as the mouse-down handler does.
        /// </summary>
        private void CreateSummaryPreview()
        {
            using (PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(nameof(TableSummaryMovementService), nameof(CreateSummaryPreview)))
            {
                if (GetSummaryLocationPreviewCallout() != null)
                {
                    throw new InvalidOperationException();
                }

                SetSummaryLocationPreviewCallout(new SummaryLocationPreviewCallout());
            }
        }

        /// <summary>
        /// Runs through Utils.Execute.Call with CONSIDER_ERROR; the callout is closed, disposed and
        /// then cleared, so the next mouse down can create a new one.
        /// </summary>
        private void ResetSummaryPreview()
        {
            if (GetSummaryLocationPreviewCallout()!= null)
            {
                Utils.Execute.Call(() =>
                {
                    using (PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(nameof(TableSummaryMovementService), nameof(ResetSummaryPreview)))
                    {
                        GetSummaryLocationPreviewCallout().Close();
                        GetSummaryLocationPreviewCallout().Dispose();
                        SetSummaryLocationPreviewCallout(null);
                    }
                }, Utils.Execute.CatchMode.CONSIDER_ERROR);
            }
        }

        #endregion MOUSE SERVICE

        #region THE REST

        /// <summary>
        /// Returns null when there is no selection, when the selection is not shapes, or when no
        /// selected shape carries the summary bounding cell tag; with several tagged shapes the
        /// right-most one is used.
        /// </summary>
        private SummaryCell GetSummaryCell()
        {
            SummaryCell summaryCell = null;

            // Figure out which cell the summary is under ...

            var activeSelection = PridaniaFactory.GetInstance<SelectionService>().Selection();

            if (activeSelection != null)
            {
                if (activeSelection.Type == PpSelectionType.ppSelectionShapes)
                {
                    var boundingCells = activeSelection.ShapeRange.ToEnumerable<Shape>().Where(x => x.Tags.HasTag(PridaniaPptElementTags.Element, PridaniaPptElementTags.GridSummaryBoundingCell));

                    var selectedSummaryBoundingCell = GetRightMostShape(boundingCells);

                    if (selectedSummaryBoundingCell != null)
                    {
                        summaryCell = CreateSummaryCell(selectedSummaryBoundingCell);
                    }
                }
            }

            return summaryCell;
        }

        /// <summary>
        /// Looks through the summary cells of each table on the active slide for one whose adorner
        /// bounding shape equals the given shape, and takes the first match; throws
        /// ArgumentOutOfRangeException when no table has one.
        /// </summary>
        private SummaryCell CreateSummaryCell(Shape selectedSummaryShape)
        {
            SummaryCell result = null;

            foreach (var table in PridaniaFactory.GetInstance<TableService>().ActiveSlideTables.AllItems())
            {
                var summaryCell = table.Summary.Cells.FirstOrDefault(x => x.Adorner.IsBoundingShapeEqual(selectedSummaryShape));

                if (summaryCell != null)
                {
                    result = summaryCell;
                    break;
                }
            }

            if (result == null)
            {
                throw new ArgumentOutOfRangeException("Could not create PridaniaPptSummaryCell.");
            }

            return result;
        }

        /// <summary>
        /// Picks the shape with the largest Left; because the comparison is strict, a tie keeps the
        /// earlier shape, and an empty sequence gives null.
        /// </summary>
        private Shape GetRightMostShape(IEnumerable<Shape> enumerable)
        {
            Shape result = null;

            foreach (var item in enumerable)
            {
                if (result == null || item.Left > result.Left)
                {
                    result = item;
                }
            }

            return result;
        }

        /// <summary>
        /// True when either delta reaches 20 pixels in either direction. For example, (19, -5) is
        /// false, while (20, 0) and (0, -20) are true; a delta of exactly 0 goes to the negative
        /// branch but fails the -20 test.
        /// </summary>
        private bool IsMouseMovement(int x, int y)
        {
            var min = -20;
            var max = 20;

            var result = false;

            if (x > 0)
            {
                if (x >= max)
                {
                    result = true;
                }
            }
            else if (x <= min)
            {
                result = true;
            }

            if (y > 0)
            {
                if (y >= max)
                {
                    result = true;
                }
            }
            else if (y <= min)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Returns false when the cursor handle from User32.CursorInfo matches one of the entries
        /// in CursorExtensions.Cursors named Default, IBeam, Hand, WaitCursor or Cross, chosen by
        /// the name in each entry's value; any other cursor gives true.
        /// </summary>
        private bool IsTrueMouseUp()
        {
            var mouseUp = true;

            var c = User32.CursorInfo();

            var testCursors = CursorExtensions.Cursors.Where(e => e.Value.Equals(nameof(Cursors.Default)) ||
                                                                  e.Value.Equals(nameof(Cursors.IBeam)) ||
                                                                  e.Value.Equals(nameof(Cursors.Hand)) ||
                                                                  e.Value.Equals(nameof(Cursors.WaitCursor)) ||
                                                                  e.Value.Equals(nameof(Cursors.Cross)));

            foreach (var item in testCursors)
            {
                if (item.Key.Handle == c.hCursor)
                {
                    mouseUp = false;
                    break;
                }
            }

            return mouseUp;
        }

        #endregion THE REST
    }
}
