namespace Pridania.Miriro.Ppt.Model
{
    /// <summary>
    /// Modules the log entries of PridaniaPptServiceHost.Logger are filed under
    /// </summary>
    public static class CategoryConstants
    {
        public const string Main = "Main";

        public const string HeartBeat = "HeartBeat";
    }
}
