using Microsoft.Office.Tools;

namespace Pridania.Miriro.Common.Contracts
{
    /// <summary>
    /// A task pane created by the <see cref="ITaskPaneService"/>
    /// </summary>
    public interface ITaskPaneHolder
    {
        /// <summary>
        /// The host's task pane
        /// </summary>
        CustomTaskPane Pane { get; }
    }
}
