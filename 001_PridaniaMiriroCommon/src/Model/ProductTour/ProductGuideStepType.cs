using System;

namespace Pridania.Miriro.Common.Model.ProductTour
{
	/// <summary>
	/// Kind of a product guide step. First and Last decide which navigation buttons the balloon tip shows,
	/// Action shows the button that runs the step's action.
	/// </summary>
	[Flags]
	public enum ProductGuideStepType
	{
		None = 0,
		First = 1,
		Last = 2,
		Action = 4,
		Information = 8,
		MenuItem = First | Action | 16,
		MenuPoint = First | 32,
		Backstage = First | 64,
		Feature = Last | 128,
		EndStep = Last | 256
	}
}
