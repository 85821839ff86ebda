/*
 * Base class for a ribbon gallery that lists every T item under the provider, flattened across all
 * folders in the order AllChildrenOfType enumerates them. The count, images, labels and click all
 * index into this single sequence. The sequence is re-enumerated on every call, so a selected
 * index maps to the displayed item only while the library stays unchanged. Unlike the category
 * gallery, the constructor registers no watcher.
 */
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Model.Library;
using Pridania.Miriro.Ppt.Base.UI;
using Microsoft.Office.Core;
using System.Linq;

namespace Pridania.Miriro.Ppt.Components
{
    public abstract class ApplyLibraryItemFlatViewHandlerBase<T> : GalleryHandler where T : LibraryItem
    {
        private readonly LibraryProvider _provider;

        protected ApplyLibraryItemFlatViewHandlerBase(LibraryProvider provider)
        {
            _provider = provider;
        }

        public LibraryProvider Provider
        {
            get { return _provider; }
        }

        public abstract void Apply(T selectedItem);

        public override OnActionResult OnAction(IRibbonControl control, string selectedId, int selectedIndex)
        {
            // selectedIndex is the item's position in the flattened sequence, the same position
            // used for its label and image.
            var itemNode = Provider.AllChildrenOfType<T>().ElementAt(selectedIndex);
            Apply(itemNode);
            return OnActionResult.EmptyPassed;
        }

        public override int GetItemCount(IRibbonControl control)
        {
            return Provider.AllChildrenOfType<T>().Count();
        }

        public override object GetItemImage(IRibbonControl control, int index)
        {
            // Each thumbnail is resized and padded to 76 by 76, matching the category gallery.
            return (Provider.AllChildrenOfType<T>().ElementAt(index)?.Thumbnail).ResizeAndPadImage(76, 76);
        }

        public override string GetItemLabel(IRibbonControl control, int index)
        {
            return Provider.AllChildrenOfType<T>().ElementAt(index)?.Name;
        }

        public override bool GetShowLabel(IRibbonControl control) { return true; }
    }
}
