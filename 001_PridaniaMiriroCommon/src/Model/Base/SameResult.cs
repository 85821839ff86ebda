namespace Pridania.Miriro.Common.Model.Base
{
    /// <summary>
    /// Result of comparing a model with its source object.
    /// </summary>
    public enum SameResult
    {
        Equal,
        MinorNotEqual,
        MajorNotEqual
    }
}
