/*
 * Collects the handles of windows whose title contains a given text, ignoring case. It walks the
 * windows through a callback and checks each title as it goes.
 */
using System;
using System.Collections.Generic;
using Pridania.Miriro.Common.Win32;

namespace Pridania.Miriro.Common.Os
{
    /// <summary>
    /// Finds the top-level windows whose title contains a display name
    /// </summary>
    public class TopLevelWindowEnumerator
    {
        private readonly string _displayName;

        public TopLevelWindowEnumerator(string displayName)
        {
            // A null name becomes empty, and IndexOf finds an empty string at position 0, so every
            // window then matches.
            _displayName = displayName ?? string.Empty;
        }

        public IEnumerable<IntPtr> EnumerateWindows()
        {
            var windows = new List<IntPtr>();
            User32.EnumChildWindows(IntPtr.Zero, (hWnd, lParam) =>
            {
                if (WindowInterop.GetWindowTitle(hWnd).IndexOf(_displayName, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    windows.Add(hWnd);
                }
                // Returning true keeps the walk going after a match, so all matching windows are
                // collected, not just the first.
                return true;
            }, IntPtr.Zero);
            return windows;
        }
    }
}
