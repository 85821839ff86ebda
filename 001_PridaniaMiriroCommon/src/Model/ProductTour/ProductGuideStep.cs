/*
 * A plain data holder for one step of a product tour: tooltip placement and offsets, image, title,
 * description, order, action and step type. PlacementMode defaults to Bottom.
 */
using System.Windows.Controls.Primitives;

namespace Pridania.Miriro.Common.Model.ProductTour
{
	public class ProductGuideStep
	{
		public ProductGuideStep()
		{ }

		public TooltipLocation TooltipLocation { get; set; }

		public string Image { get; set; }

		public string Title { get; set; }

		public string Description { get; set; }

		public string ReferenceId { get; set; }

		public PlacementMode PlacementMode { get; set; } = PlacementMode.Bottom;

		public int Order { get; set; }

		public float HorizontalOffset { get; set; }

		public float VerticalOffset { get; set; }

		public string Action { get; set; }

		public ProductGuideStepType Type { get; set; }
	}
}
