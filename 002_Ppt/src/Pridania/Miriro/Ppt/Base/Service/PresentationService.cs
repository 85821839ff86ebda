/*
 * Mirrors PowerPoint's state in three values: the active presentation, the active slide ID and a
 * lock-guarded Presentations list. Each Ef handler rebuilds the list from
 * application.Presentations, then re-reads the slide ID and the active presentation from the
 * Application resolved through PridaniaFactory. The close handler leaves the closing presentation
 * out of the list and clears the active state when that presentation was active, then raises
 * PresentationCloseFinal. ActivePresentationChanged fires only when the stored reference actually
 * changes. Presentations must be assigned through SetPresentations before any handler runs,
 * because the rebuild calls DisposeClear on it.
 */
using System;
using System.Collections.Generic;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Logging;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Tools.Ribbon;

using Pridania.Miriro.Common.Service;

using Application = Microsoft.Office.Interop.PowerPoint.Application;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace Pridania.Miriro.Ppt.Base.Service
{
    public partial class PresentationService : IDisposable
    {
        public PresentationService()
        {
        }

        public event Action<Presentation> ActivePresentationChanged;
        public event Action<Presentation> PresentationCloseFinal;
        public bool HasActivePresentation => ActivePresentation != null;

        private Presentation _activePresentation;
        private int m_ActiveSlideId;

        public Presentation ActivePresentation
        {
            get { return _activePresentation; }
            // Reference comparison, so re-reading the same presentation raises nothing; the event
            // argument can be null when no presentation is active.
            set
            {
                if (_activePresentation != value)
                {
                    _activePresentation = value;
                    ActivePresentationChanged?.Invoke(_activePresentation);
                }
            }
        }

        public Presentations Presentations { get; private set; }

        /// <summary>
        /// Until this runs Presentations is null, and every Ef handler would fail at DisposeClear.
        /// </summary>
        private void SetPresentations(Presentations presentations)
        {
            Presentations = presentations;
        }

        public int ActiveSlideId => m_ActiveSlideId;

        /// <summary>
        /// Only stores the value; no event reports slide changes.
        /// </summary>
        private void SetActiveSlideId(int id)
        {
            if (id != m_ActiveSlideId)
            {
                m_ActiveSlideId = id;
            }
        }

        /// <summary>
        /// Passing a presentation leaves it out of the rebuilt list, and passing null keeps every
        /// open presentation.
        /// </summary>
        private void EfOnPresentationChanged(Application application, Presentation presentation)
        {
            Presentations.DisposeClear();
            foreach (Presentation x in application.Presentations)
            {
                if (x != presentation)
                {
                    Presentations.Add(x);
                }
            }
        }

        /// <summary>
        /// Returns 0 when there is no active slide, so 0 serves as the "no slide" value stored by
        /// the handlers.
        /// </summary>
        public int TryGetActiveSlideId(Microsoft.Office.Interop.PowerPoint.Application application, bool activatePane = false)
        {
            var slide = application.ActiveSlide(false, activatePane);
            if (slide == null)
            {
                return 0;
            }
            return slide.SlideID;
        }

        private void EfOnPresentationNewSlide(Presentation presentation)
        {
            var application = PridaniaFactory.GetInstance<Application>();
            EfOnPresentationChanged(application, null);
            SetActiveSlideId(TryGetActiveSlideId(application));
            ActivePresentation = application.ActivePresentation();
        }

        /// <summary>
        /// Unlike the close handler, this one only refreshes state and raises no event.
        /// </summary>
        private void EfOnPresentationCloseFinal(Presentation presentation)
        {
            var application = PridaniaFactory.GetInstance<Application>();
            EfOnPresentationChanged(application, null);
            SetActiveSlideId(TryGetActiveSlideId(application));
            ActivePresentation = application.ActivePresentation();
        }

        /// <summary>
        /// The closing presentation is passed to the rebuild so it is left out of the list.
        /// </summary>
        private void EfOnPresentationClose(Presentation presentation)
        {
            var application = PridaniaFactory.GetInstance<Application>();
            EfOnPresentationChanged(application, presentation);
            // If the closing presentation is the active one, the active state is reset to 0 and
            // null rather than re-read.
            if (presentation == application.ActivePresentation())
            {
                SetActiveSlideId(0);
                ActivePresentation = null;
            }
            else
            {
                SetActiveSlideId(TryGetActiveSlideId(application));
            }

            // Raised on every close, after the list and active state are updated, with the closing
            // presentation as argument.
            PresentationCloseFinal?.Invoke(presentation);
        }

        private void EfOnPresentationNewPresentation(Presentation presentation, DocumentWindow documentWindow)
        {
            var application = PridaniaFactory.GetInstance<Application>();
            EfOnPresentationChanged(application, null);
            SetActiveSlideId(TryGetActiveSlideId(application));
            ActivePresentation = application.ActivePresentation();
        }

        private void EfOnPresentationOpen(Presentation presentation, DocumentWindow documentWindow)
        {
            var application = PridaniaFactory.GetInstance<Application>();

            // refresh presentations collection
            EfOnPresentationChanged(application, null);
            SetActiveSlideId(TryGetActiveSlideId(application));
            ActivePresentation = application.ActivePresentation();
        }

        private void EfOnPresentationPresentationSelectionChanged(Selection selection)
        {
            var application = PridaniaFactory.GetInstance<Application>();
            EfOnPresentationChanged(application, null);
            SetActiveSlideId(TryGetActiveSlideId(application));
            ActivePresentation = application.ActivePresentation();
        }
    }

    /// <summary>
    /// Presentation list whose writes take the inherited write lock.
    /// </summary>
    public class Presentations : Common.Contribution.ThreadSafeReadOnlyList<Presentation>
    {
        /// <summary>
        /// No lock is taken here because the instance is not yet reachable by other threads; each
        /// item is reported to OnAfterInsert with its index, 0, 1, 2 and so on.
        /// </summary>
        public Presentations(IEnumerable<Presentation> presentations)
        {
            if (presentations != null)
            {
                foreach (var item in presentations)
                {
                    _items.Add(item);
                    OnAfterInsert(item, _items.Count - 1);
                }
            }
        }

        public void Add(Presentation item)
        {
            _lock.EnterWriteLock();
            try
            {
                AddItemUnsafe(item);
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Empties the list under the write lock; it is called at the start of every rebuild.
        /// </summary>
        public void DisposeClear()
        {
            _lock.EnterWriteLock();
            try
            {
                ClearItemsUnsafe();
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }
    }
}
