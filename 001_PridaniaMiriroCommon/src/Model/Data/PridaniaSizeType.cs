namespace Pridania.Miriro.Common.Model.Data
{
    /// <summary>
    /// How a size is given: fixed, growing with the free space, or taken from the parent.
    /// </summary>
    public enum PridaniaSizeType
    {
        Fixed,
        Grow,
        InheritParent
    }
}
