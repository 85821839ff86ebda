using System.Collections.Generic;

namespace Pridania.Miriro.Common.Model.Data
{
    /// <summary>
    /// Source of the items of a <see cref="VirtualizingCollection{T}"/>, fetched page by page.
    /// </summary>
    public interface IItemsProvider<T>
    {
        int FetchCount();

        IList<T> FetchRange(int startIndex, int count);
    }
}
