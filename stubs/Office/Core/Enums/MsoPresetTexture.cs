// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoPresetTexture, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoPresetTexture
    {
        msoPresetTextureMixed = -2,
        msoTextureWaterDroplets = 5
    }
}
