// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
namespace Microsoft.Office.Interop.PowerPoint
{
    public class Column
    {
        private readonly Table _table;

        internal Column(Table table)
        {
            _table = table;
        }

        public object Parent => _table;

        public float Width { get; set; }
    }
}
