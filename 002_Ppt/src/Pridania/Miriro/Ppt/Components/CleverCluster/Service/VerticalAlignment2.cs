/*
 * Lists four vertical alignment choices: Top, Middle, Bottom and Offset.
 */
namespace Pridania.Miriro.Ppt.Components.CleverCluster.Service
{
    public enum VerticalAlignment2
    {
        Top,
        Middle,
        Bottom,
        Offset
    }
}
