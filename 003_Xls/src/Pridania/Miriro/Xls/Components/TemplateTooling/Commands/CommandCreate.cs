/*
 * Creates a new table design from the current Excel data. The command hides the library dialog,
 * then runs a modal wait form whose action reads either the list object under the active cell or
 * the whole active sheet. It hands that data and its origin to
 * PowerPointAddInLauncher.RunDataAction, and a shared TableDesignerServiceProgress carries the
 * status messages.
 */
namespace Pridania.Miriro.Xls.Components.TemplateTooling.Commands
{
    using System;
    using Common;
    using Common.Extensions.Ppt;
    using Common.Forms;
    using Common.Model;
    using Common.Model.Data;
    using Common.Model.Library;
    using Common.Model.Library.Commands;
    using Common.UI;
    using Forms;
    using Model;
    using Service;

    public class CommandCreate : CommandBase, ICommandCreateTableLayout
    {
        public CommandCreate()
            : base(new Annotation("Tabellengestaltung anlegen"), PridaniaUiImageUtlConstants.CreateDesign)
        {
        }

        protected override bool CanExecuteCore(object value)
        {
            // Executable exactly when IsAddInDisabled returns true; the value argument is ignored.
            return PowerPointAddInLauncher.IsAddInDisabled();
        }

        protected override void ExecuteCore(object value)
        {
            try
            {
                var dataReader = new ExcelDataReader();
                var progressService = new TableDesignerServiceProgress();
                // Reading happens inside the action, so it runs under the wait form after the
                // first progress message has been reported.
                Action action = () =>
                {
                    progressService.Progress("Dokument wird vorbereitet ...");
                    var sheetContext = PridaniaFactory.GetInstance<ExcelSheetContext>();
                    Common.Contribution.Xls.DataResult data;
                    if (ActiveSheetExtensions.HasListObject(sheetContext))
                        data = dataReader.ReadListObject(PridaniaFactory.GetInstance<ExcelSheetContext>().GetActiveCell().ListObject, IndicesType.Complete);
                    else
                        data = dataReader.ReadActiveSheet(IndicesType.Complete, 99999);
                    new PowerPointAddInLauncher().RunDataAction(data.DataResult2, data.Origin, progressService);
                };
                PridaniaExcelLibraryFormNew.HideDialog();
                PridaniaWaitForm.ShowFormModal(action, progressService);
            }
            catch (Exception e)
            {
                // Exceptions thrown from the wait form are caught here and logged to the UI
                // instead of propagating, and the finally block forces a collection either way.
                PridaniaFactory.GetInstance<Common.Logging.ILogger>().LogExceptionUI(e);
            }
            finally
            {
                Common.Service.GarbageCollectorService.ForceCollect();
            }
        }
    }
}
