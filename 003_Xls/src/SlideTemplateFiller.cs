/*
 * Fills a PowerPoint template slide once per Excel row. It gets or starts PowerPoint and copies
 * the slide shown in the active window. It then pastes one copy per visible, non-empty row of the
 * active sheet, from row 2 onwards, and replaces each <Column> placeholder in text shapes with
 * that row's cell under the matching header in row 1. If anything fails, a PowerPoint instance
 * started by this call is quit before the exception is rethrown.
 */
using System;
using System.Collections.Generic;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Analytics;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;
using Microsoft.Office.Interop.PowerPoint;
using Excel = Microsoft.Office.Interop.Excel;

internal sealed class SlideTemplateFiller
{
	internal static void FillTemplateSlides()
	{
		PridaniaFactory.GetInstance<AnalyticsService>().Log(StringTable.mm(-1869450390), StringTable.mm(-1869450481));
		ApplicationExtensions.ApplicationResult application = null;
		try
		{
			application = ApplicationExtensions.GetCreateApplication();
			application.Application.Visible = Microsoft.Office.Core.MsoTriState.msoTrue;

			var excel = PridaniaFactory.GetInstance<Excel.Application>();

			var sheet = (Excel.Worksheet)excel.ActiveSheet;

			var rowIndices = NetData(sheet, 9999);
			var i = 1;

			var templateSlide = (Slide)application.Application.ActiveWindow.View.Slide;
			_ = templateSlide.CustomLayout;
			// The template is copied once to the clipboard and pasted for every row.
			application.Application.ActivePresentation.Slides[templateSlide.SlideIndex].Copy();

			foreach (var rowIndex in rowIndices)
			{
				// Pasting at SlideIndex + i keeps the copies in row order right after the
				// template; a template at 3 yields slides 4, 5, 6.
				var newSlide = application.Application.ActivePresentation.Slides.Paste(templateSlide.SlideIndex + i)[1];
				newSlide.Select();
				foreach (Shape shape in newSlide.Shapes)
				{
					if (shape.HasTextFrame == Microsoft.Office.Core.MsoTriState.msoTrue)
					{
						var sidx = 0;
						while ((sidx = shape.TextFrame2.TextRange.Text.IndexOf("<", sidx)) >= 0)
						{
							var closeIndex = shape.TextFrame2.TextRange.Text.IndexOf(">", sidx);
							if (closeIndex < 0)
								break;
							var columnName = shape.TextFrame2.TextRange.Text.Substring(sidx + 1, closeIndex - sidx - 1);

							// Match with type 0 finds the exact 1-based column of the header in
							// row 1. A name that is not found makes Match throw.
							string value = Convert.ToString(((Excel.Range)sheet.Cells[rowIndex,
								excel.WorksheetFunction.Match(columnName, sheet.Rows[1], 0)]).Value2);
							// Characters is 1-based, so sidx + 1 starts at the "<", and the length
							// covers both brackets: "<Name>" at 0 gives Characters(1, 6).
							shape.TextFrame.TextRange.Characters(sidx + 1, closeIndex - sidx + 1).Text = value;
							// Scanning resumes after the inserted value, so a "<" inside the value
							// is not treated as a new placeholder.
							sidx += value.Length;
						}
					}
				}
				i++;
			}
		}
		catch
		{
			if (application?.IsNewlyCreated == true)
				application.SafeQuitApplication();
			throw;
		}
	}

	/// <summary>
	/// Row 1 is taken as the header, so scanning starts at row 2 and keeps visible rows that hold
	/// data.
	/// </summary>
	private static int[] NetData(Excel.Worksheet sheet, int maxCount)
	{
		int firstRow = 1;
		var relevantRows = new List<int>();
		for (int i = firstRow + 1; i <= sheet.Cells.SpecialCells(Excel.XlCellType.xlCellTypeLastCell).Row; i++)
		{
			if (!sheet.Rows[i].To<Excel.Range>().Hidden.To<bool>() &&
				sheet.Application.WorksheetFunction.CountA(sheet.Rows[i]) > 0)
				relevantRows.Add(i);

			if (relevantRows.Count == maxCount)
				break;
		}
		return relevantRows.ToArray();
	}
}
