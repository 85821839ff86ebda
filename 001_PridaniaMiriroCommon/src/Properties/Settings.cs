namespace Pridania.Miriro.Common.Properties {
    
    internal sealed partial class Settings {
        
        /// <summary>
        /// The version of this assembly, shown as the product version.
        /// </summary>
        public string ProductVersion
        {
            get
            {
                return typeof(Settings).Assembly.GetName().Version.ToString();
            }
        }
    }
}
