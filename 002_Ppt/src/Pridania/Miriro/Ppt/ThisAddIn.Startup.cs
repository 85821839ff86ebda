using System;
using System.Collections.Generic;
using System.Diagnostics;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Configuration;
using Pridania.Miriro.Common.Contracts;
using Pridania.Miriro.Common.Forms.Controls.ProductTour;
using Pridania.Miriro.Common.License;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Ppt.Base.Panes;
using Pridania.Miriro.Ppt.Components.SelectionHighlight.Callouts;
using Pridania.Miriro.Ppt.Components.SmartSticker.Callouts;
using Pridania.Miriro.Ppt.Components.TableDesigner.Panes;
using Pridania.Miriro.Ppt.Model;
using Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Ppt
{
    public sealed partial class ThisAddIn
    {
        private void InitializeAddin()
        {
            Stopwatch watch = Stopwatch.StartNew();
            // the exceptions that Execute catches and logs are recorded here
            Errors = PridaniaFactory.GetInstance<Dictionary<string, List<Exception>>>();
            SelectedShapesCache = new SelectedShapesCache();
            PridaniaFactory.SetInstance(this);
            Service = AddInStartup.Initialize(powerPointApp, this, FrameClass);
            // the selected-table pane holds the balloon tip of the tours shown at the ribbon
            PridaniaFactory.SetInstance<IProductGuideContainers>(new ProductGuideContainers(typeof(SelectedTablePane2)));
            AddInStartup.Subscribe(OnShowFirstRun, OnAuthorized, HostApplication_PresentationBeforeClose, SelectionSettingsPropertyHandler_PropertyChanged, RefreshContextMenus);

            LicenceIntegrity licence = PridaniaFactory.GetInstance<LicenceIntegrity>();
            if (!licence.IsAquiredAndValidated() && licence.ShowLicensePane)
            {
                SetLicensePane(PridaniaFactory.GetInstance<TaskPaneService>().LicensePane());
                GetLicensePane().Pane.Visible = true;
            }
            LoadingTimeElapsed = watch.Elapsed;
        }

        /// <summary>
        /// The error pane of a failed start, if there is one.
        /// </summary>
        private ErrorPane GetCustomErrorPane()
        {
            return SuddenDeath == null ? null : PridaniaFactory.TryGetInstance<TaskPaneService>()?.ErrorPane();
        }

        /// <summary>
        /// Opens the context menu of a single selected shape: the smart sticker's callout, else the selection highlight.
        /// </summary>
        private void ReplaceShapePane()
        {
            Shape shape = powerPointApp.ActiveWindow.Selection.ShapeRange[1];
            if (!string.IsNullOrEmpty(shape.Tags[PridaniaPptElementTags.SmartSticker]))
            {
                openCallouts.Add(new SmartStickerCallout());
            }
            else if (PridaniaFactory.GetInstance<Settings>().IsShowContextMenu.Value)
            {
                openCallouts.Add(new SelectionHighlightCallout());
            }
        }
    }
}
