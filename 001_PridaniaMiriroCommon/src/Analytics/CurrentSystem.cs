using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;

namespace Pridania.Miriro.Common.Analytics
{
    /// <summary>
    /// Describes the machine, the operating system, the host process and the loaded assemblies for support reports.
    /// Every line of a summary reads "Name: Value".
    /// </summary>
    public static class CurrentSystem
    {
        /// <summary>
        /// Registry value of the Office theme the user chose (2016 and later: 0 colorful, 3 dark gray, 4 black, 5 white, 6 system setting)
        /// </summary>
        private const string OfficeThemeKey = @"Software\Microsoft\Office\{0}\Common";
        private const string OfficeThemeValue = "UI Theme";

        /// <summary>
        /// True when the add-in's download server answers within the time
        /// </summary>
        public static bool CheckForInternetConnection(int timeoutMilliseconds)
        {
            try
            {
                var request = WebRequest.Create(Properties.Settings.Default.DownloadUri);
                request.Method = "HEAD";
                request.Timeout = timeoutMilliseconds;
                using (request.GetResponse())
                {
                    return true;
                }
            }
            catch (WebException ex) when (ex.Response != null)
            {
                // the server answered, if only with an error status
                ex.Response.Dispose();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Operating system, runtime, culture, host process and add-in version, one "Name: Value" a line
        /// </summary>
        public static string SummaryStringExceptLoadedAssemblies()
        {
            var addin = typeof(CurrentSystem).Assembly.GetName();

            var summary = new StringBuilder();
            AppendLine(summary, "Operating system", Environment.OSVersion.VersionString);
            AppendLine(summary, "64-bit operating system", Environment.Is64BitOperatingSystem.ToString());
            AppendLine(summary, "64-bit process", Environment.Is64BitProcess.ToString());
            AppendLine(summary, "Runtime", Environment.Version.ToString());
            AppendLine(summary, "Culture", CultureInfo.CurrentCulture.Name);
            AppendLine(summary, "UI culture", CultureInfo.CurrentUICulture.Name);
            AppendLine(summary, "Host process", Process.GetCurrentProcess().ProcessName);
            AppendLine(summary, addin.Name, addin.Version.ToString());
            return summary.ToString().TrimEnd();
        }

        /// <summary>
        /// Name and version of every assembly loaded into the add-in's application domain, one "Name: Version" a line
        /// </summary>
        public static string SummaryStringLoadedAssemblies()
        {
            var summary = new StringBuilder();
            foreach (var name in AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetName())
                .OrderBy(n => n.Name, StringComparer.OrdinalIgnoreCase))
            {
                AppendLine(summary, name.Name, name.Version?.ToString() ?? string.Empty);
            }
            return summary.ToString().TrimEnd();
        }

        /// <summary>
        /// Office theme the user chose for the Office version (e.g. "16.0"); 0 when none is set
        /// </summary>
        public static int OfficeTheme(string applicationVersion)
        {
            using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(string.Format(OfficeThemeKey, applicationVersion)))
            {
                var value = key?.GetValue(OfficeThemeValue);
                return value != null ? Convert.ToInt32(value, CultureInfo.InvariantCulture) : 0;
            }
        }

        private static void AppendLine(StringBuilder summary, string name, string value)
        {
            summary.Append(name).Append(": ").Append(value).Append("\r\n");
        }
    }
}
