// Stand-in for the shared Office object model (Microsoft.Office.Core): holds in memory what the add-in sets and reads back.
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    // The entries of the list, e.g. the actions the undo drop-down offers.
    public class CommandBarComboBox : CommandBarControl
    {
        internal CommandBarComboBox(MsoControlType type, int id, string caption)
            : base(type, id, caption)
        {
        }

        public List<string> Entries { get; } = new List<string>();

        public int ListCount => Entries.Count;
    }
}
