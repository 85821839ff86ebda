using System.Windows;

namespace Pridania.Miriro.Common.Model.ProductTour
{
	/// <summary>
	/// A control that displays the steps of a product tour at its location
	/// </summary>
	public interface IProductGuideContainer
	{
		/// <summary>
		/// Location served by this container
		/// </summary>
		TooltipLocation Location { get; }

		/// <summary>
		/// Displays the step
		/// </summary>
		void ShowStep(ProductGuideStep step);

		/// <summary>
		/// Displays the step
		/// </summary>
		/// <param name="step">Step to display</param>
		/// <param name="doNotShowAgain">State of the "do not show again" switch</param>
		void ShowStep(ProductGuideStep step, bool doNotShowAgain);

		/// <summary>
		/// Hides the displayed step
		/// </summary>
		void HideStep(ProductGuideStep step);

		/// <summary>
		/// Returns the window or user control in which the container is placed
		/// </summary>
		FrameworkElement ParentContainer();
	}
}
