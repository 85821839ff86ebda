/*
 * Connects PresentationService to PowerPoint's application events. Initialize stores the
 * application, loads the presentations already open, and subscribes to new, opened and closed
 * presentations, new slides and selection changes. It then runs the selection handler once with
 * null, so the state follows the current selection from the start. Dispose removes the same
 * handlers and clears the presentations; it returns at once if Initialize never ran.
 */
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace Pridania.Miriro.Ppt.Base.Service
{
    public partial class PresentationService
    {
        private Application _application;

        /// <summary>
        /// Follows the host's presentations from now on.
        /// </summary>
        public void Initialize(Application application)
        {
            _application = application;
            SetPresentations(new Presentations(application.Presentations.Cast<Presentation>()));
            application.NewPresentation += OnNewPresentation;
            application.AfterPresentationOpen += OnPresentationOpen;
            application.PresentationNewSlide += OnPresentationNewSlide;
            application.PresentationClose += EfOnPresentationClose;
            application.PresentationCloseFinal += EfOnPresentationCloseFinal;
            application.WindowSelectionChange += EfOnPresentationPresentationSelectionChanged;
            EfOnPresentationPresentationSelectionChanged(null);
        }

        /// <summary>
        /// Named wrappers adapt the interop events to the handlers' parameters, and Dispose can
        /// remove exactly these delegates, which lambdas would not allow.
        /// </summary>
        private void OnNewPresentation(Presentation presentation) => EfOnPresentationNewPresentation(presentation, null);

        private void OnPresentationOpen(Presentation presentation) => EfOnPresentationOpen(presentation, null);

        /// <summary>
        /// A new slide's Parent is cast to the Presentation it belongs to.
        /// </summary>
        private void OnPresentationNewSlide(Slide slide) => EfOnPresentationNewSlide((Presentation)slide.Parent);

        public void Dispose()
        {
            if (_application == null)
                return;
            _application.NewPresentation -= OnNewPresentation;
            _application.AfterPresentationOpen -= OnPresentationOpen;
            _application.PresentationNewSlide -= OnPresentationNewSlide;
            _application.PresentationClose -= EfOnPresentationClose;
            _application.PresentationCloseFinal -= EfOnPresentationCloseFinal;
            _application.WindowSelectionChange -= EfOnPresentationPresentationSelectionChanged;
            // The null-conditional call allows for presentations never having been set.
            Presentations?.DisposeClear();
        }
    }
}
