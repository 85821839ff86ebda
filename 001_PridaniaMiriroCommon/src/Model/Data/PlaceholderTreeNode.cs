/*
 * A tree node with an empty annotation and no content of its own.
 */
namespace Pridania.Miriro.Common.Model.Data
{
    internal sealed class PlaceholderTreeNode : PridaniaTreeNode
    {
        public PlaceholderTreeNode() : base(Annotation.Empty)
        {
        }
    }
}
