namespace Pridania.Miriro.Common.Utils
{
    /// <summary>
    /// Calls an action once, a delay after the last trigger: triggers within the delay are folded into one call.
    /// </summary>
    public sealed class DelayedActionTimer
    {
    }
}
