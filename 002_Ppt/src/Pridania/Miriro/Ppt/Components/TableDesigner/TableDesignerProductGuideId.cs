/*
 * Lists the table designer's product tours. Each tour is built by Tour as a single feature step
 * whose tooltip points at a ribbon control, with the title and text taken from
 * StringsDesigner.Current.
 */
using System.Collections.Generic;
using Pridania.Miriro.Common.Model.ProductTour;

namespace Pridania.Miriro.Ppt.Components.TableDesigner
{
    /// <summary>
    /// Names of the product tours of the table designer
    /// </summary>
    public static class TableDesignerProductGuideId
    {
        /// <summary>
        /// The name of the first tour in Tours. The other three take their names from each guide's
        /// Id.
        /// </summary>
        public const string AddTableProductGuide = "Table Designer: Add Table";

        /// <summary>
        /// The table designer's product tours, one step each at its ribbon button
        /// </summary>
        public static IEnumerable<ProductGuideTour> Tours => new[]
        {
            Tour(AddTableProductGuide, "AddTable", StringsDesigner.Current.GuideAddTableTitle, StringsDesigner.Current.GuideAddTableText),
            Tour(Guide01SelectTable.Id, "ShowHideSelectedTablePane", StringsDesigner.Current.Guide01SelectTableTitle, StringsDesigner.Current.Guide01SelectTableText),
            Tour(Guide02ModifyTable.Id, "ShowHideSelectedTablePane", StringsDesigner.Current.Guide02ModifyTableTitle, StringsDesigner.Current.Guide02ModifyTableText),
            Tour(Guide03ModifyColumns.Id, "ShowHideSelectedTablePane", StringsDesigner.Current.Guide03ModifyColumnsTitle, StringsDesigner.Current.Guide03ModifyColumnsText)
        };

        private static ProductGuideTour Tour(string name, string referenceId, string title, string description)
        {
            // The single step always has Order 1, and it marks a ribbon feature.
            return new ProductGuideTour
            {
                Name = name,
                Steps = new[] { new ProductGuideStep { Type = ProductGuideStepType.Feature, TooltipLocation = TooltipLocation.Ribbon, ReferenceId = referenceId, Title = title, Description = description, Order = 1 } }
            };
        }
    }
}
