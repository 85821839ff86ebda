/*
 * Chooses between automatic sizing and a fixed size.
 */
namespace Pridania.Miriro.Ppt.Components.Styles.Forms
{
    public enum SizeMode
    {
        Automatic,
        Fixed
    }
}
