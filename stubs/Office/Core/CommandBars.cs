// Stand-in for the shared Office object model (Microsoft.Office.Core): holds in memory what the add-in sets and reads back.
using System;

namespace Microsoft.Office.Core
{
    // The host application decides what each built-in (idMso) command does.
    public class CommandBars
    {
        private readonly Action<string> _execute;

        internal CommandBars(Action<string> execute)
        {
            _execute = execute;
        }

        public void ExecuteMso(string idMso)
        {
            _execute(idMso);
        }
    }
}
