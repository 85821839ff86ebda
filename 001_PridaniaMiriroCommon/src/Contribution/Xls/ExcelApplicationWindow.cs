/*
 * Gets the Excel Application COM object behind a window handle. It goes from the given handle to
 * an XLMAIN child window and then to an EXCEL7 child. It turns that window into a COM object
 * through Change.COMToDotNetObject and reads its Application property by late binding. The read
 * runs on a task with a 150 ms limit, so a call that does not return in time raises
 * TimeoutException. Any missing window or non-marshalable object yields null, and the batch method
 * drops those.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Win32;

namespace Pridania.Miriro.Common.Contribution.Xls
{
    public class ExcelApplicationWindow
    {
        public static readonly string EXCEL_ROOT_WINDOW = "XLMAIN";
        public static readonly string EXCEL_CHILD_WINDOW = "EXCEL7";
        public static readonly string EXCEL_MAIN_WINDOW = "Microsoft Excel";

        public static readonly string EXCEL_APPLICATION_PROXY = "Application";

        public static readonly int DEFAULT_TIMEOUT = 150;

        public IEnumerable<object> GetApplicationProxiesFromHandle(IEnumerable<IntPtr> hWnds)
        {
            return hWnds.Select(GetApplicationProxyFromHandle).Where(x => x != null).ToArray();
        }

        public object GetApplicationProxyFromHandle(IntPtr hWnd)
        {
            if (hWnd == IntPtr.Zero)
            {
                return null;
            }

            IntPtr excelRootHandle = FindWindowEx(hWnd, EXCEL_ROOT_WINDOW);
            if (excelRootHandle == IntPtr.Zero)
            {
                return null;
            }

            IntPtr excelChildHandle = FindWindowEx(excelRootHandle, EXCEL_CHILD_WINDOW);
            if (excelChildHandle == IntPtr.Zero)
            {
                return null;
            }

            object accObject = Change.COMToDotNetObject(excelChildHandle);
            if (accObject is MarshalByRefObject accMarshal)
            {
                MarshalByRefObject applicationProxy = ApplicationProxy(accMarshal);
                // Only the accessible object is released here; the returned Application proxy is a
                // separate reference left to the caller.
                Marshal.ReleaseComObject(accMarshal);
                return applicationProxy;
            }
            return null;
        }

        public virtual MarshalByRefObject ApplicationProxy(MarshalByRefObject accObject)
        {
            MarshalByRefObject @object = null;
            RunAction(() =>
            {
                // Reads the Application property with no arguments; a result that is not a
                // MarshalByRefObject leaves null.
                @object = accObject.GetType().InvokeMember
                (
                    ExcelApplicationWindow.EXCEL_APPLICATION_PROXY,
                    global::System.Reflection.BindingFlags.GetProperty,
                    null,
                    accObject,
                    new object[0]
                ) as MarshalByRefObject;
            }, DEFAULT_TIMEOUT);
            return @object;
        }

        private void RunAction(Action action, int milliseconds)
        {
            Exception executionException = null;
            // The exception is caught inside the task and rethrown on the calling thread, so the
            // caller sees the real error rather than an AggregateException.
            Task actionTask = new Task(() =>
            {

                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    executionException = ex;
                }
            });
            actionTask.Start();
            // Wait returns false on timeout, but the task is not cancelled and may still finish
            // and assign its result later.
            bool runSucceed = actionTask.Wait(milliseconds);
            if (!runSucceed)
            {
                throw new TimeoutException();
            }
            else if (executionException != null)
            {
                throw executionException;
            }
        }

        private IntPtr FindWindowEx(IntPtr parentHandle, string lpszClass)
        {
            // A zero child-after handle starts the search at the first child, and a null title
            // matches any window name.
            return User32.FindWindowEx(parentHandle, IntPtr.Zero, lpszClass, null);
        }
    }
}
