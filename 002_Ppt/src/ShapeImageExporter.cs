/*
 * Exports the current PowerPoint selection or slide as a PNG in the temp folder and returns the
 * file path. With a zero width or height the selection is exported directly. Otherwise the content
 * is copied, pasted back as an enhanced metafile sized to the requested dimensions over a white
 * text box sent to the back, and that pasted shape is exported. Both temporary shapes are deleted
 * in a finally block, even when the export throws.
 */
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using System.Drawing;
using System.IO;

internal static class ShapeImageExporter
{
    internal static string ExportShapeToFile(string filename, bool takeSlide, float exportWidth, float exportHeight)
    {
        if (!Directory.Exists(PridaniaFolderConstants.TempFolderPath))
            Directory.CreateDirectory(PridaniaFolderConstants.TempFolderPath);
        string image = Path.Combine(PridaniaFolderConstants.TempFolderPath, filename);
        var app = PridaniaFactory.GetInstance<Application>();
        var currSlide = app.ActiveSlide(true);
        // A zero in either dimension skips copying and pasting and exports the selection as it
        // stands.
        if (exportHeight == 0 || exportWidth == 0)
        {
            app.ActiveWindow.Selection.ShapeRange.Export(image, PpShapeFormat.ppShapeFormatPNG, 0, 0, PpExportMode.ppRelativeToSlide);
            return image;
        }
        //Kopieren
        if (takeSlide && app.ActiveWindow.Selection.Type == PpSelectionType.ppSelectionShapes)
        {
            app.ActiveWindow.Selection.ShapeRange.Copy();
        }
        else
        {
            currSlide.Copy();
        }

        //und weißen Unterlegen
        Shape whiteTemporaryTransparentTextBox = currSlide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 0, 0, exportWidth, exportHeight);
        whiteTemporaryTransparentTextBox.Fill.ForeColor.RGB = ColorTranslator.ToOle(System.Drawing.Color.FromArgb(255, 255, 255));
        whiteTemporaryTransparentTextBox.ZOrder(MsoZOrderCmd.msoSendToBack);
        // PasteSpecial returns a ShapeRange whose indexing starts at 1, so this takes the first
        // pasted shape.
        var pastedShape = currSlide.Shapes.PasteSpecial(PpPasteDataType.ppPasteEnhancedMetafile)[1];
        pastedShape.Left = 0;
        pastedShape.Top = 0;
        pastedShape.Width = exportWidth;
        pastedShape.Height = exportHeight;
        // Selecting the pasted shape makes the export below cover only that shape.
        pastedShape.Select();
        try
        {
            app.ActiveWindow.Selection.ShapeRange.Export(image, PpShapeFormat.ppShapeFormatPNG, 0, 0, PpExportMode.ppRelativeToSlide);
        }
        finally
        {
            pastedShape.Delete();
            whiteTemporaryTransparentTextBox.Delete();

        }
        return image;
    }
}
