/*
 * Library command that inserts a slide-deck item after the slide selected in the active window. It
 * hides the library dialog first, and inserts nothing when there is no selection or when the
 * selected object is not a Slide.
 */
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Forms.Library;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Model.Data;
using Pridania.Miriro.Common.Model.Library;
using Pridania.Miriro.Common.Model.Library.Commands;
using Pridania.Miriro.Common.UI;
using Pridania.Miriro.Ppt.Base.Service;
using Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Ppt.Commands
{
    public class CommandApplySlideDeck : CommandBase, ICommandApplySlideDeck
    {
        private readonly LibraryItemSlideDeck _item;

        public CommandApplySlideDeck(LibraryItemSlideDeck node) : base(new Annotation("UI.Tooltip.ApplyStyle"),
            PridaniaUiImageUtlConstants.Presentation)
        {
            _item = node;
        }

        public LibraryItemSlideDeck Node => _item;

        protected override void ExecuteCore(object value)
        {
            PridaniaLibraryFormNew.HideDialog();
            SelectionService selectionService = PridaniaFactory.GetInstance<SelectionService>();
            if (selectionService.Selection() != null)
            {
                // The as-cast yields null for a selected object that is not a Slide, and the check
                // below then turns the command into a no-op.
                Slide selectedSlide =
                    PridaniaFactory.GetInstance<Application>().ActiveWindow(throwOnError: false).SelectedSlide(true) as Slide;
                if (selectedSlide != null)
                {
                    Node.AddAfterSlide(selectedSlide);
                }
            }
        }
    }
}
