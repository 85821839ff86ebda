namespace Pridania.Miriro.Common.Forms.Controls.ProductTour
{
	/// <summary>
	/// Names of the product tours that Common's own forms start
	/// </summary>
	public static class GuidedTourIds
	{
		/// <summary>
		/// Tour through the selection of an Excel sheet as data source (book, sheet, table)
		/// </summary>
		public const string EXCEL_TOUR_START = "Excel Datenquelle";
	}
}
