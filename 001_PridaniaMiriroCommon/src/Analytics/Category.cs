namespace Pridania.Miriro.Common.Analytics
{
    /// <summary>
    /// Categories of the usage events and errors the add-ins log
    /// </summary>
    public static class Category
    {
        public const string UI = "UI";
    }
}
