/*
 * Ignored STA test that subscribes to PridaniaPptWindowObserver.WindowChanged, which attaches the
 * window hooks. It waits up to ten seconds for a window change, then disposes the observer;
 * nothing is asserted.
 */
using System.Threading;
using Pridania.Miriro.Common.Service;
using NUnit.Framework;

namespace Pridania.Miriro.Common.Test.Service
{
    [TestFixture(Category = "Service")]
    [Apartment(System.Threading.ApartmentState.STA)]
    public class PridaniaPptWindowObserverTest
    {
        [Test]
        [Ignore("Does not work in unit tests.")]
        public void WindowChanged()
        {
            // Arrange
            var arTest = new AutoResetEvent(false);

            // Act
            using (var observe = new PridaniaPptWindowObserver())
            {
                observe.WindowChanged += (sender, args) =>
                {
                    arTest.Set();
                };

                // WaitAny's result is discarded, so a timeout and a signal end the test the same
                // way.
                WaitHandle.WaitAny(new[] { arTest }, 10000);
            }


            // Assert
        }
    }
}
