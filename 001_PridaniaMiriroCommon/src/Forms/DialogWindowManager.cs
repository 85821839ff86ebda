/*
 * Keeps, in opening order, the windows shown modally through ShowDialog and drops each one when
 * its Closed event fires. GetLastOpenedWindow therefore returns the most recently opened window
 * that is still open, or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Pridania.Miriro.Common.Forms
{
    public class DialogWindowManager
    {
        private readonly List<Window> openedWindows;

        public DialogWindowManager()
        {
            this.openedWindows = new List<Window>();
        }

        private List<Window> OpenedWindows()
        {
            return this.openedWindows;
        }

        public void ShowDialog(Window window)
        {
            this.OpenedWindows().Add(window);
            window.Closed += this.OnClientLibraryWindowClosed;
            // Blocks until the window closes; by then the Closed handler has already removed it.
            window.ShowDialog();
        }

        public Window GetLastOpenedWindow()
        {
            return this.OpenedWindows().LastOrDefault();
        }

        private void OnClientLibraryWindowClosed(object sender, EventArgs e)
        {
            var closedWindow = (Window)sender;
            // Matched by reference; an unknown window yields null, and removing null leaves the
            // list unchanged.
            var windowInOpenedWindows = this.OpenedWindows().FirstOrDefault(t => t == closedWindow);
            if (windowInOpenedWindows != null)
            {
                windowInOpenedWindows.Closed -= this.OnClientLibraryWindowClosed;
            }
            this.OpenedWindows().Remove(windowInOpenedWindows);
        }

        public void CloseWindow(Window window)
        {
            window.Close();
        }
    }
}
