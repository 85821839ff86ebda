using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using Pridania.Miriro.Xls;
using Microsoft.Office.Tools.Excel;

[DebuggerNonUserCode]
[GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
internal sealed class AddInHolder
{
    private static ThisAddIn _addIn;
    private static ApplicationFactory _factory;
    private static AddInRibbonCollection _ribbons;

    private AddInHolder()
    {
    }

    internal static ThisAddIn GetAddIn()
    {
        return _addIn;
    }

    internal static void SetAddIn(ThisAddIn addIn)
    {
        if (_addIn == null)
        {
            _addIn = addIn;
            return;
        }

        throw new NotSupportedException();
    }

    internal static ApplicationFactory GetApplicationFactory()
    {
        return _factory;
    }

    internal static void SetApplicationFactory(ApplicationFactory factory)
    {
        if (_factory == null)
        {
            _factory = factory;
            return;
        }

        throw new NotSupportedException();
    }

    internal static AddInRibbonCollection GetRibbons()
    {
        if (_ribbons == null)
        {
            _ribbons = new AddInRibbonCollection(_factory.GetRibbonFactory());
        }

        return _ribbons;
    }
}
