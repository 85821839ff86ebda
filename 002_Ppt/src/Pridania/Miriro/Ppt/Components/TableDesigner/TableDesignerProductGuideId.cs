using System.Collections.Generic;
using Pridania.Miriro.Common.Model.ProductTour;

namespace Pridania.Miriro.Ppt.Components.TableDesigner
{
    /// <summary>
    /// Names of the product tours of the table designer
    /// </summary>
    public static class TableDesignerProductGuideId
    {
        public const string AddTableProductGuide = "Table Designer: Add Table";

        /// <summary>
        /// The table designer's product tours, one step each at its ribbon button
        /// </summary>
        public static IEnumerable<ProductGuideTour> Tours => new[]
        {
            Tour(AddTableProductGuide, "AddTable", "Your new table", "The table is on the slide. Load its data and pick its columns in the Selected Table pane."),
            Tour(Guide01SelectTable.Id, "ShowHideSelectedTablePane", "Select the table", "Click the table on the slide to change it in the Selected Table pane."),
            Tour(Guide02ModifyTable.Id, "ShowHideSelectedTablePane", "Modify the table", "Choose the table's design, margins, summary and final line in the pane."),
            Tour(Guide03ModifyColumns.Id, "ShowHideSelectedTablePane", "Modify the columns", "Select a column to change its type, width, format and conditional formats.")
        };

        private static ProductGuideTour Tour(string name, string referenceId, string title, string description)
        {
            return new ProductGuideTour
            {
                Name = name,
                Steps = new[] { new ProductGuideStep { Type = ProductGuideStepType.Feature, TooltipLocation = TooltipLocation.Ribbon, ReferenceId = referenceId, Title = title, Description = description, Order = 1 } }
            };
        }
    }
}
