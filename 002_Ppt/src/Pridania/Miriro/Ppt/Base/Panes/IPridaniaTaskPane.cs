using Microsoft.Office.Tools;
using Pridania.Miriro.Common.Contracts;

namespace Pridania.Miriro.Ppt.Base.Panes
{
    /// <summary>
    /// Control of a task pane that the <see cref="TaskPaneService"/> creates and hands its host pane
    /// </summary>
    public interface IPridaniaTaskPane : ITaskPaneHolder
    {
        void SetupPane(CustomTaskPane pane);
    }
}
