/*
 * Looks up an assembly through AssemblyCache by a fixed name and checks the simple name returned.
 */
using System.Reflection;
using Pridania.Miriro.Common.Service;
using NUnit.Framework;

namespace Pridania.Miriro.Common.Test.Service
{
    [TestFixture(Category = "Service")]
    public class AssemblyCacheTest
    {
        private AssemblyCache _sut;
        private const string AssemblyName = "Pridania.Miriro.Common";

        /// <summary>
        /// GetByName returns null when no loaded assembly has this name; result.GetName() then
        /// throws, and the test fails with an exception rather than an assertion.
        /// </summary>
        [Test]
        public void AssemblyNameReturned()
        {
            // Arrange
            SetUp();

            // Act
            var result = _sut.GetByName(AssemblyName);

            // Assert
            Assert.That(result.GetName().Name, Is.EqualTo(AssemblyName));
        }


        private void SetUp()
        {
            _sut = new AssemblyCache();
        }
    }
}
