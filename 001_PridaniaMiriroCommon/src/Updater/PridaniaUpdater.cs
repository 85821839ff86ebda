using System;
using System.Diagnostics;
using System.IO;
using Pridania.Miriro.Common.Service.Client;
using Pridania.Miriro.Common.Utils;
using Pridania.Miriro.Common.Win32;

namespace Pridania.Miriro.Common.Updater
{
    /// <summary>
    /// Looks for a newer version of the add-in on the download server and installs it.
    /// The new version is active after the Office application has been restarted.
    /// </summary>
    public static class PridaniaUpdater
    {
        private const string VersionFileName = "version.txt";
        private const string SetupFileName = "PridaniaMiriroSetup.exe";
        private const string SetupArguments = "/quiet";
        private const int TimeoutMilliseconds = 10000;

        /// <summary>
        /// True when the user allows automatic updates
        /// </summary>
        public static bool UpdateAllowed()
        {
            var settings = PridaniaFactory.TryGetInstance<Configuration.Settings>();
            return settings != null && settings.AutoUpdateEnabled.Value;
        }

        /// <summary>
        /// True when the download server offers a version newer than the running one and newer than the one already installed
        /// </summary>
        public static bool UpdateAvailable()
        {
            var latest = GetLatestVersionFromURL();
            if (latest == null)
            {
                return false;
            }

            var installed = UpdatedToVersion();
            return latest > CurrentVersion() && (installed == null || latest > installed);
        }

        /// <summary>
        /// True when an update has been installed that is not yet running
        /// </summary>
        public static bool RestartRequired()
        {
            var installed = UpdatedToVersion();
            return installed != null && installed > CurrentVersion();
        }

        /// <summary>
        /// The newest version on the download server, or null when the server can't be reached.
        /// </summary>
        public static Version GetLatestVersionFromURL()
        {
            return Execute.Call(() =>
            {
                var text = DownloadClient.DownloadString(ServerFileUrl(VersionFileName), TimeoutMilliseconds);
                Version version;
                return Version.TryParse(text?.Trim(), out version) ? version : null;
            }, null, Execute.CatchMode.CatchAndLogWarn);
        }

        /// <summary>
        /// Downloads and installs the newest version.
        /// </summary>
        /// <param name="force">true when the user asked for the update, so it runs even where automatic updates are switched off</param>
        public static void Update(bool force)
        {
            if (!force && !UpdateAllowed())
            {
                return;
            }

            if (!UpdateAvailable())
            {
                return;
            }

            var latest = GetLatestVersionFromURL();
            Execute.Call(() =>
            {
                var setupPath = Path.Combine(Path.GetTempPath(), "PridaniaMiriro", latest.ToString(), SetupFileName);
                DownloadClient.DownloadFile(ServerFileUrl(SetupFileName), setupPath, TimeoutMilliseconds * 6);
                if (!WinTrust.IsSignatureTrusted(setupPath))
                {
                    throw new InvalidOperationException($"Setup of version {latest} has no valid signature of a trusted publisher");
                }

                using (var setup = Process.Start(new ProcessStartInfo(setupPath, SetupArguments) { UseShellExecute = false }))
                {
                    setup.WaitForExit();
                    if (setup.ExitCode != 0)
                    {
                        throw new InvalidOperationException($"Setup of version {latest} ended with exit code {setup.ExitCode}");
                    }
                }

                PridaniaFactory.GetInstance<Configuration.Settings>().UpdatedToVersion.Value = latest.ToString();
            }, Execute.CatchMode.CatchAndLogError);
        }

        private static Version CurrentVersion()
        {
            return typeof(PridaniaUpdater).Assembly.GetName().Version;
        }

        private static Version UpdatedToVersion()
        {
            var settings = PridaniaFactory.TryGetInstance<Configuration.Settings>();
            Version version;
            if (settings != null && Version.TryParse(settings.UpdatedToVersion.Value, out version))
            {
                return version;
            }
            return null;
        }

        private static string ServerFileUrl(string fileName)
        {
            var baseUri = Properties.Settings.Default.DownloadUri;
            if (!baseUri.EndsWith("/"))
            {
                baseUri += "/";
            }
            return new Uri(new Uri(baseUri), fileName).ToString();
        }
    }
}
