/*
 * Implements IRefreshService by resolving the target service from PridaniaFactory on each call:
 * context-menu refreshes go to ThisAddIn and callout refreshes go to CalloutService.
 */
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Logging;
using Pridania.Miriro.Ppt.Base;
using Pridania.Miriro.Ppt.Base.UI;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Tools.Ribbon;
using System.Windows.Forms;

using Application = System.Windows.Application;
using Pridania.Miriro.Common.Service;

namespace Pridania.Miriro.Ppt.Base.Service
{
    public class RefreshService : IRefreshService
    {
        public RefreshService()
        {
        }

        /// <summary>
        /// activateApplication is passed through unchanged and defaults to false when callers omit
        /// it.
        /// </summary>
        public void RefreshContextMenu(bool activateApplication = false)
        {
            var app = PridaniaFactory.GetInstance<ThisAddIn>();
            app.RefreshContextMenus(activateApplication);
        }

        public void RefreshCallout()
        {
            PridaniaFactory.GetInstance<CalloutService>().Refresh();
        }
    }
}
