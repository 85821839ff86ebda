/*
 * Checks whether a custom layout has a title placeholder, scanning its placeholders and stopping
 * at the first ppPlaceholderTitle; a ppPlaceholderCenterTitle does not count.
 */
using Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Extensions.Ppt
{
    public static class CustomLayoutExtension
    {
        public static bool HasTitlePlaceholder(this CustomLayout layout)
        {
            bool result = false;

            foreach (Shape item in layout.Shapes.Placeholders)
            {
                if (item.PlaceholderFormat.Type == PpPlaceholderType.ppPlaceholderTitle)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }
    }
}
