/*
 * Builds one mail from the rows of the active workbook's ExcelMails sheet and hands it to
 * MailClientService.CreateMail. SendMailsFromSheet finds the MailName, Art, Name and Value columns
 * by their row-1 headers. It then reads each row whose MailName equals the requested name and uses
 * Art to choose which mail field that row's Value fills. HTML body parts come either from text
 * passed through NormalizeMailText or from a cell range rendered by RangeToHtml, and they are
 * appended in sheet row order.
 */
using System;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Analytics;
using Pridania.Miriro.Common.Service;
using Microsoft.Office.Interop.Excel;

internal sealed partial class ExcelMailSender
{
	public ExcelMailSender()
	{
	}

	public static void SendMailsFromSheet(string mailName)
	{
		PridaniaFactory.GetInstance<AnalyticsService>().Log("Mail", "CreateExcelNewMail");
		Worksheet activeSheet = (Worksheet)PridaniaFactory.GetInstance<Application>().ActiveWorkbook.Sheets["ExcelMails"];
		// Match with type 0 is an exact header match, and its 1-based position in row 1 is the
		// column number; a missing header makes Match raise an error before any mail is built.
		int columnMailName = (int)PridaniaFactory.GetInstance<Application>().WorksheetFunction.Match("MailName", activeSheet.Rows[1, Type.Missing], 0);
		int columnVariante = (int)PridaniaFactory.GetInstance<Application>().WorksheetFunction.Match("Art", activeSheet.Rows[1, Type.Missing], 0);
		int columnName = (int)PridaniaFactory.GetInstance<Application>().WorksheetFunction.Match("Name", activeSheet.Rows[1, Type.Missing], 0);
		int columnValue = (int)PridaniaFactory.GetInstance<Application>().WorksheetFunction.Match("Value", activeSheet.Rows[1, Type.Missing], 0);
		MailClientService.MailMessage mailFormatDetail = new MailClientService.MailMessage();
		// Scanning starts below the header and stops at the first row whose MailName cell is
		// empty, so rows after a gap are never read.
		for (int i = 2; (dynamic)((Range)activeSheet.Cells[i, columnMailName]).Value2 != null; i++)
		{
			// Rows for other mail names, or rows with an empty Art cell, contribute nothing.
			if (((Range)activeSheet.Cells[i, columnMailName]).Value.ToString() != mailName || (dynamic)((Range)activeSheet.Cells[i, columnVariante]).Value == null)
			{
				continue;
			}
			string value = ((dynamic)((Range)activeSheet.Cells[i, columnValue]).Value == null ? string.Empty : ((Range)activeSheet.Cells[i, columnValue]).Value.ToString());
			value = ExcelMailSender.ReplaceHllColumns(value);
			// Art is lower-cased, so To, TO and to all select the same case; Value is not
			// lower-cased.
			string kind = ((Range)activeSheet.Cells[i, columnVariante]).Value.ToString().ToLower();
			if (kind != null)
			{
				switch (kind)
				{
					case "to":
					{
						// Repeated to, cc and bcc rows are joined with "; ", so rows a and b give
						// "a; b"; single-valued fields such as subject keep the last row's value.
						if (mailFormatDetail.To != null)
						{
							mailFormatDetail.To = string.Concat(mailFormatDetail.To, "; ", value);
							break;
						}
						else
						{
							mailFormatDetail.To = value;
							break;
						}
					}
					case "cc":
					{
						if (mailFormatDetail.CC != null)
						{
							mailFormatDetail.CC = string.Concat(mailFormatDetail.CC, "; ", value);
							break;
						}
						else
						{
							mailFormatDetail.CC = value;
							break;
						}
					}
					case "bcc":
					{
						if (mailFormatDetail.BCC != null)
						{
							mailFormatDetail.BCC = string.Concat(mailFormatDetail.BCC, "; ", value);
							break;
						}
						else
						{
							mailFormatDetail.BCC = value;
							break;
						}
					}
					case "from":
					{
						mailFormatDetail.SendUsingAccount = value;
						break;
					}
					case "subject":
					{
						mailFormatDetail.Subject = value;
						break;
					}
					case "htmlstart":
					{
						mailFormatDetail.HTMLBody = string.Concat(mailFormatDetail.HTMLBody, ExcelMailSender.NormalizeMailText(value));
						break;
					}
					case "autosending":
					{
						// Only the exact text true turns on automatic sending, and any other value
						// leaves the default.
						if (value == "true")
						{
							mailFormatDetail.AutomaticSending = true;
							break;
						}
						else
						{
							break;
						}
					}
					case "attachmentpath":
					{
						mailFormatDetail.Attachments.Add(value);
						break;
					}
					case "votingbuttons":
					{
						mailFormatDetail.StrVotingButtons = value;
						break;
					}
					case "sentonbehalfof":
					{
						mailFormatDetail.SentOnBehalfOfName = value;
						break;
					}
					case "excelrngtemplatecopy":
					{
						// The Value is a range reference resolved by Application.Range, and the
						// word selection uses the active cell instead.
						if (value != "selection")
						{
							mailFormatDetail.HTMLBody = string.Concat(mailFormatDetail.HTMLBody, ExcelMailSender.RangeToHtml(PridaniaFactory.GetInstance<Application>().Range[value, Type.Missing]));
							break;
						}
						else
						{
							mailFormatDetail.HTMLBody = string.Concat(mailFormatDetail.HTMLBody, ExcelMailSender.RangeToHtml(PridaniaFactory.GetInstance<Application>().ActiveCell));
							break;
						}
					}
					default:
					{
						break;
					}
				}
			}
		}
		PridaniaFactory.GetInstance<MailClientService>().CreateMail(mailFormatDetail);
	}

	internal static string NormalizeMailText(string strRegString)
	{
		// Turns the escaped &lt;&lt;hll&gt;&gt; and &lt;&lt;/hll&gt;&gt; markers into a
		// yellow-background span and its closing tag, and turns newlines, lower-case br tags and
		// escaped &lt;&lt;br&gt;&gt; into BR tags.
		return System.Text.RegularExpressions.Regex.Replace(System.Text.RegularExpressions.Regex.Replace(System.Text.RegularExpressions.Regex.Replace(strRegString, "&lt;&lt;hll&gt;&gt;", "<span style='background-color:#FFFF00'>"), "&lt;&lt;\\/hll&gt;&gt;", "</span>"), StringTable.mm(-1869448628), StringTable.mm(-1869448611)).Replace("&lt;&lt;hll&gt;&gt;", "<span style='background-color:#FFFF00'>").Replace("&lt;&lt;/hll&gt;&gt;", "</span>").Replace("&lt;&lt;hll&gt;&gt;", "<span style='background-color:#FFFF00'>").Replace(Environment.NewLine, "<BR />").Replace("<br />", "<BR />").Replace("&lt;&lt;br&gt;&gt;", "<BR />");
	}

	internal static string RangeToHtml(Range range)
	{
		string tempFile = System.IO.Path.GetTempFileName() + ".htm";
		range.Copy(Type.Missing);
		Workbook workbook = PridaniaFactory.GetInstance<Application>().Workbooks.Add(System.Reflection.Missing.Value);
		Worksheet worksheet = (Worksheet)workbook.Sheets[1];
		Range rng = (Range)worksheet.Cells[1, Type.Missing];
		// Widths, values and formats are pasted separately, so the copy holds computed values
		// without formulas; pasting begins at the new sheet's first cell.
		rng.PasteSpecial(XlPasteType.xlPasteColumnWidths, XlPasteSpecialOperation.xlPasteSpecialOperationNone, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
		rng.PasteSpecial(XlPasteType.xlPasteValues, XlPasteSpecialOperation.xlPasteSpecialOperationNone, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
		rng.PasteSpecial(XlPasteType.xlPasteFormats, XlPasteSpecialOperation.xlPasteSpecialOperationNone, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
		worksheet.Cells.EntireColumn.AutoFit();
		PridaniaFactory.GetInstance<Application>().CutCopyMode = XlCutCopyMode.xlCopy;
		// The scratch sheet is published as static HTML to a temp file, which is read back and
		// left-aligned, then deleted after the scratch workbook closes unsaved.
		workbook.PublishObjects.Add(XlSourceType.xlSourceSheet, tempFile, worksheet.Name, string.Empty, XlHtmlType.xlHtmlStatic, System.Reflection.Missing.Value, System.Reflection.Missing.Value).Publish(System.Reflection.Missing.Value);
		string html = System.IO.File.ReadAllText(tempFile);
		html = html.Replace("align=center x:publishsource=", "align=left x:publishsource=");
		html = html.Replace(" height=\"360\" class=\"xl1029540\" width=\"700\"", "");
		workbook.Close(false, Type.Missing, Type.Missing);
		System.IO.File.Delete(tempFile);
		return html;
	}
}
