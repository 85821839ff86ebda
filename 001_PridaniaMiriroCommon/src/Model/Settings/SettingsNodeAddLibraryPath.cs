/*
 * The tree node used to add a library path. It carries an empty annotation, and the comparer ranks
 * it before every other kind of node.
 */
namespace Pridania.Miriro.Common.Model.Settings
{
    using Data;

    public class SettingsNodeAddLibraryPath : PridaniaTreeNode
    {
        public SettingsNodeAddLibraryPath()
            : base(Annotation.Empty)
        {
        }
    }
}
