/*
 * Looks up two PowerPoint command bar controls by control type and numeric id and keeps them as a
 * combo box and a button. When both are present, it records their enabled flags and captions, plus
 * the combo box's list count, and registers Tick with the shared TickService. Dispose removes that
 * callback under the same condition. Subscribers listen to UndoRedoChanged.
 */
using System;
using System.Collections.Generic;
using Pridania.Miriro.Common;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Ppt.Base.Service
{
    public class UndoRedoService : IDisposable
    {

        public UndoRedoService()
        {
            var app = PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>();
            var undoControl = app.CommandBars.FindControl(MsoControlType.msoControlSplitDropdown, 128, Type.Missing, Type.Missing);
            // The as cast leaves UndoBox null if the control that was found is not a combo box.
            if (undoControl != null)
                this.UndoBox = undoControl as CommandBarComboBox;
            var redoControl = app.CommandBars.FindControl(MsoControlType.msoControlButton, 129, Type.Missing, false);
            if (redoControl != null)
                this.RedoButton = redoControl as CommandBarButton;

            // The snapshot and the tick registration happen only when both controls are available.
            if (this.UndoBox != null && this.RedoButton != null)
            {
                Capture();
                PridaniaFactory.GetInstance<TickService>().Add(Tick);
            }
        }

        public event Action UndoRedoChanged;

        private bool undoEnabled;
        private int undoCount;
        private string undoText;

        private bool redoEnabled;
        private string redoText;

        public CommandBarComboBox UndoBox { get; }

        public CommandBarButton RedoButton { get; }

        private void Tick()
        {

        }

        private void Capture()
        {
            undoEnabled = UndoBox.Enabled;
            // The list count is read only while the combo box is enabled; a disabled one records
            // 0.
            undoCount = undoEnabled ? UndoBox.ListCount : 0;
            undoText = UndoBox.Caption;

            redoEnabled = RedoButton.Enabled;
            redoText = RedoButton.Caption;
        }

        private void DetectChanges()
        {
            // The event is null when nothing has subscribed, so it is raised only if there are
            // handlers.
            if (UndoRedoChanged != null)
            {
                UndoRedoChanged();
            }
        }

        public void Dispose()
        {
            // This matches the constructor's condition, so Remove is called only for a callback
            // that was added.
            if (this.UndoBox != null && this.RedoButton != null)
            {
                PridaniaFactory.GetInstance<TickService>().Remove(Tick);
            }
        }
    }
}
