/// <summary>
/// Characters PowerPoint ends a paragraph with in a text range
/// </summary>
internal static class PpFormat
{
    public const string ParagraphBreak = "\r";

    public const string ParagraphBreakNewLine = "\n";
}
