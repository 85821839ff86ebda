using System;
using System.IO;

namespace Pridania.Miriro.Common
{
    /// <summary>
    ///     Namen und Pfade der Ordner und Dateien, die das Add-in auf dem Datenträger anlegt.
    /// </summary>
    public static class PridaniaFolderConstants
    {
        /// <summary>
        ///     Der Name des gemeinsamen Ordners, zugleich der Schlüssel der lokalen Standardbibliothek in der Konfiguration.
        /// </summary>
        public static readonly string CommonFolderName = "PridaniaMiriro";

        /// <summary>
        ///     Der Namensanfang der Schlüssel von Team-Bibliotheken in der Konfiguration (Team_1, Team_2, ...).
        /// </summary>
        public static readonly string CustomFolderName = "Team";

        /// <summary>
        ///     Der gemeinsame Ordner des Benutzers (Konfiguration, lokale Bibliothek, Farben, Protokolle).
        /// </summary>
        public static readonly string CommonFolderPath =
            Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ), CommonFolderName );

        /// <summary>
        ///     Der Ordner für temporäre Dateien.
        /// </summary>
        public static readonly string TempFolderPath = Path.Combine( Path.GetTempPath(), CommonFolderName );

        /// <summary>
        ///     Der Ordner der Protokolldateien.
        /// </summary>
        public static readonly string LogsFolderPath = Path.Combine( CommonFolderPath, "Logs" );

        /// <summary>
        ///     Der Ordner der Smart Sticker der lokalen Bibliothek.
        /// </summary>
        public static readonly string SmartStickerPath = Path.Combine( CommonFolderPath, "SmartStickers" );

        /// <summary>
        ///     Der Ordner der Quick Styles der lokalen Bibliothek.
        /// </summary>
        public static readonly string QuickStylesPath = Path.Combine( CommonFolderPath, "QuickStyles" );

        /// <summary>
        ///     Der Ordner der Folienbibliothek (Slide Decks) der lokalen Bibliothek.
        /// </summary>
        public static readonly string SlideLibraryPath = Path.Combine( CommonFolderPath, "SlideDecks" );

        /// <summary>
        ///     Der Ordner der Tabellendesigns der lokalen Bibliothek.
        /// </summary>
        public static readonly string GridDesignsPath = Path.Combine( CommonFolderPath, "TableDesigns" );

        /// <summary>
        ///     Der Ordner der Tabellenlayouts der lokalen Bibliothek.
        /// </summary>
        public static readonly string GridLayoutsPath = Path.Combine( CommonFolderPath, "TableLayouts" );

        /// <summary>
        ///     Der Ordner einer Bibliothek, der den Index der PowerPoint-Dateien hält.
        /// </summary>
        public static readonly string PptIndexFolderName = "Index";

        /// <summary>
        ///     Die Dateiendung einer Bibliotheksdatei.
        /// </summary>
        public static readonly string LibraryFileExtension = ".mlib";

        /// <summary>
        ///     Die Dateiendung einer Bibliotheksdatei im alten Format.
        /// </summary>
        public static readonly string LegacyLibraryFileExtension = ".lib";

        /// <summary>
        ///     Die Dateiendung einer Indexdatei.
        /// </summary>
        public static readonly string LibraryIndexFileExtension = ".idx";

        /// <summary>
        ///     Der Dateiname der Farbkonfiguration.
        /// </summary>
        public static readonly string ColorsConfigFile = "colors.xml";
    }
}
