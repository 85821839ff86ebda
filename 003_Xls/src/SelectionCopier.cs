/*
 * Turns the current Excel selection into delimited text, puts it on the clipboard when the text is
 * not empty, and returns it. A single-column selection becomes one line of values. A wider
 * selection becomes one line per visible row. Hidden rows are skipped in both cases, and hidden
 * columns are skipped in the multi-column case.
 */
using System;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Exceptions;
using Microsoft.Office.Interop.Excel;
using System.Windows.Forms;
using Pridania.Miriro.Common.Extensions;

internal sealed class SelectionCopier
{
    internal static string CopySelectionToClipboard(string delimiter)
    {
        Range selection = PridaniaFactory.GetInstance<global::Microsoft.Office.Interop.Excel.Application>().Selection;

        string result = null;
        bool first = true;

        // In a single column, empty cells are left out with no placeholder: visible values 1,
        // empty and 3 with "," give "1,3".
        if (selection.Columns.Count == 1)
        {
            foreach (Range currentCell in selection.Cells)
            {
                if (currentCell.EntireRow.Hidden == false && currentCell.Value2 != null)
                {
                    if (first)
                    {
                        result = currentCell.Value2.ToString();
                        first = false;
                    }
                    else
                    {
                        result = result + delimiter + currentCell.Value2.ToString();
                    }
                }
            }
        }
        else
        {
            bool firstRow = true;

            // In wider selections an empty cell adds only a delimiter. first stays true until a
            // value is written, so that delimiter stands in for the separator. With ",", the row
            // x, empty, z gives "x,,z", and the row empty, y gives ",y".
            foreach (Range currentROW in selection.Rows)
            {
                if (currentROW.EntireRow.Hidden == false)
                {
                    if (firstRow == false)
                    {
                        // The line break goes between visible rows only, so there is no trailing
                        // newline.
                        result += Environment.NewLine;
                    }

                    firstRow = false;
                    first = true;

                    foreach (Range currentCell in currentROW.Columns)
                    {
                        if (currentCell.EntireColumn.Hidden == false)
                        {
                            if (currentCell.Value2 != null)
                            {
                                if (first)
                                {
                                    result += currentCell.Value2.ToString();
                                    first = false;
                                }
                                else
                                {
                                    result = result + delimiter + currentCell.Value2.ToString();
                                }
                            }
                            else
                            {
                                result += delimiter;
                            }
                        }
                    }
                }
            }
        }

        // The clipboard is left untouched when nothing was collected; result may then be null.
        if (!string.IsNullOrEmpty(result))
        {
            Clipboard.SetText(result);
        }
        return result;
    }
}
