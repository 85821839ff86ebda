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

        bool visible = false;
        foreach (Excel.Name nam in PridaniaFactory.GetInstance<Excel.Application>().ActiveWorkbook.Names)
        {
            if (nam.Name.Contains(@"XYZ_NameMonkeyComNum12345"))
            {
                visible = true;
            }
            if (visible) { break; }
        }
        return visible;
    }

    /// <summary>
    /// Shows some informational content about the button
    /// </summary>
    /// <param name="control"></param>
    /// <returns></returns>
    internal override string GetContent(IRibbonControl control)
    {
        string supertip = null;
        supertip = "List of available dynamic ranges" + System.Environment.NewLine;
        foreach (Excel.Name nam1 in PridaniaFactory.GetInstance<Excel.Application>().ActiveWorkbook.Names)
        {
            if (nam1.Visible && nam1.Name.Contains(@"Dynamic_Range"))
            {
                if (nam1.RefersToRange.Count > 1)
                {
                    supertip = supertip + @", " + nam1.Name.Substring(0, nam1.Name.Length - 5);
                    supertip = supertip + @", " + nam1.Name.Substring(0, nam1.Name.Length - 12) + @"_Normalized";
                    supertip = supertip + @", " + nam1.Name.Substring(0, nam1.Name.Length - 4);
                    supertip = supertip + @", " + nam1.Name.Substring(0, nam1.Name.Length - 12) + @"_Count";
                    supertip = supertip + @", " + nam1.Name.Substring(0, nam1.Name.Length - 12) + @"_Total";
                    supertip = supertip + @", " + nam1.Name.Substring(0, nam1.Name.Length - 4) + StringTable.mm(-1869454270) + nam1.Name.Substring(0, nam1.Name.Length - 12) + StringTable.mm(-1869454226) + nam1.Name.Substring(1, nam1.Name.Length - 11) + StringTable.mm(-1869454329);
                    supertip = supertip + System.Environment.NewLine;
                }
                else
                {
                    supertip = supertip + @", " + nam1.Name.Substring(0, nam1.Name.Length - 5);
                    supertip = supertip + @", " + nam1.Name.Substring(0, nam1.Name.Length - 12) + @"_Normalized";
                    supertip += System.Environment.NewLine;
                }
            }
        }
        supertip += System.Environment.NewLine;
        return supertip;
    }
}
