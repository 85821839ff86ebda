/*
 * Gives the view's zoom as a factor, so 150 percent becomes 1.5.
 */
using Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Extensions.Ppt
{
    public static class ViewExtensions
    {
        public static float Zoom(this View view)
        {
            return view.Zoom / 100f;
        }
    }
}
