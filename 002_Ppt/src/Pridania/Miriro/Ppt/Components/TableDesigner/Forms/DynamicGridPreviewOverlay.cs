/*
 * Draws a translucent preview of a table being resized, as one rectangle per column on a canvas
 * inside an overlay window docked in the active window. SetMenuPosition takes the drag deltas in
 * pixels and the dragged-edge flags, then moves and sizes the overlay around the selected table's
 * adorner. When the drag passes the opposite edge, it flips the overlay across the fixed edge.
 * ShowCanvas reads the window's bounds back as points, gets the resized column widths from the
 * table and lays out the rectangles from left to right. HideCanvas empties the canvas so the next
 * ShowCanvas builds new rectangles.
 */
namespace Pridania.Miriro.Ppt.Components.TableDesigner.Forms
{
    using Pridania.Miriro.Ppt.Components.TableDesigner.Service;
    using Pridania.Miriro.Common;
    using Pridania.Miriro.Common.Extensions;
    using Pridania.Miriro.Common.Extensions.Ppt;
    using Pridania.Miriro.Common.Forms;
    using Pridania.Miriro.Common.Model.PridaniaMath;
    using Drawing = System.Drawing;
    using Interop = Microsoft.Office.Interop.PowerPoint;    
    using System;
    using System.CodeDom.Compiler;
    using System.Linq;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Shapes;

    /// <summary>
    /// Faster Overlay for TableResize Preview
    /// </summary>
    public partial class DynamicGridPreviewOverlay 
    {
        public DynamicGridPreviewOverlay(int hWnd, string frameClass) : base(hWnd, frameClass)
        {
            InitializeComponent();

            // Dock overlay in active window
            this.DockInActiveWindow(false);
        }

        public void SetMenuPosition(int extraWidth, int extraHeight, TablePreviewMovingService.DraggingPoint draggingPoint)
        {
            //Do convert pixel to dip pixels
            extraWidth = (int)WindowExtensions.ConvertPixelsToDIPixelsX(extraWidth);
			extraHeight = (int)WindowExtensions.ConvertPixelsToDIPixelsY(extraHeight);

            var tableService = Pridania.Miriro.Common.PridaniaFactory.GetInstance<TableService>();
            if (tableService.SelectedTable == null)
                return;

			float width, left;
			float extraWidthPoints = Pridania.Miriro.Common.PridaniaFactory.GetInstance<Interop.Application>().ActiveWindow.ConvertPixelsToPointsWidth(extraWidth);
			
            // left holds a signed new table width in points, not a position: with an adorner 300
            // wide and 50 extra points, a Left drag gives 250 and a Right drag gives 350; a
            // negative result means the drag crossed the opposite edge.
            left = (draggingPoint & TablePreviewMovingService.DraggingPoint.Left) == TablePreviewMovingService.DraggingPoint.Left
                ? tableService.SelectedTable.Adorner.Width - extraWidthPoints
                : tableService.SelectedTable.Adorner.Width + extraWidthPoints;
            var resizeColumns = tableService.SelectedTable.CalculateResizedColumns(Math.Abs(left) - tableService.SelectedTable.Adorner.Width).ToArray();
            // The preview is never narrower than the resized columns plus the margins between
            // them: three columns of 80 with a margin of 10 give 260, so a requested width of 250
            // is raised to 260.
            var minWidthPoints = Math.Max(Math.Abs(left), resizeColumns.Sum(c => c.Width) + (tableService.SelectedTable.ColumnsMargin * (resizeColumns.Length - 1)));
            float toPixelsX = tableService.SelectedTable.Adorner.Left;
            float toPixelsY = tableService.SelectedTable.Adorner.Top;
            float impWidth = tableService.SelectedTable.Adorner.Width;
            float impHeight = tableService.SelectedTable.Adorner.Height;
            // Both rectangles are in screen DIPs and share the adorner's origin; adjactedRect
            // keeps the current width, while sizeReducingRect uses the clamped width and sets the
            // overlay's final Width.
            Drawing.RectangleF adjactedRect = WindowExtensions.ConvertPixelsToDIPixels(Pridania.Miriro.Common.PridaniaFactory.GetInstance<Interop.Application>().ActiveWindow.PointsToScreenPixels(toPixelsX, toPixelsY, impWidth, impHeight));
            Drawing.RectangleF sizeReducingRect = WindowExtensions.ConvertPixelsToDIPixels(Pridania.Miriro.Common.PridaniaFactory.GetInstance<Interop.Application>().ActiveWindow.PointsToScreenPixels(toPixelsX, toPixelsY, minWidthPoints, impHeight));

            // A negative width means the table was dragged through itself, so the window is placed
            // on the far side of the fixed edge.
            if (left < 0)
            {
                if ((draggingPoint & TablePreviewMovingService.DraggingPoint.Left) == TablePreviewMovingService.DraggingPoint.Left)
                    Left = adjactedRect.Right;
                else if ((draggingPoint & TablePreviewMovingService.DraggingPoint.Right) == TablePreviewMovingService.DraggingPoint.Right)
                {
                    // Below the minimum, the window starts at the current right edge shifted by
                    // the drag; otherwise it sits one clamped width to the left of the table's
                    // left edge.
                    if(Math.Abs(left)<minWidthPoints)
                        Left = (adjactedRect.Right+extraWidth);
                    else
                        Left = sizeReducingRect.Left- sizeReducingRect.Width;
                    

                }
            }
            else
                Left = (draggingPoint & TablePreviewMovingService.DraggingPoint.Left) == TablePreviewMovingService.DraggingPoint.Left
                    ? adjactedRect.Left + extraWidth
                    : adjactedRect.Left;

            // Despite its name, width is the new height in DIPs plus 5; a drag on the top edge
            // subtracts the delta, and a drag on any other edge adds it.
            width = (draggingPoint & TablePreviewMovingService.DraggingPoint.Top) == TablePreviewMovingService.DraggingPoint.Top ? adjactedRect.Height + 5 - extraHeight : adjactedRect.Height + extraHeight + 5;
            // A negative height means one vertical edge was dragged past the other; Top moves to
            // that edge and the height is made positive.
            if (width < 0)
            {
                if ((draggingPoint & TablePreviewMovingService.DraggingPoint.Bottom) == TablePreviewMovingService.DraggingPoint.Bottom)
                    Top = adjactedRect.Top + width;
                else if ((draggingPoint & TablePreviewMovingService.DraggingPoint.Top) == TablePreviewMovingService.DraggingPoint.Top)
                    Top = adjactedRect.Bottom;
                width=Math.Abs(width);
            }
            else
                Top = (draggingPoint & TablePreviewMovingService.DraggingPoint.Top) == TablePreviewMovingService.DraggingPoint.Top
                    ? adjactedRect.Top + extraHeight
                    : adjactedRect.Top;
            Width = sizeReducingRect.Width;
            Height = width;
        }


        /// <summary>
        /// Show Preview Table in Canvas Area
        /// </summary>
        public void ShowCanvas()
        {
            var tableService = Pridania.Miriro.Common.PridaniaFactory.GetInstance<TableService>();
            var table = tableService.SelectedTable;

            if (table == null)
                return;
            float left, top;
            // The overlay's bounds are cast to int and converted as pixels, so the column layout
            // follows the window that SetMenuPosition placed.
            float displayWidth = Pridania.Miriro.Common.PridaniaFactory.GetInstance<Interop.Application>().ActiveWindow.ConvertPixelsToPointsWidth((int)Width);
            float displayLeft = Pridania.Miriro.Common.PridaniaFactory.GetInstance<Interop.Application>().ActiveWindow.ConvertPixelsToPointsX((int)Left);
            float displayTop = Pridania.Miriro.Common.PridaniaFactory.GetInstance<Interop.Application>().ActiveWindow.ConvertPixelsToPointsY((int)Top);
            float displayHeight = Pridania.Miriro.Common.PridaniaFactory.GetInstance<Interop.Application>().ActiveWindow.ConvertPixelsToPointsHeight((int)Height);

            left = displayLeft;

            var cell = table
                .CalculateResizedColumns(displayWidth - table.Adorner.Width)
                .ToList();
            // This count is captured before the loop: on an empty canvas each column gets a new
            // rectangle, and on later calls the existing children are reused by column index, so
            // the canvas must already hold one rectangle per column, in column order.
            int previousCount = PreviewCanvas.Children.Count;
            foreach (var columnCell in cell.Select((c, i) => new { Cell = c, Column = i }))
            {
                top = displayTop;

                var rect = WindowExtensions.ConvertPixelsToDIPixels(Pridania.Miriro.Common.PridaniaFactory.GetInstance<Interop.Application>().ActiveWindow
                    .PointsToScreenPixels(left, top, columnCell.Cell.Width, displayHeight));

                // The next column starts after this column's width plus the table's column margin,
                // the same spacing used for the minimum width.
                left += columnCell.Cell.Width + table.ColumnsMargin;

                Rectangle canvasRectangle = createCanvasRectangle(previousCount, rect, columnCell.Column);
                canvasRectangle.Width = Math.Abs(rect.Width);
                canvasRectangle.Height = rect.Height;
                // Canvas coordinates are relative to the overlay, so the window's own Left and Top
                // are subtracted from the screen rectangle.
                Canvas.SetLeft(canvasRectangle, rect.Left - Left);
                Canvas.SetTop(canvasRectangle, rect.Top - Top);

            }
        }

        /// <summary>
        /// On the first pass this adds a new translucent rectangle to the canvas; on later passes
        /// it returns the child at the column index, and ShowCanvas overwrites its size either way.
        /// </summary>
        private Rectangle createCanvasRectangle(int previousCount, Drawing.RectangleF rect, int column)
        {
            Rectangle retVal = null;
            if (previousCount == 0)
            {
                retVal = new Rectangle
                {
                    Width = rect.Width,
                    Height = rect.Height,
                    Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb(31, 79, 89)),
                    Stroke = new SolidColorBrush(System.Windows.Media.Color.FromRgb(1, 30, 48)),
                    StrokeThickness = 1,
                    Opacity = 0.35
                };
                this.PreviewCanvas.Children.Add(retVal);
            }
            else
                retVal = (Rectangle)this.PreviewCanvas.Children[column];
            return retVal;
        }


        public void HideCanvas()
        {
            // Clearing makes the next ShowCanvas see a count of zero and build rectangles for the
            // current column count.
            PreviewCanvas.Children.Clear();
        }
    }
}
