/*
 * Gives three vertical alignment choices: top, center or bottom.
 */
namespace Pridania.Miriro.Ppt.Components.Styles.Forms
{
    public enum VerticalAlignmentMode
    {
        Top,
        Center,
        Bottom
    }
}
