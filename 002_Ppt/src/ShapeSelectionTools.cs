/*
 * Adds helper shapes around the current PowerPoint selection and nudges the first selected shape's
 * size and outline weight. The two drawing methods share one bounds calculation. For a table it
 * takes the union of the selected cells; otherwise it pads the selection box. A new tagged
 * rectangle is then added to the active slide and selected. The resize and line-weight methods
 * fetch the application from PridaniaFactory themselves and act only on shape selections, not
 * text.
 */
using System;
using System.Linq;
using System.Drawing;
using Color = System.Drawing.Color;
using System.Windows.Forms;
using DrawingImage = System.Drawing.Image;
using Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Office = Microsoft.Office.Interop.PowerPoint;
using System.Security.Cryptography;

using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;

internal sealed class ShapeSelectionTools
{
    /// <summary>
    /// Draws a red, 2-point, unfilled rectangle around the selection, which then becomes the new
    /// selection.
    /// </summary>
    internal static void DrawSelectionOutline(PowerPoint.Application PowerPointApplication1)
    {
        if (PowerPointApplication1.ActiveWindow.Selection.Type == (PowerPoint.PpSelectionType)PowerPoint.PpSelectionType.ppSelectionShapes ||
            PowerPointApplication1.ActiveWindow.Selection.Type == (PowerPoint.PpSelectionType)PowerPoint.PpSelectionType.ppSelectionText)
        {
            var r = PowerPointApplication1.ActiveWindow.Selection.ShapeRange;

            int Row;
            int Col;

            // Left and top start at 9999 and right and bottom at 0, so the first selected cell's
            // edges replace them through Math.Min and Math.Max.
            float Esq = 9999;
            float Topo;
            float Dir = 0;
            Topo = 9999;
            float Baixo = 0;

            if (r.HasTable == Microsoft.Office.Core.MsoTriState.msoTrue)
            {
                // Interop table rows and columns are 1-based, so both loops run from 1 to Count
                // inclusive, and only cells marked Selected widen the bounds. Example: cells at
                // left 10 width 50 and left 60 width 40 give Esq 10 and Dir 100.
                for (Row = 1; Row <= r.Table.Rows.Count; Row++)
                {
                    for (Col = 1; Col <= r.Table.Columns.Count; Col++)
                    {
                        if (r.Table.Cell(Row, Col).Selected)
                        {
                            Esq = Math.Min(Esq, r.Table.Cell(Row, Col).Shape.Left);
                            Dir = Math.Max(Dir, r.Table.Cell(Row, Col).Shape.Left + r.Table.Cell(Row, Col).Shape.Width);
                            Topo = Math.Min(Topo, r.Table.Cell(Row, Col).Shape.Top);
                            Baixo
 = Math.Max(Baixo
, r.Table.Cell(Row, Col).Shape.Top + r.Table.Cell(Row, Col).Shape.Height);
                        }
                    }
                }
            }
            else
            {
                // non-table version
                Esq = r.Left() - 5;
                // The selection box is padded by 5 points on each side, so a box at left 100,
                // width 50 gives Esq 95 and Dir 155.
                Dir = r.Left() + r.Width() + 5;
                Topo = r.Top() - 5;
                Baixo = r.Top() + r.Height() + 5;
            }

            var sld = PowerPointApplication1.ActiveSlide(true, false);
            // Width and height are the differences of the bounds, so the rectangle covers exactly
            // the padded box or the cell union.
            var s = sld.Shapes.AddShape(Microsoft.Office.Core.MsoAutoShapeType.msoShapeRectangle, Esq, Topo, Dir - Esq, Baixo - Topo);
            s.Fill.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;
            s.Line.Visible = Microsoft.Office.Core.MsoTriState.msoTrue;
            s.Line.ForeColor.RGB = System.Drawing.ColorTranslator.ToOle(Color.FromArgb(255, 0, 0));
            s.Line.Weight = 2f;

            // Both helper methods write this same tag pair, so shapes from either one carry
            // identical tags.
            s.Tags.Add("CrashComboTag", "CrashComboBox");
            // msoTrue replaces the current selection, leaving only the new rectangle selected.
            s.Select(Microsoft.Office.Core.MsoTriState.msoTrue);
        }
    }

    /// <summary>
    /// Uses the same bounds logic as DrawSelectionOutline but pads by 1 point. It adds a white, 20%
    /// transparent, borderless rectangle on top of the selection.
    /// </summary>
    internal static void AddWhiteBackdrop(PowerPoint.Application PowerPointApplication1)
    {
        if (PowerPointApplication1.ActiveWindow.Selection.Type == (PowerPoint.PpSelectionType)PowerPoint.PpSelectionType.ppSelectionShapes ||
            PowerPointApplication1.ActiveWindow.Selection.Type == (PowerPoint.PpSelectionType)PowerPoint.PpSelectionType.ppSelectionText)
        {
            var r = PowerPointApplication1.ActiveWindow.Selection.ShapeRange;

            int Row;
            int Col;

            float Esq = 9999;
            float Topo;
            float Dir = 0;
            Topo = 9999;
            float Baixo = 0;

            if (r.HasTable == Microsoft.Office.Core.MsoTriState.msoTrue)
            {
                for (Row = 1; Row <= r.Table.Rows.Count; Row++)
                {
                    for (Col = 1; Col <= r.Table.Columns.Count; Col++)
                    {
                        if (r.Table.Cell(Row, Col).Selected)
                        {
                            Esq = Math.Min(Esq, r.Table.Cell(Row, Col).Shape.Left);
                            Dir = Math.Max(Dir, r.Table.Cell(Row, Col).Shape.Left + r.Table.Cell(Row, Col).Shape.Width);
                            Topo = Math.Min(Topo, r.Table.Cell(Row, Col).Shape.Top);
                            Baixo = Math.Max(Baixo, r.Table.Cell(Row, Col).Shape.Top + r.Table.Cell(Row, Col).Shape.Height);
                        }
                    }
                }
            }
            else
            {
                Esq = r.Left() - 1;
                Dir = r.Left() + r.Width() + 1;
                Topo = r.Top() - 1;
                Baixo = r.Top() + r.Height() + 1;
            }

            var sld = PowerPointApplication1.ActiveSlide(true, false);
            var s = sld.Shapes.AddShape(Microsoft.Office.Core.MsoAutoShapeType.msoShapeRectangle, Esq, Topo, Dir - Esq, Baixo - Topo);
            s.Fill.Visible = Microsoft.Office.Core.MsoTriState.msoTrue;
            // Both fill colours are set to white, so a solid or a pattern fill shows the same
            // colour.
            s.Fill.BackColor.RGB = System.Drawing.ColorTranslator.ToOle(Color.FromArgb(255, 255, 255));
            s.Fill.ForeColor.RGB = System.Drawing.ColorTranslator.ToOle(Color.FromArgb(255, 255, 255));
            s.Fill.Transparency = 0.2f;
            s.Line.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;

            s.Tags.Add("CrashComboTag", "CrashComboBox");
            s.Select(Microsoft.Office.Core.MsoTriState.msoTrue);
        }
    }

    /// <summary>
    /// Shrinks the first selected shape by 0.1 cm in each dimension and moves it in by half that,
    /// keeping its centre; sizes clamp at 0.
    /// </summary>
    internal static void ShrinkSelectedShape()
    {
        Microsoft.Office.Interop.PowerPoint.Application PowerPointApplication1 = PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>();
        if (PowerPointApplication1.ActiveWindow.Selection.Type == Office.PpSelectionType.ppSelectionShapes)
        {
            var obj = PowerPointApplication1.ActiveWindow.Selection.ShapeRange[1];


            // Example: a 5 cm wide shape becomes 4.9 cm wide and shifts right 0.05 cm, so each
            // edge moves in by 0.05 cm.
            var newWidth = Math.Max(obj.Width - 0.1f.CentimeterToPoints(), 0);
            var newHeight = Math.Max(obj.Height - 0.1f.CentimeterToPoints(), 0);
            obj.Width = newWidth;

            // Once a dimension reaches 0 the offset is skipped, so repeated calls on a collapsed
            // shape do not keep moving it.
            if (newWidth > 0f)
            {
                obj.Left += 0.05f.CentimeterToPoints();
            }

            obj.Height = newHeight;

            if (newHeight > 0f)
            {
                obj.Top += 0.05f.CentimeterToPoints();
            }

        }
    }

    /// <summary>
    /// Reverses ShrinkSelectedShape: it grows each dimension by 0.1 cm and moves left and top out
    /// by 0.05 cm, with no upper bound.
    /// </summary>
    internal static void EnlargeSelectedShape()
    {
        Microsoft.Office.Interop.PowerPoint.Application PowerPointApplication1 = PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>();
        if (PowerPointApplication1.ActiveWindow.Selection.Type == Office.PpSelectionType.ppSelectionShapes)
        {
            var obj = PowerPointApplication1.ActiveWindow.Selection.ShapeRange[1];
            obj.Left = obj.Left - 0.05f.CentimeterToPoints();
            obj.Width = obj.Width + 0.1f.CentimeterToPoints();
            obj.Top = obj.Top - 0.05f.CentimeterToPoints();
            obj.Height = obj.Height + 0.1f.CentimeterToPoints();
        }
    }

    internal static void DecreaseLineWeight()
    {
        Microsoft.Office.Interop.PowerPoint.Application PowerPointApplication1 = PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>();
        if (PowerPointApplication1.ActiveWindow.Selection.Type == Office.PpSelectionType.ppSelectionShapes)
        {
            var obj = PowerPointApplication1.ActiveWindow.Selection.ShapeRange[1];
            // A shape without a visible outline is left unchanged by both line-weight methods.
            if (obj.Line.Visible == MsoTriState.msoTrue)
            {
                // Steps down by 0.5 point with a floor of 0.25: 2 becomes 1.5, 0.5 becomes 0.25,
                // and 0.25 stays 0.25.
                var newWeight = Math.Max(obj.Line.Weight - 0.5f, 0.25f);
                obj.Line.Weight = newWeight;
            }
        }
    }

    internal static void IncreaseLineWeight()
    {
        Microsoft.Office.Interop.PowerPoint.Application PowerPointApplication1 = PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>();
        if (PowerPointApplication1.ActiveWindow.Selection.Type == Office.PpSelectionType.ppSelectionShapes)
        {
            var obj = PowerPointApplication1.ActiveWindow.Selection.ShapeRange[1];
            if (obj.Line.Visible == MsoTriState.msoTrue)
            {
                // Weights under 0.5 snap up to 0.5 instead of adding, so 0.25 becomes 0.5, while 1
                // becomes 1.5.
                if ((double)obj.Line.Weight < 0.5)
                    obj.Line.Weight = 0.5f;
                else
                    obj.Line.Weight += 0.5f;
            }
        }
    }
}
