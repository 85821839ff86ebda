/*
 * Declares a callout shown at the left inner, middle position with no title bar. Its visibility
 * check looks at the current shape selection and answers false. Its control factory builds a
 * clever cluster context menu for the PowerPoint main window handle and the add-in's frame class,
 * makes it visible, and returns null as the callout control.
 */
using Pridania.Miriro.Common;
using Pridania.Miriro.Ppt;
using Pridania.Miriro.Ppt.Base.Service;
using Pridania.Miriro.Ppt.Base.UI;
using Pridania.Miriro.Ppt.Components.CleverCluster.Forms;
using System;
using System.Windows.Controls;

[Callout("Clever Cluster Callout", 5, 0, HorizontalAlignment.LeftInner, VerticalAlignment.Middle, CalloutSizeMode.None, CalloutTitleMode.HideTitleBar)]
sealed class CleverClusterCallout : CalloutDefinition
{
    internal override bool IsCalloutVisible()
    {
        Microsoft.Office.Interop.PowerPoint.Selection sel = PridaniaFactory.GetInstance<SelectionService>().Selection();
        if (sel != null && sel.Type == Microsoft.Office.Interop.PowerPoint.PpSelectionType.ppSelectionShapes)
        {
            int shapeCount = sel.ShapeRange.Count;
        }

        return false;
    }

    internal override ICalloutControl CreateControl()
    {
        // Passes the PowerPoint application's window handle and ThisAddIn.FrameClass to the menu's
        // constructor.
        var clever = new CleverClusterContextMenu(PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().HWND,
            ThisAddIn.FrameClass);
        clever.Visibility = System.Windows.Visibility.Visible;

        return null;
    }
}
