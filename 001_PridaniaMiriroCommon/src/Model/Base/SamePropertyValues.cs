namespace Pridania.Miriro.Common.Model.Base
{
    /// <summary>
    /// Answer of an <see cref="IsEqualCustomMethod"/>: equal, not equal or let the model compare itself.
    /// </summary>
    public enum SamePropertyValues
    {
        NotProceed,
        IsEqual,
        IsNotEqual
    }
}
