namespace Pridania.Miriro.Common.Model
{
    /// <summary>
    /// Element names of a table layout file.
    /// </summary>
    public static class XmlTableLayoutConstants
    {
        public const string RootString = "TableLayout";
        public const string IDString = "ID";
        public const string ModelString = "Model";
    }
}
