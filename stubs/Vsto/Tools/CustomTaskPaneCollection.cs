// Stand-in for the VSTO runtime (Microsoft.Office.Tools.CustomTaskPaneCollection): the add-in's task panes; a pane holds its control and its state in memory.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Office.Core;

namespace Microsoft.Office.Tools
{
    public sealed class CustomTaskPaneCollection : IDisposable
    {
        private readonly List<CustomTaskPane> _panes = new List<CustomTaskPane>();

        public CustomTaskPane Add(UserControl control, string title)
        {
            // The host shows the control in its own window, so the control has a handle.
            control.CreateControl();
            var pane = new HostTaskPane(control, title);
            _panes.Add(pane);
            return pane;
        }

        public bool Remove(CustomTaskPane customTaskPane)
        {
            customTaskPane.Dispose();
            return _panes.Remove(customTaskPane);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void Dispose()
        {
            foreach (var pane in _panes.ToArray())
                Remove(pane);
        }

        private sealed class HostTaskPane : CustomTaskPane
        {
            private bool _visible;

            public HostTaskPane(UserControl control, string title)
            {
                Control = control;
                Title = title;
                Width = control.Width;
            }

            public UserControl Control { get; }

            public string Title { get; }

            public bool Visible
            {
                get => _visible;
                set
                {
                    if (_visible == value)
                        return;
                    _visible = value;
                    VisibleChanged?.Invoke(this, EventArgs.Empty);
                }
            }

            /// <summary>
            /// Any width is accepted here whatever the DockPosition, while Office refuses to set
            /// the width of a pane docked at the top or bottom.
            /// </summary>
            public int Width { get; set; }

            public MsoCTPDockPosition DockPosition { get; set; } = MsoCTPDockPosition.msoCTPDockPositionRight;

            public MsoCTPDockPositionRestrict DockPositionRestrict { get; set; }

            public event EventHandler VisibleChanged;

            public void Dispose()
            {
                Control.Dispose();
            }
        }
    }
}
