/*
 * Ribbon handler for changing the default table styles, available in the same views as adding a
 * table. If TableService tracks no tables, it reloads the table designs of every library instance
 * and shows the library form modally over a document built from them. Otherwise the first tracked
 * table decides the outcome. For a Design or DynamicGrid table it brings that table's presentation
 * window forward, selects the table's slide, opens the matching pane and shows a message. For any
 * other type it only shows the message.
 */
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Forms;
using Pridania.Miriro.Common.Infrastructure;
using Pridania.Miriro.Common.Model.Library;
using Pridania.Miriro.Ppt.Base.UI;
using Pridania.Miriro.Ppt.Base.Panes;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model;
using Pridania.Miriro.Ppt.Components.TableDesigner.Panes;
using Pridania.Miriro.Ppt.Components.TableDesigner.Service;
using Pridania.Miriro.Ppt.Model;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.UIHandler
{
    [HandlerId("DefaultStyles")]
    public class DefaultStylesHandler : SelectionChangedHandler
    {
        public override bool IsAvailable(IRibbonControl control)
        {
            PpViewType viewType = PridaniaFactory.GetInstance<Application>().ActiveWindow.ActivePane.ViewType;
            switch (viewType)
            {
                case PpViewType.ppViewSlideMaster:
                case PpViewType.ppViewNotesMaster:
                case PpViewType.ppViewHandoutMaster:
                case PpViewType.ppViewNotesPage:
                case PpViewType.ppViewPrintPreview:
                case PpViewType.ppViewSlideSorter:
                    return false;
                default:
                    return true;
            }
        }

        public override OnActionResult OnAction(IRibbonControl control)
        {
            TableService service = PridaniaFactory.GetInstance<TableService>();
            // The library form opens only when no table is tracked; when tables exist, only
            // Tables[0] is looked at.
            if (service.Tables.Count == 0)
            {
                var instances = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().LibraryHost.Instances;
                // Every instance is reloaded before the document below is built from the same
                // TableDesigns collections.
                foreach (var instance in instances)
                {
                    new LibraryLoader().Reload(instance.TableDesigns);
                }

                // The using block disposes the document as soon as the modal form returns.
                using (var libraryDoc = new LibraryDocumentTableDesigns(instances.Select(e => e.TableDesigns).ToArray()))
                {
                    Common.Forms.Library.PridaniaLibraryFormNew.ShowFormModal(libraryDoc);
                }
            }
            else
            {
                switch (service.Tables[0].TableType)
                {
                    case TableType.Design:
                        // Windows[1] is the first window of the table's presentation; activating
                        // it before selecting the slide makes the selection happen in that window.
                        service.Tables[0].Presentation.Windows[1].Activate();
                        service.Tables[0].Presentation.Slides.FindBySlideID(service.Tables[0].SlideId).Select();
                        PridaniaFactory.GetInstance<TaskPaneService>().Pane<SelectedDefaultLayoutPane2>().Pane.Visible = true;
                        // A Design table shows the default layout pane and the error text, while a
                        // DynamicGrid table shows the table pane and the info text.
                        PridaniaMessageBox.ShowFormModal(Commands.ChangeStylesTitle, Commands.ChangeStylesError);
                        break;
                    case TableType.DynamicGrid:
                        service.Tables[0].Presentation.Windows[1].Activate();
                        service.Tables[0].Presentation.Slides.FindBySlideID(service.Tables[0].SlideId).Select();
                        PridaniaFactory.GetInstance<TaskPaneService>().Pane<SelectedTablePane2>().Pane.Visible = true;
                        PridaniaMessageBox.ShowFormModal(Commands.ChangeStylesTitle, Commands.ChangeStylesInfo);
                        break;
                    default:
                        // Other table types get the error message without any window, slide or
                        // pane change.
                        PridaniaMessageBox.ShowFormModal(Commands.ChangeStylesTitle, Commands.ChangeStylesError);
                        break;
                }
            }

            return OnActionResult.EmptyPassed;
        }
    }
}
