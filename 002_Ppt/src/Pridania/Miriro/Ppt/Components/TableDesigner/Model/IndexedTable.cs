namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    /// <summary>
    /// A table with the index it was created under.
    /// </summary>
    public class IndexedTable
    {
        private readonly Table table;

        public IndexedTable(int index, Table table)
        {
            Index = index;
            this.table = table;
        }

        public int Index { get; private set; }

        public Table GetTable()
        {
            return table;
        }
    }
}
