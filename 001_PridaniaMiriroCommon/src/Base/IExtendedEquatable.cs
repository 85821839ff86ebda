using System;

namespace Pridania.Miriro.Common.Base
{
    /// <summary>
    /// A model that compares with other models of its kind and with the Office object it wraps.
    /// </summary>
    /// <typeparam name="T1">The model type</typeparam>
    /// <typeparam name="T2">The wrapped Office type</typeparam>
    public interface IExtendedEquatable<T1, T2> : IEquatable<T1>
    {
    }
}
