/*
 * Lists two size choices: Fixed and Stretch, in that order.
 */
namespace Pridania.Miriro.Ppt.Components.CleverCluster.Service
{
    public enum SizeMode
    {
        Fixed,
        Stretch
    }
}
