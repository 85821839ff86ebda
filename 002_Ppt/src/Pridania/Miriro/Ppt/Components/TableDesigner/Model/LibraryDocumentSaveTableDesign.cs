using System.Drawing;
using Pridania.Miriro.Common.Infrastructure;
using Pridania.Miriro.Common.Model.Data;
using Pridania.Miriro.Common.Model.Library;
using Pridania.Miriro.Ppt.Components.TableDesigner.Converter;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    /// <summary>
    /// The library's save dialog for a table: the chosen item gets the table's layout and its presentation.
    /// </summary>
    public class LibraryDocumentSaveTableDesign : LibraryDocumentSave<LibraryItemTableDesign>
    {
        private readonly Table _table;

        public LibraryDocumentSaveTableDesign(Table table, LibraryProvider[] providers, Image image) : base(providers, image, false, table.Layout.Name)
        {
            _table = table;
        }

        /// <summary>
        /// The design the table was saved to, null until it is saved
        /// </summary>
        public LibraryItemTableDesign ChosenDesign { get; private set; }

        protected override LibraryItemTableDesign CreateItemCore()
        {
            return new LibraryItemTableDesign(Name.Value, Image, CurrentProvider.LibraryItemType);
        }

        protected override void SaveCore(LibraryItemTableDesign selectedItem)
        {
            SaveUtils(selectedItem, _table);
            ChosenDesign = selectedItem;
        }

        /// <summary>
        /// Writes the table's layout into the design, with the design's presentation, and saves it in its library
        /// </summary>
        public static void SaveUtils(LibraryItemTableDesign design, Table table)
        {
            design.UpdateFromLegacyLayout(table.Layout);
            using (var presentation = PresentationWrapper.Create())
            {
                table.Layout.CreatePptx(presentation, design.BackPptFile(), false);
            }
            new LibraryLoader().Save(design);
        }
    }
}
