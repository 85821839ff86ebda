/*
 * Base ribbon handler for dynamic menus: GetContent releases the passed control's COM reference
 * and returns no content.
 */
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Pridania.Miriro.Ppt.Base.UI
{
    public class DynamicMenuHandler : Handler
    {
        public virtual string GetContent(IRibbonControl control)
        {
            Marshal.ReleaseComObject(control);
            return null;
        }
    }
}
