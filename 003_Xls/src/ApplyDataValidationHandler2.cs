/*
 * Drives a ribbon button tied to workbook names in the active Excel workbook. GetEnabled turns the
 * button on only when some workbook name contains a fixed marker. GetContent builds a text list of
 * names derived from every visible name containing "Dynamic_Range". Both read the workbook through
 * the Excel Application from PridaniaFactory, so an active workbook must exist when Office calls
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Office.Core;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Localization;
using Pridania.Miriro.Common.Logging;
using Pridania.Miriro.Xls.Base.UI;

[HandlerId(new string[] { "ApplyDataValidation" })]
internal sealed class ApplyDataValidationHandler2 : ReleaseComHandler
{
    /// <summary>
    /// Determines whether button is enabled in ribbon
    /// </summary>
    /// <param name="control"></param>
    /// <returns></returns>
    internal override bool GetEnabled(IRibbonControl control)
    {

        // Starts disabled, so a workbook without names, or with none matching, leaves the button
        // off.
        bool enabled = false;
        foreach (Excel.Name nam in PridaniaFactory.GetInstance<Excel.Application>().ActiveWorkbook.Names)
        {
            if (nam.Name.Contains(@"XYZ_NameMonkeyComNum12345"))
            {
                enabled = true;
            }
            // Stops scanning at the first matching name, since later names cannot change the
            // result.
            if (enabled) { break; }
        }
        return enabled;
    }

    /// <summary>
    /// Shows some informational content about the button
    /// </summary>
    /// <param name="control"></param>
    /// <returns></returns>
    internal override string GetContent(IRibbonControl control)
    {
        string content = null;
        content = "List of available dynamic ranges" + System.Environment.NewLine;
        foreach (Excel.Name nam1 in PridaniaFactory.GetInstance<Excel.Application>().ActiveWorkbook.Names)
        {
            if (nam1.Visible && nam1.Name.Contains(@"Dynamic_Range"))
            {
                // Any name reaching here contains the 13-character "Dynamic_Range", so its length
                // is at least 13 and every Substring below keeps at least one character. Ranges of
                // more than one cell get six entries on their line, while single cells get only
                // the first two. For a 20-character name the prefixes kept are 15, 8 and 16
                // characters long.
                if (nam1.RefersToRange.Count > 1)
                {
                    content = content + @", " + nam1.Name.Substring(0, nam1.Name.Length - 5);
                    content = content + @", " + nam1.Name.Substring(0, nam1.Name.Length - 12) + @"_Normalized";
                    content = content + @", " + nam1.Name.Substring(0, nam1.Name.Length - 4);
                    content = content + @", " + nam1.Name.Substring(0, nam1.Name.Length - 12) + @"_Count";
                    content = content + @", " + nam1.Name.Substring(0, nam1.Name.Length - 12) + @"_Total";
                    content = content + @", " + nam1.Name.Substring(0, nam1.Name.Length - 4) + StringTable.mm(-1869454270) + nam1.Name.Substring(0, nam1.Name.Length - 12) + StringTable.mm(-1869454226) + nam1.Name.Substring(1, nam1.Name.Length - 11) + StringTable.mm(-1869454329);
                    content = content + System.Environment.NewLine;
                }
                else
                {
                    content = content + @", " + nam1.Name.Substring(0, nam1.Name.Length - 5);
                    content = content + @", " + nam1.Name.Substring(0, nam1.Name.Length - 12) + @"_Normalized";
                    content += System.Environment.NewLine;
                }
            }
        }
        content += System.Environment.NewLine;
        return content;
    }
}
