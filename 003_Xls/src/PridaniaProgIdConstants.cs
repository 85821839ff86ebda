/// <summary>
/// Program ids under which the add-ins are registered with Office.
/// </summary>
internal static class PridaniaProgIdConstants
{
    internal const string PridaniaPPTProgId = "Pridania.Miriro.Ppt";
}
