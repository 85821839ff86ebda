/*
 * Sets up a library document for quick styles in which folders can be moved. It adds a command
 * that applies the quick style of exactly one selected item, and it sets the help link.
 */
using Pridania.Miriro.Common.Model.Data;
using Pridania.Miriro.Common.Model.Library.Commands;
using Pridania.Miriro.Common.UI;

namespace Pridania.Miriro.Common.Model.Library
{
	public class LibraryDocumentQuickStyles : LibraryDocument
	{
		public LibraryDocumentQuickStyles(LibraryProvider[] providers)
			: base(providers, true, new Annotation(LocalizedStrings.Instance.LibrarySlideQuickStyle))
		{
			this.Commands.Add(new CommandRunForSelectedItems<LibraryItem, ICommandApplyQuickStyle>(LocalizedStrings.Instance.TooltipLibraryApplyQuickStyle, PridaniaUiImageUtlConstants.ApplyStyle, this, false));
			this.HelpLink=LocalizedStrings.Instance.LibrarySlideQuickStyleHelpLink;
		}
	}
}
