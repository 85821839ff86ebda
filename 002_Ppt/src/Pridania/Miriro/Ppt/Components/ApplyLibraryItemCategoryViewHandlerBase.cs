/*
 * Builds the XML for a dynamic menu that mirrors the library's folder tree. The control overload
 * wraps the content of each top-level folder with children between XmlSchema.BeginMenu and
 * EndMenu. It threads a single counter through the recursive folder overload. A folder with
 * subfolders emits a folder element and recurses into those subfolders that hold items or folders.
 * A folder holding items emits a dynamicMenu whose id is the handler key followed by the next
 * counter value.
 */
using Microsoft.Office.Core;
using System;
using System.Linq;
using System.Security;
using Pridania.Miriro.Common.Model.Library;
using Pridania.Miriro.Common.Contribution.OfficeUI;
using Pridania.Miriro.Ppt.Base.UI;

namespace Pridania.Miriro.Ppt.Components
{
    public abstract class ApplyLibraryItemCategoryViewHandlerBase : DynamicMenuHandler
    {
        private readonly LibraryProvider _provider;
        private readonly string _handlerKey;
        
        protected ApplyLibraryItemCategoryViewHandlerBase(LibraryProvider provider, string handlerKey)
        {
            _provider = provider;
            _handlerKey = handlerKey;
            AddWatcher(Provider);
        }

        public LibraryProvider Provider
        {
            get { return _provider; }
        }

        public string HandlerKey
        {
            get { return _handlerKey; }
        }
        
        public override string GetContent(IRibbonControl control)
        {
            string xml = XmlSchema.BeginMenu + Environment.NewLine;
            var folders = Provider.ChildrenOfType<LibraryFolder>().Where(e => e.Children.Any());
            // The counter is shared by reference across all top-level folders, so item-menu ids
            // stay unique within one menu. For key "Apply", the first item folder reached
            // depth-first gets "Apply0" and the next gets "Apply1".
            int parentMenuItemIndex = 0;
            foreach (var folder in folders)
            {
                xml += GetContent(folder, ref parentMenuItemIndex);
            }
            xml += XmlSchema.EndMenu;
            return xml;
        }

        public string GetContent(LibraryFolder folder, ref int j)
        {
            string s = string.Empty;

            var folders = folder.ChildrenOfType<LibraryFolder>().Where(e => e.ChildrenOfType<LibraryItem>().Any() || e.ChildrenOfType<LibraryFolder>().Any());
            // This is true only when the folder holds both subfolders and items; in that case the
            // emitted elements are tagged "Folder".
            bool hasFolders = folder.ChildrenOfType<LibraryFolder>().Any() && folder.ChildrenOfType<LibraryItem>().Any();
            if (folder.ChildrenOfType<LibraryFolder>().Any())
            {
                // The folder element's id joins the handler key, "_Folder_" and a new Guid, so it
                // differs on every build. Folder names pass through SecurityElement.Escape so that
                // characters such as & and < do not break the XML.
                s += string.Format(@"<button id=""{0}_Folder_{1}"" label=""{2}"" tag=""{3}""  getImage=""GetVerticalMenuThumbnail"" get+++items=""{0};FlatView;0"" />", _handlerKey, Guid.NewGuid(), SecurityElement.Escape(folder.Name), hasFolders ? "Folder" : string.Empty);
                foreach (var childFolder in folders)
                {
                    // Recursion passes the same counter on, so numbering continues through nested
                    // folders instead of restarting at each level.
                    s += GetContent(childFolder, ref j);
                }
                s += @"</dynamicMenu>";
            }
            if (folder.ChildrenOfType<LibraryItem>().Any())
            {
                // j++ uses the current value and then advances it, so every folder that emits an
                // item menu takes the next number.
                s += @"<dynamicMenu id=""" + _handlerKey + j++ + @""" label=""" + SecurityElement.Escape(folder.Name) + (hasFolders ? @""" tag=""Folder" : string.Empty) + @""" getImage=""GetVerticalMenuThumbnail""></dynamicMenu>";
            }
            return s;
        }
    }
}
