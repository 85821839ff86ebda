using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Utils;

namespace Pridania.Miriro.Common.Configuration
{
    /// <summary>
    ///     Management aller Konfigurationseinstellungen.
    /// </summary>
    public class ConfigurationFile
    {
        /// <summary>
        ///     Der Dateiname der Konfigurationsdatei.
        /// </summary>
        public static readonly string ConfigFileName = @"configCommon.xml";
        private XDocument _configuration;

        /// <summary>
        ///     Ein die Konfiguration repräsentierendes <see cref="XDocument" />.
        /// </summary>
        public XDocument Configuration
        {
            get
            {
                return _configuration;
            }
            set
            {
                _configuration = value;
            }
        }

        /// <summary>
        ///     Versucht die Konfigurationen aus der Datei zu laden.
        /// </summary>
        public ConfigurationFile TryAquireFromFilesystem()
        {
            // Any exception from locating, creating or loading the file is caught and logged here.
            // On failure Configuration keeps its previous value, which is null on a first call,
            // and the method still returns this.
            Execute.Call(
                delegate
                {
                    var fileLocation = Path.Combine(PridaniaFolderConstants.CommonFolderPath, ConfigFileName);

                    if (!File.Exists(fileLocation))
                    {
                        fileLocation.CreateDirectoryByFile();
                        // A missing file is replaced by one holding only an empty configuration
                        // root, so the Load below always gets a parseable document.
                        CreateInitialConfigFile(fileLocation);
                    }

                    Configuration = XDocument.Load(fileLocation);
                }, Execute.CatchMode.CatchAndLogError );

            return this;
        }

        /// <summary>
        ///     Erstellt eine neue initialisiert Konfigurationsdatei.
        /// </summary>
        /// <param name="file">Der Dateipfad.</param>
        public void CreateInitialConfigFile( string file )
        {
            var xElement = new XElement( @"configuration" );
            var xDoc = new XDocument( xElement );
            xDoc.Save( file );
        }

        /// <summary>
        ///     Aktualisiert die Konfigurationsdatei um eine neue Einstellung oder überschreibt eine vorhandene.
        /// </summary>
        /// <typeparam name="T">Der Typ des neuen Wertes.</typeparam>
        /// <param name="nodeName">Der Gruppierungsknoten.</param>
        /// <param name="key">Der Einstellungsname.</param>
        /// <param name="newValue">Der neue Wert.</param>
        public void UpsertNode< T >( string nodeName, string key, T newValue )
        {
            if ( Configuration.Root == null )
                throw new InvalidOperationException( @"Konfigurationsdatei wurde nicht erfolgreich geladen." );

            // Descendants searches at any depth and takes the first match in document order, so
            // group and key names should not collide.
            var node = Configuration.Descendants( nodeName ).FirstOrDefault();

            if ( node == null )
            {
                node = new XElement( nodeName );
                Configuration.Root.Add( node );
            }

            var element = node.Descendants( key ).FirstOrDefault();

            if ( element == null )
            {
                // A new value is formatted by LINQ to XML, so a bool becomes "true", while an
                // existing one is overwritten via ToString, which gives "True". Readers therefore
                // have to accept both forms.
                element = new XElement( key, newValue );
                node.Add( element );
            }
            else
            {
                element.Value = newValue.ToString();
            }

            // Every upsert writes the whole document to disk at once.
            Configuration.Save( Path.Combine( PridaniaFolderConstants.CommonFolderPath, ConfigFileName ) );
        }
        
        /// <summary>
        ///     Löscht eine Einstellung nur anhand des Gruppenknotes.
        /// </summary>
        /// <param name="node">Der Gruppenknoten.</param>
        public void TryDeleteNode(string node)
        {
            // A missing group is a no-op, but the file is saved anyway.
            Configuration.Descendants( node ).FirstOrDefault()?.Remove();

            Configuration.Save( Path.Combine( PridaniaFolderConstants.CommonFolderPath, ConfigFileName ) );
        }

        /// <summary>
        ///     Löscht eine Einstellung anhand des Gruppenknotes und Namens.
        /// </summary>
        /// <param name="node">Der Gruppenknoten.</param>
        /// <param name="key">Der Name.</param>
        public void TryDeleteNode( string node, string key )
        {
            var configNode = Configuration.Descendants( node ).FirstOrDefault();

            if (configNode != null)
                configNode.Descendants( key ).FirstOrDefault()?.Remove();

            Configuration.Save( Path.Combine( PridaniaFolderConstants.CommonFolderPath, ConfigFileName ) );
        }

        /// <summary>
        ///     Ruft eine Einstellung anhand des Gruppenknotens und dem Namen ab.
        /// </summary>
        /// <typeparam name="T">Der Typ des Ergebnisses.</typeparam>
        /// <param name="node">Der Gruppenknoten.</param>
        /// <param name="key">Der Name.</param>
        /// <param name="defaultValue">Der Standardwert.</param>
        /// <returns>Der konvertierte Wert.</returns>
        public T TryGetValue<T>(string node, string key, T defaultValue = default(T))
        {
            // A missing group or key and a failed conversion all end in the defaultValue being
            // returned. Conversion errors are logged, not thrown.
            Execute.Call( delegate
            {
                XElement configNode = Configuration.Descendants( node ).FirstOrDefault();

                XElement xElement = configNode?.Descendants( key ).FirstOrDefault();

                if ( xElement == null )
                    return;

                var typeConverter = TypeDescriptor.GetConverter( typeof( T ) );
                // Parsing uses the invariant culture, so stored numbers do not depend on the
                // machine's locale.
                defaultValue = ( T ) typeConverter.ConvertFromInvariantString( xElement.Value );

            } , Execute.CatchMode.CatchAndLogError );

            return defaultValue;
        }

        /// <summary>
        ///     Lädt einen Wert aus einem alten Knoten/Namen und verschiebt ihn in den neuen Knoten/Namen.
        /// </summary>
        /// <typeparam name="T">Der Typ des Wertes.</typeparam>
        /// <param name="oldNode">Der ursprüngliche Knoten.</param>
        /// <param name="oldKey">Der ursprüngliche Name.</param>
        /// <param name="newNode">Der neue Knoten.</param>
        /// <param name="newKey">Der neue Name.</param>
        /// <param name="defaultValue">Der Standardwert.</param>
        public void TransferValue< T >( string oldNode, string oldKey, string newNode, string newKey, T defaultValue )
        {
            // The old key is always deleted, but the value is only written to the new place when
            // it differs from the default. For example, a stored "True" with default true just
            // disappears, and readers fall back to true.
            var value = TryGetValue( oldNode, oldKey, defaultValue );
            TryDeleteNode( oldNode, oldKey );

            if ( !Comparator.AreSame( value, defaultValue ) )
            {
                UpsertNode( newNode, newKey, value );
            }
        }
    }
}
