/*
 * Extension helpers around a PowerPoint Application: they obtain or start the instance, start undo
 * entries, bring the window to the foreground, and query the active presentation, window, slide,
 * selected slides, shapes and text. The query methods share one chain of guards before they read
 * ActiveWindow, ActivePresentation or View.Slide: a presentation must be open, an active window
 * must exist, and for slide access the window must not be in slide master view. Most reads are
 * wrapped in Execute.Call or try/catch, and callers get null, false or an empty result when a
 * guard fails, unless a throw flag is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Pridania.Miriro.Common.Analytics;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Utils;
using Pridania.Miriro.Common.Win32;
using Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Extensions.Ppt
{
    public static class ApplicationExtensions
    {
        /// <summary>
        /// Upper bound, in milliseconds, for the focus retry loop in ForceActivateApplication.
        /// </summary>
        private const long ActivateApplicationTimeoutInMs = 1000;

        /// <summary>
        /// Returns the running PowerPoint instance from the running object table if one is
        /// obtained, otherwise starts a new one; IsNewlyCreated on the result records which case
        /// applied.
        /// </summary>
        public static ApplicationResult GetCreateApplication()
        {
            // An analytics entry is logged on every call, before the lookup.
            PridaniaFactory.GetInstance<AnalyticsService>().Log("PowerPoint", "Office2010");
            //Check whether there is a PowerPoint object open.
            Application application = null;
            Execute.Call(() =>
            {
                application = Marshal.GetActiveObject("PowerPoint.Application") as Application;
            }, Execute.CatchMode.CatchDoNothing);

            ApplicationResult applicationResult = null;
            // Null here means no running instance was obtained, so a new PowerPoint process is
            // started and flagged as newly created.
            if (application == null)
            {
                application =  new Microsoft.Office.Interop.PowerPoint.Application();
                applicationResult = new ApplicationResult(application, true);
            }
            else
            {
                applicationResult = new ApplicationResult(application, false);
            }
            return applicationResult;
            
        }

        /// <summary>
        /// Pairs the Application with IsNewlyCreated; both are set once in the constructor, since
        /// the setters are private.
        /// </summary>
        public class ApplicationResult
        {
            private Application _application;
            private bool _isNewlyCreated;

            public ApplicationResult(Application application, bool isNewlyCreated)
            {
                Application = application;
                IsNewlyCreated = isNewlyCreated;
            }

            public Application Application
            {
                get { return _application; }
                private set { _application = value; }
            }

            public bool IsNewlyCreated
            {
                get { return _isNewlyCreated; }
                private set { _isNewlyCreated = value; }
            }

            /// <summary>
            /// Quits PowerPoint whatever IsNewlyCreated says, then releases the COM reference and
            /// clears Application. Quit runs inside Execute.Call with CatchAndLogError, and the
            /// release follows it.
            /// </summary>
            public void SafeQuitApplication()
            {
                Execute.Call(() => Application.Quit(), Execute.CatchMode.CatchAndLogError);
                Marshal.ReleaseComObject(Application);
                Application = null;
            }
        }

        public static void NewUndoEntry(this Application application)
        {
            application.StartNewUndoEntry();
        }

        public static void NewUndoEntryLog(this Microsoft.Office.Interop.PowerPoint.Application application, [CallerMemberName] string caller = "")
        {
            application.StartNewUndoEntry();
        }

        /// <summary>
        /// Writes an "Undo" log entry with the module and the calling member before starting the
        /// new undo entry, so each undo boundary can be traced to its caller.
        /// </summary>
        public static void NewUndoEntryLog(this Microsoft.Office.Interop.PowerPoint.Application application, PridaniaLogProxy log, string modul, [CallerMemberName] string caller = "")
        {
            log.Log("Undo", modul, caller);
            application.StartNewUndoEntry();
        }

        /// <summary>
        /// Activates PowerPoint. If its main window is not the foreground window, it then calls
        /// SetFocus on the HWND repeatedly until a call returns a non-zero handle or
        /// ActivateApplicationTimeoutInMs (one second) has elapsed. It returns in either case
        /// without reporting which one happened.
        /// </summary>
        public static void ForceActivateApplication(this Application application, [CallerMemberName] string message = "")
        {
            application.Activate();

            int hWndPowerPoint = application.HWND;

            IntPtr hWndActive = User32.GetForegroundWindow();
            var sw = new System.Diagnostics.Stopwatch();
            sw.Start();
            while (hWndPowerPoint != hWndActive.ToInt32())
            {
                if (sw.ElapsedMilliseconds >= ActivateApplicationTimeoutInMs)
                {
                    break;
                }

                if (User32.SetFocus(new IntPtr(hWndPowerPoint)) != IntPtr.Zero)
                    break;
            }
        }

        public static void ActivateApplication(this Application application, [CallerMemberName] string message = "")
        {
            application.Activate();
        }

        /// <summary>
        /// Returns null when no presentation is open or when the guarded read gives nothing. The
        /// count check runs first, so ActivePresentation is never read when there are no
        /// presentations.
        /// </summary>
        public static Presentation ActivePresentation(this Application application)
        {
            Presentation result = null;
            if (application.Presentations.Count > 0)
            {
                result = Execute.Call(() =>
                                          {
                                              return application.ActivePresentation;
                                          },
                                          null, Execute.CatchMode.CatchDoNothing);
            }
            return result;
        }
        /// <summary>
        /// Returns the active DocumentWindow, or null when no presentation is open. The error
        /// handler returns false when throwOnError is set and true otherwise, which is how the flag
        /// is passed to Execute.Call in ThrowAndLog mode.
        /// </summary>
        public static DocumentWindow ActiveWindow(this Application application, bool throwOnError = true)
        {
            DocumentWindow result = null;
            if (application.Presentations.Count > 0)
            {
                Execute.Call(() =>
                {
                    result = application.ActiveWindow;
                },
                (e) =>
                {
                    if (throwOnError)
                        return false;
                    else
                        return true;
                }, Execute.CatchMode.ThrowAndLog);
            }

            return result;
        }

        /// <summary>
        /// True only when a presentation is open, ActiveWindow can be read and is not in slide
        /// master view, the presentation has slides, and the view's Slide is a Slide. A layout or
        /// master in view gives false, because SafeSlide casts with as.
        /// </summary>
        public static bool HasActiveSlide(this Application application)
        {
            bool result = false;

            if (application.Presentations.Count > 0)
            {
                var activeWindow = application.SafePropertyGet<DocumentWindow>("ActiveWindow");
                if (activeWindow != null && activeWindow.ViewType != PpViewType.ppViewSlideMaster)
                {
                    if (application.ActivePresentation.Slides.Count > 0)
                    {
                        var activeSlide = application.ActiveWindow.View.SafeSlide();
                        if (activeSlide != null)
                        {
                            result = true;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the layout of the active slide, or null instead of throwing when there is none,
        /// since ActiveSlide is called with throwException false.
        /// </summary>
        public static PpSlideLayout? ActiveSlideLayout(this Application application)
        {
            PpSlideLayout? layout = null;
            Slide slide = application.ActiveSlide(false);
            if (slide != null)
            {
                layout =  slide.Layout;
            }
            return layout;
        }

        /// <summary>
        /// Uses the same guards as HasActiveSlide and can activate the slide pane first. It then
        /// returns the view's Slide, or throws InvalidOperationException when none was found and
        /// throwException is true.
        /// </summary>
        public static Slide ActiveSlide(this Application application, bool throwException = true, bool activatePane = false)
        {
            Slide result = null;

            if (application.Presentations.Count > 0)
            {
                var activeWindow = application.SafePropertyGet<DocumentWindow>("ActiveWindow");
                if (activeWindow !=null && activeWindow.ViewType != PpViewType.ppViewSlideMaster)
                    if (application.ActivePresentation.Slides.Count > 0)
                    {
                        // Only when nothing is selected, the window is in normal view and
                        // activatePane is set is the slide pane activated before View.Slide is
                        // read.
                        if (activeWindow.Selection.Type == PpSelectionType.ppSelectionNone)
                        {
                            if (activeWindow.ViewType == PpViewType.ppViewNormal)
                            {
                                if (activatePane)
                                {
                                    activeWindow.PaneSlide().Activate();
                                }
                            }
                        }
                        result = application.ActiveWindow.View.SafeSlide();
                    }
            }

            if (result == null && throwException)
            {
                throw new InvalidOperationException("Kein aktiver Slide vorhanden bzw. wurde gefunden");
            }

            return result;
        }

        /// <summary>
        /// Returns the 1-based SlideIndex of each slide in the selection when the selection type is
        /// slides; for any other selection type the list is empty.
        /// </summary>
        public static List<int> SelectedSlideIndices(this Application application)
        {
            List<int> selectedIndices =  new List<int>();
            if (application.ActiveWindow.Selection.Type == PpSelectionType.ppSelectionSlides)
            {
                IEnumerable<int> slides =
                    application.ActiveWindow.Selection.SlideRange.ToEnumerable<Slide>().Select<Slide, int>(
                        (a) => a.SlideIndex);
                selectedIndices.AddRange(slides);
            }

            return selectedIndices;
        }

        /// <summary>
        /// Keeps View.Slide only if it is a Slide: a CustomLayout or Master in view gives null
        /// through the as cast.
        /// </summary>
        private static Slide SafeSlide(this View a)
        {
            Slide result = null;
            Execute.Call(() => result = a.Slide as Slide, Execute.CatchMode.CatchDoNothing);
            return result;
        }

        /// <summary>
        /// Returns the selected shapes when a slide, layout or master view is active and the
        /// selection is shapes or text with at least one shape. Shapes picked inside a group come
        /// from ChildShapeRange instead of ShapeRange. An exception during the checks gives an
        /// empty sequence. Cast is deferred, so the shapes are read from the range only when the
        /// caller enumerates them.
        /// </summary>
        public static IEnumerable<Shape> SelectedShapes(this Application application)
        {
            var result = Enumerable.Empty<Shape>();
            try
            {
                if (application.IsSlideOrLayoutOrSlideMasterViewActive())
                {
                    Selection selection = application.ActiveWindow.Selection;
                    if (selection.Type == PpSelectionType.ppSelectionShapes ||
                        selection.Type == PpSelectionType.ppSelectionText)
                    {
                        if (selection.ShapeRange.Count > 0)
                        {
                            if (selection.HasChildShapeRange)
                            {
                                result = selection.ChildShapeRange.Cast<Shape>();
                            }
                            else
                            {
                                result = selection.ShapeRange.Cast<Shape>();
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// True when any window in Windows reports Active as msoTrue; with no windows the result is
        /// false.
        /// </summary>
        public static bool HasActiveWindow(this Application application)
        {
            return application.Windows.Cast<DocumentWindow>().Any(a => a.Active.ToBool());
        }

        /// <summary>
        /// True only when an active window exists, the presentation has at least one slide, the
        /// window is in normal, slide or slide master view, its active pane shows slide or slide
        /// master view, and View.Slide is a Slide, CustomLayout or Master. Any exception is
        /// swallowed and gives false. The slide-count check applies even in master view.
        /// </summary>
        public static bool IsSlideOrLayoutOrSlideMasterViewActive(this Application application)
        {
            try
            {
                if (application.HasActiveWindow())
                {
                    DocumentWindow window = application.ActiveWindow;
                    if (application.ActivePresentation.Slides.Count > 0)
                    {
                        if (window.ViewType == PpViewType.ppViewNormal ||
                            window.ViewType == PpViewType.ppViewSlide || window.ViewType == PpViewType.ppViewSlideMaster)
                        {
                            if (window.ActivePane.ViewType == PpViewType.ppViewSlide ||
                                window.ActivePane.ViewType == PpViewType.ppViewSlideMaster)
                            {
                                return (window.View.Slide is Slide || window.View.Slide is CustomLayout ||
                                        window.View.Slide is Master);
                            }
                        }
                    }
                    return false;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Returns the selected text only when the view check passes and the selection type is
        /// text; otherwise the result is null.
        /// </summary>
        public static TextRange SelectedTextRange(this Application application)
        {
            TextRange result = null;
            Execute.Call(() =>
                {
                    if (application.IsSlideOrLayoutOrSlideMasterViewActive())
                    {
                        Selection selection = application.ActiveWindow.Selection;
                        if (selection.Type == PpSelectionType.ppSelectionText)
                        {
                            result = selection.TextRange;
                        }
                    }
                }
                , Execute.CatchMode.CatchAndLogError);
            return result;
        }
    }
}
