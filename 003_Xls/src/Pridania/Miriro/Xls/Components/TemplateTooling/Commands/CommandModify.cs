/*
 * Reopens an existing table design for editing. The command is enabled only when the
 * IsAddInDisabled check passes and the layout's columns are found among the current headers. It
 * reads the active list object or sheet before the wait form appears, then passes the data, its
 * origin and the layout ID to RunDataActionWithTag under the modal wait form.
 */
namespace Pridania.Miriro.Xls.Components.TemplateTooling.Commands
{
    using System;
    using System.Collections.Generic;
    using Common;
    using Common.Contribution.Models;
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

    public class CommandModify : CommandBase, ICommandEditTableLayout
    {
        /// <summary>
        /// The library design being edited; its ID tags the run, and its ContainsColumns check
        /// gates execution.
        /// </summary>
        private readonly LibraryItemTableDesign _layout;

        public CommandModify(LibraryItemTableDesign layout)
            : base(new Annotation("Tabellengestaltung bearbeiten"), PridaniaUiImageUtlConstants.ModifyDesign)
        {
            _layout = layout;
        }
        public LibraryItemTableDesign Layout => _layout;

        protected override bool CanExecuteCore(object value)
        {
            // Headers come from the argument when it is an IEnumerable<DataHeader>; any other
            // value, including null, falls back to the headers of the active sheet.
            var collection = value as IEnumerable<DataHeader> ?? ActiveSheetExtensions.GetDataHeaders(PridaniaFactory.GetInstance<ExcelSheetContext>());
            return PowerPointAddInLauncher.IsAddInDisabled() && Layout.ContainsColumns(collection);
        }

        protected override void ExecuteCore(object value)
        {
            PridaniaExcelLibraryFormNew.HideDialog();
            try
            {
                // Data is read outside the wait form, so a reading failure skips the wait form and
                // goes straight to the logger below.
                var sheetContext = PridaniaFactory.GetInstance<ExcelSheetContext>();

                var data = ActiveSheetExtensions.HasListObject(sheetContext)
                    ? new ExcelDataReader().ReadListObject(PridaniaFactory.GetInstance<ExcelSheetContext>().GetActiveCell().ListObject, IndicesType.Complete)
                    : new ExcelDataReader().ReadActiveSheet(IndicesType.Complete, 99999);

                var progressService = new TableDesignerServiceProgress();
                PridaniaWaitForm.ShowFormModal(() =>
                {
                    new PowerPointAddInLauncher()
                        .RunDataActionWithTag(data.DataResult2, data.Origin, progressService, Layout.ID);
                }, progressService);
            }
            catch (Exception e)
            {
                PridaniaFactory.GetInstance<Common.Logging.ILogger>().LogExceptionUI(e);
            }
            finally
            {
                Common.Service.GarbageCollectorService.ForceCollect();
            }
        }
    }
}
