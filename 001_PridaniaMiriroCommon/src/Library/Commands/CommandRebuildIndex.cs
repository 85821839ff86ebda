/*
 * Rebuilds the PowerPoint index folder of a library path so it holds exactly one index file per
 * library file. The work runs in the background and moves the path's State through Indexing and
 * then to NewIndex or Updated, or to Corrupted on error. The command is offered only for writable
 * paths whose index is marked Corrupted.
 */
using System.Collections.Generic;
using System.IO;
using Pridania.Miriro.Common.Configuration;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Helper;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Model.Data;
using Pridania.Miriro.Common.UI;
using Pridania.Miriro.Common.Utils;

namespace Pridania.Miriro.Common.Library.Commands
{
    public partial class CommandRebuildIndex : CommandBase
    {
        private readonly LibraryInstancePath _libraryInstancePath;

        public CommandRebuildIndex(LibraryInstancePath libraryInstancePath) 
            : base(
                  Annotation.Empty,
                  PridaniaUiImageUtlConstants.IndexRebuilding)
        {
            _libraryInstancePath = libraryInstancePath;
        }

        public LibraryInstancePath LibraryInstancePath
        {
            get { return _libraryInstancePath; }
        }

        protected override bool CanExecuteCore(object value)
        {
            // After a failed rebuild sets Corrupted, this returns true again, so the user can
            // retry.
            return !LibraryInstancePath.IsReadonly.Value &&
                   LibraryInstancePath.State.Value == LibraryInstancePath.IndexState.Corrupted;
        }

        protected override void ExecuteCore(object value)
        {
            RebuildIndex();
        }

        public void RebuildIndex()
        {
            // Read before starting, because _RebuildIndex sets the state to Indexing, and reading
            // it later would always give false.
            var wasCorrupted = LibraryInstancePath.State.Value == LibraryInstancePath.IndexState.Corrupted;
            // The second delegate handles exceptions. The third sets NewIndex for a path that was
            // corrupted and Updated otherwise.
            Execute.CallAsync(_RebuildIndex, _SafeRebuildIndex, () =>
            {
                LibraryInstancePath.State.Value =
                    wasCorrupted
                        ? LibraryInstancePath.IndexState.NewIndex
                        : LibraryInstancePath.IndexState.Updated;
            });
        }

        private void _RebuildIndex()
        {
            LibraryInstancePath.State.Value = LibraryInstancePath.IndexState.Indexing;

            // Load all files
            var indexFolder = Path.Combine(LibraryInstancePath.LocalPath, PridaniaFolderConstants.PptIndexFolderName);
            var libraryFiles = LibraryInstancePath.LocalPath.GetFilesWithoutExtensions(PridaniaFilePatternConstants.PptFilePattern);
            // Both maps are keyed by file name without extension, with the full path as value.
            // Index files matching either pattern count as existing.
            var indexedFiles = indexFolder.GetFilesWithoutExtensions(PridaniaFilePatternConstants.PptIndexFilePattern, PridaniaFilePatternConstants.PptIndexDropCacheFilePattern);

            // Find and create missing index files
            foreach (KeyValuePair<string, string> kvp in libraryFiles)
            {
                if (!indexedFiles.ContainsKey(kvp.Key))
                {
                    _MoveAndAddFile(kvp.Value, Path.Combine(indexFolder, kvp.Key + PridaniaFolderConstants.LibraryIndexFileExtension));
                }
            }

            // Find and delete stale index files
            foreach (var kvp in indexedFiles) 
            {
                if (!libraryFiles.ContainsKey(kvp.Key))
                {
                    kvp.Value.TryDeleteFile();
                }
            }
        }

        private void _SafeRebuildIndex(System.Exception ex)
        {
            // The exception is not logged or rethrown; only the state records the failure.
            LibraryInstancePath.State.Value = LibraryInstancePath.IndexState.Corrupted;
        }
    }
}
