/*
 * Fetches a named style package zip from a fixed web address, extracts it into the common folder,
 * and records the server's last-modified time in the configuration file. GetAndPlaceStylePackage
 * drives the sequence. CheckForStylePackage sends a HEAD request and stores LastModified in the
 * lastModified field. DownloadStylePackage saves the zip to the temp folder,
 * MakeSureStylePackageIsInCorrectFilepath extracts it, WriteStylePackageTimestampToConfig saves
 * the stored time, and the zip is then deleted. The timestamp written is only meaningful after
 * CheckForStylePackage has run on the same instance; before that it is DateTime.MinValue.
 */
using System;
using System.IO.Compression;
using System.Net;
using System.IO;
using System.Globalization;
using Pridania.Miriro.Common.Utils;
using Pridania.Miriro.Common.Forms;
using Pridania.Miriro.Common.Extensions;
namespace Pridania.Miriro.Common.StylePackage
{
    public class StylePackage
    {
        private DateTime lastModified = DateTime.MinValue;

        public StylePackage()
        {

        }

        /// <summary>
        /// Runs the whole download and install only when the HEAD request succeeds. Any exception
        /// from the steps is caught and logged, so the caller never sees a failure.
        /// </summary>
        public void GetAndPlaceStylePackage(string name, bool showSuccessMessage = false)
        {
            var stylePackageFileName = name;
            var displaySuccessMessage = showSuccessMessage;

            PridaniaFactory.GetInstance<Analytics.AnalyticsService>().Log("StylePackage", "GetandplaceStylePackage");

            if (CheckForStylePackage(stylePackageFileName))
            {
                Execute.Call(() =>
                {
                    DownloadStylePackage(stylePackageFileName);
                    MakeSureStylePackageIsInCorrectFilepath(stylePackageFileName);
                    WriteStylePackageTimestampToConfig();
                 
                    // Removes the downloaded zip from the temp folder once it has been extracted.
                    FileExtensions.TryDeleteFile(Path.Combine(PridaniaFolderConstants.TempFolderPath, stylePackageFileName + ".zip"));

                    if (displaySuccessMessage)
                    {
                        // Shown only when the caller asked for a success message, after extraction
                        // and the timestamp update.
                        PridaniaMessageBox.ShowFormModal("new StylepackageFile", "new StylepackageFile");
                    }

                }, Execute.CatchMode.CatchAndLogError);
            }
        }

        /// <summary>
        /// Returns true whenever the HEAD request gets a response, without comparing LastModified
        /// to the stored timestamp. As a side effect, it sets lastModified for
        /// WriteStylePackageTimestampToConfig.
        /// </summary>
        public bool CheckForStylePackage(string name, bool onlyDownloadIfNew = false)
        {
            PridaniaFactory.GetInstance<Analytics.AnalyticsService>().Log("StylePackage", "CheckForStylePackage");
            var newVersionDownloaded = false;
            var downloadLocation = "https://stylepackages.example/" + name + ".zip";

            HttpWebResponse webResponse = null;
                   

           
            // These settings are process-wide: the default proxy uses the current user's
            // credentials, and ServicePointManager is limited to TLS 1.2 for every later request
            // in the process.
            WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultCredentials;
            ServicePointManager.Expect100Continue = true;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(downloadLocation);
            webRequest.Method = "HEAD";

            Execute.Call(() =>
            {
                // GetResponse throws for error statuses such as 404; the exception is swallowed,
                // leaving webResponse null and the result false.
                webResponse = (HttpWebResponse)webRequest.GetResponse();
                this.lastModified = webResponse.LastModified;

                newVersionDownloaded = true;
            }, Execute.CatchMode.CatchDoNothing);

            if (webResponse != null)
            {
                webResponse.Close();
            }

            return newVersionDownloaded;
        }

        /// <summary>
        /// Saves the zip under the temp folder and overwrites any earlier copy. Failures are only
        /// logged, so the extraction that follows finds no zip and does nothing.
        /// </summary>
        public void DownloadStylePackage(string name)
        {
            var stylePackageFileName = name;
            PridaniaFactory.GetInstance<Analytics.AnalyticsService>().Log("StylePackage", "DownloadStylePackage");
            Execute.Call(() =>
            {
                WebClient client = new WebClient();
                using (client = new WebClient())
                {
                    ServicePointManager.Expect100Continue = true;
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                    if (!Directory.Exists(PridaniaFolderConstants.TempFolderPath))
                    {
                        Directory.CreateDirectory(PridaniaFolderConstants.TempFolderPath);
                    }
                    client.DownloadFile(new Uri("https://stylepackages.example/" + stylePackageFileName + ".zip"), Path.Combine(PridaniaFolderConstants.TempFolderPath, stylePackageFileName + ".zip"));
                }
            }, Execute.CatchMode.CatchAndLogError);
        }

        private void MakeSureStylePackageIsInCorrectFilepath(string name)
        {
            PridaniaFactory.GetInstance<Analytics.AnalyticsService>().Log("StylePackage", "MakeSureStylePackageIsInCorrectFilepath");
            // Without a downloaded zip in the temp folder, nothing is extracted.
            if (File.Exists(Path.Combine(PridaniaFolderConstants.TempFolderPath, name + ".zip")))
            {
                string zipPath = Path.Combine(PridaniaFolderConstants.TempFolderPath, name + ".zip");
                string destinationFolder;
                string filepathLocal;
                using (ZipArchive archive = ZipFile.OpenRead(zipPath))
                {
                    //  extract the contents into filepathLocal

                    filepathLocal = PridaniaFolderConstants.CommonFolderPath;
                    // The trailing separator makes the prefix check exact. Without it, a base
                    // "C:\App\Common" would also accept "C:\App\Common2\x".
                    var baseFullPath = Path.GetFullPath(string.IsNullOrEmpty(filepathLocal) ? "." : filepathLocal);
                    if (!baseFullPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    {
                        baseFullPath += Path.DirectorySeparatorChar;
                    }

                    //  now extract the zip
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {

                        //  the destination file
                        destinationFolder = Path.Combine(filepathLocal, entry.FullName.Replace('/', '\\'));

                        //  only entries that stay inside filepathLocal are extracted
                        if (!Path.GetFullPath(destinationFolder).StartsWith(baseFullPath, StringComparison.OrdinalIgnoreCase))
                        {
                            // Skips entries that resolve outside the common folder. For example,
                            // "../x.txt" resolves to the folder's parent and fails the prefix
                            // test.
                            continue;
                        }

                        //  the destination directory...
                        var destinationDir = Path.GetDirectoryName(destinationFolder);
                        // Creates nested directories for entries in subfolders before any file is
                        // written.
                        if (!Directory.Exists(destinationDir))
                        {
                            Directory.CreateDirectory(destinationDir);
                        }

                        //  and extract the file
                        if (!destinationFolder.EndsWith(@"\") && !destinationFolder.EndsWith(@"thumbs.db"))
                        {
                            // Existing files are overwritten, so a new package replaces the files
                            // of an older one.
                            entry.ExtractToFile(destinationFolder, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The invariant-culture format lets GetStylePackageTimestamp parse the value back with the
        /// same culture.
        /// </summary>
        public void WriteStylePackageTimestampToConfig()
        {
            PridaniaFactory.GetInstance<Configuration.ConfigurationFile>().UpsertNode("StylePackage", "FileTimestamp", lastModified.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Falls back to DateTime.MinValue both when no timestamp is stored and when the stored
        /// text does not parse.
        /// </summary>
        public DateTime GetStylePackageTimestamp()
        {
            DateTime rdt = new DateTime();
            return DateTime.TryParse(PridaniaFactory.GetInstance<Configuration.ConfigurationFile>().TryGetValue("StylePackage", "FileTimestamp", DateTime.MinValue.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture, DateTimeStyles.None, out rdt) ? rdt : DateTime.MinValue;
        }
    }
}
