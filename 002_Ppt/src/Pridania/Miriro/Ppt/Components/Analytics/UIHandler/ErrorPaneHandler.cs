/*
 * On click, if anything is selected, the handler sets the text outline visibility of the first
 * selected shape to true and then to false, reading the value back after each step. It then posts
 * a notification stamped with the current local time to the error pane. IsAvailable returns true
 * in every case.
 */
using Pridania.Miriro.Common;
using Pridania.Miriro.Ppt.Base.Panes;
using Pridania.Miriro.Ppt.Base.Service;
using Pridania.Miriro.Ppt.Base.UI;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;

namespace Pridania.Miriro.Ppt.Components.Analytics.UIHandler
{
    [AlwaysOn]
    [HandlerId("Error")]
    public class ErrorPaneHandler : Handler
    {
        public override OnActionResult OnAction(IRibbonControl control)
        {
            var selection = PridaniaFactory.GetInstance<SelectionService>();
            if (selection.HasSelection)
            {
                var shape = selection.Selection().ShapeRange[1];
                // The three reads of visible are never used afterwards; the net effect is that the
                // outline ends up hidden whatever its earlier state.
                var visible = shape.TextFrame2.TextRange.Font.Line.Visible;
                shape.TextFrame2.TextRange.Font.Line.Visible = MsoTriState.msoTrue;
                visible = shape.TextFrame2.TextRange.Font.Line.Visible;
                shape.TextFrame2.TextRange.Font.Line.Visible = MsoTriState.msoFalse;
                visible = shape.TextFrame2.TextRange.Font.Line.Visible;
            }

            var errorPane = PridaniaFactory.GetInstance<TaskPaneService>().ErrorPane();
            errorPane.Notification(String.Format("Klick um {0}", DateTime.Now.ToLongTimeString()));
            return OnActionResult.EmptyPassed;
        }

        public override bool IsAvailable(IRibbonControl control)
        {
            return true;
        }
    }
}
