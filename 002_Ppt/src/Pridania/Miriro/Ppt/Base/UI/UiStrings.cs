using System.Resources;

namespace Pridania.Miriro.Ppt.Base.UI
{
    /// <summary>
    /// The screen tips and super tips of the ribbon controls ("{control id}_ScreenTip", "{control id}_SuperTip") in UiStrings.resx.
    /// </summary>
    internal static class UiStrings
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager GetResourceManager()
        {
            return resourceManager ?? (resourceManager = new ResourceManager("Pridania.Miriro.Ppt.Base.UI.UiStrings", typeof(UiStrings).Assembly));
        }
    }
}
