/*
 * Defines commands that send the active Excel sheet's data, together with a table design layout,
 * to a PowerPoint add-in launcher while a modal wait form shows progress. The abstract base stores
 * the layout and an indices type. It enables itself only when
 * PowerPointAddInLauncher.IsAddInDisabled() returns true and the layout contains the sheet's
 * header columns. The two subclasses differ only in annotation, image and indices type.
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

    public abstract class CommandRender : CommandBase
    {
        private readonly LibraryItemTableDesign _layout;
        private readonly IndicesType _type;

        protected CommandRender(Annotation annotation, string imageStr,
            LibraryItemTableDesign layout, IndicesType type)
            : base(annotation, imageStr)
        {
            _layout = layout;
            _type = type;
        }

        public LibraryItemTableDesign Layout => _layout;

        public IndicesType Type => _type;

        protected override bool CanExecuteCore(object value)
        {
            // A value that is an IEnumerable<DataHeader> is used as the header set; any other
            // value, including null, falls back to the active sheet's headers.
            var collection = value as IEnumerable<DataHeader> ?? ActiveSheetExtensions.GetDataHeaders(PridaniaFactory.GetInstance<ExcelSheetContext>());
            return PowerPointAddInLauncher.IsAddInDisabled() && Layout.ContainsColumns(collection);
        }

        protected override void ExecuteCore(object value)
        {
            var sheetContext = PridaniaFactory.GetInstance<ExcelSheetContext>();
            // Reads the list object under the active cell when the sheet has one; otherwise reads
            // the active sheet with 99999 as the second argument.
            var data = ActiveSheetExtensions.HasListObject(sheetContext)
                ? new ExcelDataReader().ReadListObject(PridaniaFactory.GetInstance<ExcelSheetContext>().GetActiveCell().ListObject, Type)
                : new ExcelDataReader().ReadActiveSheet(Type, 99999);

            var progressService = new TableDesignerServiceProgress();
            // Unlike CanExecuteCore, this needs value to be a boxed bool, so the cast throws on
            // null or any other type. The action runs only inside the wait form.
            Action action = () => new PowerPointAddInLauncher().RunDataActionWithFlag(data.DataResult2, progressService, Layout.ID, (bool)value);
            PridaniaExcelLibraryFormNew.HideDialog();
            // Blocks until the action finishes, after the library dialog has been hidden; Excel is
            // then brought back to the front.
            PridaniaWaitForm.ShowFormModal(action, progressService);
            ApplicationExtensions.GetCreateApplication().Application.Activate();
        }
    }

    /// <summary>
    /// Reads its data with IndicesType.ByFilter.
    /// </summary>
    public class CommandRenderByFilter : CommandRender, ICommandRenderByFilter
    {
        public CommandRenderByFilter(LibraryItemTableDesign layout)
            : base(
                new Annotation("Tabelle dynamisch an die Folie anpassen", string.Empty,
                    "Durch eine dynamische Render-Funktion können Sie die Tabelleninhalte an die Folie anpassen."),
                PridaniaUiImageUtlConstants.RenderByFilter, layout, IndicesType.ByFilter)
        {
        }
    }
    /// <summary>
    /// Reads its data with IndicesType.BySelection.
    /// </summary>
    public class CommandRenderBySelection : CommandRender, ICommandRenderBySelection
    {
        public CommandRenderBySelection(LibraryItemTableDesign layout)
            : base(
                new Annotation(
                    "Standard",
                    string.Empty,
                    "Durch eine statische Render-Funktion werden alle Inhalte in die Folie übernommen und einzelne Zeilen nach Wunsch ausgeblendet."),
                PridaniaUiImageUtlConstants.RenderBySelection, layout, IndicesType.BySelection)
        {
        }
    }

}
