/*
 * Bulk library command that inserts every selected slide deck under a tree node after the
 * currently selected slide, in the order the user selected them. Each deck becomes a pair of an
 * insert action and a completion check, and all the pairs are passed together to
 * Execute.CallWithWaitAsync. Each check compares the presentation's slide count against the count
 * taken before any insertion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Forms.Library;
using Pridania.Miriro.Common.Model.Data;
using Pridania.Miriro.Common.Model.Library;
using Pridania.Miriro.Common.Model.Library.Commands;
using Pridania.Miriro.Common.UI;
using Pridania.Miriro.Common.Utils;
using Pridania.Miriro.Ppt.Base.Service;
using Microsoft.Office.Interop.PowerPoint;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace Pridania.Miriro.Ppt.Commands
{
    public class CommandApplySlideDeckBulk :
        CommandRunForSelectedItems<LibraryItemSlideDeck, CommandApplySlideDeck>,
        ICommandApplySlideDeckBulk
    {
        private readonly List<string> _itemSorting;

        public CommandApplySlideDeckBulk(PridaniaTreeNode node, List<string> selectedIds) : base("UI.Tooltip.ApplyStyle",
            PridaniaUiImageUtlConstants.Presentation, node, true)
        {
            _itemSorting = selectedIds;
        }

        public List<string> SelectedIds => _itemSorting;

        protected override void ExecuteCore(object value)
        {
            PridaniaLibraryFormNew.HideDialog();
            SelectionService selectionService = PridaniaFactory.GetInstance<SelectionService>();
            if (selectionService.Selection() != null)
            {
                Presentation presentation = PridaniaFactory.GetInstance<PresentationService>().ActivePresentation;
                Slides slides = presentation.Slides;
                int prevSlideCount = slides.Count;

                object selectedSlide =
                    PridaniaFactory.GetInstance<Application>().ActiveWindow(throwOnError: false).SelectedSlide(true);
                // Only decks whose IsSelected is true are kept, sorted by their position in
                // SelectedIds; an ID missing from that list gets IndexOf -1 and sorts ahead of all
                // listed ones.
                LibraryItemSlideDeck[] decks = Node.AllChildrenOfType<LibraryItemSlideDeck>()
                    .Where(e => e.IsSelected.Value).OrderBy(e => SelectedIds.IndexOf(e.ID)).ToArray();
                Slide targetSlide = selectedSlide as Slide;
                if (targetSlide != null)
                {
                    Execute.CallWithWaitAsync(decks.Select((deck, index) =>
                    {
                        return new Tuple<Action, Func<bool>>(() => { deck.AddAfterSlide(targetSlide); }, () =>
                        {
                            // This flag stays false if the comparison run through CallWithRetry
                            // never completes without an exception.
                            bool succeeded = false;
                            Execute.CallWithRetry(() =>
                            {
                                // The expected count is the starting count plus the slides of the
                                // decks before this index: with 10 slides and decks of 3 and 5
                                // slides, index 0 checks >= 10 and index 1 checks >= 13.
                                succeeded = slides.Count >=
                                            prevSlideCount + decks.Take(index).Sum(d => d.SlideCount);
                            }, 3, 50, Execute.CatchMode.None);

                            return succeeded;
                        });
                    }), 10);
                }
            }
        }
    }
}
