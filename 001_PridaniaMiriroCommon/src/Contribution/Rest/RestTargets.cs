using Pridania.Miriro.Common.Utils;
using System;
using System.Collections.Generic;

namespace Pridania.Miriro.Common.Contribution.Rest
{
    /// <summary>
    /// Enumearates available targets
    /// </summary>
    public class RestTargets
    {
        /// <summary>
        /// Only stores the root address. No connection is made here.
        /// </summary>
        public RestTargets(string address)
        {
            this.SetAddress(address);
        }

        /// <summary>
        /// Root address
        /// </summary>
        public string Address { get; private set; }

        /// <summary>
        /// Sets <see cref="Address"/>
        /// </summary>
        /// <param name="value">New value</param>
        private void SetAddress(string value)
        {
            this.Address = value;
        }

        /// <summary>
        /// Enumerates all targets provided by the host
        /// </summary>
        /// <param name="authentication">Call it, if authentication is required to establish a connection.
        /// This method must return the Key as Username and value as password.
        /// Example: Key = "Cookie", Value = "Cookie-Value". FormalParameter=Cookie:Cookie-Value</param>
        /// <returns>enumerated list</returns>
        public string[] Enumerate(Func<KeyValuePair<string, string>> authentication = null)
        {
            string[] value = new string[0];

            Execute.Call(() =>
            {
                if (authentication != null)
                {
                    authentication();
                    value = new string[0];

                    return;
                }

                value = new string[0];
            },
            (a) =>
            {
                // If this error handler runs, callers receive null rather than an empty array and
                // must check for it.
                value = null;
            },
            Execute.CatchMode.CatchAndLogError);

            return value;
        }
    }
}
