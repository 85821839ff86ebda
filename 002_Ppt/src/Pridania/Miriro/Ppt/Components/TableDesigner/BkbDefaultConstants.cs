namespace Pridania.Miriro.Ppt.Components.TableDesigner
{
    public static class BkbDefaultConstants
    {
        /// <summary>
        /// Name of the default table design in the local library (see PridaniaPptServiceHost.LoadDefaultLayout)
        /// </summary>
        public const string DefaultDesignName = "Default.design";
    }
}
