/*
 * Fixture holding one ReportIssueService per fixture instance; its one test has no statements, so
 * it passes without calling the service.
 */
using System.IO.Compression;
using Pridania.Miriro.Common.ReportIssues;
using NUnit.Framework;

namespace Pridania.Miriro.Common.Test.ReportIssues
{
    [TestFixture(Category = "ReportIssues")]
    public class ReportIssueServiceTest
    {
        private readonly ReportIssueService sut = new ReportIssueService();

        [Test]
        public void IssueLenese()
        {
            //Arrange 

            //Act

            //Assert
        }
    }
}
