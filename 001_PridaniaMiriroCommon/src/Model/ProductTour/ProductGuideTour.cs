/*
 * Names a tour and holds its steps; Steps is null until it is assigned.
 */
using System.Collections.Generic;
using Microsoft.Win32;

namespace Pridania.Miriro.Common.Model.ProductTour
{
	public class ProductGuideTour
	{
		public ProductGuideTour()
		{
		}
		public string Name { get; set; }

		public IEnumerable<ProductGuideStep> Steps { get; set; }
	}
}
