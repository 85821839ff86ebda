/*
 * Library document for slide decks. It keeps an ordered list of selected item IDs and passes that
 * same list instance to the bulk slide deck apply command, so the command sees later changes to
 * it.
 */
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Forms.Library;
using Pridania.Miriro.Common.Model.Data;
using Pridania.Miriro.Common.Model.Library.Commands;
using Pridania.Miriro.Common.UI;
using Microsoft.Office.Interop.PowerPoint;
using System.Collections.Generic;
using System.Linq;

namespace Pridania.Miriro.Common.Model.Library
{
    public class LibraryDocumentSlideDecks : LibraryDocument
    {
        private readonly List<string> _overridedIds = new List<string>();

        public LibraryDocumentSlideDecks(LibraryProvider[] providers) : base(providers, true, new Annotation(Labels.Library_Slide_Decks))
        {
            Commands.Add((CommandBase)PridaniaFactory.CreateByType<ICommandApplySlideDeckBulk>(this, GetOverridedIds()));
            HelpLink = Labels.Library_Slide_Decks_DocLink;
        }

        private List<string> GetOverridedIds()
        {
            return _overridedIds;
        }

        /// <summary>
        /// Selecting an item moves its ID to the end, keeping one entry per ID in order of last
        /// selection. For example, [a, b] followed by selecting a gives [b, a]. Selecting a folder
        /// empties the list, and other nodes leave it unchanged.
        /// </summary>
        protected override void OnProvider_SelectionChanged(LibraryProvider root, PridaniaTreeNode node)
        {
            var selectedItem = node as LibraryItem;
            if (selectedItem != null)
            {
                if (GetOverridedIds().Contains(selectedItem.ID))
                {
                    GetOverridedIds().Remove(selectedItem.ID);
                }
                GetOverridedIds().Add(selectedItem.ID);
            }
            else if (node is LibraryFolder)
            {
                GetOverridedIds().Clear();
            }
        }
    }
}
