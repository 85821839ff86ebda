// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): holds in memory what the add-in sets and reads back.
namespace Microsoft.Office.Interop.Excel
{
    // The workbook interface of the interop assembly, which Workbook implements.
    public interface _Workbook
    {
        string Name { get; }
    }
}
