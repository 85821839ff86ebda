/// <summary>
/// Messages of the Excel add-in.
/// </summary>
internal static class ResourcesHelper
{
    internal const string AddinNotFound = "The Pridania Miriro add-in for PowerPoint is not installed.";

    internal const string AddinInstanceNotFound = "The Pridania Miriro add-in for PowerPoint is not running. Please start it in PowerPoint's COM add-ins.";
}
