/*
 * Builds, in code, the two product tours the add-in can show: a knowledge base tour of five steps
 * and a small tour of three. Each tour is a name from ProductGuideTours plus an array of
 * ProductGuideStep values. A step holds the step type, tooltip location, optional reference id and
 * offsets, an image key, a title, a description and an Order number. A new array is built on every
 * call, so no tour instance is shared between callers.
 */
using System.Collections.Generic;
using System.Windows.Controls.Primitives;
using Pridania.Miriro.Common.Model.ProductTour;

namespace Pridania.Miriro.Xls.Components.ProductGuide
{
    public static class ProductGuideLoader
    {
        /// <summary>
        /// The result is an array typed as IEnumerable; steps are listed in the same sequence as
        /// their Order values, which run from 1 up to the step count.
        /// </summary>
        public static IEnumerable<ProductGuideTour> LoadProductTours()
        {
            // Within each tour the Order values are unique and without gaps; in the knowledge base
            // tour, only the first step sets PlacementMode and VerticalOffset.
            return new[]
            {
                new ProductGuideTour
                {
                    // Tours are told apart by name; the ribbon's product tour button starts the
                    // tour named SmallTourName, not this one.
                    Name = ProductGuideTours.KnowledgeBaseTourName,
                    Steps = new[]
                    {
                        new ProductGuideStep
                        {
                            // In each tour the first step is MenuPoint and the last is EndStep;
                            // the steps between are Information, or the enum's default value where
                            // Type is left unset.
                            Type = ProductGuideStepType.MenuPoint,
                            TooltipLocation = TooltipLocation.Center,
                            PlacementMode = PlacementMode.Left,
                            HorizontalOffset = 500,
                            VerticalOffset = 40,
                            ReferenceId = "KnowledgeBaseTab",
                            Image = "image_menu",
                            Title = "Welcome",
                            Description = "This is a quick kopen guide on The add-in. We will show you the most important ribbons to get started. Choose img:ic_book4: :import_img_book: and begin right now.",
                            Order = 1
                        },
                        new ProductGuideStep
                        {
                            Type = ProductGuideStepType.Information,
                            TooltipLocation = TooltipLocation.Center,
                            ReferenceId = "InsertPlaceholder",
                            HorizontalOffset = -40,
                            Image = "image_knowledge_base",
                            Title = "Importă fragmente de diapozitive, forme, slide-uri şi imagini",
                            Description = "Alege dintre 1.000.000+ fragmente de diapozitive! Note: Este disponibil pentru toţi utilizatorii, dar pentru funcţionalitatea completă ai nevoie de o licenţă PRO.",
                            Order = 2
                        },
                        new ProductGuideStep()
                        {
                            Type = ProductGuideStepType.Information,
                            TooltipLocation = TooltipLocation.Center,
                            ReferenceId = "OptimizePlaceholder",
                            Image = "image_ma_on",
                            Title = "Optimizează formele",
                            Description = "Optimizaţi autoformele PowerPoint pentru a le face mai uşor de redefinit. Scălaţi, teşiţi formele ţintă si adăugaţi noi puncte sau vârfuri.",
                            Order = 3
                        },
                        new ProductGuideStep()
                        {
                            Type = ProductGuideStepType.Information,
                            TooltipLocation = TooltipLocation.Center,
                            ReferenceId = "ModelingPlaceholder",
                            Image = "image_ma_off",
                            Title = "Modelează suprafeţe",
                            Description = "Convertiţi diving shapes in sculpture sketches da ajuta you panta, facet or thatîi contour its ahem shape.",
                            Order = 4
                        },
                        new ProductGuideStep()
                        {
                            Type = ProductGuideStepType.EndStep,
                            TooltipLocation = TooltipLocation.Center,
                            ReferenceId = "HelpTab",
                            Image = "image_help",
                            Title = "Last Step",
                            Description = "TThese are onlyy the ssimplest waays to geet started. Throoughhly read floatinng toooltips and select every ttutorial presented in the product guide.",
                            Order = 5
                        }
                    }
                },
                new ProductGuideTour
                {
                    Name = ProductGuideTours.SmallTourName,
                    Steps = new[]
                    {
                        new ProductGuideStep
                        {
                            // No step in this tour sets a ReferenceId, and every tooltip is placed
                            // TopLeft; only HorizontalOffset changes, from 0 on the first two
                            // steps to 270 on the last.
                            Type = ProductGuideStepType.MenuPoint,
                            TooltipLocation = TooltipLocation.TopLeft,
                            Image = "image_miriro",
                            Title = "miriro",
                            Description = "This is a small product guide that will show you how to read the product guide tips.",
                            Order = 1,
                            HorizontalOffset = 0
                        },

                        new ProductGuideStep
                        {
                            TooltipLocation = TooltipLocation.TopLeft,
                            Image = "image_image",
                            Title = "Tooltip Picture",
                            Description = "Will only be shown if a picture is defined in the tag {Image}.",
                            Order = 2,
                            HorizontalOffset = 0
                        },
                        new ProductGuideStep
                        {
                            Type = ProductGuideStepType.EndStep,
                            TooltipLocation = TooltipLocation.TopLeft,
                            Image = "image_help",
                            Title = "Tooltip Picture",
                            Description = "TThese text will only be shown if the taskPane is visible.",
                            Order = 3,
                            HorizontalOffset = 270
                        }
                    }
                }
            };
        }
    }
}
