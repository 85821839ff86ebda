/*
 * Runs the "TemplateManager" ribbon action. It logs usage, reloads the table layouts of every
 * library instance from the service host, and opens the library form modally over a
 * TableLayoutLibrary built from those layouts. The using block disposes the document once the
 * modal form returns.
 */
using System.Linq;

using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Analytics;
using Pridania.Miriro.Common.Infrastructure;
using Pridania.Miriro.Common.Model.Library;
using Pridania.Miriro.Xls;
using Pridania.Miriro.Xls.Base.UI;
using Pridania.Miriro.Xls.Components.TemplateTooling.Forms;
using TemplateToolingResource = Pridania.Miriro.Common.PridaniaXlsResourceTemplateTooling;

[HandlerId("TemplateManager")]
internal sealed class TemplateManagerHandler : RibbonHandlerBase
{
	internal override OnActionResult OnAction(Microsoft.Office.Core.IRibbonControl control)
	{
		PridaniaFactory.GetInstance<AnalyticsService>().Log(TemplateToolingResource.FormModernNarrativeTitle, TemplateToolingResource.TemplateToolingEditorExecute);
		var instances = PridaniaFactory.GetInstance<PridaniaXlsServiceHost>().LibraryHost.Instances;
		// Layouts are reloaded before the document is built, so the form shows the current
		// layouts.
		foreach (var instance in instances)
			new LibraryLoader().Reload(instance.TableLayouts);

		using (var document =
			new TableLayoutLibrary(
				instances.
				Select(libraryInstance => libraryInstance.TableLayouts).ToArray()
				))
		{
			PridaniaExcelLibraryFormNew.ShowFormModal(document);
		}

		return OnActionResult.EmptyPassed;
	}
}
