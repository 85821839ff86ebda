/*
 * Snaps a guide's position, in centimetres, with Round(1) on a grid shifted by the fractional
 * centimetre part of half the slide height or width, then returns points.
 */
using Pridania.Miriro.Common.Extensions;
using Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Extensions.Ppt
{
    public static class GuideExtensions
    {
        public static float ExactPosition(this Guide guide)
        {
            if (guide.Position == 0)
            {
                return 0;
            }
            float num= guide.Orientation == PpGuideOrientation.ppHorizontalGuide ?
                (guide.Application.ActivePresentation.PageSetup.SlideHeight / 2).PointsToCentimeter() : 
                (guide.Application.ActivePresentation.PageSetup.SlideWidth / 2).PointsToCentimeter();
            // Keeps only the fraction, so 16.93 cm becomes 0.93.
            num -= (int)num;
            return ((guide.Position.PointsToCentimeter() - num).Round(1) + num).CentimeterToPoints();
        }
    }
}
