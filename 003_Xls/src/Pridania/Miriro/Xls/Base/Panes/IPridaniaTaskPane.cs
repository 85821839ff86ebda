/*
 * A marker interface by which TaskPaneService finds and creates task panes by type.
 */
using Pridania.Miriro.Common.Contracts;

namespace Pridania.Miriro.Xls.Base.Panes
{
    public interface IPridaniaTaskPane : ITaskPaneHolder
    {
    }
}
