// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): holds in memory what the add-in sets and reads back.
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace Microsoft.Office.Interop.Excel
{
    public class PublishObject
    {
        private readonly string _filename;
        private readonly Worksheet _sheet;

        internal PublishObject(string filename, Worksheet sheet)
        {
            _filename = filename;
            _sheet = sheet;
        }

        // Writes the sheet's used cells as a static HTML table.
        public void Publish(object Create = null)
        {
            var html = new StringBuilder("<html><body><table>");
            Range used = _sheet.UsedRange;
            for (int r = used.Row; r <= used.LastRow; r++)
            {
                html.Append("<tr>");
                for (int c = used.Column; c <= used.LastColumn; c++)
                {
                    html.Append("<td>").Append(WebUtility.HtmlEncode(System.Convert.ToString(_sheet.Cells[r, c].Value))).Append("</td>");
                }
                html.Append("</tr>");
            }
            File.WriteAllText(_filename, html.Append("</table></body></html>").ToString());
        }
    }
}
