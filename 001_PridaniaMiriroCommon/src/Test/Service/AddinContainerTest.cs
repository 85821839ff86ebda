/*
 * Checks that AddinVersionService reports the test assembly's own name and version by comparing
 * with values read again from the same AssemblyName.
 */
using Pridania.Miriro.Common.Service;
using NUnit.Framework;

namespace Pridania.Miriro.Common.Test.Service
{
    [TestFixture(Category = "Service")]
    public class AddinContainerTest
    {
        private AddinVersionService _sut;
        private string _name;
        private string _version;

        [Test]
        public void NameCreated()
        {
            // Arrange
            SetUp();

            // Act
            var result = _sut.Name;

            // Assert
            Assert.That(result, Is.EqualTo(_name));
        }

        [Test]
        public void VersionCreated()
        {
            // Arrange
            SetUp();

            // Act
            var result = _sut.Version;

            // Assert
            Assert.That(result, Is.EqualTo(_version));
        }

        /// <summary>
        /// Not an NUnit [SetUp]; each test calls it explicitly, replacing the shared fields, so the
        /// tests do not depend on run order.
        /// </summary>
        private void SetUp()
        {
            var assembly = typeof(AddinContainerTest).Assembly;
            _sut = new AddinVersionService(assembly);
            _name = assembly.GetName().Name;
            _version = assembly.GetName().Version.ToString();
        }
    }
}
