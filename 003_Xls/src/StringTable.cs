using System.Collections.Generic;

/// <summary>
/// Texts of the Excel add-in, by number.
/// </summary>
internal static class StringTable
{
    private static readonly Dictionary<int, string> Texts = new Dictionary<int, string>
    {
        // createNames: the question, the names and their dynamic range formulas, the answers
        { -1869455048, "Names will be created for these headers of the filtered table:\n\n" },
        { -1869454867, "\n" },
        { -1869454874, "\nCreate the names now?" },
        { -1869454976, "Create names" },
        { -1869454957, "_Dynamic_Range" },
        { -1869453706, "_List" },
        { -1869453795, "_Extended" },
        { -1869454943, "=OFFSET('" },
        { -1869454927, "'!" },
        { -1869453750, ",1,0,COUNTA('" },
        { -1869453738, "'!$" },
        { -1869453720, ":$" },
        { -1869453727, ")-1,1)" },
        { -1869453814, "),1)" },
        { -1869453807, "The names have been created." },
        { -1869453765, "Switch on the AutoFilter on the header row of the table first." },
        // ApplyDataValidation: the formulas listed with a dynamic range
        { -1869454270, " (" },
        { -1869454226, ", " },
        { -1869454329, ")" },
        // Mails: bold marks in the mail text
        { -1869448628, "&lt;&lt;(/?)b&gt;&gt;" },
        { -1869448611, "<$1b>" },
        // Scripts: the task types of the ExcelDataPlamo sheet
        { -1869448402, "Script" },
        { -1869448395, "RunScriptByName" },
        { -1869448249, "CopyFolder" },
        { -1869448240, "CopyFile" },
        { -1869448217, "RenameFiles" },
        { -1869448207, "ChangePPTText" },
        { -1869448291, "ChangeDOCText" },
        { -1869448279, "AddPPTSticker" },
        { -1869448267, "DeleteFileType" },
        { -1869449150, "ConsolidatePPTSlides" },
        { -1869449115, "The script has run." },
        // ReportManager
        { -1869450390, "Report" },
        { -1869450481, "FillTemplateSlides" },
    };

    internal static string mm(int id)
    {
        return Texts[id];
    }
}
