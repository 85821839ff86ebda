/*
 * Checks how ExcelSheetContext reads headers. Each test builds a fresh sheet through
 * ExcelAddIn.Sheet and queries the context that PridaniaFactory returns, using the add-in that
 * ExcelAddIn loaded once.
 */
using System.Linq;
using NUnit.Framework;
using Pridania.Miriro.Common;

namespace Pridania.Miriro.Xls.Test
{
    public class RulesTest
    {
        [Test]
        public void HeadersAreTheCellsOfTheAutoFilterRow()
        {
            ExcelAddIn.Sheet(new object[] { "Region", "Product" }, new object[] { "North", "Tea" });

            var headers = PridaniaFactory.GetInstance<ExcelSheetContext>().GetDataHeaders();

            Assert.That(headers.Select(h => h.DisplayValue), Is.EqualTo(new[] { "Region", "Product" }));
        }

        [Test]
        public void AnEmptySheetHasNoHeaders()
        {
            ExcelAddIn.Sheet();

            Assert.That(PridaniaFactory.GetInstance<ExcelSheetContext>().HasDataHeaders(), Is.False);
        }
    }
}
