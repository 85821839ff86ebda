/*
 * Constructs SelectionService. It fetches the Application from the factory, which must already
 * hold it, subscribes to window and slide selection changes, and reads the current selection at
 * once. Dispose removes both handlers.
 */
using System.Collections.Generic;
using Pridania.Miriro.Common;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace Pridania.Miriro.Ppt.Base.Service
{
    public partial class SelectionService
    {
        private readonly Application _application;

        public SelectionService()
        {
            SetSuspensions(new List<SelectionServiceSuspend>());
            _application = PridaniaFactory.GetInstance<Application>();
            _application.WindowSelectionChange += SelectionServiceOnSelectionChanged;
            _application.SlideSelectionChanged += SelectionServiceOnSlideSelectionChanged;
            UpdateSelection();
        }

        public void Dispose()
        {
            _application.WindowSelectionChange -= SelectionServiceOnSelectionChanged;
            _application.SlideSelectionChanged -= SelectionServiceOnSlideSelectionChanged;
        }
    }
}
