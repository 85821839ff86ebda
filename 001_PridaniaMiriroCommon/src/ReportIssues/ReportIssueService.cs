/*
 * Builds a support mail with a zip of diagnostics attached, or a plain feedback mail.
 * SendEmailWithLogFiles zips the logs folder into the temp folder through CreateFolderArchive. It
 * then reopens that archive once per extra entry through AddToZipFile, appending the configuration
 * file, folder counts from GetStructureLines, a system summary and, when present, the colors file.
 * Finally it attaches the archive path to a mail and hands the mail to MailClientService.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Pridania.Miriro.Common.Analytics;
using Pridania.Miriro.Common.Configuration;
using Pridania.Miriro.Common.Contracts;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Service;
using Pridania.Miriro.Common.Utils;

namespace Pridania.Miriro.Common.ReportIssues
{
    public class ReportIssueService : IReportIssueService
    {
        private static readonly string EmailAddressSupport = "support@helpdesk.example";

        public void SendEmailWithLogFiles()
        {
            // The archive is created by the factory passed to TempFile, and everything that reads
            // archiveFile.FilePath, including CreateMail, runs before the using block disposes it.
            using (var archiveFile = new TempFile(() => CreateFolderArchive(PridaniaFolderConstants.LogsFolderPath, $"Logs_{DateTimeExtensions.GetISO8601Timestamp()}"))) {
                var message = new MailClientService.MailMessage()
                {
                    To = EmailAddressSupport,
                    Subject = $"Logs, {DateTime.UtcNow}",
                };

                // The configuration file is read without an existence check, so a missing file
                // throws here and no mail is created; the colors file below is checked first
                // instead.
                AddToZipFile(archiveFile.FilePath,
                    ConfigurationFile.ConfigFileName,
                    File.ReadAllLines(Path.Combine(PridaniaFolderConstants.CommonFolderPath, ConfigurationFile.ConfigFileName)));

                // ToArray runs the lazy iterator now, so a missing folder throws
                // DirectoryNotFoundException at this point, before any statistics entry is
                // written.
                var exportedInfo = GetStructureLines().ToArray();
                AddToZipFile(archiveFile.FilePath, "Miriro_Struktur.txt", exportedInfo);

                var summaryWithoutPptLoadedAssemblies = CurrentSystem.SummaryStringExceptLoadedAssemblies();
                AddToZipFile(archiveFile.FilePath, "CurrentSystem.txt", summaryWithoutPptLoadedAssemblies);

                if (File.Exists(Path.Combine(PridaniaFolderConstants.CommonFolderPath, PridaniaFolderConstants.ColorsConfigFile))) {
                    AddToZipFile(archiveFile.FilePath, PridaniaFolderConstants.ColorsConfigFile, File.ReadAllLines(Path.Combine(PridaniaFolderConstants.CommonFolderPath, PridaniaFolderConstants.ColorsConfigFile)));
                }

                message.Attachments.Add(archiveFile.FilePath);

                PridaniaFactory.GetInstance<MailClientService>().CreateMail(message);
            }
        }

        /// <summary>
        /// Yields one "name: count Elements" line per folder: file counts for grid layouts, grid
        /// designs and quick styles, the subfolder count of the smart sticker root, then one line
        /// per smart sticker subfolder with its top-level file count, e.g. "Smartsticker in
        /// 'Arrows': 4 Elements".
        /// </summary>
        private IEnumerable<string> GetStructureLines()
        {
            yield return $"Gridlayout: {Directory.EnumerateFiles(PridaniaFolderConstants.GridLayoutsPath).Count()} Elements";
            yield return $"Griddesign: {Directory.EnumerateFiles(PridaniaFolderConstants.GridDesignsPath).Count()} Elements";
            yield return $"PRIDANIA-Quickstyle: {Directory.EnumerateFiles(PridaniaFolderConstants.QuickStylesPath).Count()} Elements";
            yield return $"Smartsticker Bibliotheken: {Directory.EnumerateDirectories(PridaniaFolderConstants.SmartStickerPath).Count()} Elements";
            foreach (string folder in Directory.EnumerateDirectories(PridaniaFolderConstants.SmartStickerPath)) {
                var folderInfo = new DirectoryInfo(folder);
                yield return $"Smartsticker in '{folderInfo.Name}': {Directory.EnumerateFiles(folder).Count()} Elements";
            }
        }

        /// <summary>
        /// Returns the path of a new zip of folderPath's contents; because includeBaseDirectory is
        /// false, entries are stored relative to the folder without its own name as a root.
        /// </summary>
        public string CreateFolderArchive(string folderPath, string fileName)
        {
            var tempPath = PridaniaFolderConstants.TempFolderPath;
            // Plain concatenation, so TempFolderPath must end with a separator for the archive to
            // land inside it: "C:\Temp\" and "Logs_x" give "C:\Temp\Logs_x.zip".
            var archivePath = tempPath + fileName + ".zip";
            Directory.CreateDirectory(tempPath);
            // ZipFile.CreateFromDirectory throws IOException when the target file already exists,
            // so a leftover archive of the same name is removed first.
            if (archivePath.Exists()) {
                archivePath.TryDeleteFile();
            }

            ZipFile.CreateFromDirectory(folderPath, archivePath, CompressionLevel.Optimal, false);
            return archivePath;
        }

        /// <summary>
        /// Appends one text entry per call by reopening the zip in Update mode; CreateEntry does
        /// not look for an existing entry, so two calls with one name store two entries.
        /// </summary>
        public void AddToZipFile(string zipFile, string entryName, params string[] lines)
        {
            using (var fileStream = new FileStream(zipFile, FileMode.Open))
            using (var archive = new ZipArchive(fileStream, ZipArchiveMode.Update))
            using (var streamWriter = new StreamWriter(archive.CreateEntry(entryName).Open())) {
                foreach (var line in lines) {
                    streamWriter.WriteLine(line);
                }
            }
        }

        /// <summary>
        /// Opens a mail to support with only a subject and no attachment.
        /// </summary>
        public void SendFeedback()
        {
            var message = new MailClientService.MailMessage()
            {
                To = EmailAddressSupport,
                Subject = "Feedback:",
            };
            PridaniaFactory.GetInstance<MailClientService>().CreateMail(message);
        }
    }
}
