using Pridania.Miriro.Common.Contribution.Models;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    /// <summary>
    /// The data the Excel add-in sends.
    /// </summary>
    public class TableDataProvider : DataProvider
    {
        public TableDataProvider(DataResult2 dataResult, string origin)
            : base(origin, origin, dataResult.Headers, dataResult.Items)
        {
        }
    }
}
