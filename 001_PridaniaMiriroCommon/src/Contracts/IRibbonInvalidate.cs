namespace Pridania.Miriro.Common.Contracts
{
    /// <summary>
    /// The add-in's ribbon, asked to draw controls anew after their state changed
    /// </summary>
    public interface IRibbonInvalidate
    {
        /// <summary>
        /// Invalidates the ribbon controls with the given ids
        /// </summary>
        void DoInvalidateControl(params string[] controlIDs);
    }
}
