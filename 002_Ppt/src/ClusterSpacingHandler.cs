/*
 * Responds to ribbon buttons, two text boxes and a context-menu entry that lay the selected
 * PowerPoint shapes out as a grid of columns and rows and set or step the gap between them. Each
 * action builds a LayoutEngine from the selection, assigns anchors and tags, spaces columns and/or
 * rows to a gap in points, and writes the positions back to the shapes. During button actions,
 * shapes of type msoGraphic are hidden by ShapeVisibilityScope and shown again afterwards. The
 * last applied gaps persist in distanceX/distanceY between calls, are copied to the Ribbon's
 * horizontalSpace/verticalSpace and are shown in centimetres by GetText once the controls are
 * invalidated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pridania.Miriro.Ppt.Base;
using Pridania.Miriro.Ppt.Base.UI;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Ppt.Model;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Microsoft.Office.Core;

using Pridania.Miriro.Common.Extensions.Ppt;

/// <summary>
/// Handles responds to the cleverCluster.
/// </summary>
[HandlerId("cleverCluster", "horizontalSpace", "decHorizontalSpace", "incHorizontalSpace", "verticalSpace", "decVerticalSpace", "incVerticalSpace", "decHorVertSpace", "incHorVertSpace", "PridaniaMiriroCleverClusterContextMenu")]
internal sealed class ClusterSpacingHandler : SelectionChangedHandler
{
    /// <summary>
    /// Current column (X) and row (Y) gap in points, or null until first measured; step buttons add
    /// to the stored value instead of re-measuring, so successive clicks accumulate.
    /// </summary>
    private float? distanceX, distanceY;

    /// <summary>
    /// Enabled only when the active window holds a shape selection; a missing application, window
    /// or selection yields false through the null-conditional chain.
    /// </summary>
    public override bool IsAvailable(IRibbonControl e)
    {
        Selection selection = PridaniaFactory.GetInstance<Application>()?.ActiveWindow?.Selection;
        return selection != null && selection.Type == PpSelectionType.ppSelectionShapes;
    }
    public override OnActionResult OnAction(IRibbonControl e)
    {
        ShapeRange shapeRange = PridaniaFactory.GetInstance<Application>().ActiveWindow?.Selection?.ShapeRange;
        List<Shape> shapes = shapeRange.ToShapeList();
        // The scope is disposed before the engine, so hidden graphic shapes are made visible again
        // on every exit from this block, including the early return below.
        using (LayoutEngine layout = new LayoutEngine())
        using (new ShapeVisibilityScope(shapes, new List<MsoShapeType>() { MsoShapeType.msoGraphic }))
        {
            // When LayoutEngine.AnyEligibleUnconnected reports false the layout is only built:
            // nothing is spaced, applied, stored or added to undo.
            if (LayoutEngine.AnyEligibleUnconnected(shapes) == false)
            {
                layout.BuildLayout(shapes);
                return OnActionResult.EmptyPassed;
            }
            float offsetX = 0, offsetY = 0;
            switch (e.Id)
            {
                case "decHorizontalSpace":
                    layout.BuildLayout(shapes);
                    if (distanceX != null)
                    {
                        // Step is 0.1 cm in points, capped by the current gap so the gap never
                        // drops below zero; e.g. a stored gap of 1.5 pt gives an offset of -1.5
                        // and a new gap of 0.
                        offsetX = Math.Min(FloatExtensions.CentimeterToPoints(0.1f), (float)distanceX) * (-1);
                        distanceX += offsetX;
                    }
                    else
                    {
                        // First press with no stored value only adopts the measured gap, clamped
                        // at 0, and applies it without stepping; the next press steps from it.
                        distanceX = Math.Max(layout.GetColumnGap(), 0);
                    }

                    // Every case follows the same order: build the layout, assign anchors and
                    // tags, space, then apply the changed axis to the shapes.
                    layout.AssignAnchorsAndTags(true);
                    layout.SpaceColumns(distanceX.Value);
                    layout.ApplyColumnsToShapes();
                    // The Ribbon copy is refreshed and the control invalidated so GetText shows
                    // the new gap; the undo entry is started after the shapes have moved.
                    PridaniaFactory.GetInstance<Ribbon>().horizontalSpace = distanceX;
                    PridaniaFactory.GetInstance<Ribbon>().DoInvalidateControl("horizontalSpace");
                    PridaniaFactory.GetInstance<Application>().StartNewUndoEntry();
                    break;
                case "incHorizontalSpace":
                    layout.BuildLayout(shapes);

                    if (distanceX != null)
                    {

                        // Increasing has no upper bound; each press adds the 0.1 cm step in points
                        // to the stored gap.
                        offsetX = FloatExtensions.CentimeterToPoints(0.1f);
                        distanceX += offsetX;
                    }
                    else
                    {
                        distanceX = Math.Max(layout.GetColumnGap(), 0);
                    }

                    layout.AssignAnchorsAndTags(true);
                    layout.SpaceColumns(distanceX.Value);
                    layout.ApplyColumnsToShapes();
                    PridaniaFactory.GetInstance<Ribbon>().horizontalSpace = distanceX;
                    PridaniaFactory.GetInstance<Ribbon>().DoInvalidateControl("horizontalSpace");
                    PridaniaFactory.GetInstance<Application>().StartNewUndoEntry();
                    break;
                case "decVerticalSpace":
                    layout.BuildLayout(shapes);
                    if (distanceY != null)
                    {
                        // Same capped decrement as for columns, applied to the row gap.
                        offsetY = Math.Min(FloatExtensions.CentimeterToPoints(0.1f), (float)distanceY) * (-1);
                        distanceY += offsetY;
                    }
                    else
                    {
                        distanceY = Math.Max(layout.GetRowGap(), 0);
                    }

                    layout.AssignAnchorsAndTags(true);
                    layout.SpaceRows(distanceY.Value);
                    layout.ApplyRowsToShapes();
                    PridaniaFactory.GetInstance<Ribbon>().verticalSpace = distanceY;
                    PridaniaFactory.GetInstance<Ribbon>().DoInvalidateControl("verticalSpace");
                    PridaniaFactory.GetInstance<Application>().StartNewUndoEntry();
                    break;
                case "incVerticalSpace":
                    layout.BuildLayout(shapes);
                    if (distanceY != null)
                    {

                        offsetY = FloatExtensions.CentimeterToPoints(0.1f);
                        distanceY += offsetY;
                    }
                    else
                    {
                        // First press adopts the measured row gap, clamped at 0.
                        distanceY = Math.Max(layout.GetRowGap(), 0);
                    }

                    layout.AssignAnchorsAndTags(true);
                    layout.SpaceRows(distanceY.Value);
                    layout.ApplyRowsToShapes();
                    PridaniaFactory.GetInstance<Ribbon>().verticalSpace = distanceY;
                    PridaniaFactory.GetInstance<Ribbon>().DoInvalidateControl("verticalSpace");
                    PridaniaFactory.GetInstance<Application>().StartNewUndoEntry();
                    break;
                case "decHorVertSpace":
                    layout.BuildLayout(shapes);
                    // Either gap still unknown is measured first, so the combined step always
                    // works on two values.
                    if (distanceX == null)
                    {
                        distanceX = Math.Max(layout.GetColumnGap(), 0);
                    }

                    if (distanceY == null)
                    {
                        distanceY = Math.Max(layout.GetRowGap(), 0);
                    }

                    // Both gaps are first brought down to the smaller one, then reduced by a step
                    // capped by that smaller gap; e.g. X=10, Y=4, step 2.83 gives
                    // offsetX=-2.83-6=-8.83 and offsetY=-2.83, so both end at 1.17.
                    offsetX = Math.Min(FloatExtensions.CentimeterToPoints(0.1f), Math.Min((float)distanceX, (float)distanceY)) * (-1);
                    offsetX -= Math.Max((float)distanceX - (float)distanceY, 0);

                    offsetY = Math.Min(FloatExtensions.CentimeterToPoints(0.1f), Math.Min((float)distanceX, (float)distanceY)) * (-1);
                    offsetY -= Math.Max((float)distanceY - (float)distanceX, 0);

                    distanceX += offsetX;
                    distanceY += offsetY;

                    layout.AssignAnchorsAndTags(true);
                    layout.SpaceColumns(distanceX.Value);
                    layout.SpaceRows(distanceY.Value);
                    // Both axes changed, so all positions are written back instead of one axis.
                    layout.ApplyAllPositions();
                    PridaniaFactory.GetInstance<Ribbon>().horizontalSpace = distanceX;
                    PridaniaFactory.GetInstance<Ribbon>().verticalSpace = distanceY;
                    PridaniaFactory.GetInstance<Ribbon>().DoInvalidateControl("horizontalSpace");
                    PridaniaFactory.GetInstance<Ribbon>().DoInvalidateControl("verticalSpace");
                    PridaniaFactory.GetInstance<Application>().StartNewUndoEntry();
                    break;
                case "incHorVertSpace":
                    layout.BuildLayout(shapes);
                    if (distanceX == null)
                    {
                        distanceX = Math.Max(layout.GetColumnGap(), 0);
                    }

                    if (distanceY == null)
                    {
                        distanceY = Math.Max(layout.GetRowGap(), 0);
                    }


                    // The larger gap is lowered to the smaller, then both grow by one step; e.g.
                    // X=10, Y=4, step 2.83 gives offsetX=2.83-6=-3.17 and offsetY=2.83, so both
                    // end at 6.83.
                    offsetX = FloatExtensions.CentimeterToPoints(0.1f);
                    offsetX -= Math.Max((float)distanceX - (float)distanceY, 0);

                    offsetY = FloatExtensions.CentimeterToPoints(0.1f);
                    offsetY -= Math.Max((float)distanceY - (float)distanceX, 0);

                    distanceX += offsetX;
                    distanceY += offsetY;

                    layout.AssignAnchorsAndTags(true);
                    layout.SpaceColumns(distanceX.Value);
                    layout.SpaceRows(distanceY.Value);
                    layout.ApplyAllPositions();
                    PridaniaFactory.GetInstance<Ribbon>().horizontalSpace = distanceX;
                    PridaniaFactory.GetInstance<Ribbon>().verticalSpace = distanceY;
                    PridaniaFactory.GetInstance<Ribbon>().DoInvalidateControl("horizontalSpace");
                    PridaniaFactory.GetInstance<Ribbon>().DoInvalidateControl("verticalSpace");
                    PridaniaFactory.GetInstance<Application>().StartNewUndoEntry();
                    break;
                case "cleverCluster":
                case "PridaniaMiriroCleverClusterContextMenu":

                    // Cluster resets any stored or displayed gaps and re-measures both axes from
                    // the current shapes.
                    PridaniaFactory.GetInstance<Ribbon>().horizontalSpace = null;
                    PridaniaFactory.GetInstance<Ribbon>().verticalSpace = null;
                    distanceX = null;
                    distanceY = null;

                    layout.BuildLayout(shapes);

                    // A negative measured gap is clamped to 0 before spacing.
                    distanceX = Math.Max(layout.GetColumnGap(), 0);
                    distanceX = Math.Max((float)distanceX, 0);

                    distanceY = Math.Max(layout.GetRowGap(), 0);
                    distanceY = Math.Max((float)distanceY, 0);

                    layout.AssignAnchorsAndTags(true);
                    layout.SpaceColumns(distanceX.Value);
                    layout.SpaceRows(distanceY.Value);
                    layout.ApplyAllPositions();

                    PridaniaFactory.GetInstance<Ribbon>().horizontalSpace = distanceX;
                    PridaniaFactory.GetInstance<Ribbon>().verticalSpace = distanceY;

                    PridaniaFactory.GetInstance<Ribbon>().DoInvalidateControl("horizontalSpace");
                    PridaniaFactory.GetInstance<Ribbon>().DoInvalidateControl("verticalSpace");
                    PridaniaFactory.GetInstance<Application>().StartNewUndoEntry(); break;
            }
        }
        // Every path, including unknown ids, reports OnActionResult.EmptyPassed.
        return OnActionResult.EmptyPassed;
    }


    /// <summary>
    /// Text is read as centimetres; text that fails to parse or is negative changes nothing, but
    /// the control is still invalidated so GetText puts the last stored value back.
    /// </summary>
    public override void OnChange(IRibbonControl e, string Text)
    {
        float result;
        // Single.TryParse without a culture argument uses the current culture's decimal separator.
        bool isNumeric = Single.TryParse(Text, out result) && result >= 0;

        Application a = PridaniaFactory.GetInstance<Application>();
        LayoutEngine layout = new LayoutEngine();

        switch (e.Id)
        {
            case "horizontalSpace":
                {
                    if (isNumeric)
                    {
                        // The centimetre input is stored in points after Round(2); e.g. 1.5 cm
                        // becomes about 42.52 pt.
                        this.distanceX = ((result).CentimeterToPoints()).Round(2);

                        // Here the undo entry is opened before the shapes move, and no graphic
                        // shapes are hidden.
                        a.NewUndoEntry();
                        // The layout is rebuilt from whatever is selected now, and only the edited
                        // axis is spaced and applied.
                        layout.BuildLayout(a.ActiveWindow.Selection.ShapeRange.ToShapeList());
                        layout.AssignAnchorsAndTags(true);
                        layout.SpaceColumns((float)this.distanceX);
                        layout.ApplyColumnsToShapes();
                        PridaniaFactory.GetInstance<Ribbon>().horizontalSpace = distanceX;
                    }
                    PridaniaFactory.GetInstance<Ribbon>().DoInvalidateControl("horizontalSpace");
                    break;
                }

            case "verticalSpace":
                {
                    if (isNumeric)
                    {
                        this.distanceY = ((result).CentimeterToPoints()).Round(2);

                        a.NewUndoEntry();
                        layout.BuildLayout(a.ActiveWindow.Selection.ShapeRange.ToShapeList());
                        layout.AssignAnchorsAndTags(true);
                        layout.SpaceRows((float)this.distanceY);
                        layout.ApplyRowsToShapes();
                        PridaniaFactory.GetInstance<Ribbon>().verticalSpace = distanceY;
                    }
                    PridaniaFactory.GetInstance<Ribbon>().DoInvalidateControl("verticalSpace");
                    break;
                }
        }
    }

    /// <summary>
    /// Shows the stored gap converted back to centimetres and rounded to two decimals through the
    /// resource format string; an unset gap or any other id yields an empty string.
    /// </summary>
    public override string GetText(IRibbonControl e)
    {
        switch (e.Id)
        {
            case "horizontalSpace":
                {
                    if (this.distanceX != null)
                    {
                        return string.Format(BaseResources.TableDesignerLineThicknessStaticSuffix,
                            Math.Round((double)((float)this.distanceX).PointsToCentimeter(), 2));
                    }
                    break;
                }
            case "verticalSpace":
                {
                    if (this.distanceY != null)
                    {
                        return string.Format(BaseResources.TableDesignerLineThicknessStaticSuffix,
                            Math.Round((double)((float)this.distanceY).PointsToCentimeter(), 2));
                    }
                    break;
                }
        }
        return string.Empty;
    }

    /// <summary>
    /// Hides the shapes of the given types while in scope and shows them again on dispose.
    /// </summary>
    public sealed class ShapeVisibilityScope : IDisposable
    {
        /// <summary>
        /// Kept as given and enumerated again in Dispose, so the shapes shown again are those
        /// passed in, filtered by type at that time.
        /// </summary>
        private readonly IEnumerable<Shape> shapes;
        private readonly IEnumerable<MsoShapeType> shapeTypes;

        public ShapeVisibilityScope(IEnumerable<Shape> shapes, IEnumerable<MsoShapeType> shapeTypes)
        {
            this.shapes = shapes;
            this.shapeTypes = shapeTypes;
            // Hiding happens on construction, so creating the scope is what hides the shapes.
            SetVisibility(shapes, MsoTriState.msoFalse);
        }

        public IEnumerable<Shape> GetShapes()
        {
            return shapes;
        }

        public IEnumerable<MsoShapeType> GetShapeTypes()
        {
            return shapeTypes;
        }

        public void Dispose()
        {
            // Shows the affected shapes again; calling Dispose twice shows and selects them again.
            SetVisibility(GetShapes(), MsoTriState.msoTrue);
        }

        private void SetVisibility(IEnumerable<Shape> affectedShapes, MsoTriState visible)
        {
            // Only shapes whose Type is in the given list are touched; others keep their
            // visibility.
            foreach (Shape shape in affectedShapes.Where(IsAffected))
            {
                shape.Visible = visible;
                if (visible == MsoTriState.msoTrue)
                {
                    // Select with msoFalse adds each re-shown shape to the current selection
                    // rather than replacing it, so the shapes are added to the selection again.
                    shape.Select(MsoTriState.msoFalse);
                }
            }
        }

        private bool IsAffected(Shape shape)
        {
            // Membership is checked against the type list on each call, per shape.
            return GetShapeTypes().Contains(shape.Type);
        }
    }
}
