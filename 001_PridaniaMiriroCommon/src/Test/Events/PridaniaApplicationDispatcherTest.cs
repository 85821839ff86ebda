/*
 * NUnit STA test that sends the same dispatcher message twice through SendInvokedMessageOnce and
 * checks that a PridaniaEventObserver for "ApplicationTest" receives it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Pridania.Miriro.Common.Events;
using NUnit.Framework;

namespace Pridania.Miriro.Common.Test.Events
{
    [TestFixture(Category = "Events")]
    public class PridaniaApplicationDispatcherTest
    {
        [Test]
        [NonParallelizable]
        [Apartment(ApartmentState.STA)]
        public async Task TestDoubleEvent()
        {
            // Arrange
            var observer = new PridaniaEventObserver<string>("ApplicationTest");
            var arTest = new AutoResetEvent(false);

            var isExecutedLast = false;

            observer.OnNext += (o, e) =>
            {
                // Each call blocks 200 ms before touching the flag.
                Thread.Sleep(200); // 0.2 seconds

                // Only the first call to get here sets the flag and signals; later calls change
                // nothing, so the test passes if at least one call arrives.
                if (isExecutedLast == false)
                {
                    isExecutedLast = true;
                    arTest.Set();
                }
            };
            Action raiseEvent = () => PridaniaApplicationDispatcher.SendInvokedMessageOnce(this, "_pridania:ApplicationTest_Invalidate_justtest");

            // Act
            raiseEvent.Invoke();
            raiseEvent.Invoke();

            // Assert
            var result = await (Task.Factory.StartNew(() =>
            {
                // The wait runs on a pool thread that the test awaits; after 5000 ms without a
                // signal it returns the flag as it stands, false if no call arrived.
                WaitHandle.WaitAny(new[] { arTest }, 5000);
                return isExecutedLast;
            }));

            Assert.That(result, Is.True);
        }
    }
}
