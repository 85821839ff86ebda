/*
 * Backs the template library dialog for Excel table layouts. TableLayoutLibrary reads the active
 * sheet's data headers once at construction and registers create and edit commands. It also builds
 * two render commands, by filter and by selection, that share the library, the IsOnNewSlide flag
 * (initially true) and the header array. When a provider's selection changes, it updates HintText
 * based on whether the selected design holds the header columns and whether the PowerPoint add-in
 * is disabled. It then tells each render command to re-evaluate whether it can execute.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Contribution.Models;
using Pridania.Miriro.Common.Contribution.Xls;
using Pridania.Miriro.Common.Exceptions;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Xls;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Model.Data;
using Pridania.Miriro.Common.Model.Library;
using Pridania.Miriro.Common.Model.Library.Commands;
using Pridania.Miriro.Common.UI;

using Pridania.Miriro.Xls.Components.TemplateTooling.Commands;
using Pridania.Miriro.Xls.Components.TemplateTooling.Model;

[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
internal static class ArrayHelpers
{
	/// <summary>
	/// Throws on a null array and returns default(T) for an empty one.
	/// </summary>
	internal static T FirstOrDefault<T>(T[] items)
	{
		if (items == null)
			throw new ArgumentNullException();
		return items.Length != 0 ? items[0] : default(T);
	}
}

internal sealed class TableLayoutLibrary : LibraryDocument
{
	private readonly CommandCollection _RenderCommands;
	private readonly DataHeader[] _Header;
	private readonly NotifiableObject<bool>
		_IsOnNewSlide = new NotifiableObject<bool>(true);
	private readonly NotifiableObject<string>
		_HintText = new NotifiableObject<string>();

	public TableLayoutLibrary(LibraryProvider[] providers) : base(
		providers,
		true,
		new Annotation("Rendervorlagen einfügen"))
	{
		// _Header must be set before the commands below are built, because each receives the
		// Header value at construction.
		_Header = ActiveSheetExtensions.GetDataHeaders(PridaniaFactory.GetInstance<ExcelSheetContext>());

		//Initialize commands
		Commands.Add((CommandBase)PridaniaFactory.CreateByType<ICommandCreateTableLayout>());
		Commands.Add(new EditLayoutCommand<ICommandEditTableLayout>(
			this,
			Header
			));

		//Initialize render commands
		_RenderCommands = new CommandCollection(new CommandBase[]
		{
			new RenderSlidesCommand<CommandRenderByFilter>(
				PridaniaXlsResourceTemplateTooling.CommandRenderByFilterName,
				PridaniaUiImageUtlConstants.RenderByFilter,
				this,
				IsOnNewSlide,
				Header
				),
			new RenderSlidesCommand<CommandRenderBySelection>(
				PridaniaXlsResourceTemplateTooling.CommandRenderBySelectionName,
				PridaniaUiImageUtlConstants.RenderBySelection,
				this,
				IsOnNewSlide,
				Header
				)
		});

		//Initialize
		HelpLink = PridaniaWpfResourceDocPageHelp.LinkUrlDesigner;
	}

	public CommandCollection RenderCommands => _RenderCommands;
	public DataHeader[] Header => _Header;
	public NotifiableObject<bool> IsOnNewSlide => _IsOnNewSlide;
	public NotifiableObject<string> HintText => _HintText;

	/// <summary>
	/// Without a selected design, HintText keeps its previous value.
	/// </summary>
	protected override void OnProvider_SelectionChanged(
		LibraryProvider sender,
		PridaniaTreeNode e)
	{
		var selectedDesign = sender.AllChildrenOfType<LibraryItemTableDesign>().FirstOrDefault(x => x.IsSelected.Value);
		var isAddInDisabled = PowerPointAddInLauncher.IsAddInDisabled();
		if (selectedDesign != null)
		{
			// When the design matches and the add-in is enabled, the hint is left unchanged. It is
			// cleared only when the add-in is disabled.
			if (selectedDesign.ContainsColumns(Header))
			{
				if (isAddInDisabled)
					HintText.Value = string.Empty;
			}
			else
				HintText.Value = isAddInDisabled
			? PridaniaXlsResourceTemplateTooling.NeccessaryDesignNotSelectedInfo2
			: PridaniaXlsResourceTemplateTooling.NeccessaryDesignNotSelectedInfo;
		}

		// Render commands re-query CanExecute, because whether they can run depends on the new
		// selection.
		if (RenderCommands != null)
		{
			foreach (var item in RenderCommands)
				item.NotifyCanExecuteChanged();
		}
	}
}
