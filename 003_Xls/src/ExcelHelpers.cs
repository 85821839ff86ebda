/*
 * Turns the header row of an AutoFilter table on the active sheet into workbook names, and
 * attaches list validation to a selection. CreateNamesFromHeaders builds two names for each
 * non-empty header from formulas it writes into a scratch cell. ApplyListValidation points a
 * range's in-cell dropdown at a workbook name given by the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;

using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Microsoft.Win32;
using Pridania.Miriro.Common;

internal sealed class ExcelHelpers
{
    /// <summary>
    /// Creates workbook names for every header of the filtered table on the active sheet
    /// </summary>
    /// <param name="app"></param>
    internal static void CreateNamesFromHeaders(Excel.Application app)
    {
        string rangeName;
        Excel.Worksheet sheet = (Excel.Worksheet)app.ActiveSheet;
        int column, headerRow;
        string message = StringTable.mm(-1869455048);

        if (sheet.AutoFilterMode)
        {
            // The header row is the first row of the AutoFilter range, not necessarily row 1.
            headerRow = sheet.AutoFilter.Range.Row;
            // Columns run from 1 to the column of the sheet's last used cell, which is looked up
            // again on each pass.
            for (int col = 1; col <= sheet.Cells.SpecialCells(Excel.XlCellType.xlCellTypeLastCell, Type.Missing).Column; col++)
            {
                Excel.Range cell = (Excel.Range)sheet.Cells[headerRow, col];
                // Convert.ToString gives an empty string for an empty cell's null value, so blank
                // headers are skipped here and in the naming loop.
                string header = Convert.ToString((object)cell.get_Value(Type.Missing));
                if (header != string.Empty)
                {
                    message = string.Concat(message, header, StringTable.mm(-1869454867));
                }
            }
            message += StringTable.mm(-1869454874);

            if (MessageBox.Show(message, StringTable.mm(-1869454976), MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                app.ScreenUpdating = false;

                Excel.Range helperCell;
                int position;
                int row = 1;
                // The first empty cell in column A, counting down from row 1, becomes a scratch
                // cell for the formulas. It is cleared once every name is added.
                while ((object)((Excel.Range)sheet.Cells[row, 1]).get_Value(Type.Missing) != null)
                {
                    row++;
                }
                helperCell = (Excel.Range)sheet.Cells[row, 1];

                for (column = 1; column <= sheet.Cells.SpecialCells(Excel.XlCellType.xlCellTypeLastCell, Type.Missing).Column; column++)
                {
                    Excel.Range headerCell = (Excel.Range)sheet.Cells[headerRow, column];
                    string headerText = Convert.ToString((object)headerCell.get_Value(Type.Missing));
                    if (headerText != string.Empty)
                    {
                        string headerAddress = headerCell.get_Address(Type.Missing, Type.Missing, Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing);
                        // An A1 address such as "$C$5" splits on '$' into "", "C" and "5", so
                        // index 1 is the column letter.
                        string columnLetter = headerAddress.Split('$')[1];

                        rangeName = headerText;
                        rangeName = rangeName.Replace(' ', '_');
                        rangeName = rangeName.Replace('-', '_');
                        rangeName = rangeName.Replace('\'', '_');
                        rangeName = rangeName.Replace(',', '_');
                        rangeName = rangeName.Replace('/', '_');
                        rangeName = rangeName.Replace('\r', '_');
                        rangeName = rangeName.Replace('\n', '_');
                        rangeName = rangeName.Replace('\\', '_');
                        // Removes every character that is not a letter or digit, including the
                        // underscores produced above, so "Unit Price" ends as "UnitPrice".
                        // Decrementing position rechecks the character that shifts into the
                        // removed slot.
                        for (position = 0; position < rangeName.Length; position++)
                        {
                            if (!char.IsLetterOrDigit(rangeName, position))
                            {
                                rangeName = rangeName.Remove(position--, 1);
                            }
                        }
                        rangeName += StringTable.mm(-1869454957);
                        // Excel limits a defined name to 255 characters, so longer names are cut
                        // after the suffix is appended.
                        rangeName = rangeName.Substring(0, Math.Min(rangeName.Length, 255));

                        helperCell.Formula = string.Concat(new string[] { StringTable.mm(-1869454943), sheet.Name, StringTable.mm(-1869454927), headerAddress, StringTable.mm(-1869453750), sheet.Name, StringTable.mm(-1869453738), columnLetter, StringTable.mm(-1869453720), columnLetter, StringTable.mm(-1869453727) });
                        // The eighth argument of Names.Add is RefersToLocal, so this name takes
                        // the scratch cell's formula in the user's locale form. The next name
                        // instead takes the formula as RefersTo.
                        app.ActiveWorkbook.Names.Add(rangeName + StringTable.mm(-1869453706), Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, helperCell.FormulaLocal, Type.Missing, Type.Missing, Type.Missing);

                        helperCell.Formula = string.Concat(new string[] { StringTable.mm(-1869454943), sheet.Name, StringTable.mm(-1869454927), headerAddress, StringTable.mm(-1869453750), sheet.Name, StringTable.mm(-1869453738), columnLetter, StringTable.mm(-1869453720), columnLetter, StringTable.mm(-1869453814) });
                        app.ActiveWorkbook.Names.Add(rangeName + StringTable.mm(-1869453795), helperCell.Formula, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                    }
                }

                helperCell.ClearContents();
                app.ScreenUpdating = true;
                MessageBox.Show(StringTable.mm(-1869453807));
            }
        }
        else
        {
            MessageBox.Show(StringTable.mm(-1869453765));
        }
    }


    internal static void ApplyListValidation(string FormulaName)
    {

        Excel.Worksheet ActSheet;
        Excel.Application myApp = PridaniaFactory.GetInstance<Excel.Application>();
        ActSheet = (Excel.Worksheet)myApp.ActiveSheet;
        Excel.Range ActRange;
        ActRange = (Excel.Range)myApp.Selection;


        // When a whole column is selected on a filtered sheet, the range is narrowed to run from
        // one row below the AutoFilter header to the sheet's last row. With the header in row 5
        // and selection "$C:$C", the address splits into "$C" and "$C" and becomes "$C6:$C1048576"
        // on a sheet of 1,048,576 rows.
        if (ActSheet.AutoFilterMode == true && ActRange.Rows.Count == ActSheet.Rows.Count)
        {
            string ad = ((Excel.Range)myApp.Selection).get_Address(Type.Missing, Type.Missing, Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing);

            string[] ad1 = ad.Split(':');
            int r = ActSheet.AutoFilter.Range.Row;

            int r1 = r + 1;


            string r1s = r1.ToString();
            r1 = ActSheet.Rows.Count;

            string r2s = r1.ToString();

            ActRange = ActSheet.Range[ad1[0] + r1s + ":" + ad1[1] + r2s];

        }

        Excel.Validation ActVal = ActRange.Validation;
        // Existing validation is deleted first, so the list rule replaces it instead of meeting a
        // rule already present.
        ActVal.Delete();

        ActVal.Add(Excel.XlDVType.xlValidateList, Excel.XlDVAlertStyle.xlValidAlertStop, Excel.XlFormatConditionOperator.xlBetween, "=" + FormulaName, Type.Missing);
        ActVal.IgnoreBlank = true;
        ActVal.InCellDropdown = true;
        ActVal.ShowInput = true;
        ActVal.ShowError = true;

    }



    /// <summary>
    /// Accepts letters, numeric characters, underscores and periods. Any other character, a space
    /// included, returns false.
    /// </summary>
    internal bool IsNameCharacter(char c)
    {
        bool valid = false;
        if (char.IsLetter(c)) { valid = true; }
        if (char.IsNumber(c)) { valid = true; }
        if (c.Equals('_')) { valid = true; }
        if (c.Equals('.')) { valid = true; }
        return valid;
    }
}
