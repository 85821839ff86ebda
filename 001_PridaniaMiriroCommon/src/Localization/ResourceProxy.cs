/*
 * Base for ribbon tooltip texts; both virtual methods return an empty string unless a subclass
 * overrides them.
 */
using System;

namespace Pridania.Miriro.Common.Localization
{
    public class ResourceProxy
    {
        public ResourceProxy()
        {

        }

        public virtual String ScreenTip(Microsoft.Office.Core.IRibbonControl control)
        {
            return string.Empty;
        }

        public virtual String SuperTip(Microsoft.Office.Core.IRibbonControl control)
        {
            return string.Empty;
        }
    }
}
