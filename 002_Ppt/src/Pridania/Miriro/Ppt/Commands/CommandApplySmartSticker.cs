/*
 * Library command that places a smart sticker on the slide selected in the active window after
 * closing the library dialog; it does nothing when the selection is not a Slide.
 */
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Forms.Library;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Model.Data;
using Pridania.Miriro.Common.Model.Library;
using Pridania.Miriro.Common.Model.Library.Commands;
using Pridania.Miriro.Common.UI;
using Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Ppt.Commands
{
    public class CommandApplySmartSticker : CommandBase, ICommandApplySmartSticker
    {
        private readonly LibraryItemSmartSticker _item;

        public CommandApplySmartSticker(LibraryItemSmartSticker sticker) : base(new Annotation("UI.Tooltip.ApplyStyle"),
            PridaniaUiImageUtlConstants.Sticker)
        {
            _item = sticker;
        }

        public LibraryItemSmartSticker Sticker => _item;

        protected override void ExecuteCore(object value)
        {
            PridaniaLibraryFormNew.HideDialog();
            var slide =
                PridaniaFactory.GetInstance<Application>().ActiveWindow(throwOnError: false).SelectedSlide(true) as Slide;
            if (slide != null)
            {
                // All five trailing arguments are fixed literals, so every sticker applied by this
                // command uses the same settings.
                Sticker.ApplyToSlide(slide, -1f, -1f, 100f, true, false);
            }
        }
    }
}
