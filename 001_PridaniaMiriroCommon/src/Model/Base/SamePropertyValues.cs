namespace Pridania.Miriro.Common.Model.Base
{
    /// <summary>
    /// Answer of an <see cref="IsEqualCustomMethod"/>: equal, not equal or let the model compare itself.
    /// The other names are the ones the table designer's columns answer with.
    /// </summary>
    public enum SamePropertyValues
    {
        NotProceed,
        IsEqual,
        IsNotEqual,
        None = NotProceed,
        Nothing = NotProceed,
        Undefined = NotProceed,
        Equal = IsEqual,
        Same = IsEqual,
        NotEqual = IsNotEqual,
        NotSame = IsNotEqual,
        Different = IsNotEqual,
        False = IsNotEqual
    }
}
