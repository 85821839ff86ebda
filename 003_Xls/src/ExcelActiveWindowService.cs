/*
 * Resolves native window handles for the running Excel application, which it obtains from
 * PridaniaFactory. It prefers the active workbook window and falls back to the application's main
 * window when reading the active window throws.
 */
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Contracts;
using Pridania.Miriro.Common.Contribution;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Service;

using System;
using System.Windows.Forms;

internal sealed class ExcelActiveWindowService : ActiveWindowService
{
    public override IntPtr MainWindowHandle()
    {
        var activeApplication = PridaniaFactory.TryGetInstance<global::Microsoft.Office.Interop.Excel.Application>();
        return new IntPtr(activeApplication.Hwnd);
    }
    public override IntPtr Handle()
    {
        // Stays IntPtr.Zero when the factory has no Excel instance, so callers get a zero handle
        // instead of an exception.
        IntPtr result = default(IntPtr);
        var activeApplication = PridaniaFactory.TryGetInstance<global::Microsoft.Office.Interop.Excel.Application>();
        if (activeApplication != null)
        {
            try
            {
                var win = activeApplication.ActiveWindow;
                result = new IntPtr(win.Hwnd);
            }
            catch { result = new IntPtr(activeApplication.Hwnd); }
        }
        return result;
    }
    public override IWin32Window Window()
    {
        // Stays null when no Excel instance is available, so callers must handle a null owner
        // window.
        Win32Window result = null;
        var activeApplication = PridaniaFactory.TryGetInstance<global::Microsoft.Office.Interop.Excel.Application>();
        if (activeApplication != null)
        {
            try { result = new Win32Window(new IntPtr(activeApplication.ActiveWindow.Hwnd)); }
            catch { result = new Win32Window(new IntPtr(activeApplication.Hwnd)); }
        }
        return result;
    }
}
