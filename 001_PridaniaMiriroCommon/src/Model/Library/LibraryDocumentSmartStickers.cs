/*
 * Library document for smart stickers, without folder groups, that adds an insert command run on
 * the selected library items and sets its help link.
 */
using Pridania.Miriro.Common.Forms.Library;
using Pridania.Miriro.Common.Model.Data;
using Pridania.Miriro.Common.Model.Library.Commands;
using Pridania.Miriro.Common.UI;

namespace Pridania.Miriro.Common.Model.Library
{
    public class LibraryDocumentSmartStickers : LibraryDocument
    {
        public LibraryDocumentSmartStickers(LibraryProvider[] providers) : base(providers, false, new Annotation(Labels.Library_Smart_Stickers))
        {
            Commands.Add(new CommandRunForSelectedItems<LibraryItem, ICommandApplySmartSticker>(Labels.Library_Library_Insert_Sticker, PridaniaUiImageUtlConstants.Sticker, this, false));
            HelpLink = Labels.Library_Smart_Stickers_DocLink;
        }
    }
}
