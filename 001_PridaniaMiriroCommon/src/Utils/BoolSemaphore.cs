using System;
using Pridania.Miriro.Common.Model;

namespace Pridania.Miriro.Common.Utils
{
    /// <summary>
    /// Sets the flag while it lives (e.g. to keep control events quiet while the controls are set up); Dispose gives it back its former value.
    /// </summary>
    public sealed class BoolSemaphore : IDisposable
    {
        private readonly NotifiableObject<bool> _flag;
        private readonly bool _former;

        public BoolSemaphore(NotifiableObject<bool> flag)
        {
            _flag = flag;
            _former = flag.Value;
            flag.Value = true;
        }

        public void Dispose()
        {
            _flag.Value = _former;
        }
    }
}
