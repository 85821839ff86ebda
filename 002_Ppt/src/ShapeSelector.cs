/*
 * Extends the PowerPoint selection to the shapes on the active slide that match the single
 * selected shape. The caller's flags choose the tests: fill, line, and exact height and width. The
 * reference values are read from the selected shape before the loop. Each shape that passes every
 * chosen test is added to the current selection.
 */
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Model.Ppt;
using Pridania.Miriro.Ppt.Base.Service;
using System;
using System.Linq;
using System.Windows.Forms;
using Pridania.Miriro.Common.Model.Base;
using Pridania.Miriro.Common.Extensions.Ppt;

internal sealed class ShapeSelector
{

    internal static void SelectMatchingShapes(Microsoft.Office.Interop.PowerPoint.Application application,
        bool fillFormat, bool lineFormat, bool sizeValue
        )
    {
        // A text selection counts too, and its ShapeRange holds the shape that contains the text.
        if (application.ActiveWindow.Selection.Type == Microsoft.Office.Interop.PowerPoint.PpSelectionType.ppSelectionShapes ||
            application.ActiveWindow.Selection.Type == Microsoft.Office.Interop.PowerPoint.PpSelectionType.ppSelectionText)
        {
            if (application.ActiveWindow.Selection.ShapeRange.Count != 1)
            {
                MessageBox.Show("Only works for once selected shape.");
                return;
            }
            // If all three flags are false, no test runs, so every shape on the slide gets
            // selected.
            bool hasSameFormat;
            FillFormat old3 = null;
            LineFormat old4 = null;
            float oldHeight = 0;
            float oldWidth = 0;

            // ShapeRange uses COM indexing from 1, so [1] is the one selected shape. old3 and old4
            // stay null unless their flag is set, and the loop reads them only under the same
            // flag.
            if (fillFormat)
            {
                old3 = new FillFormat(null, string.Empty,application.ActiveWindow.Selection.ShapeRange[1].Fill);
            }
            if (lineFormat)
            {
                old4 = new LineFormat(null, string.Empty, application.ActiveWindow.Selection.ShapeRange[1].Line);
            }
            if (sizeValue)
            {
                oldHeight = application.ActiveWindow.Selection.ShapeRange[1].Height;
                oldWidth = application.ActiveWindow.Selection.ShapeRange[1].Width;
            }

            var slide = application.ActiveSlide();
            foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in slide.Shapes)
            {
                hasSameFormat = true;
                if (fillFormat)
                    if(old3.DoHasSamePropertyValues(shape.Fill) != SameResult.Same)
                        hasSameFormat = false;
                if (lineFormat)
                    if (old4.DoHasSamePropertyValues(shape.Line) != SameResult.Same)
                        hasSameFormat = false;
                if (sizeValue)
                {
                    // Floats are compared exactly, so a difference of a fraction of a point counts
                    // as no match.
                    if (shape.Height != oldHeight || shape.Width != oldWidth)
                        hasSameFormat = false;
                }

                // msoFalse adds the shape to the existing selection rather than replacing it. The
                // source shape matches its own values and stays selected.
                if (hasSameFormat)
                    shape.Select(Microsoft.Office.Core.MsoTriState.msoFalse);
            }
        }
    }
}
