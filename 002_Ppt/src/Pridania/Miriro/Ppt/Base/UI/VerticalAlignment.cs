/*
 * Gives five vertical placements, from outer top through middle to outer bottom.
 */
namespace Pridania.Miriro.Ppt.Base.UI
{
    public enum VerticalAlignment
    {
        TopOuter,
        TopInner,
        Middle,
        BottomInner,
        BottomOuter
    }
}
