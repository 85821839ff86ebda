/*
 * Fetches a running COM object by ProgID and casts it to T, returning null when it cannot be
 * found.
 */
using System;
using System.Runtime.InteropServices;

namespace Pridania.Miriro.Common.Extensions
{
    public static class MarshalExtensions
    {
        public static T GetActiveObject<T>(string progId) where T : class
        {
            T typedObject = default(T);
            object appObject = null;
            try
            {
                appObject = Marshal.GetActiveObject(progId);
                if (appObject != null)
                {
                    // An object that is not a T gives null through the as cast.
                    typedObject = appObject as T;
                }
            }
            catch (InvalidCastException)
            {
                // On InvalidCastException the fetched reference is released and the exception
                // rethrown; any other exception is swallowed and default(T) is returned.
                if (appObject != null)
                {
                    Marshal.ReleaseComObject(appObject);
                }
                throw;
            }
            catch
            {
                //Object Not Found
            }
            return typedObject;
        }
    }
}
