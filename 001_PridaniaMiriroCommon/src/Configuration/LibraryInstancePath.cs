/*
 * Represents one library location that can be given as a URL or as a local folder, and keeps both
 * forms in step. SetPath turns a URL into its locally synced folder, and a folder into its mapped
 * URL. The network form, or the folder itself when no URL is mapped, goes into ConfigSavedPath.
 * CheckIndexState compares the presentations in LocalPath with its index subfolder and reports
 * through State. It runs whenever ConfigSavedPath raises PropertyChangedInit.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Helper;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Model.Data;
using Pridania.Miriro.Common.Model.Library;
using Pridania.Miriro.Common.Properties;
using Pridania.Miriro.Common.Service.Cloud;
using Pridania.Miriro.Common.Service.Task;
using Pridania.Miriro.Common.Utils;

namespace Pridania.Miriro.Common.Configuration
{
    /// <summary>
    ///     Liste für Bibliotheken.
    /// </summary>
    public class LibraryInstancePath : ModelBase
    {
        /// <summary>
        ///     Der Einstellungsknoten.
        /// </summary>
        public static readonly string ConfigurationFileSection = "Files";


        /// <summary>
        /// LocalPath stays empty when a URL has no locally synced folder; NetworkPath holds the
        /// URL, or the folder itself when no URL is mapped to it.
        /// </summary>
        private string _localPath;
        private string _networkPath;

        /// <summary>
        /// The stored form of the path; every assignment in this class copies NetworkPath into it.
        /// </summary>
        private readonly NotifiableObject<string> _configSavedPath;
        private readonly NotifiableObject<bool> _isReadonly;
        private readonly NotifiableObject< IndexState > _state;
        private readonly string _key;
        private readonly LibraryInstanceType _libraryInstanceType;

        /// <summary>
        ///     Erstellt eine neue Instanz.
        /// </summary>
        /// <param name="key">Der interne Typschlüssel.</param>
        /// <param name="type">Der Bibliothekstyp.</param>
        /// <param name="path">Der Bibliothekspfad (lokal oder URL).</param>
        public LibraryInstancePath( string key, LibraryInstanceType type, string path )
        {
            _key = key;
            _libraryInstanceType = type;

            _state = new NotifiableObject< IndexState >( IndexState.None );

            _configSavedPath = ObjectFactory.CreateSetting( ConfigurationFileSection, key, path );
            _isReadonly = new NotifiableObject<bool>();

            // SetPath runs before the handler below is attached, so the value it gives
            // ConfigSavedPath during construction does not start an index check from this
            // instance.
            SetPath( path );
            _configSavedPath.PropertyChangedInit += ( a, b ) => Execute.Call( CheckIndexState, Execute.CatchMode.CatchAndLogError );
        }

        /// <summary>
        ///     Der Dateisystempfad zur Instanz.
        /// </summary>
        public string LocalPath
        {
            get
            {
                return _localPath;
            }
            private set
            {
                _localPath = value;
            }
        }

        /// <summary>
        ///     Der Netzwerkpfad mit Verbindung zum lokalen Dateisystem.
        /// </summary>
        public string NetworkPath
        {
            get
            {
                return _networkPath;
            }
            private set
            {
                _networkPath = value;
            }
        }

        /// <summary>
        ///     Ruft die gespeicherte Konfiguration ab.
        /// </summary>
        public NotifiableObject< string > ConfigSavedPath
        {
            get
            {
                return _configSavedPath;
            }
        }

        /// <summary>
        ///     Gibt an, ob die Instanz schreibgeschützt ist.
        /// </summary>
        public NotifiableObject<bool> IsReadonly
        {
            get
            {
                return _isReadonly;
            }
        }

        /// <summary>
        ///     Der Indexierungszustand.
        /// </summary>
        public NotifiableObject< IndexState > State
        {
            get
            {
                return _state;
            }
        }

        /// <summary>
        ///     Der interne Typschlüssel.
        /// </summary>
        public string Key
        {
            get { return _key; }
        }

        /// <summary>
        ///     Der Bibliothekstyp.
        /// </summary>
        public LibraryInstanceType LibraryInstanceType
        {
            get { return _libraryInstanceType; }
        }

        /// <summary>
        ///     Löscht den Eintrag aus der Konfiguration.
        /// </summary>
        public void DeletePath() => PridaniaFactory.GetInstance<ConfigurationFile>().TryDeleteNode( ConfigurationFileSection, Key );

        /// <summary>
        ///     Prüft den Indexierungsstatus.
        /// </summary>
        public void CheckIndexState()
        {
            // Directory.Exists is false for an empty LocalPath, so a URL without a synced folder
            // ends here as NotFound.
            if (!Directory.Exists(LocalPath))
            {
                State.Value = IndexState.NotFound;
                return;
            }

            var indexPath = Path.Combine( LocalPath, PridaniaFolderConstants.PptIndexFolderName );

            if ( IsReadonly.Value && !Directory.Exists(indexPath))
            {
                State.Value = IndexState.NotFound;
                return;
            }

            // A writable library gets its index folder created if it is absent, so the comparison
            // below runs against an empty folder instead of reporting NotFound.
            if ( !IsReadonly.Value )
            {
                Directory.CreateDirectory( indexPath );
            }

            var pptIndex = indexPath.GetFilesWithoutExtensions(PridaniaFilePatternConstants.PptIndexFilePattern, PridaniaFilePatternConstants.PptIndexDropCacheFilePattern);
            var foundPptFiles = LocalPath.GetFilesWithoutExtensions(PridaniaFilePatternConstants.PptFilePattern);

            // Good needs equal counts and every presentation name without extension among the
            // index names. Example: presentations a, b, c with index a, b, d share 2 of 3 and give
            // Corrupted; an index a, b, c, d has 4 entries against 3 and also gives Corrupted; an
            // empty folder with an empty index gives Good.
            State.Value = pptIndex.Count == foundPptFiles.Count && pptIndex.Keys.Intersect( foundPptFiles.Keys ).Count() == foundPptFiles.Count ? IndexState.Good : IndexState.Corrupted;
        }

        /// <summary>
        ///     Der Anzeigename eines Pfades.
        /// </summary>
        public string DisplayName()
        {
            var directoryName = LocalPath.GetDirectoryName();
            // The default file system instance shows the fixed resource name; every other type
            // shows the directory name of LocalPath, or an empty string when that yields null.
            return LibraryInstanceType == LibraryInstanceType.DefaultFileSystemInstancePath ? Resources.DisplayName_Private
                : directoryName ?? string.Empty;
        }

        /// <summary>
        ///     Setzt den Pfad von URL oder Dateipfad.
        /// </summary>
        /// <param name="path">Die URL oder der lokale Dateipfad..</param>
        public void SetPath( string path )
        {
            if ( path.IsUrl() )
            {
                NetworkPath = path;
                ApplyNetworkPath();
                return;
            }

            LocalPath = path;

            ApplyLocalPath();
        }

        private void ApplyNetworkPath()
        {
            var localSyncPathConverter = PridaniaFactory.GetCreateInstance<LocalSyncPathConverter>();

            var localSyncPath = localSyncPathConverter.TryFindLocalSyncPath( NetworkPath );
            // A found sync folder replaces LocalPath and recomputes IsReadonly only when it
            // differs; if it equals the current LocalPath, both stay unchanged.
            if ( !string.IsNullOrEmpty( localSyncPath ) && LocalPath != localSyncPath )
            {
                LocalPath = localSyncPath;
                IsReadonly.Value = LocalPath.IsReadonly();
            }
            else if ( string.IsNullOrEmpty( localSyncPath ) && LocalPath != localSyncPath )
            {
                // Without a sync folder LocalPath is cleared and the instance is treated as
                // writable; this is skipped when LocalPath already equals the lookup result.
                LocalPath = string.Empty;
                IsReadonly.Value = false;
            }

            ConfigSavedPath.Value = NetworkPath;
        }

        private void ApplyLocalPath()
        {
            var localSyncPathConverter = PridaniaFactory.GetCreateInstance<LocalSyncPathConverter>();

            // An unmapped folder keeps its own path as NetworkPath, so the saved setting is then
            // the local path.
            var url = localSyncPathConverter.TryFindMappedUrl( LocalPath ) ?? LocalPath;
            NetworkPath = url;

            IsReadonly.Value = LocalPath.IsReadonly();

            ConfigSavedPath.Value = NetworkPath;
        }

        /// <summary>
        ///     Repräsentiert eine Indexierungszustand.
        /// </summary>
        public enum IndexState
        {
            None,
            NotFound,
            Good,
            Indexing,
            Corrupted,
            NewIndex,
            Updated
        }
    }
}
