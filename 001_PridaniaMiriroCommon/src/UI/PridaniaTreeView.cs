using System.Windows.Controls;

namespace Pridania.Miriro.Common.UI
{
    /// <summary>
    /// Tree view of the add-in's library forms
    /// </summary>
    public class PridaniaTreeView : TreeView
    {
    }
}
