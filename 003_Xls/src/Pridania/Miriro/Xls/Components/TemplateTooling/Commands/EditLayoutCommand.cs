/*
 * A library tree command that edits a table layout. Its availability check is fed the sheet's data
 * headers, which are fixed when the command is built.
 */
namespace Pridania.Miriro.Xls.Components.TemplateTooling.Commands
{
    using System.Windows.Input;
    using Common.Contribution.Models;
    using Common.Model.Data;
    using Common.Model.Library;
    using Common.Model.Library.Commands;
    using Common.UI;

    /// <summary>
    /// Edits the selected table layout when it has the sheet's columns.
    /// </summary>
    public class EditLayoutCommand<TCommand> : CommandRunForSelectedItems<LibraryItem, TCommand> where TCommand : ICommand
    {
        private readonly DataHeader[] _header;

        public EditLayoutCommand(PridaniaTreeNode node, DataHeader[] header)
            : base("Tabellengestaltung bearbeiten", PridaniaUiImageUtlConstants.ModifyDesign, node)
        {
            _header = header;
        }

        protected override bool CanExecuteCore(object value)
        {
            // The value argument is not used; the base check always receives the headers from the
            // constructor.
            return base.CanExecuteCore(_header);
        }
    }
}
