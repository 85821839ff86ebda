/*
 * Implements PowerPoint commands that align, size, stack, center, swap and reformat the shapes in
 * the current selection, plus commands that merge text shapes, split a table into rectangles, snap
 * shapes to table cells and split a text shape at the cursor. Most multi-shape commands pick a
 * reference shape with GetReferenceShapeIndex and run only when HasMultipleShapesSelected is true.
 * Single-action overloads call StartNewUndoEntry and then pass NewUndo=false to the worker, so one
 * user action becomes one undo step. Composite commands start one entry and chain several workers
 * in a fixed order, each of which reads the live selection again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Analytics;
using Pridania.Miriro.Common.Configuration;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Extensions.Mso;
using Pridania.Miriro.Common.Forms;
using Pridania.Miriro.Common.Utils;
using Pridania.Miriro.Common.Properties;
using Pridania.Miriro.Ppt.Base.Service;

/// <summary>
/// Static-only command set. Every method works on the 1-based COM ShapeRange of the active window's
/// selection, re-reading it on each access instead of caching it, so each step sees the positions
/// earlier steps just wrote.
/// </summary>
internal sealed class ShapeAlignmentCommands
{
    /// <summary>
    /// Returns the 1-based index of the reference shape: 1 when the RefShapeInSelection setting is
    /// exactly "First", otherwise the selection count, which is the last shape. For example, with
    /// three shapes selected and any other setting value, the result is 3.
    /// </summary>
    public static int GetReferenceShapeIndex()
    {
        int result = 0;
        // The comparison is an exact, case-sensitive string match, so any other stored value falls
        // through to the last shape.
        if (PridaniaFactory.GetInstance<Settings>().RefShapeInSelection.Value == "First")
        {
            result = 1;
        }
        else
        {
            result = PridaniaFactory.GetInstance<Application>().ActiveWindow.Selection.ShapeRange.Count;
        }
        return result;
    }

    #region AlignLefts ("AlignLefts")

    /// <summary>
    /// Convenience overload: resolves the reference from settings and passes false on, so at most
    /// one undo entry is opened.
    /// </summary>
    internal static void AlignLefts(Application TargetApp, bool NewUndo)
    {
        if (NewUndo)
        {
            TargetApp.StartNewUndoEntry();
        }
        AlignLefts(TargetApp, GetReferenceShapeIndex(), false);
    }

    /// <summary>
    /// Aligns left edges to the reference shape's current left edge. PowerPoint's own Align moves
    /// shapes to the group's extreme edge, so the whole group is then shifted back by how far the
    /// reference moved.
    /// </summary>
    internal static void AlignLefts(Application TargetApp, int RefShapeIndex, bool NewUndo)
    {
        if (NewUndo)
        {
            TargetApp.StartNewUndoEntry();
        }
        if (HasMultipleShapesSelected(TargetApp))
        {
            // The reference position must be captured before Align runs, because Align may move
            // the reference itself.
            float left = TargetApp.ActiveWindow.Selection.ShapeRange[RefShapeIndex].Left;
            // msoFalse aligns the shapes relative to each other rather than to the slide.
            TargetApp.ActiveWindow.Selection.ShapeRange.Align(MsoAlignCmd.msoAlignLefts, MsoTriState.msoFalse);
            // Worked example: the reference is at Left 100 and another shape at 50. Align moves
            // both to 50, gap = 100 - 50 = 50, and adding 50 to every shape puts both left edges
            // at 100.
            float gap = left - TargetApp.ActiveWindow.Selection.ShapeRange[RefShapeIndex].Left;
            // Every shape is shifted, the reference included, so the reference returns to where it
            // started.
            for (int i = 1; i <= TargetApp.ActiveWindow.Selection.ShapeRange.Count; i++)
            {
                TargetApp.ActiveWindow.Selection.ShapeRange[i].Left += gap;
            }
        }
    }

    #endregion AlignLefts ("AlignLefts")

    #region AlignRights ("AlignRights")

    internal static void AlignRights(Application TargetApp, bool NewUndo)
    {
        if (NewUndo)
        {
            TargetApp.StartNewUndoEntry();
        }
        AlignRights(TargetApp, GetReferenceShapeIndex(), false);
    }

    /// <summary>
    /// Same shift-back scheme as AlignLefts, using msoAlignRights. Correcting with Left is enough
    /// because Align does not resize the reference, so its Left moves by exactly as much as its
    /// right edge.
    /// </summary>
    internal static void AlignRights(Application TargetApp, int RefShapeIndex, bool NewUndo)
    {
        if (NewUndo)
        {
            TargetApp.StartNewUndoEntry();
        }
        if (HasMultipleShapesSelected(TargetApp))
        {
            float left = TargetApp.ActiveWindow.Selection.ShapeRange[RefShapeIndex].Left;
            TargetApp.ActiveWindow.Selection.ShapeRange.Align(MsoAlignCmd.msoAlignRights, MsoTriState.msoFalse);
            float gap = left - TargetApp.ActiveWindow.Selection.ShapeRange[RefShapeIndex].Left;
            for (int i = 1; i <= TargetApp.ActiveWindow.Selection.ShapeRange.Count; i++)
            {
                TargetApp.ActiveWindow.Selection.ShapeRange[i].Left += gap;
            }
        }
    }

    #endregion AlignRights ("AlignRights")

    #region AlignCenters ("AlignCenters")

    internal static void AlignCenters(Application TargetApp, bool NewUndo)
    {
        if (NewUndo)
        {
            TargetApp.StartNewUndoEntry();
        }
        AlignCenters(TargetApp, GetReferenceShapeIndex(), false);
    }

    /// <summary>
    /// Same shift-back scheme with msoAlignCenters: after the correction, every horizontal center
    /// lies on the reference's original center.
    /// </summary>
    internal static void AlignCenters(Application TargetApp, int RefShapeIndex, bool NewUndo)
    {
        if (NewUndo)
        {
            TargetApp.StartNewUndoEntry();
        }
        if (HasMultipleShapesSelected(TargetApp))
        {
            float left = TargetApp.ActiveWindow.Selection.ShapeRange[RefShapeIndex].Left;
            TargetApp.ActiveWindow.Selection.ShapeRange.Align(MsoAlignCmd.msoAlignCenters, MsoTriState.msoFalse);
            float gap = left - TargetApp.ActiveWindow.Selection.ShapeRange[RefShapeIndex].Left;
            for (int i = 1; i <= TargetApp.ActiveWindow.Selection.ShapeRange.Count; i++)
            {
                TargetApp.ActiveWindow.Selection.ShapeRange[i].Left += gap;
            }
        }
    }

    #endregion AlignCenters ("AlignCenters")

    #region AlignTops ("AlignTops")

    internal static void AlignTops(Application TargetApp, bool NewUndo)
    {
        if (NewUndo)
        {
            TargetApp.StartNewUndoEntry();
        }
        AlignTops(TargetApp, GetReferenceShapeIndex(), false);
    }

    /// <summary>
    /// Vertical counterpart of AlignLefts. Top edges end at the reference's original Top, using Top
    /// for both the measurement and the correction.
    /// </summary>
    internal static void AlignTops(Application TargetApp, int RefShapeIndex, bool NewUndo)
    {
        if (NewUndo)
        {
            TargetApp.StartNewUndoEntry();
        }
        if (HasMultipleShapesSelected(TargetApp))
        {
            float top = TargetApp.ActiveWindow.Selection.ShapeRange[RefShapeIndex].Top;
            TargetApp.ActiveWindow.Selection.ShapeRange.Align(MsoAlignCmd.msoAlignTops, MsoTriState.msoFalse);
            // Example: the reference is at Top 40 and Align moves everything to 10, so gap = 30
            // and every shape moves down 30.
            float gap = top - TargetApp.ActiveWindow.Selection.ShapeRange[RefShapeIndex].Top;
            for (int i = 1; i <= TargetApp.ActiveWindow.Selection.ShapeRange.Count; i++)
            {
                TargetApp.ActiveWindow.Selection.ShapeRange[i].Top += gap;
            }
        }
    }

    #endregion AlignTops ("AlignTops")

    #region AlignBottoms ("AlignBottoms")

    internal static void AlignBottoms(Application TargetApp, bool NewUndo)
    {
        if (NewUndo)
        {
            TargetApp.StartNewUndoEntry();
        }
        AlignBottoms(TargetApp, GetReferenceShapeIndex(), false);
    }

    /// <summary>
    /// Aligns bottoms to the reference's original bottom edge. The Top delta of the unresized
    /// reference equals its bottom-edge delta.
    /// </summary>
    internal static void AlignBottoms(Application TargetApp, int RefShapeIndex, bool NewUndo)
    {
        if (NewUndo)
        {
            TargetApp.StartNewUndoEntry();
        }
        if (HasMultipleShapesSelected(TargetApp))
        {
            float top = TargetApp.ActiveWindow.Selection.ShapeRange[RefShapeIndex].Top;
            TargetApp.ActiveWindow.Selection.ShapeRange.Align(MsoAlignCmd.msoAlignBottoms, MsoTriState.msoFalse);
            float gap = top - TargetApp.ActiveWindow.Selection.ShapeRange[RefShapeIndex].Top;
            for (int i = 1; i <= TargetApp.ActiveWindow.Selection.ShapeRange.Count; i++)
            {
                TargetApp.ActiveWindow.Selection.ShapeRange[i].Top += gap;
            }
        }
    }

    #endregion AlignBottoms ("AlignBottoms")

    #region AlignMiddles ("AlignMiddles")

    internal static void AlignMiddles(Application TargetApp, bool NewUndo)
    {
        if (NewUndo)
        {
            TargetApp.StartNewUndoEntry();
        }
        AlignMiddles(TargetApp, GetReferenceShapeIndex(), false);
    }

    /// <summary>
    /// Aligns vertical middles to the reference's original middle, using the same Top-delta
    /// correction.
    /// </summary>
    internal static void AlignMiddles(Application TargetApp, int RefShapeIndex, bool NewUndo)
    {
        if (NewUndo)
        {
            TargetApp.StartNewUndoEntry();
        }
        if (HasMultipleShapesSelected(TargetApp))
        {
            float top = TargetApp.ActiveWindow.Selection.ShapeRange[RefShapeIndex].Top;
            TargetApp.ActiveWindow.Selection.ShapeRange.Align(MsoAlignCmd.msoAlignMiddles, MsoTriState.msoFalse);
            float gap = top - TargetApp.ActiveWindow.Selection.ShapeRange[RefShapeIndex].Top;
            for (int i = 1; i <= TargetApp.ActiveWindow.Selection.ShapeRange.Count; i++)
            {
                TargetApp.ActiveWindow.Selection.ShapeRange[i].Top += gap;
            }
        }
    }

    #endregion AlignMiddles ("AlignMiddles")

    #region MatchWidths ("MatchWidths")

    /// <summary>
    /// Copies the reference shape's Width to every selected shape, the reference included, which
    /// leaves it unchanged. Positions are not adjusted here.
    /// </summary>
    internal static void MatchWidths(Application TargetApp, bool NewUndo)
    {
        if (NewUndo)
        {
            TargetApp.StartNewUndoEntry();
        }
        if (HasMultipleShapesSelected(TargetApp))
        {
            // The reference index comes from settings on every call, so this method has no index
            // parameter.
            float width = TargetApp.ActiveWindow.Selection.ShapeRange[GetReferenceShapeIndex()].Width;
            for (int i = 1; i <= TargetApp.ActiveWindow.Selection.ShapeRange.Count; i++)
            {
                TargetApp.ActiveWindow.Selection.ShapeRange[i].Width = width;
            }
        }
    }

    #endregion MatchWidths ("MatchWidths")

    #region MatchHeights ("MatchHeights")

    /// <summary>
    /// Height counterpart of MatchWidths, copying the reference's Height to each selected shape.
    /// </summary>
    internal static void MatchHeights(Application TargetApp, bool NewUndo)
    {
        if (NewUndo)
        {
            TargetApp.StartNewUndoEntry();
        }
        if (HasMultipleShapesSelected(TargetApp))
        {
            float height = TargetApp.ActiveWindow.Selection.ShapeRange[GetReferenceShapeIndex()].Height;
            for (int i = 1; i <= TargetApp.ActiveWindow.Selection.ShapeRange.Count; i++)
            {
                TargetApp.ActiveWindow.Selection.ShapeRange[i].Height = height;
            }
        }
    }

    #endregion MatchHeights ("MatchHeights")

    #region MatchSizes ("MatchSizes")

    /// <summary>
    /// Always opens its own undo entry, then matches widths before heights. Both inner calls pass
    /// false, so one undo reverts the resize.
    /// </summary>
    internal static void MatchSizes(Application TargetApp)
    {
        TargetApp.StartNewUndoEntry();
        if (HasMultipleShapesSelected(TargetApp))
        {
            MatchWidths(TargetApp, false);
            MatchHeights(TargetApp, false);
        }
    }

    #endregion MatchSizes ("MatchSizes")

    #region ShiftLeftward ("ShiftLeftward")

    /// <summary>
    /// Always opens an undo entry, then places every other shape directly left of the reference
    /// shape.
    /// </summary>
    internal static void ShiftLeftward(Application TargetApp)
    {
        TargetApp.StartNewUndoEntry();
        ShiftLeftward(TargetApp, GetReferenceShapeIndex(), false);
    }

    /// <summary>
    /// Moves the reference out of the way, runs a right-edge alignment against it, then moves it
    /// back. The net result is that the other shapes' right edges sit on the reference's left edge.
    /// </summary>
    internal static void ShiftLeftward(Application TargetApp, int RefShapeIndex, bool NewUndo)
    {
        if (NewUndo)
        {
            TargetApp.StartNewUndoEntry();
        }
        if (HasMultipleShapesSelected(TargetApp))
        {
            // Example: the reference is at Left 200 and width 80. It moves to 120, so its right
            // edge now lies at its old Left of 200.
            TargetApp.ActiveWindow.Selection.ShapeRange[RefShapeIndex].Left -= ShapeExtensions.Width(TargetApp.ActiveWindow.Selection.ShapeRange[RefShapeIndex]);
            // This overload re-reads the reference index from settings rather than using
            // RefShapeIndex. It aligns every right edge to 200, then shifts the group back by the
            // reference's Left delta.
            AlignRights(TargetApp, false);
            // Restores the reference to Left 200. The others keep their right edges at 200,
            // touching the reference's left side.
            TargetApp.ActiveWindow.Selection.ShapeRange[RefShapeIndex].Left += ShapeExtensions.Width(TargetApp.ActiveWindow.Selection.ShapeRange[RefShapeIndex]);
        }
    }

    #endregion ShiftLeftward ("ShiftLeftward")

    #region ShiftRightward ("ShiftRightward")

    internal static void ShiftRightward(Application TargetApp)
    {
        TargetApp.StartNewUndoEntry();
        ShiftRightward(TargetApp, GetReferenceShapeIndex(), false);
    }

    /// <summary>
    /// Mirror of ShiftLeftward. The reference moves right by its width, AlignLefts puts every left
    /// edge on that temporary Left, which is the reference's original right edge, and the reference
    /// moves back. The other shapes end up directly to its right.
    /// </summary>
    internal static void ShiftRightward(Application TargetApp, int RefShapeIndex, bool NewUndo)
    {
        if (NewUndo)
        {
            TargetApp.StartNewUndoEntry();
        }
        if (HasMultipleShapesSelected(TargetApp))
        {
            TargetApp.ActiveWindow.Selection.ShapeRange[RefShapeIndex].Left += ShapeExtensions.Width(TargetApp.ActiveWindow.Selection.ShapeRange[RefShapeIndex]);
            AlignLefts(TargetApp, false);
            TargetApp.ActiveWindow.Selection.ShapeRange[RefShapeIndex].Left -= ShapeExtensions.Width(TargetApp.ActiveWindow.Selection.ShapeRange[RefShapeIndex]);
        }
    }

    #endregion ShiftRightward ("ShiftRightward")

    #region ShiftUpward ("ShiftUpward")

    internal static void ShiftUpward(Application TargetApp)
    {
        TargetApp.StartNewUndoEntry();
        ShiftUpward(TargetApp, GetReferenceShapeIndex(), false);
    }

    /// <summary>
    /// Vertical version. The reference is lifted by its own height, AlignBottoms puts every bottom
    /// on its temporary bottom, which equals its original Top, and it is lowered again. The others
    /// end up directly above it.
    /// </summary>
    internal static void ShiftUpward(Application TargetApp, int RefShapeIndex, bool NewUndo)
    {
        if (NewUndo)
        {
            TargetApp.StartNewUndoEntry();
        }
        if (HasMultipleShapesSelected(TargetApp))
        {
            TargetApp.ActiveWindow.Selection.ShapeRange[RefShapeIndex].Top -= ShapeExtensions.Height(TargetApp.ActiveWindow.Selection.ShapeRange[RefShapeIndex]);
            AlignBottoms(TargetApp, false);
            TargetApp.ActiveWindow.Selection.ShapeRange[RefShapeIndex].Top += ShapeExtensions.Height(TargetApp.ActiveWindow.Selection.ShapeRange[RefShapeIndex]);
        }
    }

    #endregion ShiftUpward ("ShiftUpward")

    #region ShiftDownward ("ShiftDownward")

    internal static void ShiftDownward(Application TargetApp)
    {
        TargetApp.StartNewUndoEntry();
        ShiftDownward(TargetApp, GetReferenceShapeIndex(), false);
    }

    /// <summary>
    /// The reference is pushed down by its height and AlignTops aligns all tops to its original
    /// bottom edge before it returns. The others end up directly below it.
    /// </summary>
    internal static void ShiftDownward(Application TargetApp, int RefShapeIndex, bool NewUndo)
    {
        if (NewUndo)
        {
            TargetApp.StartNewUndoEntry();
        }
        if (HasMultipleShapesSelected(TargetApp))
        {
            TargetApp.ActiveWindow.Selection.ShapeRange[RefShapeIndex].Top += ShapeExtensions.Height(TargetApp.ActiveWindow.Selection.ShapeRange[RefShapeIndex]);
            AlignTops(TargetApp, false);
            TargetApp.ActiveWindow.Selection.ShapeRange[RefShapeIndex].Top -= ShapeExtensions.Height(TargetApp.ActiveWindow.Selection.ShapeRange[RefShapeIndex]);
        }
    }

    #endregion ShiftDownward ("ShiftDownward")

    #region StackToLeft ("StackToLeft")

    /// <summary>
    /// Chains the shapes leftward in selection order. Shape 1 stays put and each later shape is
    /// placed so its right edge meets the left edge of the shape before it.
    /// </summary>
    internal static void StackToLeft(Application TargetApp, bool NewUndo)
    {
        if (NewUndo)
        {
            TargetApp.StartNewUndoEntry();
        }
        if (HasMultipleShapesSelected(TargetApp))
        {
            for (int i = 2; i <= TargetApp.ActiveWindow.Selection.ShapeRange.Count; i++)
            {
                // The loop runs in order, so shape i - 1 already has its new position. Example:
                // shape 1 at Left 300 and shape 2 of width 100 give shape 2 a Left of 200, plus
                // the LeftDiffOfRotatedShape value of shape 2.
                TargetApp.ActiveWindow.Selection.ShapeRange[i].Left = ShapeExtensions.Left(TargetApp.ActiveWindow.Selection.ShapeRange[i - 1]) - ShapeExtensions.Width(TargetApp.ActiveWindow.Selection.ShapeRange[i]) + TargetApp.ActiveWindow.Selection.ShapeRange[i].LeftDiffOfRotatedShape();
            }
        }
    }

    #endregion StackToLeft ("StackToLeft")

    #region StackToRight ("StackToRight")

    /// <summary>
    /// Chains shapes rightward. Each shape from index 2 gets a Left equal to the previous shape's
    /// Left plus that shape's width, plus its own LeftDiffOfRotatedShape value.
    /// </summary>
    internal static void StackToRight(Application TargetApp, bool NewUndo)
    {
        if (NewUndo)
        {
            TargetApp.StartNewUndoEntry();
        }
        if (HasMultipleShapesSelected(TargetApp))
        {
            for (int i = 2; i <= TargetApp.ActiveWindow.Selection.ShapeRange.Count; i++)
            {
                TargetApp.ActiveWindow.Selection.ShapeRange[i].Left = ShapeExtensions.Left(TargetApp.ActiveWindow.Selection.ShapeRange[i - 1]) + ShapeExtensions.Width(TargetApp.ActiveWindow.Selection.ShapeRange[i - 1]) + TargetApp.ActiveWindow.Selection.ShapeRange[i].LeftDiffOfRotatedShape();
            }
        }
    }

    #endregion StackToRight ("StackToRight")

    #region StackAbove ("StackAbove")

    /// <summary>
    /// Stacks shapes upward. Each shape's bottom is placed on the previous shape's top, using the
    /// moved shape's own height and TopDiffOfRotatedShape value.
    /// </summary>
    internal static void StackAbove(Application TargetApp, bool NewUndo)
    {
        if (NewUndo)
        {
            TargetApp.StartNewUndoEntry();
        }
        if (HasMultipleShapesSelected(TargetApp))
        {
            for (int i = 2; i <= TargetApp.ActiveWindow.Selection.ShapeRange.Count; i++)
            {
                TargetApp.ActiveWindow.Selection.ShapeRange[i].Top = ShapeExtensions.Top(TargetApp.ActiveWindow.Selection.ShapeRange[i - 1]) - ShapeExtensions.Height(TargetApp.ActiveWindow.Selection.ShapeRange[i]) + TargetApp.ActiveWindow.Selection.ShapeRange[i].TopDiffOfRotatedShape();
            }
        }
    }

    #endregion StackAbove ("StackAbove")

    #region StackBelow ("StackBelow")

    /// <summary>
    /// Stacks shapes downward. Each shape's Top is set to the previous shape's Top plus that
    /// shape's height, adjusted by TopDiffOfRotatedShape.
    /// </summary>
    internal static void StackBelow(Application TargetApp, bool NewUndo)
    {
        if (NewUndo)
        {
            TargetApp.StartNewUndoEntry();
        }
        if (HasMultipleShapesSelected(TargetApp))
        {
            for (int i = 2; i <= TargetApp.ActiveWindow.Selection.ShapeRange.Count; i++)
            {
                TargetApp.ActiveWindow.Selection.ShapeRange[i].Top = ShapeExtensions.Top(TargetApp.ActiveWindow.Selection.ShapeRange[i - 1]) + ShapeExtensions.Height(TargetApp.ActiveWindow.Selection.ShapeRange[i - 1]) + TargetApp.ActiveWindow.Selection.ShapeRange[i].TopDiffOfRotatedShape();
            }
        }
    }

    #endregion StackBelow ("StackBelow")

    #region CenterHorizontally ("CenterHorizontally")

    /// <summary>
    /// Leaves the reference in place and moves every other shape so that its horizontal center lies
    /// on the reference's Left.
    /// </summary>
    internal static void CenterHorizontally(Application TargetApp, bool NewUndo)
    {
        if (NewUndo)
        {
            TargetApp.StartNewUndoEntry();
        }
        if (HasMultipleShapesSelected(TargetApp))
        {
            int shapeRangeCount = GetReferenceShapeIndex();
            float left = TargetApp.ActiveWindow.Selection.ShapeRange[shapeRangeCount].Left;
            for (int i = 1; i <= TargetApp.ActiveWindow.Selection.ShapeRange.Count; i++)
            {
                if (i != shapeRangeCount)
                {
                    // Example: the reference Left is 100 and a shape is 40 wide, so its Left
                    // becomes 80 and its center is at 100. Only Left changes.
                    TargetApp.ActiveWindow.Selection.ShapeRange[i].Left = left - (TargetApp.ActiveWindow.Selection.ShapeRange[i].Width / 2f);
                }
            }
        }
    }

    #endregion CenterHorizontally ("CenterHorizontally")

    #region AlignToRightEdges ("AlignToRightEdges")

    /// <summary>
    /// Moves each non-reference shape horizontally so that its center lies on the reference's right
    /// edge, Left + Width.
    /// </summary>
    internal static void AlignToRightEdges(Application TargetApp, bool NewUndo)
    {
        if (NewUndo)
        {
            TargetApp.StartNewUndoEntry();
        }
        if (HasMultipleShapesSelected(TargetApp))
        {
            int shapeRangeCount = GetReferenceShapeIndex();
            // Example: the reference is at Left 100 and width 50, so the target x is 150. A
            // 40-wide shape then gets Left 130.
            float center = TargetApp.ActiveWindow.Selection.ShapeRange[shapeRangeCount].Left + TargetApp.ActiveWindow.Selection.ShapeRange[shapeRangeCount].Width;
            for (int i = 1; i <= TargetApp.ActiveWindow.Selection.ShapeRange.Count; i++)
            {
                if (i != shapeRangeCount)
                {
                    TargetApp.ActiveWindow.Selection.ShapeRange[i].Left = center - (TargetApp.ActiveWindow.Selection.ShapeRange[i].Width / 2f);
                }
            }
        }
    }

    #endregion AlignToRightEdges ("AlignToRightEdges")

    #region CenterVertically ("CenterVertically")

    /// <summary>
    /// Vertical analogue of CenterHorizontally: every other shape's vertical center is put on the
    /// reference's Top.
    /// </summary>
    internal static void CenterVertically(Application TargetApp, bool NewUndo)
    {
        if (NewUndo)
        {
            TargetApp.StartNewUndoEntry();
        }
        if (HasMultipleShapesSelected(TargetApp))
        {
            int shapeRangeCount = GetReferenceShapeIndex();
            float top = TargetApp.ActiveWindow.Selection.ShapeRange[shapeRangeCount].Top;
            for (int i = 1; i <= TargetApp.ActiveWindow.Selection.ShapeRange.Count; i++)
            {
                if (i != shapeRangeCount)
                {
                    TargetApp.ActiveWindow.Selection.ShapeRange[i].Top = top - (TargetApp.ActiveWindow.Selection.ShapeRange[i].Height / 2f);
                }
            }
        }
    }

    #endregion CenterVertically ("CenterVertically")

    #region AlignToBottomEdges ("AlignToBottomEdges")

    /// <summary>
    /// Puts each non-reference shape's vertical center on the reference's bottom edge. Example:
    /// reference Top 20 and Height 60 give y = 80, so a 30-high shape gets Top 65.
    /// </summary>
    internal static void AlignToBottomEdges(Application TargetApp, bool NewUndo)
    {
        if (NewUndo)
        {
            TargetApp.StartNewUndoEntry();
        }
        if (HasMultipleShapesSelected(TargetApp))
        {
            int shapeRangeCount = GetReferenceShapeIndex();
            float center = TargetApp.ActiveWindow.Selection.ShapeRange[shapeRangeCount].Top + TargetApp.ActiveWindow.Selection.ShapeRange[shapeRangeCount].Height;
            for (int i = 1; i <= TargetApp.ActiveWindow.Selection.ShapeRange.Count; i++)
            {
                if (i != shapeRangeCount)
                {
                    TargetApp.ActiveWindow.Selection.ShapeRange[i].Top = center - (TargetApp.ActiveWindow.Selection.ShapeRange[i].Height / 2f);
                }
            }
        }
    }

    #endregion AlignToBottomEdges ("AlignToBottomEdges")

    #region CenterOnBothAxes ("CenterOnBothAxes")

    /// <summary>
    /// One undo step that runs the horizontal pass and then the vertical pass. Each pass touches
    /// only one coordinate, so they do not undo each other.
    /// </summary>
    internal static void CenterOnBothAxes(Application TargetApp)
    {
        TargetApp.StartNewUndoEntry();
        CenterHorizontally(TargetApp, false);
        CenterVertically(TargetApp, false);
    }

    #endregion CenterOnBothAxes ("CenterOnBothAxes")

    #region CenterXAndAlignMiddles ("CenterXAndAlignMiddles")

    /// <summary>
    /// Horizontal pass from CenterHorizontally followed by AlignMiddles. AlignMiddles only changes
    /// Top, so the x positions from the first call are kept.
    /// </summary>
    internal static void CenterXAndAlignMiddles(Application TargetApp)
    {
        TargetApp.StartNewUndoEntry();
        CenterHorizontally(TargetApp, false);
        AlignMiddles(TargetApp, false);
    }

    #endregion CenterXAndAlignMiddles ("CenterXAndAlignMiddles")

    #region CenterXAndAlignBottoms ("CenterXAndAlignBottoms")

    /// <summary>
    /// Centers shapes on the reference's left x, then places their vertical centers on the
    /// reference's bottom edge. Both steps share one undo entry.
    /// </summary>
    internal static void CenterXAndAlignBottoms(Application TargetApp)
    {
        TargetApp.StartNewUndoEntry();
        CenterHorizontally(TargetApp, false);
        AlignToBottomEdges(TargetApp, false);
    }

    #endregion CenterXAndAlignBottoms ("CenterXAndAlignBottoms")

    #region CenterYAndAlignCenters ("CenterYAndAlignCenters")

    /// <summary>
    /// AlignCenters changes only Left and CenterVertically only Top, so the two steps combine into
    /// a single undo entry without conflict.
    /// </summary>
    internal static void CenterYAndAlignCenters(Application TargetApp)
    {
        TargetApp.StartNewUndoEntry();
        AlignCenters(TargetApp, false);
        CenterVertically(TargetApp, false);
    }

    #endregion CenterYAndAlignCenters ("CenterYAndAlignCenters")

    #region AlignCentersAndBottoms ("AlignCentersAndBottoms")

    /// <summary>
    /// Aligns horizontal centers via the built-in Align, then centers each shape vertically on the
    /// reference's bottom edge.
    /// </summary>
    internal static void AlignCentersAndBottoms(Application TargetApp)
    {
        TargetApp.StartNewUndoEntry();
        AlignCenters(TargetApp, false);
        AlignToBottomEdges(TargetApp, false);
    }

    #endregion AlignCentersAndBottoms ("AlignCentersAndBottoms")

    #region AlignRightEdgesAndCenterY ("AlignRightEdgesAndCenterY")

    /// <summary>
    /// Puts shape centers on the reference's right edge horizontally and on its Top vertically, as
    /// one undo step.
    /// </summary>
    internal static void AlignRightEdgesAndCenterY(Application TargetApp)
    {
        TargetApp.StartNewUndoEntry();
        AlignToRightEdges(TargetApp, false);
        CenterVertically(TargetApp, false);
    }

    #endregion AlignRightEdgesAndCenterY ("AlignRightEdgesAndCenterY")

    #region AlignRightEdgesAndMiddles ("AlignRightEdgesAndMiddles")

    /// <summary>
    /// Centers shapes on the reference's right edge, then aligns their vertical middles to the
    /// reference's middle.
    /// </summary>
    internal static void AlignRightEdgesAndMiddles(Application TargetApp)
    {
        TargetApp.StartNewUndoEntry();
        AlignToRightEdges(TargetApp, false);
        AlignMiddles(TargetApp, false);
    }

    #endregion AlignRightEdgesAndMiddles ("AlignRightEdgesAndMiddles")

    #region AlignRightEdgesAndBottoms ("AlignRightEdgesAndBottoms")

    /// <summary>
    /// Centers every other shape on the reference's bottom-right corner, one axis per step.
    /// </summary>
    internal static void AlignRightEdgesAndBottoms(Application TargetApp)
    {
        TargetApp.StartNewUndoEntry();
        AlignToRightEdges(TargetApp, false);
        AlignToBottomEdges(TargetApp, false);
    }

    #endregion AlignRightEdgesAndBottoms ("AlignRightEdgesAndBottoms")

    #region PropagateFormat ("PropagateFormat")

    /// <summary>
    /// Copies the reference shape's formatting to every other selected shape using PowerPoint's
    /// pick-up and apply format clipboard.
    /// </summary>
    internal static void PropagateFormat(Application TargetApp, bool NewUndo)
    {
        if (NewUndo)
        {
            TargetApp.StartNewUndoEntry();
        }
        if (HasMultipleShapesSelected(TargetApp))
        {
            int shapeRangeCount = GetReferenceShapeIndex();
            // PickUp must run before the loop; Apply only pastes whatever formatting was last
            // picked up.
            TargetApp.ActiveWindow.Selection.ShapeRange[shapeRangeCount].PickUp();
            for (int i = 1; i <= TargetApp.ActiveWindow.Selection.ShapeRange.Count; i++)
            {
                if (i != shapeRangeCount)
                {
                    TargetApp.ActiveWindow.Selection.ShapeRange[i].Apply();
                }
            }
        }
    }

    #endregion PropagateFormat ("PropagateFormat")

    #region MergeSelectedTextIntoShape ("MergeSelectedTextIntoShape")

    /// <summary>
    /// Merges the text of the selected text shapes into one target shape, deletes the others, and
    /// sizes the target to the selection's original bounding box. When newShape is null, the target
    /// is the left-most text shape, with ties broken by top-most.
    /// </summary>
    internal static void MergeSelectedTextIntoShape(Application TargetApp, bool NewUndo, Shape newShape)
    {
        if (NewUndo)
        {
            TargetApp.StartNewUndoEntry();
        }
        if (HasMultipleShapesSelected(TargetApp))
        {
            // Shapes without a text frame are left out here, and the loop below skips them, so
            // they survive the merge. Min is called on this list later, so the selection needs at
            // least one text shape.
            List<Shape> textshapes = TargetApp.ActiveWindow.Selection.ShapeRange.ToShapeList()
                .Where(s => s.HasTextFrame == MsoTriState.msoTrue).ToList();
            if (newShape == null)
            {
                // set left and top to left-most/top-most shape
                float left = textshapes.Min(s => s.Left);
                // Exact float equality keeps only the shapes sharing the minimum Left. The Top
                // filter is applied only when more than one shape is tied.
                textshapes = textshapes.Where(s => s.Left == left).ToList();
                if (textshapes.Count() > 1)
                {
                    float top = textshapes.Min(s => s.Top);
                    textshapes = textshapes.Where(s => s.Top == top).ToList();
                }
                // After both filters, any remaining tie is settled by list order.
                newShape = textshapes[0];
            }
            // The bounds are captured before any shape is deleted, so they cover the whole
            // original selection.
            float left_pos = ShapeRangeExtension.Left(TargetApp.ActiveWindow.Selection.ShapeRange);
            float top_pos = ShapeRangeExtension.Top(TargetApp.ActiveWindow.Selection.ShapeRange);
            float height = ShapeRangeExtension.Height(TargetApp.ActiveWindow.Selection.ShapeRange);
            float width = ShapeRangeExtension.Width(TargetApp.ActiveWindow.Selection.ShapeRange);

            // Walking from the last index down means any change to the range after a delete only
            // affects indices already visited.
            for (int i = TargetApp.ActiveWindow.Selection.ShapeRange.Count; i >= 1; i--)
            {
                if (TargetApp.ActiveWindow.Selection.ShapeRange[i] != newShape && TargetApp.ActiveWindow.Selection.ShapeRange[i].HasTextFrame == MsoTriState.msoTrue)
                {
                    // Each text is appended after a newline. Because the walk is reversed,
                    // selecting A, B and C with target A yields "A", then "C", then "B".
                    newShape.TextFrame2.TextRange.Text = newShape.TextFrame2.TextRange.Text + System.Environment.NewLine + TargetApp.ActiveWindow.Selection.ShapeRange[i].TextFrame2.TextRange.Text;
                    TargetApp.ActiveWindow.Selection.ShapeRange[i].Delete();
                }
            }

            // set merged shape's position and size
            newShape.Left = left_pos;
            // Position and size are set only after all deletions, from the bounds captured
            // earlier.
            newShape.Top = top_pos;
            newShape.Width = width;
            newShape.Height = height;
        }
    }

    /// <summary>
    /// Merges a given list of shapes into one target paragraph by paragraph. It copies indent,
    /// bullet, alignment and per-character font settings, deletes the sources, and stretches the
    /// target over the union of all the shapes' bounds.
    /// </summary>
    internal static void CombineParagraphsIntoShape(List<Shape> shapes, bool newUndo, Shape newShape)
    {
        PridaniaFactory.GetInstance<AnalyticsService>().Log(Resources.Analytics_Category_Geometry, Resources.Analytics_Action_Shape_Merge);
        if (newUndo)
        {
            PridaniaFactory.GetInstance<Application>().StartNewUndoEntry();
        }

        // bounds of all shapes
        float leftMost = shapes.Min(s => ShapeExtensions.Left(s));
        // wholeWidth and wholeHeight hold the maximum right and bottom edges, not sizes. Example:
        // shapes at Left 10 width 50 and Left 40 width 100 give leftMost 10 and a maximum right of
        // 140, so the final width is 130.
        float topMost = shapes.Min(s => ShapeExtensions.Top(s));
        float wholeWidth = shapes.Max(s => ShapeExtensions.Left(s) + ShapeExtensions.Width(s));
        float wholeHeight = shapes.Max(s => ShapeExtensions.Top(s) + ShapeExtensions.Height(s));

        // for new shape dimension
        if (newShape == null)
        {
            // take the left-most/top-most shape
            newShape = shapes.OrderBy(s => ShapeExtensions.Left(s))
               .ThenBy(s => ShapeExtensions.Top(s)).First();
        }

        // reverse forach to merge shapes
        for (int i = shapes.Count - 1; i >= 0; i--)
        {
            // The loop runs in reverse over the list, skipping the target and any shape without a
            // text frame. Skipped shapes are neither merged nor deleted.
            if (shapes[i] != newShape && shapes[i].HasTextFrame == MsoTriState.msoTrue)
            {
                // textranges
                var oldRange = shapes[i].TextFrame2.TextRange;
                // Arguments of -1 request all paragraphs of the range.
                var oldRangeParagraphs = oldRange.get_Paragraphs(-1, -1);

                var newRange = newShape.TextFrame2.TextRange;
                var newRangeParagraphs = newRange.get_Paragraphs(-1, -1);
                // A paragraph break is appended to the target before the source text, so that the
                // source's first paragraph starts on a new line.
                newRangeParagraphs.InsertAfter(PpFormat.ParagraphBreak);

                // replace oldRange on newRange
                for (var p = 1; p <= oldRangeParagraphs.Count; p++)
                {
                    // paragraph from old shape
                    var paragraph1 = oldRange.get_Paragraphs(p, -1);
                    // InsertAfter returns the inserted range, which becomes paragraph2 and
                    // receives the formatting copied below.
                    var paragraph2 = newRangeParagraphs.InsertAfter(paragraph1.Text);
                    var paragraphFormat1 = paragraph1.ParagraphFormat;
                    var paragraphFormat2 = paragraph2.ParagraphFormat;
                    paragraphFormat2.IndentLevel = paragraphFormat1.IndentLevel;

                    // bullet type
                    var bullet1 = paragraphFormat1.Bullet;
                    var bullet2 = paragraphFormat2.Bullet;
                    // A hidden source bullet turns the copied bullet off. A visible one copies its
                    // type, then style details only for numbered or unnumbered types.
                    if (bullet1.Visible == MsoTriState.msoTrue)
                    {
                        bullet2.Visible = MsoTriState.msoTrue;
                        bullet2.Type = bullet1.Type;

                        // numbered
                        if (bullet1.Type == MsoBulletType.msoBulletNumbered)
                        {
                            // Numbered bullets also carry style, start value and relative size, so
                            // the numbering scheme and starting number match the source.
                            bullet2.Style = bullet1.Style;
                            bullet2.StartValue = bullet1.StartValue;
                            bullet2.RelativeSize = bullet1.RelativeSize;

                            if (bullet1.UseTextColor == MsoTriState.msoTrue)
                            {
                                bullet2.UseTextColor = MsoTriState.msoTrue;
                            }
                            else
                            {
                                // When the source bullet does not follow the text color, both
                                // bullet colors are handed to the ApplyColor extension instead of
                                // setting UseTextColor.
                                bullet1.Font.Fill.ForeColor.ApplyColor(bullet2.Font.Fill.ForeColor);
                            }
                        }

                        // bulleted
                        else if (bullet1.Type == MsoBulletType.msoBulletUnnumbered)
                        {
                            if (bullet1.UseTextColor == MsoTriState.msoTrue)
                            {
                                bullet2.UseTextColor = MsoTriState.msoTrue;
                            }
                            else
                            {
                                bullet1.Font.Fill.ForeColor.ApplyColor(bullet2.Font.Fill.ForeColor);
                            }

                            // The font name is copied only when it is not null or whitespace. This
                            // avoids writing a blank name onto the target bullet.
                            if (bullet1.UseTextFont == MsoTriState.msoTrue)
                            {
                                bullet2.UseTextFont = MsoTriState.msoTrue;
                            }
                            else if (!string.IsNullOrWhiteSpace(bullet1.Font.Name))
                            {
                                bullet2.Font.Name = bullet1.Font.Name;
                            }

                            // The bullet character is copied only for unnumbered bullets.
                            bullet2.Character = bullet1.Character;
                        }
                    }
                    else
                    {
                        // Ensures the target paragraph shows no bullet when the source had none.
                        bullet2.Visible = MsoTriState.msoFalse;
                    }
                    // The COM wrappers are released explicitly in reverse order of acquisition.
                    // This frees Office interop references inside the nested loops instead of
                    // leaving them to the finalizer.
                    Marshal.ReleaseComObject(bullet2);
                    Marshal.ReleaseComObject(bullet1);

                    paragraphFormat2.LeftIndent = paragraphFormat1.LeftIndent;
                    paragraphFormat2.FirstLineIndent = paragraphFormat1.FirstLineIndent;
                    paragraphFormat2.Alignment = paragraphFormat1.Alignment;
                    Marshal.ReleaseComObject(paragraphFormat2);
                    Marshal.ReleaseComObject(paragraphFormat1);

                    // font of characters
                    var chars = paragraph2.get_Characters(-1, -1).Length;
                    // The count comes from the inserted paragraph, and positions c in both
                    // paragraphs are assumed to line up one to one.
                    for (var c = 1; c <= chars; c++)
                    {
                        var char1 = paragraph1.get_Characters(c, 1);
                        var char2 = paragraph2.get_Characters(c, 1);

                        var font1 = char1.Font;
                        var font2 = char2.Font;
                        font2.Name = font1.Name;
                        font2.Size = font1.Size;
                        font2.Bold = font1.Bold;
                        font2.Italic = font1.Italic;
                        font2.UnderlineStyle = font1.UnderlineStyle;
                        font2.BaselineOffset = font1.BaselineOffset;
                        font2.Subscript = font1.Subscript;
                        font2.Superscript = font1.Superscript;

                        var fillFormat1 = font1.Fill;
                        var fillFormat2 = font2.Fill;
                        var fillColor1 = fillFormat1.ForeColor;
                        var fillColor2 = fillFormat2.ForeColor;
                        // Only scheme and RGB colors are copied. Any other color type leaves the
                        // target character's color as it was.
                        if (fillColor1.Type == MsoColorType.msoColorTypeScheme)
                        {
                            fillColor2.ObjectThemeColor = fillColor1.ObjectThemeColor;
                        }
                        else if (fillColor1.Type == MsoColorType.msoColorTypeRGB)
                        {
                            fillColor2.RGB = fillColor1.RGB;
                        }
                        // Each per-character COM object is released inside the loop, because this
                        // runs once per character.
                        Marshal.ReleaseComObject(fillColor2);
                        Marshal.ReleaseComObject(fillColor1);
                        Marshal.ReleaseComObject(fillFormat2);
                        Marshal.ReleaseComObject(fillFormat1);
                        Marshal.ReleaseComObject(font2);
                        Marshal.ReleaseComObject(font1);
                        Marshal.ReleaseComObject(char2);
                        Marshal.ReleaseComObject(char1);
                    }
                    Marshal.ReleaseComObject(paragraph2);
                    Marshal.ReleaseComObject(paragraph1);
                }
                Marshal.ReleaseComObject(newRange);

                // delete old shape
                shapes[i].Delete();
            }
        }

        // new geometry and size
        newShape.Left = leftMost;
        // Width and height are derived from the stored maximum edges minus the minimum corner.
        newShape.Width = wholeWidth - leftMost;
        newShape.Top = topMost;
        newShape.Height = wholeHeight - topMost;
    }

    #endregion MergeSelectedTextIntoShape ("MergeSelectedTextIntoShape")

    #region RotateShapePositions ("RotateShapePositions")

    /// <summary>
    /// Cycles positions through the selected shapes inside one undo entry: each shape takes the
    /// next shape's Left and Top, and the last takes the first's. It requires a shape selection of
    /// at least two.
    /// </summary>
    internal static void RotateShapePositions()
    {
        PridaniaFactory.GetInstance<AnalyticsService>().Log(Resources.Analytics_Category_Geometry, Resources.Analytics_Action_Shape_PasteInPlace);
        PridaniaFactory.GetInstance<Application>().StartNewUndoEntry();
        Selection selection = PridaniaFactory.GetInstance<SelectionService>().Selection();
        ShapeRange pasteShapes = selection.ShapeRange;
        Execute.Call(() =>
        {
            if (selection.Type == PpSelectionType.ppSelectionShapes
                && pasteShapes.Count >= 2)
            {
                // get first left and top
                float firstLeft = pasteShapes[1].Left;
                // The first position is saved before the loop, because shape 1 is overwritten on
                // the first pass.
                float firstTop = pasteShapes[1].Top;

                // cascade to left and top
                for (int i = 1; i < pasteShapes.Count; i++)
                {
                    // Example: positions P1, P2 and P3 become P2, P3 and P1. Only Left and Top
                    // move; sizes stay.
                    pasteShapes[i].Left = pasteShapes[i + 1].Left;
                    pasteShapes[i].Top = pasteShapes[i + 1].Top;
                }

                // set last position
                pasteShapes[pasteShapes.Count].Left = firstLeft;
                // The last shape receives the saved original position of shape 1.
                pasteShapes[pasteShapes.Count].Top = firstTop;
            }
        });
    }

    #endregion RotateShapePositions ("RotateShapePositions")

    #region ExplodeTableToShapes ("ExplodeTableToShapes")

    /// <summary>
    /// Replaces a single selected table with one borderless rectangle per cell. Each rectangle
    /// copies the cell's bounds, fill and text, after which the table is deleted and the new
    /// rectangles are selected.
    /// </summary>
    internal static void ExplodeTableToShapes()
    {
        PridaniaFactory.GetInstance<AnalyticsService>().Log(Resources.Analytics_Category_Geometry, Resources.Analytics_Action_Table_Split);
        // The new rectangles are added to this slide's Shapes collection.
        Slide slide = PridaniaFactory.GetInstance<Application>().ActiveSlide(true);
        Selection selection = PridaniaFactory.GetInstance<SelectionService>().Selection();
        ShapeRange shapes = selection.ShapeRange;
        Execute.Call(() =>
        {
            List<string> names = new List<string>();
            // test table
            if (selection.Type == PpSelectionType.ppSelectionShapes
                && shapes.Count == 1
                && shapes.HasTable == MsoTriState.msoTrue)
            {
                // Cells are visited row by row, left to right, so the names list follows that
                // order.
                for (int i = 1; i <= shapes.Table.Rows.Count; i++)
                {
                    for (int j = 1; j <= shapes.Table.Columns.Count; j++)
                    {
                        // The cell's Shape supplies the bounds and the source formatting for the
                        // matching rectangle.
                        Shape shape = shapes.Table.Cell(i, j).Shape;

                        // create autoshape
                        Shape newShape = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, shape.Left, shape.Top, shape.Width, shape.Height);
                        // Names are collected so that Shapes.Range can re-select every new
                        // rectangle after the table is gone.
                        names.Add(newShape.Name);

                        // no border
                        newShape.Line.Visible = MsoTriState.msoFalse;

                        // apply props
                        Pridania.Miriro.Common.Model.Ppt.FillFormat fillFormat = new Pridania.Miriro.Common.Model.Ppt.FillFormat();
                        // The Fill and TextFrame2 model objects read from the cell via FromSource
                        // and write to the rectangle via ToTarget.
                        fillFormat.FromSource(shape.Fill);
                        fillFormat.ToTarget(newShape.Fill);
                        Pridania.Miriro.Common.Model.Ppt.TextFrame2 text = new Pridania.Miriro.Common.Model.Ppt.TextFrame2();
                        text.FromSource(shape.TextFrame2);
                        text.ToTarget(newShape.TextFrame2);
                    }
                }

                // delete old shape
                shapes.Delete();

                // select new shapes
                slide.Shapes.Range(names.ToArray()).Select();
            }

            // restore new undo entry
            PridaniaFactory.GetInstance<Application>().NewUndoEntry();
        });
    }

    #endregion ExplodeTableToShapes ("ExplodeTableToShapes")

    #region MoveShapesIntoTable ("MoveShapesIntoTable")

    /// <summary>
    /// Moves each non-table shape so that it is centered in the table cell containing its center
    /// point. It needs more than one selected shape with exactly one table among them, and
    /// otherwise shows an error message.
    /// </summary>
    internal static void MoveShapesIntoTable()
    {
        PridaniaFactory.GetInstance<AnalyticsService>().Log(Resources.Analytics_Category_Geometry, Resources.Analytics_Action_Table_FitText);
        PridaniaFactory.GetInstance<Application>().StartNewUndoEntry();
        Selection selection = PridaniaFactory.GetInstance<SelectionService>().Selection();
        ShapeRange shapes = selection.ShapeRange;
        Execute.Call(() =>
        {
            // test table
            IEnumerable<Shape> tableShapes = shapes.ToShapeList()
                .Where(s => s.Type == MsoShapeType.msoTable);
            // Both conditions are checked on the same selection, so a lone table or two tables
            // lead to the message box.
            if (shapes.Count > 1
                && tableShapes.Count() == 1)
            {
                Table table = tableShapes.First().Table;

                // test shape
                IEnumerable<Shape> selectedShapes = shapes.ToShapeList()
                .Where(s => s.Type != MsoShapeType.msoTable);
                // The center is computed once from the shape's original position, so only cells
                // containing that point can match.
                foreach (Shape shape in selectedShapes)
                {
                    // center position
                    float centerX = shape.Left + (shape.Width / 2);
                    float centerY = shape.Top + (shape.Height / 2);

                    // iterate over rows and columns
                    for (int i = 1; i <= table.Rows.Count; i++)
                    {
                        for (int j = 1; j <= table.Columns.Count; j++)
                        {
                            // The cell's Shape provides Left, Top, Width and Height in slide
                            // coordinates for the hit test.
                            Shape cell = table.Cell(i, j).Shape;

                            // test cell
                            if (centerX > cell.Left && centerX < cell.Left + cell.Width &&
                                centerY > cell.Top && centerY < cell.Top + cell.Height)
                            {
                                // The bounds test uses strict comparisons, so a center exactly on
                                // a cell border matches no cell and the shape stays put. Example:
                                // a 20x20 shape at (10,10) has center (20,20). In a cell at (0,0)
                                // of size 100x50 it moves to Left 40, Top 15.
                                shape.Left = (cell.Left + (cell.Width / 2)) - (shape.Width / 2);
                                shape.Top = (cell.Top + (cell.Height / 2)) - (shape.Height / 2);
                            }
                        }
                    }
                }
            }
            else
            {
                // Shown when the selection lacks a table, has several tables, or is a single
                // shape.
                PridaniaMessageBox.ShowFormModal(Resources.Message_Geometry_Error_TableFit, Resources.Message_Geometry_Error_TableFit_Title);
            }
        });
    }

    #endregion MoveShapesIntoTable ("MoveShapesIntoTable")

    #region SplitTextAtCursor ("SplitTextAtCursor")

    /// <summary>
    /// Splits one text shape at the text cursor. The original keeps the text before the cursor, and
    /// a duplicate placed directly below it gets the text from the cursor on. It runs only for a
    /// text selection inside exactly one shape.
    /// </summary>
    internal static void SplitTextAtCursor()
    {
        PridaniaFactory.GetInstance<AnalyticsService>().Log(Resources.Analytics_Category_Geometry, Resources.Analytics_Action_Shape_Split);
        PridaniaFactory.GetInstance<Application>().StartNewUndoEntry();
        Selection selection = PridaniaFactory.GetInstance<SelectionService>().Selection();
        ShapeRange shapes = selection.ShapeRange;
        Execute.Call(() =>
        {
            // only when one shape is selected and is text selection is active
            if (shapes.Count == 1 && selection.Type == PpSelectionType.ppSelectionText)
            {
                // get text and object
                TextRange range = selection.TextRange;
                // The shape and its frame are read from the shape range, while the cursor position
                // comes from the selection's TextRange.
                Shape shape = shapes[1];
                Microsoft.Office.Interop.PowerPoint.TextFrame2 frame = shape.TextFrame2;
                Microsoft.Office.Core.TextRange2 text = frame.TextRange;

                // prepare text frame
                MsoVerticalAnchor anchor = frame.VerticalAnchor;
                // The anchor and autosize values are saved first so that both shapes can get them
                // back at the end.
                MsoAutoSize autoSize = frame.AutoSize;
                // The anchor is switched to top before any change. It is reset to the saved value
                // both on the early return and after the split.
                frame.VerticalAnchor = MsoVerticalAnchor.msoAnchorTop;

                // return when the cursor is at the start or end of the text
                if (range.Start == 1 ||
                    range.Start == text.Length + 1)
                {
                    // A cursor before the first character, or just after the last (Length + 1),
                    // would leave one part empty, so nothing is split. Autosize has not been
                    // changed yet, so only the anchor is restored.
                    frame.VerticalAnchor = anchor;
                    return;
                }

                // split by selection start
                int selectionStart = range.Start;

                // fit shape to its text while splitting
                frame.AutoSize = MsoAutoSize.msoAutoSizeShapeToFitText;

                // duplicate shape
                ShapeRange duplicate = shape.Duplicate();
                // Autosize is already set to fit text when the duplicate is made, so the copy
                // carries that setting too.
                Microsoft.Office.Interop.PowerPoint.TextFrame2 newFrame = duplicate.TextFrame2;
                Microsoft.Office.Core.TextRange2 newText = newFrame.TextRange;

                // select parts
                text.get_Characters(selectionStart, text.Length - selectionStart + 1).Delete();
                // Removes a paragraph break left dangling at the end of the original's text.
                // Before that, Characters(start, Length - start + 1) cuts everything from the
                // cursor on. For "Hello World" with the cursor at 7, that means 5 characters,
                // leaving "Hello ".
                if (text.Text.EndsWith(PpFormat.ParagraphBreak) || text.Text.EndsWith(PpFormat.ParagraphBreakNewLine))
                {
                    text.get_Characters(text.Text.Length, -1).Delete();
                }
                // The duplicate loses the first selectionStart - 1 characters. In the same
                // example, 6 are removed, leaving "World"; a leading paragraph break is then
                // stripped.
                duplicate.TextFrame2.TextRange.get_Characters(1, selectionStart - 1).Delete();
                if (newText.Text.StartsWith(PpFormat.ParagraphBreak) || newText.Text.StartsWith(PpFormat.ParagraphBreakNewLine))
                {
                    newText.get_Characters(1, -1).Delete();
                }

                // reposition duplicated shape
                duplicate.Left = ShapeExtensions.Left(shape);
                // The duplicate keeps the original's Left and Width and starts at its bottom edge,
                // so the two parts stack with no gap.
                duplicate.Top = ShapeExtensions.Top(shape) + ShapeExtensions.Height(shape);
                duplicate.Width = ShapeExtensions.Width(shape);

                // reset text frame
                frame.VerticalAnchor = anchor;
                newFrame.VerticalAnchor = anchor;

                // restore autosize
                frame.AutoSize = autoSize;
                // Both frames get the saved autosize back, after the heights were already used to
                // place the duplicate.
                newFrame.AutoSize = autoSize;
            }
        });
    }

    #endregion SplitTextAtCursor ("SplitTextAtCursor")

    /// <summary>
    /// Guard used by most multi-shape commands. It returns true only when the active window holds a
    /// shape selection with two or more shapes, so a text selection or a single shape returns
    /// false.
    /// </summary>
    internal static bool HasMultipleShapesSelected(Application TargetApp)
    {
        if (TargetApp.ActiveWindow.Selection.Type == PpSelectionType.ppSelectionShapes && TargetApp.ActiveWindow.Selection.ShapeRange.Count > 1)
        {
            return true;
        }
        return false;
    }
}
