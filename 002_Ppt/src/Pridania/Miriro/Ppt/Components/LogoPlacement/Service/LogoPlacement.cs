using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Model.Data;
using Pridania.Miriro.Common.Model.MsOffice;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using System;
using System.Linq;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Utils;

namespace Pridania.Miriro.Ppt.Components.LogoPlacement.Service
{
    /// <summary>
    /// Logo copies on the custom layouts of the first slide master carry a tag so they can be found
    /// and removed later, and a tag on the presentation records that a logo is placed.
    /// </summary>
    public class LogoPlacement
    {
        /// <summary>
        /// Replaces any placed logo and deletes the passed shape at the end, so the caller must not
        /// use it afterwards. An active slide is required, because the temporary slide is inserted
        /// right after it.
        /// </summary>
        public void AddLogoToMaster(Presentation presentation, Shape shape)
        {
            if (IsLogoPlaced(presentation))
            {
                // Remove if logo is already there. Required to update the logo.
                RemoveLogoFromMaster(presentation);
            }

            // Add a temporary slide behind the active slide
            Slide slide = presentation.Slides.AddSlide(presentation.Application.ActiveSlide().SlideIndex + 1, presentation.SlideMaster.CustomLayouts[1]);
            // The logo's right edge is aligned with the rightmost placeholder edge. For example,
            // placeholders at Left 30 with Width 900 and Left 50 with Width 600 give 930. Max and
            // Min throw on a master without placeholders.
            float projectNameRightBorder = presentation.Designs[slide.Design.Index].SlideMaster.Shapes.Placeholders.ToEnumerable().Max(e => e.Left + e.Width);
            float projectNameTopBorder = presentation.Designs[slide.Design.Index].SlideMaster.Shapes.Placeholders.ToEnumerable().Min(e => e.Top);

            // The aspect ratio is locked before resizing so that the width follows the height.
            // Capping the width at 100 then also shrinks the height, so a 200 x 47 logo ends up at
            // about 100 x 23.5.
            shape.LockAspectRatio = MsoTriState.msoTrue;
            shape.Height = 47.05512f;
            shape.Width = Math.Min(shape.Width, 100);

            // With a border of 930 and a width of 100, Left becomes 830.
            shape.Left = projectNameRightBorder - shape.Width;
            shape.Top = projectNameTopBorder;

            // Copied once; every paste below reuses the clipboard, so nothing may copy in between.
            shape.Copy();

            // Paste logo on all layouts that have a title.
            // Mark the pasted logos with a tag so that they can be removed later.
            foreach (CustomLayout customLayout in presentation.SlideMaster.CustomLayouts)
            {
                // Assigning the layout to the temporary slide makes slide.Layout reflect this
                // layout for the section header check.
                slide.CustomLayout = customLayout;

                // skip on slide layout section header
                if (slide.Layout != PpSlideLayout.ppLayoutSectionHeader
                    && customLayout.HasTitlePlaceholder()
                    // Avoid vertical layouts
                    && !customLayout.Name.Contains("Vertikal")) 
                {
                    Execute.CallWithRetry(() =>
                    {
                        // The tag is what RemoveLogoFromMaster looks for.
                        customLayout.Shapes.Paste().Tags.Add(Constants.LogoPlacementTag, Constants.LogoPlacementTagValue);
                    },3,50, Execute.CatchMode.NotLogged);
                }
            }

            // Delete shape on slide in presentation
            shape.Delete();

            // Delete the temporary slide.
            slide.Delete();

            // Add a tag onto the presentation. That indicates that a logo is placed.
            presentation.Tags.Add(Constants.LogoPlacementTag, Constants.LogoPlacementTagValue);
        }

        /// <summary>
        /// Only shapes carrying the tag are deleted. Removing the presentation tag afterwards makes
        /// IsLogoPlaced return false.
        /// </summary>
        public void RemoveLogoFromMaster(Presentation presentation)
        {
            // Delete shapes on slide master and layouts.
            foreach (CustomLayout customLayout in presentation.SlideMaster.CustomLayouts)
            {
                foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in customLayout.Shapes)
                {
                    if (shape.Tags.HasTag(Constants.LogoPlacementTag))
                    {
                        shape.Delete();
                    }
                }
            }

            // Delete tags on the presentation. That indicates that a logo is placed.
            presentation.Tags.Delete(Constants.LogoPlacementTag);
        }

        /// <summary>
        /// Checks the presentation tag only, not the layouts themselves.
        /// </summary>
        public bool IsLogoPlaced(Presentation presentation)
        {
            return presentation.Tags.HasTag(Constants.LogoPlacementTag);
        }
    }
}
