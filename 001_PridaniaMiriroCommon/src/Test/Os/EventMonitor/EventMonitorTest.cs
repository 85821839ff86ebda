/*
 * Two ignored NUnit tests in an STA apartment that subscribe to HookManager's foreground-change
 * and move-or-resize events with handlers that only copy the arguments into a local; nothing is
 * raised or asserted.
 */
using Pridania.Miriro.Common.Os.EventMonitor;
using NUnit.Framework;

namespace Pridania.Miriro.Common.Test.Os.EventMonitor
{
    [TestFixture(Category = "Os")]
    [Apartment(System.Threading.ApartmentState.STA)]
    public class EventMonitorTest
    {
        [Test]
        [Ignore("Does not work in unit tests.")]
        public void ForegroundChanged()
        {
            // Arrange

            HookManager.ForegroundWindowChanged += (sender, args) =>
            {
                // The subscription is never removed, so it stays on the static HookManager event
                // after the test.
                var x = args;
            };

            // Act


            // Assert


        }

        [Test]
        [Ignore("Does not work in unit tests.")]
        public void ResizingAndMoving()
        {
            // Arrange

            HookManager.WindowMoveOrResize += (sender, args) =>
            {
                var x = args;
            };

            // Act


            // Assert
        }
    }
}
