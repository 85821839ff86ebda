/// <summary>
/// Help pages of the add-in's windows.
/// </summary>
internal static class PridaniaWpfResourceDocPageHelp
{
    internal const string LinkUrlDesigner = "https://knowledgebase.example/excel/template-tooling";
}
