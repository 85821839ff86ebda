/// <summary>
/// Kind of file the selected slides are written to
/// </summary>
internal enum OutputFormat
{
    Presentation,
    Pdf
}
