/*
 * Extension methods that change or query a PowerPoint presentation through the Office interop
 * model: finding a slide by its id, deleting slides outside a kept set of positions, removing
 * empty sections and custom layouts, and bringing another open presentation's window to the front.
 * The methods share no state. Each works directly on the live COM collections and relies on their
 * 1-based indexing.
 */
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pridania.Miriro.Common.Extensions.Ppt
{
    public static class PresentationExtensions
    {
        /// <summary>
        /// Linear search by SlideID, which stays with a slide when it moves, unlike its position; a
        /// missing id throws ArgumentOutOfRangeException instead of returning null.
        /// </summary>
        public static Slide FindSlide(this Presentation presentation, int slideId)
        {
            Slide slide = null;
            foreach (Slide pSlide in presentation.Slides)
            {
                if (pSlide.SlideID == slideId)
                {
                    slide = pSlide;
                    break;
                }
            }
            if (slide == null)
            {
                throw new ArgumentOutOfRangeException("shape");
            }
            return slide;
        }

        /// <summary>
        /// Deletes all slides which do not appear in indices
        /// </summary>
        /// <param name="presentation"></param>
        /// <param name="indices"></param>
        public static void ReducePresentationToSlideIndices(this Presentation presentation, IEnumerable<int> indices)
        {
            int originalCount = presentation.Slides.Count;
            var slideIndicesToBeDeleted = new List<int>();

            // Walks positions from last to first, collecting each one absent from indices; e.g. 5
            // slides with indices {2,4} collect 5, 3, 1. indices is scanned once per slide, and an
            // empty indices marks every slide.
            for (int i = originalCount; i > 0; i--)
            {
                if (!indices.Contains(i))
                {
                    slideIndicesToBeDeleted.Add(i);
                }
            }

            // One Range call deletes the collected slides together, so positions don't shift
            // between deletions; when nothing was collected the call is skipped.
            if (slideIndicesToBeDeleted.Count > 0)
            {
                presentation.Slides.Range(slideIndicesToBeDeleted.ToArray()).Delete();
            }
        }

        public static void DeleteEmptySections(this Presentation presentation)
        {
            // Goes backwards so that deleting section i leaves the numbers of the sections still
            // to be checked unchanged; false keeps slides, though an empty section has none.
            for (int i = presentation.SectionProperties.Count; i >= 1; i--)
            {
                if (presentation.SectionProperties.SlidesCount(i) == 0)
                {
                    presentation.SectionProperties.Delete(i, false);
                }
            }
        }

        /// <summary>
        /// Deletes unused masters
        /// </summary>
        /// <param name="presentation"></param>
        public static void DeleteUnusedMaster(this Presentation presentation)
        {
            int designsTotalCount = presentation.Designs.Count;
            for (int designIdx = 1; designIdx <= designsTotalCount; designIdx++)
            {
                for (int layoutIdx = presentation.Designs[designIdx].SlideMaster.CustomLayouts.Count;
                       layoutIdx >= 1;
                       layoutIdx--)
                {
                    // Every custom layout of every design is tried; a deletion that throws is
                    // ignored and the loop goes on, so only the layouts whose deletion succeeds
                    // are removed.
                    try
                    {
                        presentation.Designs[designIdx].SlideMaster.CustomLayouts[layoutIdx].Delete();
                    }
                    catch
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Activates the first PowerPoint presentation with the given filename.
        /// </summary>
        /// <param name="presentation">The target presentation.</param>
        /// <param name="filename">The filename of the presentation to activate.</param>
        public static void ActivateByFilename(this Presentation presentation, string filename)
        {
            Application application = presentation.Application;

            // Compares Name with ordinal, case-sensitive string equality; the first match has its
            // first window activated, and no match does nothing.
            for (int presentationIdx = 1; presentationIdx <= application.Presentations.Count; presentationIdx++)
            {
                if (application.Presentations[presentationIdx].Name == filename)
                {
                    application.Presentations[presentationIdx].Windows[1].Activate();
                    return;
                }
            }
        }
    }
}
