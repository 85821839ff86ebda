// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): holds in memory what the add-in sets and reads back.
namespace Microsoft.Office.Interop.Excel
{
    public class PublishObjects
    {
        private readonly Workbook _workbook;

        internal PublishObjects(Workbook workbook)
        {
            _workbook = workbook;
        }

        public PublishObject Add(XlSourceType SourceType, string Filename, object Sheet = null, object Source = null, object HtmlType = null, object DivID = null, object Title = null)
        {
            return new PublishObject(Filename, (Worksheet)_workbook.Worksheets[Sheet]);
        }
    }
}
