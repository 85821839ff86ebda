/*
 * Maps fixed integer keys to string constants, and callers pass a key to cas instead of writing
 * the string. The table is built once, when the class is first used, and is only read afterwards.
 */
using System.Collections.Generic;
using Pridania.Miriro.Common.Utils;

namespace Pridania.Miriro.Common.Model
{
    /// <summary>
    /// String constants of the models, looked up by their key.
    /// </summary>
    public static class HelperProperties
    {
        /// <summary>
        /// Keys must be unique, because the collection initializer calls Add, which throws on a
        /// duplicate key while the class initializes.
        /// </summary>
        private static readonly Dictionary<int, string> Strings = new Dictionary<int, string>
        {
            // ShadowFormat
            { -948989366, "source" },
            { -948989359, "target" },
            { -948983284, "ShadowFormat" },
            { -948983220, "Visible" },
            { -948982430, "Blur" },
            { -948983123, "ForeColor" },
            { -948982302, "Obscured" },
            { -948982283, "OffsetX" },
            { -948982329, "OffsetY" },
            { -948982327, "RotateWithShape" },
            { -948985416, "Size" },
            { -948982881, "Style" },
            { -948981325, "Transparency" },
            // library folders and files
            { -948967081, "SmartStickers" },
            { -948967134, "QuickStyles" },
            { -948967120, "SlideDecks" },
            { -948967047, "TableDesigns" },
            { -948967061, "TableLayouts" },
            { -948966738, PridaniaFolderConstants.LibraryFileExtension },
            { -948967387, ".pptx" },
            // table designs library
            { -948984651, "Table Designs" },
            { -948984704, "Modify design" },
            { -948984683, "https://vendor.example/en/support/table-designs/" }
        };

        /// <summary>
        /// Returns the string constant with the given key.
        /// </summary>
        public static string cas(int key)
        {
            // An unknown key throws KeyNotFoundException instead of returning null, so every key a
            // caller passes must be in the table.
            return Strings[key];
        }
    }
}
