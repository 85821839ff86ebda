/*
 * Base class for ribbon galleries that show library items of type T one folder per page. The page
 * number is read from the control id after "_Page". It indexes the folders anywhere under the
 * provider that directly contain at least one T, taken in enumeration order. The item count,
 * images and labels come from that folder's direct T children. A click resolves the same folder
 * and index and hands the item to Apply. The folder list is rebuilt on every call, so a page and
 * index point at the same item only while the library is unchanged between calls.
 */
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Model.Library;
using Pridania.Miriro.Ppt.Base.UI;
using Microsoft.Office.Core;
using System;
using System.Linq;

namespace Pridania.Miriro.Ppt.Components
{
    public abstract class ApplyLibraryItemCategoryViewGalleryHandlerBase<T> : GalleryHandler where T : LibraryItem
    {
        private readonly LibraryProvider _provider;

        protected ApplyLibraryItemCategoryViewGalleryHandlerBase(LibraryProvider provider)
        {
            _provider = provider;
            AddWatcher(Provider);
        }

        public LibraryProvider Provider
        {
            get { return _provider; }
        }

        public abstract void Apply(T selectedItem);

        public override OnActionResult OnAction(IRibbonControl control, string selectedId, int selectedIndex)
        {
            var folders = Provider.AllChildrenOfType<LibraryFolder>().Where(f => f.ChildrenOfType<T>().Any());
            int currentPage = ParseCurrentPage(control);
            // This uses the same filtered folder sequence as GetItemProvider, so a clicked index
            // matches the label and image the gallery showed.
            var currentFolder = folders.ElementAt(currentPage);
            var itemNode = currentFolder.ChildrenOfType<T>().ElementAt(selectedIndex);

            Apply(itemNode);
            return OnActionResult.EmptyPassed;
        }

        public override int GetItemCount(IRibbonControl control)
        {
            return GetItemProvider(control).ChildrenOfType<T>().Count();
        }

        public override object GetItemImage(IRibbonControl control, int index)
        {
            // Each thumbnail is resized and padded to 76 by 76 before it is returned to the
            // ribbon.
            return (GetItemProvider(control).ChildrenOfType<T>().ElementAt(index)?.Thumbnail).ResizeAndPadImage(76, 76);
        }

        public override string GetItemLabel(IRibbonControl control, int index)
        {
            return GetItemProvider(control).ChildrenOfType<T>().ElementAt(index)?.Name;
        }

        public override bool GetShowLabel(IRibbonControl control) { return true; }

        private LibraryFolder GetItemProvider(IRibbonControl e)
        {
            var folders = Provider.AllChildrenOfType<LibraryFolder>().Where(f => f.ChildrenOfType<T>().Any()).ToArray();
            int currentPage = ParseCurrentPage(e);
            // A page number at or beyond the number of matching folders yields null rather than an
            // exception.
            if (folders.Count() <= currentPage) return null;
            return folders.ElementAt(currentPage);
        }

        private int ParseCurrentPage(IRibbonControl e)
        {
            int currentPage = 0;
            // For an id such as "Gallery_Page2" the split gives "Gallery" and "2", so the page is
            // 2. Text that does not parse leaves the page at 0. An id without a second part after
            // "_Page" makes the [1] index throw.
            int.TryParse(e.Id.Split(new string[] { "_Page" }, StringSplitOptions.RemoveEmptyEntries)[1], out currentPage);
            return currentPage;
        }
    }
}
