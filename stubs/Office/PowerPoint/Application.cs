// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Application
    {
        // PowerPoint runs once a machine: a new Application reaches the running one (its presentations and windows), until Quit ends it.
        private static Application running;

        private readonly Application _running;
        private DocumentWindow _activeWindow;

        public Application()
        {
            _running = running = running ?? this;
            Presentations = _running.Presentations ?? new Presentations(this);
            Windows = _running.Windows ?? new DocumentWindows();
            CommandBars = _running.CommandBars ?? new CommandBars(ExecuteMso);
        }

        public event EApplication_WindowSelectionChangeEventHandler WindowSelectionChange;

        public event EApplication_SlideSelectionChangedEventHandler SlideSelectionChanged;

        public event EApplication_WindowActivateEventHandler WindowActivate;

        public event EApplication_WindowDeactivateEventHandler WindowDeactivate;

        public event EApplication_NewPresentationEventHandler NewPresentation;

        public event EApplication_AfterPresentationOpenEventHandler AfterPresentationOpen;

        public event EApplication_PresentationNewSlideEventHandler PresentationNewSlide;

        public event EApplication_PresentationBeforeCloseEventHandler PresentationBeforeClose;

        public event EApplication_PresentationCloseEventHandler PresentationClose;

        public event EApplication_PresentationCloseFinalEventHandler PresentationCloseFinal;

        public CommandBars CommandBars { get; }

        // The add-ins registered on this machine: every PowerPoint started here loads the same ones.
        private static readonly COMAddIns RegisteredAddIns = new COMAddIns();

        public COMAddIns COMAddIns => RegisteredAddIns;

        public Presentations Presentations { get; }

        public DocumentWindows Windows { get; }

        public DocumentWindow ActiveWindow
        {
            get
            {
                if (_running._activeWindow == null)
                {
                    throw new COMException("Application.ActiveWindow : Invalid request.  There is no active document window.");
                }
                return _running._activeWindow;
            }
        }

        public Presentation ActivePresentation
        {
            get
            {
                if (_running._activeWindow == null)
                {
                    throw new COMException("Application.ActivePresentation : Invalid request.  There is no active presentation.");
                }
                return _running._activeWindow.Presentation;
            }
        }

        public string Name { get; } = "Microsoft PowerPoint";

        /// <summary>
        /// Settable and fixed at a default here, where PowerPoint reports its own version
        /// read-only; HWND is likewise read-only there.
        /// </summary>
        public string Version { get; set; } = "16.0";

        public int HWND { get; set; }

        public float Left { get; set; }

        public float Top { get; set; }

        public float Width { get; set; } = 1280f;

        public float Height { get; set; } = 720f;

        public MsoTriState Visible { get; set; } = MsoTriState.msoTrue;

        // What Copy put on the clipboard: a list of shapes or a list of slides.
        internal object Clipboard { get; set; }

        internal Shape PickedUpFormat { get; set; }

        /// <summary>
        /// Does nothing here, where PowerPoint brings its window to the front.
        /// </summary>
        public void Activate()
        {
        }

        /// <summary>
        /// Does nothing here, where PowerPoint begins a new undo entry.
        /// </summary>
        public void StartNewUndoEntry()
        {
        }

        public void Quit()
        {
            while (Presentations.Count > 0)
            {
                Presentations[1].Close();
            }
            if (running == _running)
            {
                running = null;
            }
        }

        // The built-in commands the add-in runs: pasting (slides after the current slide, shapes onto it).
        private void ExecuteMso(string idMso)
        {
            switch (idMso)
            {
                case "Paste":
                case "PasteSourceFormatting":
                case "PasteDestinationTheme":
                    Slide current = ActiveWindow.View.Slide as Slide;
                    if (Clipboard is System.Collections.Generic.List<Slide>)
                    {
                        ActivePresentation.Slides.Paste(current != null ? current.SlideIndex + 1 : -1);
                    }
                    else if (current != null)
                    {
                        current.Shapes.Paste();
                    }
                    break;
                // Any other command throws here, where PowerPoint runs any built-in command that
                // is enabled.
                default:
                    throw new COMException("ExecuteMso : The command " + idMso + " is not available.");
            }
        }

        internal void SetActiveWindow(DocumentWindow window)
        {
            if (_activeWindow != null && _activeWindow != window)
            {
                WindowDeactivate?.Invoke(_activeWindow.Presentation, _activeWindow);
            }
            _activeWindow = window;
            WindowActivate?.Invoke(window.Presentation, window);
        }

        internal void OnSelectionChanged(Selection selection, bool slides)
        {
            WindowSelectionChange?.Invoke(selection);
            if (slides)
            {
                SlideSelectionChanged?.Invoke(selection.SlideRange);
            }
        }

        internal void OnNewPresentation(Presentation presentation, bool opened)
        {
            if (opened)
            {
                AfterPresentationOpen?.Invoke(presentation);
            }
            else
            {
                NewPresentation?.Invoke(presentation);
            }
        }

        internal void OnPresentationNewSlide(Slide slide)
        {
            PresentationNewSlide?.Invoke(slide);
        }

        // True when a handler cancelled the closing.
        internal bool OnPresentationBeforeClose(Presentation presentation)
        {
            bool cancel = false;
            PresentationBeforeClose?.Invoke(presentation, ref cancel);
            if (!cancel)
            {
                PresentationClose?.Invoke(presentation);
            }
            return cancel;
        }

        internal void OnPresentationCloseFinal(Presentation presentation)
        {
            PresentationCloseFinal?.Invoke(presentation);
        }

        internal void WindowClosed(DocumentWindow window)
        {
            Windows.Remove(window);
            if (_activeWindow == window)
            {
                _activeWindow = Windows.Count > 0 ? Windows[Windows.Count] : null;
            }
        }
    }
}
