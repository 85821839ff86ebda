/*
 * Runs the command of type T2 on every selected LibraryItem under the tree node. Each command
 * receives the current value of the shared IsOnNewSlide flag as its parameter.
 */
using Pridania.Miriro.Common.Contribution.Models;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Logging;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Model.Data;
using System.Linq;
using Pridania.Miriro.Common.Model.Library;
using Pridania.Miriro.Common.Model.Library.Commands;
using System.Windows.Controls;
using Pridania.Miriro.Xls.Components.TemplateTooling.Commands;

internal sealed class RenderSlidesCommand<T2>:CommandRunForSelectedItems<LibraryItem,T2> where T2:CommandRender {
    private readonly NotifiableObject<bool> isOnNewSlide;
    private readonly DataHeader[] header;
    public NotifiableObject<bool> IsOnNewSlide { get { return isOnNewSlide; } }
    public DataHeader[] Header { get { return header; } }
    public RenderSlidesCommand(string runLabel, string groupLabel, PridaniaTreeNode node, NotifiableObject<bool> isOnNewSlide, DataHeader[] header)
        : base(runLabel, groupLabel, node, false) {
        this.isOnNewSlide = isOnNewSlide;
        this.header = header;
    }
    protected override bool CanExecuteCore(object parameter) {
        // The base check receives the Header array in place of the incoming parameter.
        return base.CanExecuteCore(Header);
    }
    protected override void ExecuteCore(object parameter) {
        // ToArray fixes the set of selected items before any command runs, so selection changes
        // made by those commands do not alter this loop.
        foreach (var libraryItem in Node.AllChildrenOfType<LibraryItem>().Where(nt => nt.IsSelected.Value).ToArray()) {
            libraryItem.Commands[typeof(T2)].Execute(IsOnNewSlide.Value);
        }
    }
}
