namespace Pridania.Miriro.Common.Tracking
{
    /// <summary>
    /// Names of the analytics events the add-in logs
    /// </summary>
    public static class Track
    {
        public static class Constants
        {
            public const string CategoryApp = "App";
            public const string ActionLicense = "License";
            public const string LabelValidation = "Validation: ";
            public const string LabelActivation = "Activation: ";
        }
    }
}
