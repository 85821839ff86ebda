// Stand-in for the shared Office object model (Microsoft.Office.Core): holds in memory what the add-in sets and reads back.
namespace Microsoft.Office.Core
{
    public class CommandBarControl
    {
        internal CommandBarControl(MsoControlType type, int id, string caption)
        {
            Type = type;
            Id = id;
            Caption = caption;
        }

        public MsoControlType Type { get; }

        public int Id { get; }

        public string Caption { get; set; }

        public bool Enabled { get; set; }
    }
}
