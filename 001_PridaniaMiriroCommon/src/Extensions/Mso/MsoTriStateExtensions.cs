/*
 * Compares an Office tri-state value with a bool, treating msoTrue and msoCTrue as true and
 * treating mixed or toggle as never equal.
 */
using Microsoft.Office.Core;
using System;

namespace Pridania.Miriro.Common.Extensions.Mso
{
    public static class MsoTriStateExtensions
    {
        public static bool IsEqualToBool(this MsoTriState tristate, bool value)
        {
            switch (tristate)
            {
                case MsoTriState.msoTriStateToggle:
                    return false;
                case MsoTriState.msoTriStateMixed:
                    return false;
                case MsoTriState.msoTrue:
                    return value;
                case MsoTriState.msoFalse:
                    return !value;
                case MsoTriState.msoCTrue:
                    return value;
                default:
                    // Any other value, such as an integer cast to the enum outside its named
                    // members, throws.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
