/*
 * NUnit tests for LocalSyncPathConverter's conversions between URLs, UNC paths and local sync
 * folders, plus one end-to-end test of NetworkPathConverter against a real registry entry. Each
 * test except the registry one calls SetUp first to get a fresh converter in _sut. FindLocalPath
 * is checked against a shared list of mount points whose paths and namespaces overlap on purpose.
 */
using System.Collections.Generic;
using Pridania.Miriro.Common.Service.Cloud;
using NUnit.Framework;

namespace Pridania.Miriro.Common.Test.Service.Cloud
{
    [TestFixture(Category = "Service")]
    public class LocalSyncPathConverterTest
    {
        /// <summary>
        /// Overlaps covered: C:\CS against C:\CSA, a nested folder listed before its parent, and
        /// one namespace that appears with and without a trailing slash and under two folders.
        /// </summary>
        private static readonly IEnumerable<MountPoint> MountPoints = new[] {
            new MountPoint(@"C:\CS", "https://cs.com"),
            new MountPoint(@"C:\CSA", "https://cs.com/a"),
            new MountPoint(@"C:\vcsider\ordnerb", @"https://d.docs.live.net/1234345435"),
            new MountPoint(@"C:\vcsider", @"https://d.docs.live.net/1234133333"),
            new MountPoint(@"C:\foo", @"https://foo.sharepoint.com/foobar"),
            new MountPoint(@"C:\foo\bar", @"https://foo.sharepoint.com/foobar/"),
            new MountPoint(@"C:\foobar\foo", @"https://foo.sharepoint.com/foobar"),
        };

        /// <summary>
        /// NUnit reuses one fixture instance across its tests, so SetUp replaces this field at the
        /// start of each test to keep state from carrying over.
        /// </summary>
        private LocalSyncPathConverter _sut;

        [Test]
        public void UrlToLocalPathWithOtherDomainTest()
        {
            // Arrange
            SetUp();
            var url = @"https://bar.com";
            var urlNamespace = @"http://foo.com";
            var mountFolder = @"a:\";
            // With a URL outside the namespace's domain, only the drive prefix is asserted, not
            // the rest of the result.
            var expectedPath = @"a:";

            // Act
            var result = _sut.UrlToLocalPath(urlNamespace, mountFolder, url);

            // Assert
            Assert.That(result, Does.StartWith(expectedPath));
        }

        [Test]
        public void UrlToLocalPathWithSameDomainTest()
        {
            // Arrange
            SetUp();
            var url = @"http://foo.com/bar/";
            var urlNamespace = @"http://foo.com/";
            var mountFolder = @"a:\";
            var expectedPath = @"a:\bar";

            // Act
            var result = _sut.UrlToLocalPath(urlNamespace, mountFolder, url);

            // Assert
            Assert.That(result, Is.EqualTo(expectedPath));
        }

        [Test]
        public void UrlToLocalPathWithSameDomainAndFileTest()
        {
            // Arrange
            SetUp();
            var url = @"https://foo.com/bar/foo.csv";
            var urlNamespace = @"https://foo.com/";
            var mountFolder = @"a:\";
            // The part after the namespace keeps its forward slash, so the expected result mixes \
            // and /.
            var expectedPath = @"a:\bar/foo.csv";

            // Act
            var result = _sut.UrlToLocalPath(urlNamespace, mountFolder, url);

            // Assert
            Assert.That(result, Is.EqualTo(expectedPath));
        }

        [Test]
        public void UrlToLocalPathWithSameDomainAndBackslashTest()
        {
            // Arrange
            SetUp();
            var url = @"https://foo.com/";
            var urlNamespace = @"https://foo.com/";
            var mountFolder = @"a:\";
            // When the URL equals the namespace, the result is the mount folder itself, trailing
            // backslash included.
            var expectedPath = @"a:\";

            // Act
            var result = _sut.UrlToLocalPath(urlNamespace, mountFolder, url);

            // Assert
            Assert.That(result, Is.EqualTo(expectedPath));
        }

        [Test]
        public void UncPathWithSsl()
        {
            // Arrange
            SetUp();
            const string url = "https://test.com/path/fileName.ext";

            // Act
            var result = _sut.UrlToUncPath(url);

            // Assert
            Assert.That(result, Is.EqualTo(@"\\test.com@SSL\path\fileName.ext"));
        }

        [Test]
        public void UncPathWithoutSsl()
        {
            // Arrange
            SetUp();
            const string url = "http://test.com/path/fileName.ext";

            // Act
            var result = _sut.UrlToUncPath(url);

            // Assert
            Assert.That(result, Is.EqualTo(@"\\test.com\path\fileName.ext"));
        }

        [Test]
        public void UncPathWithInvalidCharacters()
        {
            // Arrange
            SetUp();
            const string url = "https://test.com/fileName.ext?ey1234";

            // Act
            var result = _sut.UrlToUncPath(url);

            // Assert
            Assert.That(result, Is.EqualTo(@"\\test.com@SSL\fileName.ext"));
        }

        [Test]
        public void UncPathWithEscapedCharacters()
        {
            // Arrange
            SetUp();
            const string url = "https://test.com/fileName.ext%3Flol%3Dasdasd";

            // Act
            var result = _sut.UrlToUncPath(url);

            // Assert
            Assert.That(result, Is.EqualTo(@"\\test.com@SSL\fileName.ext?lol=asdasd"));
        }

        [Test]
        public void SslUncPathToHttpsUrl()
        {
            // Arrange
            SetUp();
            const string unc = @"\\test.com@SSL";

            // Act
            var result = _sut.UncPathToUrl(unc);

            // Assert
            Assert.That(result, Is.EqualTo("https://test.com/"));
        }

        [Test]
        public void NoSslUncPathToHttpUrl()
        {
            // Arrange
            SetUp();
            const string unc = @"\\test.com";

            // Act
            var result = _sut.UncPathToUrl(unc);

            // Assert
            Assert.That(result, Is.EqualTo("http://test.com/"));
        }

        [Test]
        public void DocLivePath()
        {
            // Arrange
            SetUp();
            const string localpath = @"C:\Users\Sample_User\OneDrive\CustomerSite";

            // Act
            var result = _sut.TryFindLocalSyncPath(localpath);

            // Assert
            Assert.That(result, Is.Null);
        }

        [Test]
        public void FileInDocLivePath()
        {
            // Arrange
            SetUp();
            const string localpath = @"C:\Users\Sample_User\OneDrive\CustomerSite\File.pptx";

            // Act
            var result = _sut.TryFindLocalSyncPath(localpath);

            // Assert
            Assert.That(result, Is.Null);
        }

        [Test]
        public void FindLocalPathWithManyPossibilites()
        {
            // Arrange
            SetUp();
            const string url = "https://cs.com";

            // Act
            var localpath = _sut.FindLocalPath(MountPoints, url);

            // Assert
            Assert.That(localpath, Is.EqualTo(@"C:\CS"));
        }

        [Test]
        public void FindLocalPathPathEndsWithSlash()
        {
            // Arrange
            SetUp();
            const string url = "https://foo.sharepoint.com/foobar/files";

            // Act
            var localpath = _sut.FindLocalPath(MountPoints, url);

            // Assert
            Assert.That(localpath, Is.EqualTo(@"C:\foo\files"));
        }

        [Test]
        public void FindLocalPathPathEndsWithoutSlash()
        {
            // Arrange
            SetUp();
            const string url = "https://foo.sharepoint.com/foobar";

            // Act
            var localpath = _sut.FindLocalPath(MountPoints, url);

            // Assert
            Assert.That(localpath, Is.EqualTo(@"C:\foo"));
        }

        [Test]
        public void FindLocalPathWithEnding()
        {
            // Arrange
            SetUp();
            const string url = "https://cs.com/bla.txt";

            // Act
            var localpath = _sut.FindLocalPath(MountPoints, url);

            // Assert
            Assert.That(localpath, Is.EqualTo(@"C:\CS\bla.txt"));
        }

        [Test]
        public void DocLiveCustomerSitePath()
        {
            // Arrange
            SetUp();
            const string localpath = @"C:\Users\Sample_User\OneDrive\CustomerSite";

            // Act
            var url = _sut.TryFindMappedUrl(localpath);
            // Round trip: the URL found for the local path, used as the namespace of a one-entry
            // list, must map back to the same path.
            var resultPath = _sut.FindLocalPath(new[] { new MountPoint(localpath, url) }, url);

            // Assert
            const string expectedUrl = "https://d.docs.live.net/0123456789abcdef/CustomerSite/";
            const string expectedLocalPath = @"C:\Users\Sample_User\OneDrive\CustomerSite";
            Assert.That(url, Is.EqualTo(expectedUrl));
            Assert.That(resultPath, Is.EqualTo(expectedLocalPath));
        }

        [Test]
        public void DocLiveCustomerSiteFilePath()
        {
            // Arrange
            SetUp();
            const string localpath = @"C:\Users\Sample_User\OneDrive\CustomerSite\bar.txt";

            // Act
            var url = _sut.TryFindMappedUrl(localpath);
            var resultPath = _sut.FindLocalPath(new[] { new MountPoint(localpath, url) }, url);

            // Assert
            const string expectedUrl = "https://d.docs.live.net/0123456789abcdef/CustomerSite/bar.txt";
            const string expectedLocalPath = @"C:\Users\Sample_User\OneDrive\CustomerSite\bar.txt";
            Assert.That(url, Is.EqualTo(expectedUrl));
            Assert.That(resultPath, Is.EqualTo(expectedLocalPath));
        }

        [Test]
        public void ASyncedUrlIsOpenedFromTheLocalFolderOfItsSyncRoot()
        {
            // Provider and root subkeys match the two-level layout MountPointService reads under
            // Software\SyncEngines\Providers.
            const string key = @"Software\SyncEngines\Providers\OneDrive\PridaniaMiriroTest";
            var mountPoint = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Synced Documents");
            // Disposing the key at the end of the using block closes it before the conversion
            // reads the registry.
            using (var syncRoot = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(key))
            {
                syncRoot.SetValue("MountPoint", mountPoint);
                syncRoot.SetValue("UrlNamespace", "https://contoso.sharepoint.com/sites/team/Documents/");
            }
            try
            {
                var path = new NetworkPathConverter().UnifyFilePath("https://contoso.sharepoint.com/sites/team/Documents/Plan%202027.xlsx", NetworkPathConverter.Transform.TryLocal);

                // %20 in the URL becomes a space, and the file lands directly in the root's mount
                // folder.
                Assert.That(path, Is.EqualTo(System.IO.Path.Combine(mountPoint, "Plan 2027.xlsx")));
            }
            finally
            {
                // Runs even when the assertion fails, so the test key is removed from the current
                // user's registry.
                Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(key);
            }
        }

        private void SetUp()
        {
            // A new converter per test, with no state kept between tests.
            _sut = new LocalSyncPathConverter();
        }
    }
}
