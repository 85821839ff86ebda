/*
 * Lets a callout's content close the callout and suspend or resume its mouse hook.
 */
namespace Pridania.Miriro.Ppt.Base.UI
{
    public interface ICalloutParent
    {
        void DoClose();

        void SuspendMouseHook();

        void ResumeMouseHook();
    }
}
