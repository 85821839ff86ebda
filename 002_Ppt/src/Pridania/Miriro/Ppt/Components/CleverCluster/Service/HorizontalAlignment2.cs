/*
 * Lists four horizontal alignment choices: Left, Center, Right and Offset.
 */
namespace Pridania.Miriro.Ppt.Components.CleverCluster.Service
{
    public enum HorizontalAlignment2
    {
        Left,
        Center,
        Right,
        Offset
    }
}
