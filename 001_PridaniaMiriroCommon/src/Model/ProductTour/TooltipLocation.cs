namespace Pridania.Miriro.Common.Model.ProductTour
{
	/// <summary>
	/// Where the balloon tip of a product guide step is shown
	/// </summary>
	public enum TooltipLocation
	{
		Default = 0,
		Ribbon,
		TaskPane,
		Top,
		TopLeft,
		Bottom,
		Right,
		Center
	}
}
