/*
 * Hashes a fixed sentence with Security.GetHash and checks only that a non-null, non-empty array
 * comes back.
 */
using Pridania.Miriro.Common.Security;
using NUnit.Framework;

namespace Pridania.Miriro.Common.Test.Security
{
    [TestFixture(Category = "Security")]
    public class SecurityTest
    {
        [Test]
        public void GetHashTest()
        {
            // Arrange
            const string inputString = "This is a test string for encrypting";

            // Act
            var result = Pridania.Miriro.Common.Security.Security.GetHash(inputString);

            // Assert
            Assert.IsNotNull(result);
            // SHA-256 yields 32 bytes for any input, so this check holds whatever the sentence is.
            Assert.IsNotEmpty(result);
        }
    }
}
