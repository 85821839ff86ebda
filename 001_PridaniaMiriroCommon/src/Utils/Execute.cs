using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using Pridania.Miriro.Common.Logging;

namespace Pridania.Miriro.Common.Utils
{
    /// <summary>
    /// Runs an action and handles its exception as the <see cref="CatchMode"/> says.
    /// </summary>
    public static class Execute
    {
        [Flags]
        public enum CatchMode
        {
            /// <summary>Rethrow the exception.</summary>
            Throw = 0,
            /// <summary>Catch the exception and do nothing else.</summary>
            CatchDoNothing = 1,
            /// <summary>Catch the exception and log it as a warning.</summary>
            CatchAndLogWarn = 2,
            /// <summary>Catch the exception and log it as an error.</summary>
            CatchAndLogError = 4,
            /// <summary>Log the exception as an error, then rethrow it.</summary>
            ThrowAndLog = 8,
            /// <summary>Catch the exception, log it as an error and show it to the user.</summary>
            ShowUser = 16,
            /// <summary>No handling: the exception is rethrown.</summary>
            None = Throw,
            Rethrow = ThrowAndLog,
            IgnoreException = CatchDoNothing,
            Ignore = CatchDoNothing,
            Silent = CatchDoNothing,
            NotLogged = CatchDoNothing,
            Log = CatchAndLogError,
            LogActualCaller = CatchAndLogError,
            LogAndContinue = CatchAndLogError,
            DontThrow = CatchAndLogError,
            CatchException = CatchAndLogError,
            CONSIDER_ERROR = CatchAndLogError,
            Show = ShowUser,
            User = ShowUser,
            WarnUser = ShowUser
        }

        public static void Call(Action action, CatchMode catchMode = CatchMode.CatchAndLogError)
        {
            Call(action, (Action<Exception>)null, catchMode);
        }

        public static void Call(Action action, Action<Exception> onError, CatchMode catchMode = CatchMode.CatchAndLogError)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                onError?.Invoke(ex);
                Handle(ex, catchMode);
            }
        }

        /// <summary>
        /// Runs the action; an exception that <paramref name="onError"/> answers with true counts as handled.
        /// </summary>
        public static void Call(Action action, Func<Exception, bool> onError, CatchMode catchMode = CatchMode.CatchAndLogError)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                if (!onError(ex))
                {
                    Handle(ex, catchMode);
                }
            }
        }

        public static T Call<T>(Func<T> func, T defaultValue = default(T), CatchMode catchMode = CatchMode.CatchAndLogError)
        {
            T result = defaultValue;
            Call(() => result = func(), catchMode);
            return result;
        }

        public static Task CallAsync(Action action, Action<Exception> onError = null, Action onSuccess = null, CatchMode catchMode = CatchMode.CatchAndLogError)
        {
            return Task.Run(() =>
            {
                bool failed = false;
                Call(action, ex => { failed = true; onError?.Invoke(ex); }, catchMode);
                if (!failed)
                {
                    onSuccess?.Invoke();
                }
            });
        }

        public static Task CallAsync(Action action, Action onError, CatchMode catchMode)
        {
            return CallAsync(action, ex => onError?.Invoke(), null, catchMode);
        }

        public static Task CallAsyncWithDelay(Action action, Action onError, int delayMilliseconds, CatchMode catchMode = CatchMode.CatchAndLogError)
        {
            return CallAsync(() =>
            {
                Thread.Sleep(delayMilliseconds);
                action();
            }, onError, catchMode);
        }

        /// <summary>
        /// Tries the action up to <paramref name="retries"/> times, waiting <paramref name="delayMilliseconds"/> between the tries.
        /// </summary>
        public static void CallWithRetry(Action action, int retries, int delayMilliseconds, CatchMode catchMode = CatchMode.CatchAndLogError)
        {
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    action();
                    return;
                }
                catch (Exception ex)
                {
                    if (attempt >= retries)
                    {
                        Handle(ex, catchMode);
                        return;
                    }
                }
                Thread.Sleep(delayMilliseconds);
            }
        }

        /// <summary>
        /// Runs the steps one after the other: each step's action, then waits, checking every <paramref name="delayMilliseconds"/>,
        /// until its condition holds (e.g. until the host has taken what the action handed it).
        /// </summary>
        public static async Task CallWithWaitAsync(IEnumerable<Tuple<Action, Func<bool>>> steps, int delayMilliseconds, CatchMode catchMode = CatchMode.CatchAndLogError)
        {
            try
            {
                foreach (var step in steps)
                {
                    step.Item1();
                    while (!step.Item2())
                    {
                        await Task.Delay(delayMilliseconds);
                    }
                }
            }
            catch (Exception ex)
            {
                Handle(ex, catchMode);
            }
        }

        private static void Handle(Exception ex, CatchMode catchMode)
        {
            ILogger logger = PridaniaFactory.TryGetInstance<ILogger>();
            if (catchMode.HasFlag(CatchMode.CatchAndLogWarn))
            {
                logger?.LogWarning(ex);
            }
            if (catchMode.HasFlag(CatchMode.ShowUser))
            {
                logger?.LogExceptionUI(ex);
            }
            else if (catchMode.HasFlag(CatchMode.CatchAndLogError) || catchMode.HasFlag(CatchMode.ThrowAndLog))
            {
                logger?.LogException(ex);
            }
            if ((catchMode & (CatchMode.CatchAndLogWarn | CatchMode.CatchAndLogError | CatchMode.ThrowAndLog | CatchMode.ShowUser)) != 0)
            {
                Record(ex);
            }
            if (catchMode == CatchMode.Throw || catchMode.HasFlag(CatchMode.ThrowAndLog))
            {
                ExceptionDispatchInfo.Capture(ex).Throw();
            }
        }

        /// <summary>
        /// Adds a logged exception to the add-in's exceptions by source (ThisAddIn.Errors), where the add-in keeps them.
        /// </summary>
        private static void Record(Exception ex)
        {
            var errors = PridaniaFactory.TryGetInstance<Dictionary<string, List<Exception>>>();
            if (errors != null)
            {
                lock (errors)
                {
                    string source = ex.Source ?? string.Empty;
                    if (!errors.TryGetValue(source, out List<Exception> exceptions))
                    {
                        errors[source] = exceptions = new List<Exception>();
                    }
                    exceptions.Add(ex);
                }
            }
        }
    }
}
