using System.Collections.Generic;

namespace Pridania.Miriro.Common.Model.Data
{
    /// <summary>
    /// Sent when nodes were added to the <see cref="PridaniaTreeNodeMessage.Sender"/>.
    /// </summary>
    public class PridaniaTreeNodeAddedMessage : PridaniaTreeNodeMessage
    {
        public PridaniaTreeNodeAddedMessage(PridaniaTreeNode sender, IReadOnlyList<PridaniaTreeNode> nodes)
            : base(sender)
        {
            Nodes = nodes;
        }

        public IReadOnlyList<PridaniaTreeNode> Nodes { get; }
    }
}
