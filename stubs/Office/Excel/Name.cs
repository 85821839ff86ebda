// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): holds in memory what the add-in sets and reads back.
namespace Microsoft.Office.Interop.Excel
{
    // An interface as in the interop assembly: C# allows a member called Name only there.
    public interface Name
    {
        object Parent { get; }

        string Name { get; set; }

        string NameLocal { get; set; }

        object RefersTo { get; set; }

        string Value { get; }

        bool Visible { get; set; }

        Range RefersToRange { get; }

        void Delete();
    }
}
