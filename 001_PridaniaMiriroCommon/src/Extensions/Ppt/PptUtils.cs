/*
 * Maps an Office tri-state to bool: only msoTrue gives true, so msoCTrue gives false.
 */
using Microsoft.Office.Core;

namespace Pridania.Miriro.Common.Extensions.Ppt
{
    public static class PptUtils
    {
        public static bool ToBool(this MsoTriState value)
        {
            return value == MsoTriState.msoTrue;
        }
    }
}
