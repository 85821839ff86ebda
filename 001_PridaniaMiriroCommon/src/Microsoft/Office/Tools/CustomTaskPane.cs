/*
 * COM-imported contract for an Office custom task pane that hosts a Windows Forms UserControl. It
 * exposes visibility, width and docking settings and raises VisibleChanged, and callers dispose it
 * through IDisposable.
 */
using System;

namespace Microsoft.Office.Tools
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

    [Guid("881b42fd-484d-4494-8500-779de4e4aac1")]
    [ComImport]
    public interface CustomTaskPane : IDisposable
    {
        bool Visible { get; set; }

        System.Windows.Forms.UserControl Control { get; }

        int Width { get; set; }

        Microsoft.Office.Core.MsoCTPDockPosition DockPosition { get; set; }

        Microsoft.Office.Core.MsoCTPDockPositionRestrict DockPositionRestrict { get; set; }

        event EventHandler VisibleChanged;
    }

}
