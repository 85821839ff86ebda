/*
 * Shows a live resize preview when the user drags an edge or corner of a table's grid-bounding
 * shape in template edit mode. Mouse events from the shared mouse service drive it. A move only
 * records the latest cursor point. A press hit-tests the shape under the cursor and flags the
 * edges near it. A timer then redraws the overlay again and again from the offset between the
 * press point and the latest point. A release, or an exception inside a tick, stops the timer,
 * removes the overlay and clears the flags.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Utils;
using Pridania.Miriro.Ppt.Base.Service;
using Pridania.Miriro.Ppt.Components.TableDesigner.Forms;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Service
{
    public class TablePreviewMovingService
    {
        private DynamicGridPreviewOverlay _menu;
        private Point _startPoint;
        private Point _movingPoint;
        /// <summary>
        /// Pixel distance at which the cursor counts as on an edge; the tests use strict less-than,
        /// so 9 px hits and 10 px misses.
        /// </summary>
        private static readonly Int32 THRESHOLD = 10;
        /// <summary>
        /// Timer interval in milliseconds, so the preview refreshes about every 10 ms while the
        /// button is held.
        /// </summary>
        private static readonly Int32 LONG_PRESS_MOVE = 10;
        private Timer _timer;

        /// <summary>
        /// A flags enum so that a corner combines two values, e.g. Right | Bottom = 0x5.
        /// </summary>
        [Flags]
        public enum DraggingPoint
        {
            None = 0,
            Right = 0x1,
            Left = 0x2,
            Bottom = 0x4,
            Top = 0x8,
        }

        /// <summary>
        /// Built up with |= in MouseDown and cleared only in resetService.
        /// </summary>
        private DraggingPoint _point;

        public TablePreviewMovingService()
        {
            var mouseService = PridaniaFactory.GetInstance<MouseService>();
            mouseService.MouseDown += MouseDown;
            mouseService.MouseUp += MouseUp;
            // Move events only store the point; the overlay reads it on each timer tick, so
            // redraws follow the timer rate, not the mouse rate.
            mouseService.MouseMove +=
                e => { MovingSetValue(new Point(e.X, e.Y)); };
        }

        private void MouseDown(MouseEventArgs e)
        {
            var mouse = new Point(e.X, e.Y);
            if (PridaniaFactory.GetInstance<TableService>().TemplateEditMode)
            {
                var app = PridaniaFactory.GetInstance<global::Microsoft.Office.Interop.PowerPoint.Application>();
                var documentWindow = ApplicationExtensions.ActiveWindow(app, false);

                if (documentWindow != null)
                {
                    var presentationService = PridaniaFactory.GetInstance<PresentationService>();

                    if (presentationService.HasActivePresentation)
                    {
                        var activeSlideId = presentationService.ActiveSlideId;

                        // A drag is only considered when a registered table sits on the active
                        // slide of the active presentation.
                        if (PridaniaFactory.GetInstance<TableService>().Tables
                                .Where(t => t.SlideId == activeSlideId)
                                .Any(t => t.Presentation == presentationService.ActivePresentation))
                        {
                            // check boundaries
                            if (documentWindow.RangeFromPoint(mouse.X, mouse.Y) is global::Microsoft.Office.Interop.PowerPoint.Shape shape &&
                                shape.Tags.HasTag(PridaniaPptElementTags.Element, PridaniaPptElementTags.GridBounding))
                            {
                                // Converts the shape bounds from points to screen pixels so they
                                // can be compared with the mouse coordinates.
                                var r = app.ActiveWindow.PointsToScreenPixelsX(shape.Right());
                                var l = app.ActiveWindow.PointsToScreenPixelsX(shape.Left());

                                var b = app.ActiveWindow.PointsToScreenPixelsY(shape.Bottom());
                                var t = app.ActiveWindow.PointsToScreenPixelsY(shape.Top());

                                // A right-edge hit needs X near the right edge and Y near the
                                // vertical middle or the top or bottom corner. Example: t=100,
                                // b=300, Y=195 gives half-height 100 and b-Y 105, a difference of
                                // 5, so it hits. Left is tested only if right misses.
                                if (Math.Abs(r - mouse.X) < THRESHOLD &&
                                    (Math.Abs((b - t) / 2 - (b - mouse.Y)) < THRESHOLD
                                     || Math.Abs(b - mouse.Y) < THRESHOLD || Math.Abs(t - mouse.Y) < THRESHOLD))
                                {
                                    _point |= DraggingPoint.Right;
                                }
                                else if (Math.Abs(l - mouse.X) < THRESHOLD &&
                                         (Math.Abs((b - t) / 2 - (b - mouse.Y)) < THRESHOLD
                                          || Math.Abs(b - mouse.Y) < THRESHOLD || Math.Abs(t - mouse.Y) < THRESHOLD))
                                {
                                    _point |= DraggingPoint.Left;
                                }

                                // The same test on the vertical axis; combined with a horizontal
                                // hit it yields a corner such as Right | Top.
                                if (Math.Abs(t - mouse.Y) < THRESHOLD &&
                                    (Math.Abs((r - l) / 2 - (r - mouse.X)) < THRESHOLD
                                     || Math.Abs(r - mouse.X) < THRESHOLD || Math.Abs(l - mouse.X) < THRESHOLD))
                                {
                                    _point |= DraggingPoint.Top;
                                }
                                else if (Math.Abs(b - mouse.Y) < THRESHOLD &&
                                         (Math.Abs((r - l) / 2 - (r - mouse.X)) < THRESHOLD
                                          || Math.Abs(r - mouse.X) < THRESHOLD || Math.Abs(l - mouse.X) < THRESHOLD))
                                {
                                    _point |= DraggingPoint.Bottom;
                                }


                                // Any flag set means an edge was grabbed, so the preview timer
                                // starts.
                                if ((_point & DraggingPoint.Bottom) == DraggingPoint.Bottom ||
                                    (_point & DraggingPoint.Top) == DraggingPoint.Top ||
                                    (_point & DraggingPoint.Left) == DraggingPoint.Left ||
                                    (_point & DraggingPoint.Right) == DraggingPoint.Right
                                    )
                                {
                                    PreviewMenuStart(mouse);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void PreviewMenuStart(Point e)
        {
            // Offsets are measured from this press point for the whole drag.
            _startPoint = e;
            _timer = new Timer();
            _timer.Interval = LONG_PRESS_MOVE;
            _timer.Tick += Timer_Tick;
            _timer.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            Execute.Call(() =>
            {
                if (_menu == null)
                {
                    // The overlay is created on the first tick only, using PowerPoint's window
                    // handle.
                    _menu = new DynamicGridPreviewOverlay(
                        PridaniaFactory.GetInstance<global::Microsoft.Office.Interop.PowerPoint.Application>().HWND, 
                        ThisAddIn.FrameClass);
                    _menu.Show();
                }

                // Only the axes of the grabbed edges move. Example: start (500,300), latest
                // (530,320) with Right gives (30,0); with Right | Bottom it gives (30,20).
                var x = (_point & DraggingPoint.Left) == DraggingPoint.Left ||
                        (_point & DraggingPoint.Right) == DraggingPoint.Right
                    ? _movingPoint.X - _startPoint.X
                    : 0;
                var y = (_point & DraggingPoint.Top) == DraggingPoint.Top ||
                        (_point & DraggingPoint.Bottom) == DraggingPoint.Bottom
                    ? _movingPoint.Y - _startPoint.Y
                    : 0;

                _menu.SetMenuPosition(x, y, _point);
                _menu.ShowCanvas();
            }, e_ =>
            {
                // Any exception during a tick ends the drag, so a failing overlay does not keep
                // firing every 10 ms.
                resetService();
            });
        }

        private void MouseUp(MouseEventArgs eventArgs)
        {
            // Releases outside template edit mode are ignored.
            if (PridaniaFactory.GetInstance<TableService>().TemplateEditMode)
            {
                resetService();
            }
        }

        private void resetService()
        {
            // The timer is stopped first so that no tick runs against an overlay that is being
            // disposed. Nulling the fields makes the next drag build a fresh timer and overlay.
            if (_timer?.Enabled ?? false)
            {
                _timer.Stop();
            }
            _point = DraggingPoint.None;
            _menu?.HideCanvas();
            _menu?.Hide();
            _menu?.Dispose();
            _menu = null;
            _timer?.Dispose();
            _timer = null;
        }

        private void MovingSetValue(Point p)
        {
            // Stored on every move, even when no drag is active.
            _movingPoint = p;
        }
    }
}
