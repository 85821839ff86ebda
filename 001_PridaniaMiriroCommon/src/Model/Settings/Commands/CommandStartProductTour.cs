/*
 * Closes the about dialog and then asks the product guide service, if one is registered, to start
 * the full tour even when it would not start on its own.
 */
namespace Pridania.Miriro.Common.Model.Settings.Commands
{
    using Patterns;
    using Base;
    using Contracts;
    using Data;
    using Forms;

    public class CommandStartProductTour : CommandBase
    {
        public CommandStartProductTour()
            : base(new Annotation("Product Tour",
                "Product Tour",
                "Product Tour"), string.Empty)
        { }

        protected override void ExecuteCore(object value)
        {
            // TryGetInstance may return null; the null-conditional call below then skips the tour,
            // but the dialog is still hidden.
            var productGuideService = PridaniaFactory.TryGetInstance<IProductGuideService>();

            PridaniaAboutFormNew.HideDialog();

            productGuideService?.StartTourForce("PPT_FullTour");
        }
    }
}
