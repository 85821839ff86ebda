/*
 * Reloads the slide library items of every library instance held by the service host, then shows
 * all of them in one modal library form and reports the ribbon action as passed.
 */
using System.Collections.Generic;
using System.Linq;

using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Infrastructure;
using Pridania.Miriro.Common.Model.Library;
using Pridania.Miriro.Ppt.Base.UI;
using Pridania.Miriro.Ppt.Model;

using Office = Microsoft.Office.Core;

/// <summary>
/// Anwenden des Library-Items im Ribbon
/// </summary>
[HandlerId("MiriroApplySlideLibraryItem", "PridaniaMiriroShowSlideLibrary")]
internal sealed class SlideLibraryHandler : Handler
{
  /// <inheritdoc />
  public override OnActionResult OnAction(Office.IRibbonControl e)
  {
    IEnumerable<LibraryInstance> instances = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().LibraryHost.Instances;

    foreach (LibraryInstance item in instances)
    {
      // Each instance's items are reloaded before the document below is built from those same
      // collections.
      new LibraryLoader().Reload(item.SlideLibraryItems);
    }

    // The document is disposed as soon as ShowFormModal returns.
    using (LibraryDocumentSlideDecks document = new LibraryDocumentSlideDecks(instances.Select((LibraryInstance instance) => instance.SlideLibraryItems).ToArray()))
    {
      Pridania.Miriro.Common.Forms.Library.PridaniaLibraryFormNew.ShowFormModal(document);
    }

    return OnActionResult.EmptyPassed;
  }
}
