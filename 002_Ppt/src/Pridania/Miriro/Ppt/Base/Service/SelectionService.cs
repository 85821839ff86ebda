/*
 * Caches the Selection of PowerPoint's active document window and answers type questions about it.
 * The two change handlers do nothing while the service host has SelectionServiceEnabled off.
 * Otherwise, with no suspension active, they re-read the selection and raise SelectionChanged
 * tagged WindowSelection or SlideSelection. A SelectionServiceSuspend token registers itself in
 * the suspension list on creation and removes itself on Dispose, which also refreshes the cache.
 * SetSuspensions must supply the list before either handler runs or a token is created.
 */
using System;
using System.Collections.Generic;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Analytics;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Logging;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Tools.Ribbon;
using Pridania.Miriro.Common.Service;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using Selection = Microsoft.Office.Interop.PowerPoint.Selection;

namespace Pridania.Miriro.Ppt.Base.Service
{
    public partial class SelectionService : ISelectionService, IDisposable
    {
        /// <summary>
        /// Holds one entry for each live suspension token; while it is non-empty, change
        /// notifications are logged instead of raised.
        /// </summary>
        private List<SelectionServiceSuspend> Suspend;

        /// <summary>
        /// Intended for a using block; notifications dropped while the token lives are not
        /// replayed, and Dispose only refreshes the cached selection.
        /// </summary>
        public SelectionServiceSuspend SuspendNotification()
        {
            return new SelectionServiceSuspend(this);
        }

        internal List<SelectionServiceSuspend> GetSuspensions()
        {
            return Suspend;
        }

        internal void SetSuspensions(List<SelectionServiceSuspend> s)
        {
            Suspend = s;
        }

        public event Action<SelectionChangedType> SelectionChanged;

        private Selection _selection;

        private Selection EfPSelection()
        {
            return _selection;
        }

        private void EfSlection(Selection s)
        {
            _selection = s;
        }

        public bool HasSelection => EfPSelection() != null;

        public bool IsValidSlidesSelection
        {
            get { return EfPSelection() != null && EfPSelection().Type == PpSelectionType.ppSelectionSlides; }
        }

        public bool IsValidShapeSelection
        {
            get { return EfPSelection() != null && EfPSelection().Type == PpSelectionType.ppSelectionShapes; }
        }

        /// <summary>
        /// A selection type without a value yields false, as does any type other than shapes or
        /// text.
        /// </summary>
        public bool IsValidShapeOrTextSelection
        {
            get
            {
                var result = false;
                var type = EfPSelection().Type();
                if (type.HasValue)
                {
                    result = type.Value == PpSelectionType.ppSelectionShapes ||
                             type.Value == PpSelectionType.ppSelectionText;
                }

                return result;
            }
        }

        public bool IsValidChildShapeRangeSelection
        {
            get { return EfPSelection() != null && EfPSelection().HasChildShapeRange; }
        }

        public Selection Selection()
        {
            Selection result = null;
            if (EfPSelection() != null)
            {
                result = EfPSelection();
            }

            return result;
        }

        /// <summary>
        /// The cache is cleared first, so without presentations or an active window it ends up null
        /// rather than stale.
        /// </summary>
        public void UpdateSelection()
        {
            if (EfPSelection() != null)
            {
                EfSlection(null);
            }

            Application a = PridaniaFactory.GetInstance<Application>();
            // The active window is only queried when at least one presentation is open.
            if (a.Presentations.Count > 0)
            {
                DocumentWindow window = a.ActiveWindow();
                if (window != null)
                {
                    EfSlection(window.Selection);
                }
            }
        }

        private void SelectionServiceOnSelectionChanged(Selection selection)
        {
            if (!PridaniaFactory.GetInstance<Model.PridaniaPptServiceHost>().SelectionServiceEnabled)
            {
                return;
            }
            using (var log = PridaniaFactory.GetInstance<Model.PridaniaPptServiceHost>().Logger("Start", "Ef"))
            {
                // Any live suspension blocks both the cache refresh and the event, so HasSelection
                // and the other checks keep the old selection until a token is disposed.
                if (GetSuspensions().Count == 0)
                {
                    UpdateSelection();
                    SelectionChanged?.Invoke(SelectionChangedType.WindowSelection);
                }
                else
                {
                    log.Log("Suspend", "Start", "Ef");
                }
            }
        }

        private void SelectionServiceOnSlideSelectionChanged(SlideRange slideRange)
        {
            if (!PridaniaFactory.GetInstance<Model.PridaniaPptServiceHost>().SelectionServiceEnabled)
            {
                return;
            }
            // Same flow as the window handler; only the logger tag and the SelectionChangedType
            // differ.
            using (var log = PridaniaFactory.GetInstance<Model.PridaniaPptServiceHost>().Logger("Start", "As"))
            {
                if (GetSuspensions().Count == 0)
                {
                    UpdateSelection();
                    SelectionChanged?.Invoke(SelectionChangedType.SlideSelection);
                }
                else
                {
                    log.Log("Suspend", "Start", "As");
                }
            }
        }
    }

    public class SelectionServiceSuspend : IDisposable
    {
        private SelectionService _service;

        /// <summary>
        /// The token is listed as soon as it is constructed, so the suspension starts here.
        /// </summary>
        internal SelectionServiceSuspend(SelectionService service)
        {
            EfService(service);
            EfService().GetSuspensions().Add(this);
        }

        private SelectionService EfService()
        {
            return _service;
        }

        private void EfService(SelectionService s)
        {
            _service = s;
        }

        /// <summary>
        /// Nulling the service reference makes a second Dispose a no-op; Remove drops only this
        /// token, so other live suspensions still block notifications.
        /// </summary>
        public void Dispose()
        {
            if (EfService() != null)
            {
                EfService().GetSuspensions().Remove(this);
                EfService().UpdateSelection();
                EfService(null);
            }
        }
    }
}
