namespace Pridania.Miriro.Common.Data
{
    /// <summary>
    /// Sample data of a table design: one column of every kind, captioned with the kind's letter.
    /// </summary>
    public class TemplateDataProvider : DataProvider
    {
        private static readonly string[] Headers = { "S", "T", "C", "N", "P", "H", "TR", "R", "D" };

        public TemplateDataProvider()
            : base(ToDataResult(Headers, SampleDataFactory.SampleRows()), string.Empty)
        {
        }
    }
}
