/*
 * Saves the selected slides to a slide library as a slide deck item. The constructor offers saving
 * as a folder only when more than one slide is selected. SaveBundle works out the destination from
 * the current library selection and writes the bundle under the entered name.
 */
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Model.Data;
using Pridania.Miriro.Common.Model.Library;
using System.Drawing;

namespace Pridania.Miriro.Ppt.Components.SlideLibrary
{
    public class LibraryDocumentSaveSlideDeck : LibraryDocumentSave<LibraryItemSlideDeck>
    {
        public LibraryDocumentSaveSlideDeck(LibraryProvider[] providers, Image image) : base(providers, image, false, "Demo image 7")
        {
            var selectedSlides = PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().SelectedSlideIndices();
            SaveAsFolderVisible.Value = true;
            // With a single selected slide, Count is 1, so the save-as-folder option is shown but
            // cannot be used.
            CanSaveAsFolder.Value = selectedSlides.Count > 1;
        }

        protected override void SaveBundle()
        {
            LibraryFolder parentFolder = null;
            LibraryProvider provider = _currentSelection.ThisOrParentOfType<LibraryProvider>();
            LibraryItemSlideDeck selectedItem = _currentSelection as LibraryItemSlideDeck;

            // A selected deck means saving into the folder that encloses it, a selected folder
            // receives the deck directly, and anything else falls back to the provider found
            // above.
            if (selectedItem != null)
            {
                parentFolder = selectedItem.ParentOfType<LibraryFolder>();
            }
            else if (_currentSelection is LibraryFolder selectedFolder)
            {
                parentFolder = selectedFolder;
            }
            else
            {
                parentFolder = provider;
            }

            LibraryItemSlideDeck.UpdateFromShapeRangeBundle(
                Name.Value,
                parentFolder);
        }
    }
}
