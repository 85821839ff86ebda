namespace Pridania.Miriro.Ppt.Components.TableDesigner.View
{
    /// <summary>
    /// The formats the columns show their values in unless configured otherwise.
    /// </summary>
    public static class Format
    {
        public const string DefaultDate = "dd/MM/yyyy";
    }
}
