using System.Collections.Generic;

namespace Pridania.Miriro.Common.Contracts
{
    /// <summary>
    /// A sequence that is also a list: counted and indexed.
    /// </summary>
    /// <typeparam name="T">Enumeration type</typeparam>
    public interface IExtendedEnumerable<T> : IList<T>
    {
    }
}
