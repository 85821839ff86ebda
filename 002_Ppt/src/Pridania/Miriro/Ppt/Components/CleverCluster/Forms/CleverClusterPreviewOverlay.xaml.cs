/*
 * Shows a callout window over the current PowerPoint selection that previews and applies respacing
 * and resizing of its shapes as a grid of rows and columns. Most handlers read the selection again
 * and build a LayoutEngine from it. They measure the current column and row gaps, then either draw
 * translucent rectangles on previewCanvas or write positions back to the slide. Commit paths then
 * update the Ribbon's spacing values and start a new undo entry. Dragging is split across press,
 * move and release handlers that share state through the fields: the press captures the pointer
 * offset and canvas size and builds two engines, each move resizes the window and rebuilds the
 * copy, and the move button's release rebuilds from the slide and commits. Screen pixels from
 * PowerPoint are turned into WPF units by multiplying by 96 and dividing by the screen DPI.
 */
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Analytics;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Ppt.Base.UI;
using Microsoft.Office.Core;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Pridania.Miriro.Ppt.Components.CleverCluster.Forms
{
    public partial class CleverClusterPreviewOverlay : Common.Forms.CalloutWindow
    {
        /// <summary>
        /// Sender of the last press on the move button, cast to Button; the grab offset in p is
        /// measured against it.
        /// </summary>
        private Control button;
        /// <summary>
        /// Red handle pressed last in the gap-drag path; the grab offset in p is measured against
        /// it.
        /// </summary>
        private Rectangle rectangle;
        /// <summary>
        /// Grab offset of the pointer inside the pressed control, subtracted from the pointer on
        /// each move so the window edge keeps the same distance from the pointer.
        /// </summary>
        private Point p;
        /// <summary>
        /// Pointer position relative to the window at a handle press; handle moves add the
        /// displacement from this point to the gaps.
        /// </summary>
        private Point p1;
        /// <summary>
        /// Shared by both drag paths: set on press and cleared on release. Move handlers return at
        /// once while it is false, so moves without a prior press do nothing.
        /// </summary>
        private bool buttonIsDown = false;
        /// <summary>
        /// origHeight and origWidth hold previewCanvas's size at press time and are the
        /// denominators of the resize ratios; origShapeRangeWidth and origShapeRangeHeight hold the
        /// summed column and row Height values of the layout.
        /// </summary>
        private float origHeight, origWidth, origShapeRangeWidth, origShapeRangeHeight;
        /// <summary>
        /// Layout of the selection at press time, left unchanged during the drag so every move
        /// scales from the same baseline instead of compounding earlier moves.
        /// </summary>
        private LayoutEngine currentSizeManager;
        /// <summary>
        /// Copy of the press-time layout that each move overwrites and draws.
        /// btnMoveCluster_PreviewMouseUp disposes both engines; the handle release does not.
        /// </summary>
        private LayoutEngine newSizeManager;
        /// <summary>
        /// True when one table covers the selection, computed once in the constructor; it changes
        /// what the confirm and move buttons do.
        /// </summary>
        private bool singleGroup;
        /// <summary>
        /// Sizes the window over the selection before sizing selectionCanvas from it, and computes
        /// singleGroup before ConfigureButtonControls because that method reads it.
        /// </summary>
        public CleverClusterPreviewOverlay(Int32 hWnd, string frameClass) : base(hWnd, frameClass)
        {

            InitializeComponent();
            this.DockInActiveWindow(false);
            SetMenuPosition();
            buttonIsDown = false;
            // selectionCanvas is kept 30 smaller than the window, the margin SetMenuPosition adds,
            // so it matches the shape's on-screen width. Example: a 200-wide shape gives a 230
            // window and a 200 canvas.
            selectionCanvas.Width = this.Width - 30;
            selectionCanvas.Height = this.Height - 30;
            // Must run before ConfigureButtonControls, which hides both distribute buttons when
            // this is true.
            singleGroup = GetIsSelectionSingleGroup();
            ConfigureButtonControls();
        }

        /// <summary>
        /// Starts a resize drag. It records the grab offset and previewCanvas's current size,
        /// builds from one snapshot of the selection a throwaway engine for the size sums and two
        /// kept engines, all respaced to the same measured gaps, and draws the starting preview.
        /// </summary>
        private void btnMoveCluster_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            buttonIsDown = true;

            button = (Button)sender;

            //Mouse Position
            p = e.GetPosition(button);

            //Clustergröße
            origHeight = (float)previewCanvas.ActualHeight;
            origWidth = (float)previewCanvas.ActualWidth;
            using (LayoutEngine manager = new LayoutEngine())
            {
                // The same shape list feeds all three engines, so their rows and columns start
                // identical and their indexes line up in the move handler's loops.
                var shapes = PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>()
                .ActiveWindow.Selection.ShapeRange.ToShapeList();
                manager.BuildLayout(shapes);
                // Measured gaps, clamped so a negative measurement becomes 0.
                var origShapeRangeLeft = Math.Max(manager.GetColumnGap(), 0);
                var origShapeRangeTop = Math.Max(manager.GetRowGap(), 0);
                PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().ActiveWindow.PointsToScreenPixelsX(origShapeRangeLeft);
                PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().ActiveWindow.PointsToScreenPixelsX(0);
                PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().ActiveWindow.PointsToScreenPixelsY(origShapeRangeTop);
                PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().ActiveWindow.PointsToScreenPixelsY(0);

                //Clustergröße
                manager.AssignAnchorsAndTags(false);
                // Respacing with the measured gaps evens out the layout before its sizes are
                // summed.
                manager.SpaceColumns(origShapeRangeLeft);
                manager.SpaceRows(origShapeRangeTop);
                // Baseline engine kept until release and disposed in
                // btnMoveCluster_PreviewMouseUp.
                currentSizeManager = new LayoutEngine();
                currentSizeManager.BuildLayout(shapes);
                currentSizeManager.AssignAnchorsAndTags(false);
                currentSizeManager.SpaceColumns(origShapeRangeLeft);
                currentSizeManager.SpaceRows(origShapeRangeTop);

                // Engine that the move handler overwrites and redraws.
                newSizeManager = new LayoutEngine();
                newSizeManager.BuildLayout(shapes);
                newSizeManager.AssignAnchorsAndTags(false);
                newSizeManager.SpaceColumns(origShapeRangeLeft);
                newSizeManager.SpaceRows(origShapeRangeTop);

                //Clustergröße
                origShapeRangeWidth = manager.Columns.Sum(x => x.Height);
                // These summed Height values are the W in the move handler's scale formula, which
                // grows the whole span by the canvas ratio while the gaps stay fixed.
                origShapeRangeHeight = manager.Rows.Sum(x => x.Height);

                // Draws the unchanged layout so a preview is visible as soon as the drag starts.
                DrawIndividualGroups(newSizeManager);
            }
        }

        /// <summary>
        /// Resizes the window to follow the pointer and rebuilds newSizeManager from
        /// currentSizeManager. A plain drag scales shape sizes with fixed gaps, Ctrl keeps sizes
        /// and stretches the gaps, and Shift limits the change to one axis.
        /// </summary>
        private void btnMoveCluster_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (!buttonIsDown)
            {
                return;
            }

            var position = e.GetPosition(previewCanvas);
            // Modifier keys are read on each move, so pressing or releasing them mid-drag switches
            // mode at once.
            bool shiftDown = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
            bool ctrlDown = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
            double newWidth = 0;
            double newHeight = 0;
            if (shiftDown)
            {
                // Shift locks to the axis where the pointer is further from the press-time canvas
                // size; the other axis is held at its original size plus 30. If both distances are
                // equal neither branch runs and both sizes stay 0 unless Ctrl raises them.
                if (Math.Abs(position.Y - origHeight) > Math.Abs(position.X - origWidth))
                {
                    newWidth = origWidth + 30f;
                    newHeight = Math.Max(position.Y, 50) - p.Y + 35;
                }
                else if (Math.Abs(position.Y - origHeight) < Math.Abs(position.X - origWidth))
                {
                    newWidth = Math.Max(position.X, 50) - p.X + 35;
                    newHeight = origHeight + 30f;
                }
            }
            else
            {
                // The window edge follows the pointer less the grab offset, with the pointer
                // clamped to at least 50. Example: pointer X 200 and grab offset 10 give a width
                // of 225.
                newWidth = Math.Max(position.X, 50) - p.X + 35;
                newHeight = Math.Max(position.Y, 50) - p.Y + 35;
            }

            if (ctrlDown)
            {
                // With Ctrl the shapes keep their size, so the window may not shrink below the
                // summed column and row sizes in screen pixels plus the 30 margin.
                var minimumSize = PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().ActiveWindow.PointsToScreenPixels(
                    0, 0, currentSizeManager.Columns.Sum(x => x.Height), currentSizeManager.Rows.Sum(y => y.Height));
                newWidth = Math.Max(newWidth, minimumSize.Width + 30);
                newHeight = Math.Max(newHeight, minimumSize.Height + 30);
            }

            this.Width = newWidth;
            this.Height = newHeight;

            // Baseline gaps, clamped at 0. They stay fixed when scaling and are the fallback when
            // there is only one column or row.
            var columnGap = Math.Max(currentSizeManager.GetColumnGap(), 0);
            var rowGap = Math.Max(currentSizeManager.GetRowGap(), 0);
            // Ratio of the canvas size, clamped to at least 50, to its press-time size. A zero
            // press-time size gives infinity rather than an exception, since the division is
            // floating point.
            var widthRatio = Math.Max(previewCanvas.ActualWidth, 50) / origWidth;
            var heightRatio = Math.Max(previewCanvas.ActualHeight, 50) / origHeight;
            float columnScale = 1;
            float rowScale = 1;

            if (ctrlDown)
            {
                // Ctrl: new gap = (extent × ratio − summed sizes) / (count − 1), clamped at 0; a
                // single column keeps the old gap. Example: extent 300, ratio 1.2, sizes 240 and
                // three columns give (360 − 240) / 2 = 60.
                columnGap = currentSizeManager.Columns.Count > 1 ? Math.Max((float)((currentSizeManager.GetColumnsExtent() * widthRatio - currentSizeManager.Columns.Sum(x => x.Height)) / (currentSizeManager.Columns.Count - 1)), 0) : columnGap;
                rowGap = currentSizeManager.Rows.Count > 1 ? Math.Max((float)((currentSizeManager.GetRowsExtent() * heightRatio - currentSizeManager.Rows.Sum(y => y.Height)) / (currentSizeManager.Rows.Count - 1)), 0) : rowGap;
                newSizeManager.SpaceColumns(columnGap);
                newSizeManager.SpaceRows(rowGap);
            }
            else
            {
                // Without Ctrl the gaps stay fixed and only sizes scale, so that the whole span
                // grows by the ratio: ((W + (n−1)g) × r − (n−1)g) / W. Example: W 240, three
                // columns, gap 30 and ratio 1.2 give (360 − 60) / 240 = 1.25.
                columnScale = (float)(((origShapeRangeWidth + (currentSizeManager.Columns.Count - 1) * columnGap) * widthRatio - (currentSizeManager.Columns.Count - 1) * columnGap) / origShapeRangeWidth);
                rowScale = (float)(((origShapeRangeHeight + (currentSizeManager.Rows.Count - 1) * rowGap) * heightRatio - (currentSizeManager.Rows.Count - 1) * rowGap) / origShapeRangeHeight);
            }

            if (shiftDown)
            {
                // Repeats the axis test on the canvas's actual size. The dominant axis is rescaled
                // and the other is copied back from the baseline, undoing earlier moves along it.
                if (Math.Abs(previewCanvas.ActualHeight - origHeight) > Math.Abs(previewCanvas.ActualWidth - origWidth))
                {
                    for (int i = 0; i < newSizeManager.Rows.Count; i++)
                    {
                        newSizeManager.Rows[i].Height = currentSizeManager.Rows[i].Height * rowScale;
                        // Tops are rebuilt cumulatively from the layout start, so a row that grows
                        // pushes later rows down: row i starts after the heights of rows 0 to i−1
                        // plus i gaps.
                        newSizeManager.Rows[i].Top = newSizeManager.GetRowsStart() + newSizeManager.Rows.Take(i).Sum(y => y.Height) + i * rowGap;
                    }
                    for (int i = 0; i < newSizeManager.Columns.Count; i++)
                    {
                        newSizeManager.Columns[i].Height = currentSizeManager.Columns[i].Height;
                        newSizeManager.Columns[i].Width = currentSizeManager.Columns[i].Width;
                    }
                }
                else
                {
                    for (int i = 0; i < newSizeManager.Rows.Count; i++)
                    {
                        newSizeManager.Rows[i].Height = currentSizeManager.Rows[i].Height;
                        newSizeManager.Rows[i].Top = currentSizeManager.Rows[i].Top;
                    }
                    for (int i = 0; i < newSizeManager.Columns.Count; i++)
                    {
                        newSizeManager.Columns[i].Height = currentSizeManager.Columns[i].Height * columnScale;
                        // For columns, Width is written as the start position: the layout start
                        // plus the preceding Height values plus i gaps.
                        newSizeManager.Columns[i].Width = newSizeManager.GetColumnsStart() + newSizeManager.Columns.Take(i).Sum(x => x.Height) + i * columnGap;
                    }
                }
            }
            else
            {
                // Without Shift both axes are rebuilt; in Ctrl mode both scales are 1, so only the
                // new gaps move the shapes.
                for (int i = 0; i < newSizeManager.Rows.Count; i++)
                {
                    newSizeManager.Rows[i].Height = currentSizeManager.Rows[i].Height * rowScale;
                    newSizeManager.Rows[i].Top = newSizeManager.GetRowsStart() + newSizeManager.Rows.Take(i).Sum(y => y.Height) + i * rowGap;
                }
                for (int i = 0; i < newSizeManager.Columns.Count; i++)
                {
                    newSizeManager.Columns[i].Height = currentSizeManager.Columns[i].Height * columnScale;
                    newSizeManager.Columns[i].Width = newSizeManager.GetColumnsStart() + newSizeManager.Columns.Take(i).Sum(x => x.Height) + i * columnGap;
                }
            }

            // Earlier rectangles are cleared so each move shows a single preview.
            previewCanvas.Children.Clear();
            DrawIndividualGroups(newSizeManager);
        }

        /// <summary>
        /// Ends the move drag and commits it. It disposes the drag engines and rebuilds a layout
        /// from the slide. It first writes that layout back evenly spaced with its measured gaps,
        /// then applies the resize from the canvas ratios and records an undo entry.
        /// </summary>
        private void btnMoveCluster_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (buttonIsDown)
            {
                buttonIsDown = false;
                currentSizeManager.Dispose();
                newSizeManager.Dispose();

                using (LayoutEngine manager = new LayoutEngine())
                {
                    // Logs each commit to analytics with the same name and label as the other
                    // commit paths.
                    PridaniaFactory.GetInstance<AnalyticsService>().Log("CleverClusterRibbonItem", "Editing frequency");
                    var instance = PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().ActiveWindow.Selection;
                    var shapes = instance.ShapeRange.ToShapeList();
                    // The Selection COM object is released once its shapes are listed; the engine
                    // works from the list.
                    Marshal.ReleaseComObject(instance);
                    manager.BuildLayout(shapes);
                    var origShapeRangeLeft = Math.Max(manager.GetColumnGap(), 0);
                    var origShapeRangeTop = Math.Max(manager.GetRowGap(), 0);
                    // The commit paths pass true here and add the linking and sibling steps; the
                    // preview paths pass false and skip them.
                    manager.AssignAnchorsAndTags(true);
                    manager.LinkAlignedShapes();
                    manager.AlignSiblingOffsets();
                    manager.SpaceColumns(origShapeRangeLeft);
                    manager.SpaceRows(origShapeRangeTop);
                    // This first apply writes the evenly spaced layout to the slide, so the
                    // scaling below starts from it.
                    manager.ApplyAllPositions();

                    // The Ribbon's spacing values are published and both controls invalidated
                    // here, then again after the resize.
                    PridaniaFactory.GetInstance<Ribbon>().horizontalSpace = origShapeRangeLeft;
                    PridaniaFactory.GetInstance<Ribbon>().verticalSpace = origShapeRangeTop;
                    PridaniaFactory.GetInstance<Ribbon>().DoInvalidateControl("position");
                    PridaniaFactory.GetInstance<Ribbon>().DoInvalidateControl("cleverCluster");

                    // Ratios come from the canvas size the drag left behind. The Shift lock is not
                    // applied again; only its effect on that size remains.
                    var widthRatio = Math.Max(previewCanvas.ActualWidth, 50) / origWidth;
                    var heightRatio = Math.Max(previewCanvas.ActualHeight, 50) / origHeight;
                    // Same size scale as the move handler's columnScale, computed on the freshly
                    // built layout with the gaps fixed. Only the path without Ctrl uses it.
                    var horizontalSpace =
                        (float)(((manager.Columns.Sum(x => x.Height) + ((manager.Columns.Count - 1) * origShapeRangeLeft)) * widthRatio - ((manager.Columns.Count - 1) * origShapeRangeLeft)) / manager.Columns.Sum(x => x.Height));
                    var verticalSpace = (float)(((manager.Rows.Sum(y => y.Height) + ((manager.Rows.Count - 1) * origShapeRangeTop)) * heightRatio - ((manager.Rows.Count - 1) * origShapeRangeTop)) / manager.Rows.Sum(y => y.Height));
                    // Ctrl is read at release, so the committed mode follows the key state now,
                    // not during the drag.
                    if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                    {
                        // Gap formula as in the move handler; these gaps replace the measured ones
                        // and are what the Ribbon receives below.
                        origShapeRangeLeft = manager.Columns.Count > 1 ? Math.Max((float)((manager.GetColumnsExtent() * widthRatio - manager.Columns.Sum(x => x.Height)) / (manager.Columns.Count - 1)), 0) : origShapeRangeLeft;
                        origShapeRangeTop = manager.Rows.Count > 1 ? Math.Max((float)((manager.GetRowsExtent() * heightRatio - manager.Rows.Sum(y => y.Height)) / (manager.Rows.Count - 1)), 0) : origShapeRangeTop;
                        manager.SpaceColumns(origShapeRangeLeft);
                        manager.SpaceRows(origShapeRangeTop);
                        manager.ApplyAllPositions();
                    }
                    else
                    {
                        // Scales column and row positions by the computed factors, then calls
                        // PlaceLinkedShapes after both axes, as the other commit paths do.
                        manager.ApplyColumnPositions(horizontalSpace);
                        manager.ApplyRowPositions(verticalSpace);
                        manager.PlaceLinkedShapes();
                        
                    }
                    PridaniaFactory.GetInstance<Ribbon>().horizontalSpace = origShapeRangeLeft;
                    PridaniaFactory.GetInstance<Ribbon>().verticalSpace = origShapeRangeTop;
                    PridaniaFactory.GetInstance<Ribbon>().DoInvalidateControl("position");
                    PridaniaFactory.GetInstance<Ribbon>().DoInvalidateControl("cleverCluster");
                }

                // Clearing the preview and the undo entry happen only when a drag was in progress.
                previewCanvas.Children.Clear();
                PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().StartNewUndoEntry();
            }
        }
        /// <summary>
        /// Places the window's top-left at the selection's top-left on screen and makes it 30
        /// larger than the selection on each axis. PowerPoint returns device pixels, which are
        /// scaled by 96 / DPI into WPF units. Example: at 144 DPI a 300-pixel offset becomes 200.
        /// </summary>
        public void SetMenuPosition()
        {
            // Screen DPI comes from a Graphics on the desktop handle and drives the pixel-to-unit
            // conversion.
            System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(IntPtr.Zero);
            float screenDpiX = g.DpiX;
            float screenDpiY = g.DpiY;

            //place window above shape
            Microsoft.Office.Interop.PowerPoint.Selection shaperange = null;
            shaperange = PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>()
                .ActiveWindow.Selection;
            //Position des Shapes in der Folien
            float PosX = PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>()
                .ActiveWindow.PointsToScreenPixelsX((float)Common.Extensions.Ppt.ShapeRangeExtension.Left(shaperange.ShapeRange)) * 96 / screenDpiX;
            float PosY = PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>()
                .ActiveWindow.PointsToScreenPixelsY((float)Common.Extensions.Ppt.ShapeRangeExtension.Top(shaperange.ShapeRange)) * 96 / screenDpiY;
            //Shape Breite und Länge 
            float shapewidth = PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>()
                .ActiveWindow.PointsToScreenPixels((float)Common.Extensions.Ppt.ShapeRangeExtension.Left(shaperange.ShapeRange), (float)Common.Extensions.Ppt.ShapeRangeExtension.Top(shaperange.ShapeRange), (float)Common.Extensions.Ppt.ShapeRangeExtension.Width(shaperange.ShapeRange), (float)Common.Extensions.Ppt.ShapeRangeExtension.Height(shaperange.ShapeRange)).Width * 96 / screenDpiX;
            float shapeheight = PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>()
                .ActiveWindow.PointsToScreenPixels((float)Common.Extensions.Ppt.ShapeRangeExtension.Left(shaperange.ShapeRange), (float)Common.Extensions.Ppt.ShapeRangeExtension.Top(shaperange.ShapeRange), (float)Common.Extensions.Ppt.ShapeRangeExtension.Width(shaperange.ShapeRange), (float)Common.Extensions.Ppt.ShapeRangeExtension.Height(shaperange.ShapeRange)).Height * 96 / screenDpiY;
            // Only the height is floored at 30, so a very flat selection still gives a usable
            // window; the width has no floor.
            shapeheight = Math.Max(shapeheight, 30);
            this.Left = PosX;
            this.Top = PosY;
            // The constructor subtracts this 30 margin again when sizing selectionCanvas.
            this.Width = shapewidth + 30;
            this.Height = shapeheight + 30;
        }

        /// <summary>
        /// Previews the layout the confirm button applies by respacing a fresh engine with its
        /// measured gaps and drawing it; no apply call is made. Table selections are skipped,
        /// because their confirm does something else.
        /// </summary>
        private void btnMoveCluster_MouseEnter(object sender, MouseEventArgs e)
        {
            if (singleGroup)
            {
                return;
            }
            System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(IntPtr.Zero);
            var screenDpiX = g.DpiX;
            var screenDpiY = g.DpiY;
            using (LayoutEngine manager = new LayoutEngine())
            {
                var shapes = PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>()
                    .ActiveWindow.Selection.ShapeRange.ToShapeList();
                manager.BuildLayout(shapes);
                var origShapeRangeLeft = Math.Max(manager.GetColumnGap(), 0);
                var origShapeRangeTop = Math.Max(manager.GetRowGap(), 0);
                manager.AssignAnchorsAndTags(false);
                manager.SpaceColumns(origShapeRangeLeft);
                manager.SpaceRows(origShapeRangeTop);
                DrawIndividualGroups(manager);
            }
        }

        /// <summary>
        /// Removes the preview drawn on enter.
        /// </summary>
        private void btnMoveCluster_MouseLeave(object sender, MouseEventArgs e)
        {
            previewCanvas.Children.Clear();
        }

        /// <summary>
        /// Applies the evenly spaced layout to the slide, publishes the gaps to the Ribbon, adds an
        /// undo entry and closes the window. For a table selection it only calls
        /// MoveShapesIntoTable and returns, leaving the window open and adding no undo entry here.
        /// </summary>
        private void buttonConfirm_Click(object sender, RoutedEventArgs e)
        {
            if (singleGroup)
            {
                ShapeAlignmentCommands.MoveShapesIntoTable();
                return;
            }
            using (LayoutEngine manager = new LayoutEngine())
            {
                PridaniaFactory.GetInstance<AnalyticsService>().Log("CleverClusterRibbonItem", "Editing frequency");
                var instance = PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().ActiveWindow.Selection;
                var shapes = instance.ShapeRange.ToShapeList();
                Marshal.ReleaseComObject(instance);
                manager.BuildLayout(shapes);

                var origShapeRangeLeft = Math.Max(manager.GetColumnGap(), 0);
                var origShapeRangeTop = Math.Max(manager.GetRowGap(), 0);

                // Same respacing sequence as the start of the drag commit.
                manager.AssignAnchorsAndTags(true);
                manager.LinkAlignedShapes();
                manager.AlignSiblingOffsets();
                manager.SpaceColumns(origShapeRangeLeft);
                manager.SpaceRows(origShapeRangeTop);
                manager.ApplyAllPositions();
                PridaniaFactory.GetInstance<Ribbon>().horizontalSpace = origShapeRangeLeft;
                PridaniaFactory.GetInstance<Ribbon>().verticalSpace = origShapeRangeTop;
                PridaniaFactory.GetInstance<Ribbon>().DoInvalidateControl("position");
                PridaniaFactory.GetInstance<Ribbon>().DoInvalidateControl("cleverCluster");
            }

            // Starts a new undo entry so later edits are not merged into this change.
            PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().StartNewUndoEntry();
            this.Close();
        }

        /// <summary>
        /// Previews equal row heights. Each row takes the average height and rows are restacked
        /// from the first row's top with the measured row gap. Example: heights 40, 60 and 80 with
        /// gap 10 give 60 each at tops T, T + 70 and T + 140.
        /// </summary>
        private void largerHorSpace_MouseEnter(object sender, MouseEventArgs e)
        {
            System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(IntPtr.Zero);
            var screenDpiX = g.DpiX;
            var screenDpiY = g.DpiY;
            float origShapeRangeHeight;
            using (LayoutEngine manager = new LayoutEngine())
            {
                var shapes = PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>()
                    .ActiveWindow.Selection.ShapeRange.ToShapeList();
                manager.BuildLayout(shapes);
                // Despite its name, this local holds the measured row gap, clamped at 0.
                origShapeRangeHeight = Math.Max(manager.GetRowGap(), 0);
                PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().ActiveWindow.PointsToScreenPixelsY(origShapeRangeHeight);
                PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().ActiveWindow.PointsToScreenPixelsY(0);
                manager.AssignAnchorsAndTags(false);
                manager.SpaceRows(origShapeRangeHeight);


                // With no rows the float division gives NaN and the loop does not run.
                var averageSpace = manager.Rows.Sum(y => y.Height) / manager.Rows.Count;
                for (int i = 0; i < manager.Rows.Count; i++)
                {
                    manager.Rows[i].Height = averageSpace;
                    // Row 0's Top stays as it was, so it anchors the restack.
                    manager.Rows[i].Top = manager.Rows[0].Top + i * (averageSpace + origShapeRangeHeight);
                }
                DrawIndividualGroups(manager);
            }
        }

        private void largerHorSpace_MouseLeave(object sender, MouseEventArgs e)
        {
            previewCanvas.Children.Clear();
        }

        /// <summary>
        /// Commits the row equalization. It respaces and applies the layout, then runs
        /// NormalizeRows and PlaceLinkedShapes. It publishes the row gap as the Ribbon's
        /// verticalSpace and adds an undo entry; the window stays open.
        /// </summary>
        private void largerHorSpace_Click(object sender, RoutedEventArgs e)
        {
            using (LayoutEngine manager = new LayoutEngine())
            {
                PridaniaFactory.GetInstance<AnalyticsService>().Log("CleverClusterRibbonItem", "Editing frequency");
                var instance = PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().ActiveWindow.Selection;
                var shapes = instance.ShapeRange.ToShapeList();
                Marshal.ReleaseComObject(instance);
                manager.BuildLayout(shapes);

                var origShapeRangeHeight = Math.Max(manager.GetRowGap(), 0);

                manager.AssignAnchorsAndTags(true);
                manager.LinkAlignedShapes();
                manager.AlignSiblingOffsets();
                manager.SpaceRows(origShapeRangeHeight);
                // Positions are applied before NormalizeRows, so the row change starts from the
                // evenly spaced layout.
                manager.ApplyAllPositions();
                manager.NormalizeRows();
                manager.PlaceLinkedShapes();

                PridaniaFactory.GetInstance<Ribbon>().verticalSpace = origShapeRangeHeight;
                PridaniaFactory.GetInstance<Ribbon>().DoInvalidateControl("position");
                PridaniaFactory.GetInstance<Ribbon>().DoInvalidateControl("cleverCluster");
            }
            PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().StartNewUndoEntry();
        }

        /// <summary>
        /// Column version of the row preview. Each column's Height becomes the average, and Width,
        /// used as the start position, is restacked from column 0 with the measured column gap.
        /// </summary>
        private void largerVerSpace_MouseEnter(object sender, MouseEventArgs e)
        {
            System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(IntPtr.Zero);
            var screenDpiX = g.DpiX;
            var screenDpiY = g.DpiY;
            float origShapeRangeWidth;
            using (LayoutEngine manager = new LayoutEngine())
            {
                var shapesRange = PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>()
                    .ActiveWindow.Selection.ShapeRange.ToShapeList();
                manager.BuildLayout(shapesRange);
                // Holds the measured column gap, clamped at 0, not a width.
                origShapeRangeWidth = Math.Max(manager.GetColumnGap(), 0);
                PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().ActiveWindow.PointsToScreenPixelsX(origShapeRangeWidth);
                PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().ActiveWindow.PointsToScreenPixelsX(0);
                manager.AssignAnchorsAndTags(false);
                manager.SpaceColumns(origShapeRangeWidth);


                // With no columns the float division gives NaN and the loop does not run.
                var averageSpace = manager.Columns.Sum(x => x.Height) / manager.Columns.Count;
                for (int i = 0; i < manager.Columns.Count; i++)
                {
                    manager.Columns[i].Height = averageSpace;
                    manager.Columns[i].Width = manager.Columns[0].Width + i * (averageSpace + origShapeRangeWidth);
                }
                DrawIndividualGroups(manager);
            }
        }
        private void largerVerSpace_MouseLeave(object sender, MouseEventArgs e)
        {
            previewCanvas.Children.Clear();
        }

        /// <summary>
        /// Column counterpart of largerHorSpace_Click; it ends with NormalizeColumns and publishes
        /// only horizontalSpace.
        /// </summary>
        private void largerVerSpace_Click(object sender, RoutedEventArgs e)
        {
            using (LayoutEngine manager = new LayoutEngine())
            {
                PridaniaFactory.GetInstance<AnalyticsService>().Log("CleverClusterRibbonItem", "Editing frequency");
                var instance = PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().ActiveWindow.Selection;
                var shapes = instance.ShapeRange.ToShapeList();
                Marshal.ReleaseComObject(instance);
                manager.BuildLayout(shapes);

                var origShapeRangeWidth = Math.Max(manager.GetColumnGap(), 0);

                manager.AssignAnchorsAndTags(true);
                manager.LinkAlignedShapes();
                manager.AlignSiblingOffsets();
                manager.SpaceColumns(origShapeRangeWidth);
                manager.ApplyAllPositions();
                manager.NormalizeColumns();
                manager.PlaceLinkedShapes();
                PridaniaFactory.GetInstance<Ribbon>().horizontalSpace = origShapeRangeWidth;
                PridaniaFactory.GetInstance<Ribbon>().DoInvalidateControl("position");
                PridaniaFactory.GetInstance<Ribbon>().DoInvalidateControl("cleverCluster");
            }
            PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().StartNewUndoEntry();
        }
        /// <summary>
        /// Draws one translucent rectangle per snapshot on previewCanvas at its on-screen position
        /// relative to the window. Columns are indexed by EndIndex and spanned by RowSpan, and rows
        /// by StartIndex and ColumnSpan; for columns, Width is the start and Height the size.
        /// </summary>
        private void DrawIndividualGroups(LayoutEngine manager)
        {
            System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(IntPtr.Zero);
            float screenDpiX = g.DpiX;
            float screenDpiY = g.DpiY;
            foreach (ShapeSnapshot individualShapeRange in manager.Shapes)
            {
                System.Drawing.Rectangle pixels;
                // A grouped snapshot gets an empty rectangle and is drawn as a minimum-size marker
                // measured from the screen origin. Otherwise the span runs from the first column's
                // start to the last spanned column's start plus size. Example: EndIndex 1 and
                // RowSpan 2 cover columns 1 and 2, width Columns[2].Width + Columns[2].Height −
                // Columns[1].Width.
                pixels = individualShapeRange.IsGrouped ? default(System.Drawing.Rectangle) : PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().ActiveWindow.PointsToScreenPixels(
                        manager.Columns[individualShapeRange.EndIndex].Width,
                        manager.Rows[individualShapeRange.StartIndex].Top,
                        manager.Columns[individualShapeRange.EndIndex + individualShapeRange.RowSpan - 1].Width + manager.Columns[individualShapeRange.EndIndex + individualShapeRange.RowSpan - 1].Height - manager.Columns[individualShapeRange.EndIndex].Width,
                        manager.Rows[individualShapeRange.StartIndex + individualShapeRange.ColumnSpan - 1].Top + manager.Rows[individualShapeRange.StartIndex + individualShapeRange.ColumnSpan - 1].Height - manager.Rows[individualShapeRange.StartIndex].Top);
                // Each side is at least 5 pixels before the 96 / DPI conversion, so thin shapes
                // stay visible.
                Rectangle rectangle = new Rectangle
                {
                    Width = (Math.Max(pixels.Width, 5) * 96 / screenDpiX),
                    Height = (Math.Max(pixels.Height, 5) * 96 / screenDpiY),
                    Fill = new SolidColorBrush(Color.FromRgb(31, 79, 89)),
                    Stroke = new SolidColorBrush(Color.FromRgb(1, 30, 48)),
                    StrokeThickness = 2,
                    Opacity = 0.35
                };

                // Half the added size, by integer division, shifts an enlarged marker back so it
                // stays centred on the shape. Example: a 1-pixel width becomes 5 and shifts 2
                // left.
                var heightDif = Math.Max(5 - pixels.Height, 0) / 2;
                var widthDif = Math.Max(5 - pixels.Width, 0) / 2;

                previewCanvas.Children.Add(rectangle);
                // Screen position converted to WPF units, minus the window's own position, gives
                // the offset on the canvas.
                Canvas.SetLeft(rectangle, pixels.Left * 96 / screenDpiX - this.Left - widthDif);
                Canvas.SetTop(rectangle, pixels.Top * 96 / screenDpiY - this.Top - heightDif);
            }
        }

        /// <summary>
        /// Builds red drag handles on selectionCanvas. One thin vertical bar per column and row is
        /// centred in the gap before each column, and one thin horizontal bar per row and column is
        /// centred in the gap above each row. Each bar gets the three handle mouse handlers.
        /// </summary>
        private void DrawXYCoords()
        {
            System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(IntPtr.Zero);
            float screenDpiX = g.DpiX;
            float screenDpiY = g.DpiY;


            using (LayoutEngine manager = new LayoutEngine())
            {
                var shapes = PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>()
                    .ActiveWindow.Selection.ShapeRange.ToShapeList();
                manager.BuildLayout(shapes);
                var origShapeRangeLeft = Math.Max(manager.GetColumnGap(), 0);
                var origShapeRangeTop = Math.Max(manager.GetRowGap(), 0);
                PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().ActiveWindow.PointsToScreenPixelsX(origShapeRangeLeft);
                PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().ActiveWindow.PointsToScreenPixelsX(0);
                PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().ActiveWindow.PointsToScreenPixelsY(origShapeRangeTop);
                PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().ActiveWindow.PointsToScreenPixelsY(0);

                System.Drawing.Rectangle pixels = default(System.Drawing.Rectangle);

                foreach (FloatPair xSpace in manager.Columns)
                {
                    foreach (RowInfo ySpace in manager.Rows)
                    {
                        // The bar starts half a column gap before the column's Width (its start);
                        // it is 0.5 points wide and as tall as the row.
                        pixels = PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().ActiveWindow.PointsToScreenPixels(xSpace.Width - origShapeRangeLeft / 2, ySpace.Top, (float)0.5, ySpace.Height);
                        // Bars are at least 3 pixels in each direction.
                        Rectangle rectangle = new Rectangle
                        {
                            Width = (Math.Max(pixels.Width, 3) * 96 / screenDpiX),
                            Height = (Math.Max(pixels.Height, 3) * 96 / screenDpiY),
                            Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0)),
                            Opacity = 0.5
                        };

                        rectangle.PreviewMouseLeftButtonDown += this.rectangle_PreviewMouseLeftButtonDown;
                        rectangle.PreviewMouseLeftButtonUp += this.rectangle_PreviewMouseLeftButtonUp;
                        rectangle.PreviewMouseMove += this.rectangle_PreviewMouseMove;

                        // Offsets as in DrawIndividualGroups; a bar 1 pixel wide is shifted 2 to
                        // the left.
                        var heightDif = Math.Max(5 - pixels.Height, 0) / 2;
                        var widthDif = Math.Max(5 - pixels.Width, 0) / 2;

                        selectionCanvas.Children.Add(rectangle);
                        Canvas.SetLeft(rectangle, pixels.Left * 96 / screenDpiX - this.Left - widthDif);
                        Canvas.SetTop(rectangle, pixels.Top * 96 / screenDpiY - this.Top - heightDif);
                    }
                }

                foreach (RowInfo y in manager.Rows)
                {
                    foreach (FloatPair x in manager.Columns)
                    {
                        // Horizontal bar half a row gap above the row's Top, as long as the
                        // column's Height and 0.5 points tall; it is placed with no centring
                        // shift.
                        pixels = PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().ActiveWindow.PointsToScreenPixels(x.Width, y.Top - origShapeRangeTop / 2, x.Height, (float)0.5);
                        Rectangle rectangle = new Rectangle
                        {
                            Width = (Math.Max(pixels.Width, 3) * 96 / screenDpiX),
                            Height = (Math.Max(pixels.Height, 3) * 96 / screenDpiY),
                            Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0)),
                            Opacity = 0.5
                        };

                        rectangle.PreviewMouseLeftButtonDown += this.rectangle_PreviewMouseLeftButtonDown;
                        rectangle.PreviewMouseLeftButtonUp += this.rectangle_PreviewMouseLeftButtonUp;
                        rectangle.PreviewMouseMove += this.rectangle_PreviewMouseMove;

                        selectionCanvas.Children.Add(rectangle);
                        Canvas.SetLeft(rectangle, pixels.Left * 96 / screenDpiX - this.Left - 0);
                        Canvas.SetTop(rectangle, pixels.Top * 96 / screenDpiY - this.Top - 0);
                    }
                }
            }
        }

        /// <summary>
        /// Starts a gap drag from a handle. It records the offset inside the handle and the
        /// window-relative press point, and builds the same three engines as the move button press.
        /// </summary>
        private void rectangle_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            buttonIsDown = true;
            // Overwrites the rectangle field with the pressed handle.
            rectangle = (Rectangle)sender;
            p = e.GetPosition(rectangle);
            // Window-relative press point; handle moves measure their displacement from it.
            p1 = e.GetPosition(this);
            origHeight = (float)previewCanvas.ActualHeight;
            origWidth = (float)previewCanvas.ActualWidth;
            using (LayoutEngine manager = new LayoutEngine())
            {
                var shapes = PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>()
                 .ActiveWindow.Selection.ShapeRange.ToShapeList();
                manager.BuildLayout(shapes);
                var origShapeRangeLeft = Math.Max(manager.GetColumnGap(), 0);
                var origShapeRangeTop = Math.Max(manager.GetRowGap(), 0);
                PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().ActiveWindow.PointsToScreenPixelsX(origShapeRangeLeft);
                PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().ActiveWindow.PointsToScreenPixelsX(0);
                PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().ActiveWindow.PointsToScreenPixelsY(origShapeRangeTop);
                PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().ActiveWindow.PointsToScreenPixelsY(0);

                //Clustergröße: wieder altes Bild
                manager.AssignAnchorsAndTags(false);
                manager.SpaceColumns(origShapeRangeLeft);
                manager.SpaceRows(origShapeRangeTop);

                // Replaces any engines from an earlier press; only btnMoveCluster_PreviewMouseUp
                // disposes them.
                currentSizeManager = new LayoutEngine();
                currentSizeManager.BuildLayout(shapes);
                currentSizeManager.AssignAnchorsAndTags(false);
                currentSizeManager.SpaceColumns(origShapeRangeLeft);
                currentSizeManager.SpaceRows(origShapeRangeTop);

                newSizeManager = new LayoutEngine();
                newSizeManager.BuildLayout(shapes);
                newSizeManager.AssignAnchorsAndTags(false);
                newSizeManager.SpaceColumns(origShapeRangeLeft);
                newSizeManager.SpaceRows(origShapeRangeTop);

                //Clustergröße
                origShapeRangeWidth = manager.Columns.Sum(x => x.Height);
                origShapeRangeHeight = manager.Rows.Sum(x => x.Height);
                DrawIndividualGroups(newSizeManager);
            }
        }

        /// <summary>
        /// Resizes the window with the pointer and sets newSizeManager's gaps to the baseline gaps
        /// plus the pointer's displacement since the press, clamped at 0. Example: a gap of 12 and
        /// a move of 8 to the right give 20.
        /// </summary>
        private void rectangle_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (!buttonIsDown)
            {
                return;
            }

            var points = e.GetPosition(this);
            var relative = e.GetPosition(selectionCanvas);
            // Size follows the pointer in selectionCanvas minus the grab offset, with the pointer
            // clamped to at least 50.
            var width = Math.Max(relative.X, 50) - p.X + 35;
            var height = Math.Max(relative.Y, 50) - p.Y + 35;

            this.Width = width;
            this.Height = height;
            // Keeps selectionCanvas 30 smaller than the window, as the constructor set it.
            selectionCanvas.Width = this.Width - 30;
            selectionCanvas.Height = this.Height - 30;

            // These locals shadow the fields and hold the baseline gaps, not summed sizes.
            var origShapeRangeWidth = Math.Max(currentSizeManager.GetColumnGap(), 0);
            var origShapeRangeHeight = Math.Max(currentSizeManager.GetRowGap(), 0);
            //Verändern der neune shapeRange Größe + Ratio
            var addX = (float)(points.X - p1.X);
            var addY = (float)(points.Y - p1.Y);

            // Only the gaps change; sizes in newSizeManager stay as they were at the press.
            newSizeManager.SpaceColumns(Math.Max(origShapeRangeWidth + addX, 0));
            newSizeManager.SpaceRows(Math.Max(origShapeRangeHeight + addY, 0));
            previewCanvas.Children.Clear();

            DrawIndividualGroups(newSizeManager);
        }

        /// <summary>
        /// Ends a handle drag by clearing both canvases; no layout is applied to the slide and no
        /// undo entry is made.
        /// </summary>
        private void rectangle_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!buttonIsDown)
            {
                return;
            }
            buttonIsDown = false;
            previewCanvas.Children.Clear();
            selectionCanvas.Children.Clear();
        }

        /// <summary>
        /// Hides a distribute button when its axis has at most one row or column, or when the
        /// selection is a table. It relies on singleGroup being set first.
        /// </summary>
        private void ConfigureButtonControls()
        {
            using (LayoutEngine manager = new LayoutEngine())
            {
                var shapes = PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>()
                .ActiveWindow.Selection.ShapeRange.ToShapeList();
                manager.BuildLayout(shapes);
                if (manager.Rows.Count <= 1 || singleGroup)
                {
                    verticalDistributeButton.Visibility = Visibility.Collapsed;
                }
                if (manager.Columns.Count <= 1 || singleGroup)
                {
                    horizontalDistributeButton.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Returns true only when the selection holds exactly one table and the selection's bounds
        /// match it: equal top and left, with width and height differences below 0.001. The size
        /// test is one-sided, so a selection smaller than the table also passes. Other shapes may
        /// be selected as long as the bounds still match.
        /// </summary>
        private bool GetIsSelectionSingleGroup()
        {
            bool retVal = false;
            Microsoft.Office.Interop.PowerPoint.Selection curSelection = null;
            curSelection = PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>()
                .ActiveWindow.Selection;
            var items = curSelection.ShapeRange.ToShapeList();

            // Zero or several tables return false without comparing bounds.
            if (items.Where(e => e.Type == MsoShapeType.msoTable).Count() != 1)
            {
                return false;
            }

            var group = items.Where(e => e.Type == MsoShapeType.msoTable).First();
            if (ShapeRangeExtension.Top(curSelection.ShapeRange) == group.Top &&
                ShapeRangeExtension.Left(curSelection.ShapeRange) == group.Left &&
                ShapeRangeExtension.Width(curSelection.ShapeRange) - group.Width < 0.001 &&
                ShapeRangeExtension.Height(curSelection.ShapeRange) - group.Height < 0.001)
            {
                retVal = true;
            }
            else
            {
                retVal = false;
            }

            return retVal;
        }

    }
}
