using System;

namespace Pridania.Miriro.Common.Model.Data
{
    /// <summary>
    /// Message that a <see cref="PridaniaTreeNode"/> sends up the tree.
    /// </summary>
    public abstract class PridaniaTreeNodeMessage : EventArgs
    {
        protected PridaniaTreeNodeMessage(PridaniaTreeNode sender)
        {
            Sender = sender;
        }

        public PridaniaTreeNode Sender { get; }
    }
}
