namespace Pridania.Miriro.Common.Forms.Controls.ProductTour
{
	public partial class ProductGuideService
	{
		/// <summary>
		/// Configuration section that stores which tours are shown
		/// </summary>
		private const string TOUR_ENABLED_SECTION = "ProductTour";

		/// <summary>
		/// Suffix of the configuration key "{tour name}_{suffix}" that stores whether a tour is shown
		/// </summary>
		private const string TOUR_ENABLED_KEY = "Enabled";
	}
}
