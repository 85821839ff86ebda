/*
 * Base of the diagnostic task panes, which show text lines in a read-only monospace box. SetupPane
 * docks the pane and, depending on the constructor flag, refreshes it on each TickService tick or
 * on each SelectionService change; it also refreshes when the pane's visibility changes.
 * RefreshPane rebuilds the text only while the pane is visible, and CleanUp removes the hooks that
 * SetupPane added.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Tools;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Utils;
using Pridania.Miriro.Ppt.Base.Panes;
using Pridania.Miriro.Ppt.Base.Service;

namespace Pridania.Miriro.Ppt.Components.Analytics.Panes
{
    /// <summary>
    /// Base of the diagnostics panes: a text, one line an item, renewed while the pane is shown
    /// when the selection changes (or on every tick of the <see cref="TickService"/>)
    /// </summary>
    public abstract class AnalyticsPane : TaskPaneUserControl
    {
        private readonly bool _onTick;
        private readonly TextBox _textBox = new TextBox
        {
            Dock = DockStyle.Fill,
            Multiline = true,
            ReadOnly = true,
            WordWrap = false,
            ScrollBars = ScrollBars.Both,
            Font = new Font(FontFamily.GenericMonospace, 8.25f)
        };

        /// <summary>
        /// onTick is fixed at construction, and SetupPane and CleanUp both branch on it, so the
        /// hook removed is the one that was added.
        /// </summary>
        protected AnalyticsPane(bool onTick = false)
        {
            _onTick = onTick;
            Controls.Add(_textBox);
        }

        public string PaneText => _textBox.Text;

        public override void SetupPane(CustomTaskPane pane)
        {
            base.SetupPane(pane);
            pane.DockPosition = MsoCTPDockPosition.msoCTPDockPositionRight;
            pane.Width = 300;
            pane.VisibleChanged += OnPaneVisibleChanged;
            if (_onTick)
            {
                // RefreshPane is passed as a method group both here and in CleanUp, so Remove gets
                // a delegate equal to the one added.
                PridaniaFactory.GetInstance<TickService>().Add(RefreshPane);
            }
            else
            {
                PridaniaFactory.GetInstance<SelectionService>().SelectionChanged += OnSelectionChanged;
            }
        }

        /// <summary>
        /// Renews the text when the pane is shown
        /// </summary>
        public void RefreshPane()
        {
            // Pane is null before SetupPane, and Visible is false while the pane is hidden; both
            // cases skip the refresh. Showing the pane raises VisibleChanged, which refreshes it
            // then.
            if (Pane?.Visible == true)
            {
                // The lines are joined with Environment.NewLine. Execute.Call gets string.Empty as
                // the fallback value and CatchMode.Log.
                string text = Execute.Call(() => string.Join(Environment.NewLine, Lines()), string.Empty, Execute.CatchMode.Log);
                // Lines are built on the calling thread; only setting the text is marshalled to
                // the UI thread.
                SafeInvoke(() => _textBox.Text = text);
            }
        }

        protected abstract IEnumerable<string> Lines();

        protected override void CleanUp()
        {
            // Without a Pane, SetupPane never ran, so there are no hooks to remove.
            if (Pane != null)
            {
                Pane.VisibleChanged -= OnPaneVisibleChanged;
                // TryGetInstance, unlike GetInstance in SetupPane, allows for the service not
                // being registered.
                SelectionService selectionService = PridaniaFactory.TryGetInstance<SelectionService>();
                if (_onTick)
                {
                    PridaniaFactory.TryGetInstance<TickService>()?.Remove(RefreshPane);
                }
                else if (selectionService != null)
                {
                    selectionService.SelectionChanged -= OnSelectionChanged;
                }
            }
            base.CleanUp();
        }

        private void OnPaneVisibleChanged(object sender, EventArgs e)
        {
            RefreshPane();
        }

        private void OnSelectionChanged(SelectionChangedType type)
        {
            RefreshPane();
        }
    }
}
