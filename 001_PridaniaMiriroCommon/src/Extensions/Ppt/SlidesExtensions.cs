/*
 * Finds slides by id and adds slides at a position or at the end. Some overloads fall back to a
 * second layout when adding with the first one throws.
 */
using System;
using Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Extensions.Ppt
{
    public static class SlidesExtensions
    {
        /// <summary>
        /// Scans in order for the slide with this SlideID and throws ArgumentOutOfRangeException,
        /// rather than returning null, when none matches.
        /// </summary>
        public static Slide FindSlideById(this Slides slides, int slideId)
        {
            Slide result = null;

            foreach (object slideObj in slides)
            {
                if (slideObj is Slide slide && slide.SlideID == slideId)
                {
                    result = slide;
                    break;
                }
            }

            if (result == null)
            {
                throw new ArgumentOutOfRangeException(Strings.FirstOrDefault_SlideNotFound_Instructions);
            }

            return result;
        }
        
        /// <summary>
        /// If adding with layout throws, the slide is added with defaultLayout instead, and a
        /// failure there propagates. The new slide is read back from the same index.
        /// </summary>
        public static Slide Add(this Slides slides, int index, Microsoft.Office.Interop.PowerPoint.PpSlideLayout layout, PpSlideLayout defaultLayout)
        {
            Slide result = null;

            try
            {
                slides.Add(index, layout);
                result = slides[index];
            }
            catch
            {
                slides.Add(index, defaultLayout);
                result = slides[index];
            }

            return result;
        }
        
        /// <summary>
        /// Appends at Count + 1, so a deck of 4 slides gets slide 5.
        /// </summary>
        public static Slide Add(this Slides slides, PpSlideLayout layout,
            PpSlideLayout defaultLayout)
        {
            Slide result = null;

            var index = slides.Count + 1;
            try
            {
                slides.Add(index, layout);
                result = slides[index];
            }
            catch
            {
                slides.Add(index, defaultLayout);
                result = slides[index];
            }

            return result;
        }
        
        /// <summary>
        /// Appends without a fallback layout; any error from Add propagates.
        /// </summary>
        public static Slide Add(this Slides slides, 
            PpSlideLayout layout)
        {
            var index = slides.Count;
            slides.Add(index + 1, layout);
            return slides[index + 1];
        }
    }
}
