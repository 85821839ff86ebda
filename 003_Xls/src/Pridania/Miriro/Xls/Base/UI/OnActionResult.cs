/*
 * The outcome of a ribbon action: the parameterless constructor passes, and the exception
 * constructor leaves Passed false.
 */
using System;

namespace Pridania.Miriro.Xls.Base.UI
{
    public class OnActionResult
    {
        public OnActionResult()
        {
            Passed = true;
        }

        public OnActionResult(Exception error)
        {
            Error = error;
        }

        /// <summary>
        /// One shared passed instance, which EmptyPassed returns.
        /// </summary>
        static OnActionResult _empty = new OnActionResult();

        public bool Passed { get; private set; }

        public Exception Error { get; private set; }

        public static OnActionResult EmptyPassed => _empty;
    }
}
