using Pridania.Miriro.Common.Contribution.Models;

namespace Pridania.Miriro.Common.Data
{
    /// <summary>
    /// Data read from Excel.
    /// </summary>
    public class TableDataProvider : DataProvider
    {
        public TableDataProvider(DataResult2 dataResult, string origin)
            : base(dataResult, origin)
        {
        }
    }
}
