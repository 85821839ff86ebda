namespace Pridania.Miriro.Common.Model
{
    /// <summary>
    /// Where a <see cref="NotifiableObject{T}"/> keeps its value.
    /// </summary>
    public interface IObjectStore<T>
    {
        /// <summary>
        /// Gets and sets the value this store keeps.
        /// </summary>
        T Value { get; set; }
    }
}
