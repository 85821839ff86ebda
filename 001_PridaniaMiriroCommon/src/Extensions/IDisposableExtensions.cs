using System;
using Pridania.Miriro.Common.Utils;

namespace Pridania.Miriro.Common.Extensions
{
    public static class IDisposableExtensions
    {
        /// <summary>
        /// ruft Dispose auf dem IDisposable auf, wenn es nicht null ist. Muss in Verbindung mit
        /// using verwendet werden. 
        /// 
        /// z.B.
        /// 
        /// BackgroundWorker worker = null;
        ///
        ///using (worker = new BackgroundWorker())
        ///{
        ///    //Code...
        ///    e.Cancel = true;
        ///    worker.CancelAsync();
        ///}
        ///worker.SafeDispose();
        ///
        /// </summary>
        /// <param name="disposable"></param>
        public static void SafeDispose(this IDisposable disposable)
        {
            // A null disposable does nothing. Exceptions from Dispose are passed to Execute.Call
            // with CatchAndLogError instead of reaching the caller.
            Execute.Call(() =>
            {
                disposable?.Dispose();
            }, Execute.CatchMode.CatchAndLogError);
        }
    }
}
