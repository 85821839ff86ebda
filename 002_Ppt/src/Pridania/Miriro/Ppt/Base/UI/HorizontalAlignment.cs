/*
 * Gives five horizontal placements, from outer left through center to outer right.
 */
namespace Pridania.Miriro.Ppt.Base.UI
{
    public enum HorizontalAlignment
    {
        LeftOuter,
        LeftInner,
        Center,
        RightInner,
        RightOuter
    }
}
