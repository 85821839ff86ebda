/// <summary>
/// Marks in the mail texts of the ExcelMails sheet.
/// </summary>
internal sealed partial class ExcelMailSender
{
	/// <summary>
	/// Encodes the marks written in a cell (&lt;&lt;hll&gt;&gt;, &lt;&lt;br&gt;&gt;, ...) as NormalizeMailText finds them in the HTML body.
	/// </summary>
	internal static string ReplaceHllColumns(string value)
	{
		return value.Replace("<<", "&lt;&lt;").Replace(">>", "&gt;&gt;");
	}
}
