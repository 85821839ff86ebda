namespace Pridania.Miriro.Common.Utils
{
    /// <summary>
    /// Enumerations whose names are shown as they are, without translation.
    /// </summary>
    public static class NotLocalizedEnumerations
    {
    }
}
