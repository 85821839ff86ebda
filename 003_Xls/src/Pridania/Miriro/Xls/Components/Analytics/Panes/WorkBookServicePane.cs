/*
 * Task pane that shows the name of the workbook WorkbookWatcher reports as current, or "-" when
 * there is none. SetupPane docks the pane, fills the label once and subscribes to change
 * notifications. CleanUp removes that subscription, so the two must stay paired.
 */
using System;
using Pridania.Miriro.Common;
using Pridania.Miriro.Xls.Base.Panes;
using Office = Microsoft.Office.Core;

namespace Pridania.Miriro.Xls.Components.Analytics.Panes
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("F2D39A5D-7A34-4D67-841F-6D8188777D51")]
    [TaskPane("miriro | WorkBook Service")]
    public partial class WorkBookServicePane : TaskPaneUserControl
    {
        public WorkBookServicePane()
        {
            InitializeComponent();
        }

        public override void SetupPane(Microsoft.Office.Tools.CustomTaskPane pane)
        {
            pane.DockPosition = Office.MsoCTPDockPosition.msoCTPDockPositionRight;
            pane.DockPositionRestrict = Office.MsoCTPDockPositionRestrict.msoCTPDockPositionRestrictNoChange;
            // Matches the 270-pixel width that the designer gives the control.
            pane.Width = 270;
            base.SetupPane(pane);

            var workbookWatcher = PridaniaFactory.GetInstance<WorkbookWatcher>();
            // Refreshes once right away, because the handler only runs on later changes.
            WorkbookWatcher_WorkbookChanged();
            workbookWatcher.AddWorkbookChangedHandler(WorkbookWatcher_WorkbookChanged);
        }

        protected override void CleanUp()
        {
            base.CleanUp();
            var workbookWatcher = PridaniaFactory.GetInstance<WorkbookWatcher>();
            workbookWatcher.RemoveWorkbookChangedHandler(WorkbookWatcher_WorkbookChanged);
        }

        private void WorkbookWatcher_WorkbookChanged()
        {
            Action @delegate = () =>
            {
                var workbookWatcher = PridaniaFactory.GetInstance<WorkbookWatcher>();
                if (workbookWatcher.HasWorkbook())
                {
                    lblActiveWorkbookName.Text = workbookWatcher.GetWorkbook().Name;
                }
                else
                {
                    lblActiveWorkbookName.Text = "-";
                }
            };

            // Invoke runs the update on the thread that owns the control, so notifications raised
            // on other threads can still set the label; the caller waits until the update is done.
            this.Invoke(@delegate);
        }
    }
}
