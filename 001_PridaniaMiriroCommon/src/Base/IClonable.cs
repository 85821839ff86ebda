namespace Pridania.Miriro.Common.Base
{
    /// <summary>
    /// A model that makes a typed copy of itself.
    /// </summary>
    public interface IClonable<out T>
    {
        T Clone();
    }
}
