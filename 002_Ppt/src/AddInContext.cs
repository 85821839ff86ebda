using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Ppt;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.CodeDom.Compiler;
using Microsoft.Office.Tools.Ribbon;

[GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
[System.Diagnostics.DebuggerNonUserCode()]
internal sealed class AddInContext
{
    private static ThisAddIn thisAddInField;
    private static Microsoft.Office.Tools.Factory factoryField;
    private static GeneratedRibbonCollection ribbonsField;

    private AddInContext()
    {
    }

    internal static ThisAddIn GetThisAddIn()
    {
        return thisAddInField;
    }

    internal static void SetThisAddIn(ThisAddIn value)
    {
        if ((thisAddInField == null))
        {
            thisAddInField = value;
        }
        else
        {
            throw new System.NotSupportedException();
        }
    }

    internal static Microsoft.Office.Tools.Factory GetFactory()
    {
        return factoryField;
    }

    internal static void SetFactory(Microsoft.Office.Tools.Factory value)
    {
        if ((factoryField == null))
        {
            factoryField = value;
        }
        else
        {
            throw new System.NotSupportedException();
        }
    }

    internal static GeneratedRibbonCollection GetRibbonController()
    {
        if ((ribbonsField == null))
        {
            ribbonsField = new GeneratedRibbonCollection(factoryField.GetRibbonFactory());
        }
        return ribbonsField;
    }
}
