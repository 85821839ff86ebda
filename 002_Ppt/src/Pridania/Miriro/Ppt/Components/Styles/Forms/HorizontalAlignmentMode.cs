/*
 * Gives three horizontal alignment choices: left, center or right.
 */
namespace Pridania.Miriro.Ppt.Components.Styles.Forms
{
    public enum HorizontalAlignmentMode
    {
        Left,
        Center,
        Right
    }
}
