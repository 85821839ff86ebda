using System;
using System.Collections.Generic;
using System.Linq;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Analytics;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Model.PridaniaScript;
using Pridania.Miriro.Common.Model.PridaniaScript.Tasks;
using Microsoft.Office.Interop.Excel;

internal sealed class ScriptImporter
{
	public ScriptImporter()
	{
	}

	public static void ImportScripts()
	{
		List<PridaniaScript> listPridaniaScripts = new List<PridaniaScript>();
		Worksheet activeSheet = (Worksheet)PridaniaFactory.GetInstance<Application>().ActiveWorkbook.Sheets["ExcelDataPlamo"];
		// Columns are found by header text in row 1, and Match throws if a header is missing.
		int columnTaskName = (int)PridaniaFactory.GetInstance<Application>().WorksheetFunction.Match("TaskName", activeSheet.Rows[1, Type.Missing], 0);
		int columnDPId = (int)PridaniaFactory.GetInstance<Application>().WorksheetFunction.Match("DPId", activeSheet.Rows[1, Type.Missing], 0);
		int columnVariante = (int)PridaniaFactory.GetInstance<Application>().WorksheetFunction.Match("Variante", activeSheet.Rows[1, Type.Missing], 0);
		int columnActive = (int)PridaniaFactory.GetInstance<Application>().WorksheetFunction.Match("Active", activeSheet.Rows[1, Type.Missing], 0);
		int columnValue = (int)PridaniaFactory.GetInstance<Application>().WorksheetFunction.Match("Value", activeSheet.Rows[1, Type.Missing], 0);
		// The loop goes up to the last cell Excel reports as used, so blank rows inside that range
		// are visited too.
		for (int i = 2; i <= activeSheet.Cells.SpecialCells(XlCellType.xlCellTypeLastCell, Type.Missing).Row; i++)
		{
			string taskName = ((Range)activeSheet.Cells[i, columnTaskName]).Value?.ToString();
			string dpId = ((Range)activeSheet.Cells[i, columnDPId]).Value?.ToString();
			string variante = ((Range)activeSheet.Cells[i, columnVariante]).Value?.ToString();
			string active = ((Range)activeSheet.Cells[i, columnActive]).Value?.ToString();
			string value = ((Range)activeSheet.Cells[i, columnValue]).Value?.ToString();
			if (listPridaniaScripts.Where(item => item.Name == taskName) == null)
			{
				new PridaniaScript
				{
					Name = taskName
				};
				TaskAttribute.TaskByName(variante);
			}
		}
	}

	/// <summary>
	/// Runs every task row of "ExcelDataPlamo" whose column A equals scriptName. Column C holds the
	/// task type. Parameters are read downward in column E, starting on the task's own row.
	/// </summary>
	internal static void RunScriptByName(string scriptName)
	{
		PridaniaFactory.GetInstance<AnalyticsService>().Log(StringTable.mm(-1869448402), StringTable.mm(-1869448395));
		Worksheet activeSheet = (Worksheet)PridaniaFactory.GetInstance<Application>().ActiveWorkbook.Sheets["ExcelDataPlamo"];
		for (int i = 2; i <= activeSheet.Cells.SpecialCells(XlCellType.xlCellTypeLastCell, Type.Missing).Row; i++)
		{
			object scriptCell = ((Range)activeSheet.Cells[i, 1]).Value;
			if (scriptCell == null || scriptCell.ToString() != scriptName)
			{
				continue;
			}
			string description = ((Range)activeSheet.Cells[i, 2]).Value?.ToString();
			string taskType = ((Range)activeSheet.Cells[i, 3]).Value?.ToString();
			if (taskType == null)
			{
				continue;
			}
			// The lambda captures i, so offset 0 is always the row being processed.
			Func<int, object> parameter = offset => ((Range)activeSheet.Cells[i + offset, 5]).Value;
			if (taskType == StringTable.mm(-1869448249))
			{
				// An empty parameter cell makes ToString throw, which ends the whole run.
				new CopyFolderTask(parameter(0).ToString(), parameter(1).ToString(), true).Execute();
				// Skips the parameter rows just used. A task with n parameters advances i by n−1,
				// and the loop's i++ moves past the rest. Example: four parameters in rows 10–13
				// resume at row 14.
				i++;
			}
			else if (taskType == StringTable.mm(-1869448240))
			{
				new CopyFileTask(parameter(0).ToString(), parameter(1).ToString()).Execute();
				i++;
			}
			else if (taskType == StringTable.mm(-1869448217))
			{
				new RenameFilesTask(parameter(0).ToString(), parameter(1).ToString(), parameter(2).ToString(), parameter(3).SafeToBoolean()).Execute();
				i += 3;
			}
			else if (taskType == StringTable.mm(-1869448207))
			{
				new ChangePPTTextTask(parameter(0).ToString(), parameter(1).ToString(), parameter(2).ToString(), parameter(3).SafeToBoolean()).Execute();
				i += 3;
			}
			else if (taskType == StringTable.mm(-1869448291))
			{
				// Reads no parameters and consumes no extra rows.
				new ChangeDOCTextTask().Execute();
			}
			else if (taskType == StringTable.mm(-1869448279))
			{
				new AddPPTStickerTask(parameter(0).ToString(), parameter(1).ToString(), parameter(2).SafeToBoolean()).Execute();
				i += 2;
			}
			else if (taskType == StringTable.mm(-1869448267))
			{
				new DeleteFileTypeTask(parameter(0).ToString(), parameter(1).ToString(), parameter(2).SafeToBoolean()).Execute();
				i += 2;
			}
			else if (taskType == StringTable.mm(-1869449150))
			{
				new ConsolidatePPTSlidesTask(parameter(0).ToString(), parameter(1).ToString(), parameter(2).ToString(), parameter(3).SafeToBoolean()).Execute();
				i += 3;
			}
		}
		// Shown once after the loop, even when no row matched.
		System.Windows.Forms.MessageBox.Show(StringTable.mm(-1869449115));
	}
}
