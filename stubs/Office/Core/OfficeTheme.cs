// Stand-in for the shared Office object model (Microsoft.Office.Core): holds in memory what the add-in sets and reads back.
namespace Microsoft.Office.Core
{
    public class OfficeTheme
    {
        public ThemeColorScheme ThemeColorScheme { get; } = new ThemeColorScheme();
    }
}
