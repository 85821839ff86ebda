/*
 * Tests NetworkDriveApi on a drive-letter path assumed not to be network-mapped and, in an ignored
 * test, on a mapped Z: drive; NUnit's [SetUp] creates a fresh instance before each test.
 */
using Pridania.Miriro.Common.Service;
using NUnit.Framework;

namespace Pridania.Miriro.Common.Test.Service
{
    [TestFixture(Category = "Service")]
    public class NetworkDriveApiTest
    {
        [SetUp]
        public void SetUp()
        {
            _sut = new NetworkDriveApi();
        }

        [Test]
        public void NotMappedDrive()
        {
            // Arrange
            const string path = @"a:\test\";

            // Act
            var result = _sut.IsOnMappedNetworkDrive(path);
            // "a:\test\" has the drive-letter form, so the API is called, and the test expects its
            // failure to come back as an empty string.
            var unc = _sut.NetworkDrivePathToUnc(path);

            // Assert
            Assert.That(result, Is.False);
            Assert.That(unc, Is.Empty);
        }

        [Test]
        [Ignore("Contains a network drive and does not work with unit tests.")]
        public void NetworkMappedDrive()
        {
            // Arrange
            const string path = @"Z:\Officesynchro_Copy\bla.txt";

            // Act
            var result = _sut.IsOnMappedNetworkDrive(path);
            var unc = _sut.NetworkDrivePathToUnc(path);

            // Assert
            Assert.That(result, Is.True);
            // This UNC path exists only on a machine where Z: maps to that share.
            Assert.That(unc, Is.EqualTo(@"\\fileserver.example\Share\SampleUser\Officesynchro_Copy\bla.txt"));
        }

        private NetworkDriveApi _sut;
    }
}
