using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Contribution;
using Pridania.Miriro.Common.Service;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Windows.Forms;
using Ppt = Microsoft.Office.Interop.PowerPoint;

/// <summary>
/// Den ActiveWindowService für PowerPoint implementieren
/// </summary>
internal sealed class PowerPointActiveWindowService : ActiveWindowService
{
  /// <summary>
  /// Das äußerste über diese Anwendung vorhandene Windows-Fenster finden und zurückgeben
  /// </summary>
  /// <returns>Äußeres Windows-Fenster der Anwendung</returns>
  public override IntPtr MainWindowHandle()
  {
    // Stays zero when no PowerPoint instance can be obtained.
    IntPtr handle = IntPtr.Zero;
    Ppt.Application application = PridaniaFactory.TryGetInstance<Ppt.Application>();
    if (application != null)
    {
      handle = new IntPtr(application.HWND);
    }

    return handle;
  }

  /// <summary>
  /// Das Windows-Fenster, welches aktuell aktiv ist von der Anwendung finden und zurückgeben
  /// </summary>
  /// <returns>Aktives Windows-Fenster der Anwendung</returns>
  public override IntPtr Handle()
  {
    // Equal to IntPtr.Zero, which is returned when no PowerPoint instance exists.
    IntPtr handle = new IntPtr();

    Ppt.Application application = PridaniaFactory.TryGetInstance<Ppt.Application>();
    if (application != null)
    {
      try
      {
        // If the active document window cannot be read, the main application window serves as the
        // fallback.
        DocumentWindow documentWindow = application.ActiveWindow;
        handle = new IntPtr(documentWindow.HWND);
      }
      catch
      {
        handle = new IntPtr(application.HWND);
      }
    }

    return handle;
  }

  /// <summary>
  /// Das Fenster für Windows Forms-Dialoge finden und zurückgeben 
  /// </summary>
  /// <returns>Fenster von PowerPoint für Windows Forms-Dialoge</returns>
  public override IWin32Window Window()
  {
    // Stays null when no PowerPoint instance exists, so callers must handle a null owner.
    Win32Window window = null;

    Ppt.Application application = PridaniaFactory.TryGetInstance<Ppt.Application>();
    if (application != null)
    {
      try
      {
        // Same fallback as in Handle: the active window first, the application window otherwise.
        window = new Win32Window(new IntPtr(application.ActiveWindow.HWND));
      }
      catch
      {
        window = new Win32Window(new IntPtr(application.HWND));
      }
    }

    return window;
  }

}
