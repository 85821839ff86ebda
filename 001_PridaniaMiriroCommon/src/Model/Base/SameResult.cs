namespace Pridania.Miriro.Common.Model.Base
{
    /// <summary>
    /// Result of comparing a model with its source object.
    /// For the table designer: the same (matching), a changed child property (the change applies to the siblings too) or a changed element.
    /// </summary>
    public enum SameResult
    {
        Equal,
        MinorNotEqual,
        MajorNotEqual,
        Same = Equal,
        Matching = Equal,
        ChangedBoundChild = MinorNotEqual,
        ChangedBoundElement = MajorNotEqual
    }
}
