/*
 * Starts a process from a file, URL or command string and swallows any exception Process.Start
 * throws.
 */
using System.Diagnostics;
using Pridania.Miriro.Common.Utils;
using En = Pridania.Miriro.Common.Utils.NotLocalizedEnumerations;

namespace Pridania.Miriro.Common.Extensions
{
    public static class ProcessExtensions
    {
        public static void TryStart(string any)
        {
            Execute.Call(() => { Process.Start(any); }, Execute.CatchMode.CatchDoNothing);
        }
    }
}
