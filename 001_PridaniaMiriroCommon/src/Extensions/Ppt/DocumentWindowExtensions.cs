/*
 * Extensions on a PowerPoint DocumentWindow for pane handling, reading the viewed slide, and
 * converting between slide points and screen coordinates. Pane positions are 1-based, and pane 2
 * is activated before a point-to-pixel conversion; ActivePaneIndex lets PointsToScreenPixels put
 * the previously active pane back afterwards. The pixel-to-point methods sample
 * PointsToScreenPixels at 0 and 100 points, convert both results to device-independent pixels
 * through WindowExtensions, and derive a DIP-per-point scale from their difference.
 */
using System;
using System.Drawing;
using System.Linq;
using Pridania.Miriro.Common.Utils;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Extensions.Ppt
{
    public static class DocumentWindowExtensions
    {
        public static void ActivatePane2(this DocumentWindow window)
        {
            Pane pane = window.Panes[2];
            if (pane.Active == MsoTriState.msoFalse)
            {
                pane.Activate();
            }
        }

        /// <summary>
        /// Returns the first pane showing slide or slide master view, or null when no pane does.
        /// </summary>
        public static Pane PaneSlide(this DocumentWindow window)
        {
            return window.Panes.ToEnumerable<Pane>().FirstOrDefault(a => a.ViewType == PpViewType.ppViewSlide || a.ViewType == PpViewType.ppViewSlideMaster);
        }

        /// <summary>
        /// Returns View.Slide, which can be a Slide, CustomLayout or Master, hence the object type.
        /// With no selection, a failing read gives null; with a selection, it falls back to the
        /// first slide of the selection's SlideRange.
        /// </summary>
        public static object SelectedSlide(this DocumentWindow window, bool activateSlidePane)
        {
            if (window.Selection.Type == PpSelectionType.ppSelectionNone)
            {
                if (window.ViewType == PpViewType.ppViewNormal)
                {
                    if (activateSlidePane)
                    {
                        window.PaneSlide().Activate();
                    }
                }
                try
                {
                    return window.View.Slide;
                }
                catch
                {
                    return null;
                }
            }
            else
            {
                try
                {
                    return window.View.Slide;
                }
                catch
                {
                    return window.Selection.SlideRange[1];
                }
            }
        }

        public static Rectangle PointsToScreenPixels(this DocumentWindow window, float left, float top, float width, float height)
        {
            DocumentWindow dWindow = window;
            float fLeft = left;
            float fTop = top;
            float fWidth = width;
            float fHeight = height;

            Rectangle rect = Rectangle.Empty;
            Execute.Call(() =>
            {
                Pane p = dWindow.Panes[2];
                var activePane = dWindow.ActivePane;
                int activePaneIndex = dWindow.ActivePaneIndex();
                if (p.Active == MsoTriState.msoFalse)
                {
                    p.Activate();
                }
                // Both corners are converted, so width and height are pixel differences. For
                // example, left 10 and width 100 put x2 at 110 points, and the width is the pixel
                // distance between 10 and 110 points.
                int x1 = dWindow.PointsToScreenPixelsX(fLeft);
                int y1 = dWindow.PointsToScreenPixelsY(fTop);
                int x2 = dWindow.PointsToScreenPixelsX(fLeft + fWidth);
                int y2 = dWindow.PointsToScreenPixelsY(fTop + fHeight);
                rect = new Rectangle(x1, y1, x2 - x1, y2 - y1);

                // An index of 0 means the active pane was not found, so no pane is restored.
                if (activePaneIndex > 0)
                {
                    Pane formerActivePane = dWindow.Panes[activePaneIndex];
                    if (formerActivePane.Active == MsoTriState.msoFalse)
                    {
                        formerActivePane.Activate();
                    }
                }
            }, Execute.CatchMode.CatchAndLogError);

            return rect;
        }

        /// <summary>
        /// Returns the 1-based position of the active pane in Panes, matched with IsEqualTo, or 0
        /// when no pane matches.
        /// </summary>
        public static int ActivePaneIndex(this DocumentWindow window)
        {
            int paneIndex;
            int activePaneIndex=0;
            paneIndex = 0;
            Pane activePane = window.ActivePane;
            foreach (Pane pane in window.Panes)
            {
                paneIndex++;
                if (pane.IsEqualTo(activePane))
                {
                    activePaneIndex = paneIndex;
                    break;
                }
            }
            return activePaneIndex;
        }

        public static Selection Selection(this DocumentWindow window)
        {
            // A null window gives null through the null-conditional read.
            return Execute.Call(() => window?.Selection, null, Execute.CatchMode.CatchDoNothing);
        }

        public static float ConvertPixelsToPointsX(this DocumentWindow window, int pixels)
        {
            int x1 = window.PointsToScreenPixelsX(0);
            int x2 = window.PointsToScreenPixelsX(100);
            float x1DIP = WindowExtensions.ConvertPixelsToDIPixelsX(x1);
            float x2DIP = WindowExtensions.ConvertPixelsToDIPixelsX(x2);
            // DIPs per point, taken over a 100-point span. If point 0 maps to 200 DIP and point
            // 100 to 333 DIP, the scale is 1.33.
            float ppPixelXPerPoint = ((x2DIP - x1DIP) / 100f);

            // The argument is offset by the DIP position of point 0 before scaling, so with the
            // numbers above, 466 gives (466 - 200) / 1.33 = 200 points.
            float x2New = (pixels - x1DIP) / ppPixelXPerPoint;
            return x2New;
        }

        public static float ConvertPixelsToPointsY(this DocumentWindow window, int pixels)
        {
            int y1 = window.PointsToScreenPixelsY(0);
            int y2 = window.PointsToScreenPixelsY(100);

            float y1DIP = WindowExtensions.ConvertPixelsToDIPixelsY(y1);
            float y2DIP = WindowExtensions.ConvertPixelsToDIPixelsY(y2);

            float ppPixelYPerPoint = ((y2DIP - y1DIP) / 100f);

            float y2New = (pixels - y1DIP) / ppPixelYPerPoint;
            return y2New;
        }

        public static float ConvertPixelsToPointsWidth(this DocumentWindow window, int pixels)
        {
            int x1 = window.PointsToScreenPixelsX(0);
            int x2 = window.PointsToScreenPixelsX(100);
            float x1DIP = WindowExtensions.ConvertPixelsToDIPixelsX(x1);
            float x2DIP = WindowExtensions.ConvertPixelsToDIPixelsX(x2);
            float ppPixelXPerPoint = ((x2DIP - x1DIP) / 100f);

            // A size takes no offset: 133 at 1.33 DIP per point gives 100 points.
            float x2New = (pixels) / ppPixelXPerPoint;
            return x2New;
        }

        public static float ConvertPixelsToPointsHeight(this DocumentWindow window, int pixels)
        {
            int y1 = window.PointsToScreenPixelsY(0);
            int y2 = window.PointsToScreenPixelsY(100);

            float y1DIP = WindowExtensions.ConvertPixelsToDIPixelsY(y1);
            float y2DIP = WindowExtensions.ConvertPixelsToDIPixelsY(y2);

            float ppPixelYPerPoint = ((y2DIP - y1DIP) / 100f);

            float y2New = (pixels) / ppPixelYPerPoint;
            return y2New;
        }

        /// <summary>
        /// Inverse of ConvertPixelsToPointsWidth: the DIP distance on the X axis between point 0
        /// and the given number of points.
        /// </summary>
        public static float PointsToDPIScreenPixelsWidth(this DocumentWindow window, float points)
        {
            int x1 = window.PointsToScreenPixelsX(0);
            var x1DIP = WindowExtensions.ConvertPixelsToDIPixelsX(x1);

            int x2 = window.PointsToScreenPixelsX(points);
            var x2DIP = WindowExtensions.ConvertPixelsToDIPixelsX(x2);

            return x2DIP - x1DIP;
        }
    }
}
