using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Accessibility;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Logging;
using Pridania.Miriro.Common.Utils;

namespace Pridania.Miriro.Ppt.Base.UI
{
    /// <summary>
    /// Activates a ribbon tab by name by walking the main window's accessibility tree and invoking
    /// the matching element's default action.
    /// </summary>
    [ComVisible(true)]
    public sealed class TabsHandler
    {
        [DllImport("oleacc.dll", EntryPoint = "AccessibleObjectFromWindow", CharSet = CharSet.Auto,
            SetLastError = true, PreserveSig = false)]
        [return: MarshalAs(UnmanagedType.Interface)]
        private static extern object AccessibleObjectFromWindow(
            IntPtr hwnd,
            uint dwObjectid,
            ref Guid riid
        );

        [DllImport("oleacc.dll", EntryPoint = "AccessibleChildren", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int AccessibleChildren(
            IAccessible paccContainer,
            int iChildStart,
            int cChildren,
            [Out] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4)]
            object[] rgvarChildren,
            ref int pcObtained
        );

        public TabsHandler()
        {
        }

        /**
        * Returns all the children of an IAccessible object, based on its accChildCount.
        */

        private IAccessible[] GetChildren(IAccessible accessible)
        {
            // A child count that cannot be read is treated as zero. The node is then searched as a
            // leaf, and the whole search does not abort.
            int childCount = 0;
            try
            {
                childCount = accessible.accChildCount;
            }
            catch (Exception e)
            {
                childCount = 0;
                PridaniaFactory.GetInstance<ILogger>().LogWarning(e);
            }

            IAccessible[] children = new IAccessible[childCount];
            object[] rawChildren = new object[childCount];
            int obtained = 0;
            if (childCount != 0)
            {
                // obtained may be smaller than childCount, so unfilled slots stay null. Entries
                // that are not IAccessible objects also become null, and FindChild returns null
                // for them.
                AccessibleChildren(accessible, 0, childCount, rawChildren, ref obtained);
                for (int i = 0; i < obtained && i < childCount; i++)
                {
                    children[i] = rawChildren[i] as IAccessible;
                }
            }

            return children;
        }

        /**
        * Will loop through every child. If the child has the name we are looking for then it will be returned.
        * The search is recursive, since the children of an IAccessible object are IAccessible objects themselves.
        */

        private IAccessible FindChild(IAccessible accessible, string name)
        {
            // Null or non-COM entries cannot be queried and end this branch of the search.
            if (accessible == null || !Marshal.IsComObject(accessible))
            {
                return null;
            }
            else if (accessible.get_accName(0) != null &&
                     accessible.get_accName(0).Equals(name))
            {
                return accessible;
            }
            else
            {
                // The search is depth-first and the name must match exactly (case-sensitive). The
                // first match found wins.
                foreach (IAccessible child in GetChildren(accessible))
                {
                    IAccessible found = FindChild(child, name);
                    if (found != null)
                    {
                        return found;
                    }
                }

                return null;
            }
        }

        /**
        * Simulate a click on the ribbon control. In this way, we tell the system to click the tab button
        * @param Command Name of the tab that will be activated
        */

        public void ActivateTab(string Command)
        {
            // If no element carries the name, nothing happens. Exceptions are handled by
            // Execute.Call in Show mode.
            Execute.Call(() =>
            {
                // The search always starts at this process's main window.
                IntPtr mainWindowPtr = Process.GetCurrentProcess().MainWindowHandle;
                Guid guid = new Guid("618736e0-3c3d-11cf-810c-00aa00389b71");
                IAccessible accPtr = (IAccessible)
                    AccessibleObjectFromWindow(mainWindowPtr, 0, ref guid);
                IAccessible tabV2 = FindChild(accPtr, Command);
                if (tabV2 != null)
                {
                    tabV2.accDoDefaultAction(0);
                }
            }, Execute.CatchMode.Show);
        }
    }
}
