/*
 * Turns a selection of slide shapes into a grid of rows and columns, then moves and resizes the
 * real shapes to fit that grid. BuildLayout snapshots the unconnected shapes, leaves out those
 * lying on top of another candidate, snaps near-equal edges and folds the remaining vertical and
 * horizontal extents into Rows and Columns. AssignAnchorsAndTags then gives each snapshot a
 * starting row and column, spans, stretch-or-fixed sizing and an alignment, and can store them as
 * shape tags; LinkAlignedShapes and AlignSiblingOffsets refine the fixed shapes. The Normalize,
 * Space, Apply and PlaceLinkedShapes methods read that shared state to write positions back, so
 * BuildLayout and AssignAnchorsAndTags must run first.
 */
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Pridania.Miriro.Ppt.Components.CleverCluster.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

/// <summary>
/// The instance owns the mutable layout state: Rows, Columns and Shapes plus the tolerance
/// settings. Every step reads and rewrites this state.
/// </summary>
internal sealed class LayoutEngine : IDisposable
{
    internal bool IsDirty = false;
    /// <summary>
    /// A fresh GUID string per engine. AssignAnchorsAndTags writes it into every tagged shape, and
    /// FindShapesByTag, GetRowCount and GetColumnCount use it to find the shapes of one layout
    /// again.
    /// </summary>
    internal string GroupId = Guid.NewGuid().ToString();
    /// <summary>
    /// After BuildLayout the rows are sorted by Top, and each RowInfo holds a Top, a Height and a
    /// RowType. Thin shapes sharing a row's top become Separator rows.
    /// </summary>
    internal List<RowInfo> Rows = new List<RowInfo>();
    /// <summary>
    /// Each FloatPair here keeps a column's left edge in Width and its horizontal size in Height.
    /// Every column method reads them this way, so Width + Height is the column's right edge.
    /// </summary>
    internal List<FloatPair> Columns = new List<FloatPair>();
    /// <summary>
    /// Holds one snapshot per unconnected selected shape, including shapes of ineligible types.
    /// BuildLayout's snapping can change the positions stored here, and the later steps add anchors
    /// and spans.
    /// </summary>
    internal List<ShapeSnapshot> Shapes = new List<ShapeSnapshot>();
    /// <summary>
    /// Distance in points within which two edges count as the same line. It is used for snapping
    /// tops and lefts, for the zone tests and for detecting centred shapes.
    /// </summary>
    internal float SnapTolerance = 5F;
    /// <summary>
    /// A tighter tolerance, used for the containment tests and for deciding Top/Left versus
    /// Bottom/Right alignment.
    /// </summary>
    internal float AlignTolerance = FloatExtensions.CentimeterToPoints(0.05F);
    /// <summary>
    /// Rows, columns and shapes smaller than this count as separators. Thin shapes are matched to
    /// rows by position alone, and rows no taller than this are never removed by the nesting
    /// cleanup.
    /// </summary>
    internal float MinSeparatorSize = FloatExtensions.CentimeterToPoints(0.1F);
    /// <summary>
    /// BuildLayout clears this when snapping moves an edge by more than MaxDrift or when a nested
    /// row or column is dropped. Nothing here sets it back to true, so a reused engine keeps a
    /// false from an earlier run.
    /// </summary>
    internal bool IsLayoutExact = true;
    /// <summary>
    /// Largest snap movement in points still counted as exact. With a SnapTolerance of 5, a shape
    /// moved by 3 points clears IsLayoutExact.
    /// </summary>
    internal float MaxDrift = 1F;
    internal LayoutEngine()
    {
    }

    /// <summary>
    /// Shape types that can take part in the grid. BuildLayout and AnyEligibleUnconnected compare
    /// each shape's Type against this list.
    /// </summary>
    internal static List<MsoShapeType> EligibleShapeTypes = new List<MsoShapeType>
    {
        MsoShapeType.msoAutoShape,
        MsoShapeType.msoTextBox,
        MsoShapeType.msoLine,
        MsoShapeType.msoGroup,
        MsoShapeType.msoPlaceholder,
        MsoShapeType.msoChart,
        MsoShapeType.msoDiagram,
        MsoShapeType.msoTable,
        MsoShapeType.msoShapeTypeMixed
    };

    internal static List<MsoAutoShapeType> EligibleAutoShapeTypes = new List<MsoAutoShapeType>
    {
        MsoAutoShapeType.msoShapeRectangle,
        MsoAutoShapeType.msoShapeRoundedRectangle,
        MsoAutoShapeType.msoShapeFlowchartProcess,
        MsoAutoShapeType.msoShapeFlowchartAlternateProcess,
        MsoAutoShapeType.msoShapeMixed,
        MsoAutoShapeType.msoShapeLeftRightArrow,
        MsoAutoShapeType.msoShapeParallelogram,
        MsoAutoShapeType.msoShapeOctagon,
        MsoAutoShapeType.msoShapeHexagon,
        MsoAutoShapeType.msoShapeCube,
        MsoAutoShapeType.msoShapeBevel,
        MsoAutoShapeType.msoShapePlaque,
        MsoAutoShapeType.msoShapeChevron
    };

    internal static List<MsoShapeType> ExcludedShapeTypes = new List<MsoShapeType>
    {
        MsoShapeType.msoPicture,
        MsoShapeType.msoEmbeddedOLEObject,
        MsoShapeType.msoGraphic
    };


    /// <summary>
    /// Returns true when at least one shape has an eligible type and is not connected. An empty
    /// selection gives false.
    /// </summary>
    internal static bool AnyEligibleUnconnected(List<Shape> selection)
    {
        return selection.Where(shape => EligibleShapeTypes.Any(item => item == shape.Type) && shape.IsConnected() == false).Count() > 0;
    }

    /// <summary>
    /// Rebuilds Rows, Columns and Shapes from scratch out of the selection. If no eligible
    /// unconnected shape exists, it shows a message box and returns with Rows and Columns empty.
    /// The later methods index Rows[0] and Columns[0], so they need at least one row and one
    /// column.
    /// </summary>
    internal void BuildLayout(List<Shape> selection)
    {
        Rows = new List<RowInfo>();
        Columns = new List<FloatPair>();
        Shapes = new List<ShapeSnapshot>();
        // Every unconnected shape gets a snapshot, whatever its type. Ineligible shapes therefore
        // still receive anchors later, but they do not shape the grid.
        foreach (Shape shape in selection)
        {
            if (shape.IsConnected() == false)
            {
                Shapes.Add(new ShapeSnapshot(shape));
            }
        }
        // Only eligible types feed the row and column detection.
        List<ShapeSnapshot> candidates = Shapes.Where(snapshot => EligibleShapeTypes.Any(item => item == snapshot.ShapeType)).Where(snapshot => snapshot.SourceShape.IsConnected() == false).ToList();
        if (candidates.Count == 0)
        {
            // Shows a German notice that the selection is already connected, then stops with empty
            // Rows and Columns.
            System.Windows.MessageBox.Show($"Die ausgewählten Formen oder Bilder sind bereits \r\nverbunden. Bitte wählen Sie unverbundene Formen aus.");
            return;
        }
        // A candidate is marked IsGrouped and left out of the grid if two conditions hold: it lies
        // inside another candidate, within AlignTolerance on all four sides, and it is above that
        // candidate in z-order. So text sitting on a box creates no row or column of its own. Of
        // two candidates with identical bounds, only the lower one in z-order stays.
        List<ShapeSnapshot> outerShapes = new List<ShapeSnapshot>();
        foreach (ShapeSnapshot inner in candidates)
        {
            foreach (ShapeSnapshot outer in candidates)
            {
                // wenn Shape bereits innerhalb Shape 2 liegt, wird Shape 1 als darin befindlich gekennzeichnet.
                if (inner != outer)
                {
                    if (inner.Left >= outer.Left - AlignTolerance && inner.Left + inner.Width <= outer.Left + outer.Width + AlignTolerance && inner.Top >= outer.Top - AlignTolerance && inner.Top + inner.Height <= outer.Top + outer.Height + AlignTolerance && inner.ZOrder > outer.ZOrder)
                    {
                        inner.IsGrouped = true;
                    }
                }
            }
            if (inner.IsGrouped == false)
            {
                outerShapes.Add(inner);
            }
        }
        outerShapes = outerShapes.OrderByDescending(snapshot => snapshot.Top).ThenBy(snapshot => snapshot.Height).ToList();
        // Sorting by Top descending walks the shapes from the slide's bottom upward. In each
        // adjacent pair, the next shape's Top is set to the current one's when it is less than
        // SnapTolerance above it and taller than MinSeparatorSize. Example: tops 103 and 100 give
        // 103 < 105, so the shape at 100 is moved to 103. Because the drift of 3 exceeds MaxDrift,
        // IsLayoutExact is cleared.
        for (int i = 0; i < outerShapes.Count - 1; i++)
        {
            // optisch gleich hoch und ausreichend Platz f√ºr die mittlere Shape *A* auf der Zeile
            if (outerShapes[i].Top < outerShapes[i + 1].Top + SnapTolerance && outerShapes[i + 1].Height > MinSeparatorSize)
            {
                if (Math.Abs(outerShapes[i].Top - outerShapes[i + 1].Top) > MaxDrift)
                {
                    IsLayoutExact = false;
                }
                // Only the snapshot moves, not the slide shape; its Height is kept, so its bottom
                // moves too. Shapes holds the same snapshots, so AssignAnchorsAndTags later sees
                // the snapped tops.
                outerShapes[i + 1].Top = outerShapes[i].Top;
            }
        }
        // Re-sorts because snapping can reorder equal tops, then folds each shape into Rows from
        // the bottom up. Shapes arrive with non-increasing tops, and Rows is re-sorted after each
        // one, so every shape is compared only with Rows[0], the topmost row so far.
        outerShapes = outerShapes.OrderByDescending(snapshot => snapshot.Top).ThenBy(snapshot => snapshot.Height).ToList();
        float start, size;
        foreach (ShapeSnapshot snapshot in outerShapes)
        {
            start = snapshot.Top;
            size = snapshot.Height;
            if (Rows.Count == 0)
            {
                Rows.Add(new RowInfo(start, size, RowType.Standard));
            }
            else
            {
                // startZone is Before when the shape's top lies more than half a SnapTolerance
                // above the topmost row, otherwise AtStart. endZone places the shape's bottom
                // relative to that row: Before, AtStart (within SnapTolerance of its top), Inside,
                // AtEnd (within SnapTolerance of its bottom) or Beyond. Example, row 100..150 with
                // tolerance 5: a bottom at 90 is Before, 103 AtStart, 130 Inside, 148 AtEnd and
                // 160 Beyond.
                Zone startZone = ((start < Rows[0].Top - SnapTolerance / 2) ? Zone.Before : Zone.AtStart);
                Zone endZone = ((start + size < Rows[0].Top - SnapTolerance) ? Zone.Before : ((start + size < Rows[0].Top + SnapTolerance) ? Zone.AtStart : ((start + size < (Rows[0].Top + Rows[0].Height) - SnapTolerance) ? Zone.Inside : ((start + size >= (Rows[0].Top + Rows[0].Height) - SnapTolerance && start + size < (Rows[0].Top + Rows[0].Height) + SnapTolerance) ? Zone.AtEnd : Zone.Beyond))));
                // For a shape that starts above the row, there are four outcomes. If it ends at or
                // above the row's top, it adds its own row. If it ends inside the row, it splits
                // it. If it ends at the row's bottom, the row takes the shape's bounds. If it ends
                // below the row, the case 2C rules apply.
                if (startZone == Zone.Before)
                {
                    if (endZone <= Zone.AtStart)
                    {
                        // case 1
                        Rows.Add(new RowInfo(start, size, RowType.Standard));
                    }
                    else if (endZone == Zone.Inside)
                    {
                        // case 2A
                        Rows.Add(new RowInfo(start, Rows[0].Top - start, RowType.Standard));
                        // Together with the row added just above and the shrink below, this splits
                        // the row in three. Example: row 100..150 and shape 80..120 give the rows
                        // 80..100, 120..150 and 100..120.
                        Rows.Add(new RowInfo(start + size, Rows[0].Top + Rows[0].Height - (start + size), RowType.Standard));
                        Rows[0].Height = start + size - Rows[0].Top;
                    }
                    else if (endZone == Zone.AtEnd)
                    {
                        // case 2B
                        Rows[0].Top = start;
                        // The shape ends where the row ends, so the row widens upward to the
                        // shape's bounds and no row is added.
                        Rows[0].Height = size;
                    }
                    else if (endZone == Zone.Beyond)
                    {
                        // case 2C
                        if (Rows.Count == 1)
                        {
                            // With a single row, the shape's top and height replace the row's own.
                            Rows[0].Top = start;
                            Rows[0].Height = Rows[0].Height = size;
                        }
                        else if (start + size - Rows[1].Top > SnapTolerance)
                        {
                            // With more rows, it depends on how far the shape's bottom reaches
                            // into the second row. If it passes the second row's top by more than
                            // SnapTolerance, only the strip from the shape's top down to the first
                            // row's top is added. Otherwise the first row takes the shape's
                            // bounds. Example: rows 100..150 and 160..200 with shape 80..170 give
                            // 170 - 160 = 10 > 5, so the row 80..100 is added.
                            Rows.Add(new RowInfo(start, Rows[0].Top - start, RowType.Standard));
                        }
                        else
                        {
                            Rows[0].Top = start;
                            Rows[0].Height = size;
                        }
                    }
                }
                else if (startZone == Zone.AtStart)
                {
                    // A shape that starts and ends near the topmost row's top is thin. It becomes
                    // a Separator row at the same top when that row is taller than SnapTolerance.
                    // Shapes ending Inside or AtEnd fit the existing row and add nothing.
                    if (endZone == Zone.AtStart && Rows[0].Height > SnapTolerance)
                    {
                        // case 3A
                        Rows.Add(new RowInfo(start, size, RowType.Separator));
                    }
                    else if (endZone == Zone.Beyond)
                    {
                        // case 3C bis E
                        if (Rows[0].Height < (MinSeparatorSize))
                        {
                            // If the topmost row is itself thinner than MinSeparatorSize, the
                            // taller shape gets its own standard row at the same top.
                            Rows.Add(new RowInfo(start, size, RowType.Standard));
                        }
                        else if (Rows.Count == 1)
                        {
                            Rows[0].Height = size;
                        }
                        else if (start + size - SnapTolerance <= Rows.ElementAt(1).Top)
                        {
                            // If the shape does not reach more than SnapTolerance into the second
                            // row, the row grows to the shape's height. If it reaches further,
                            // nothing changes.
                            Rows[0].Height = size;
                        }
                    }
                }
            }
            // On equal tops the taller row sorts first, so a separator from case 3A comes after
            // its standard row, and the next shape is compared with the standard row.
            Rows = Rows.OrderBy(row => row.Top).ThenByDescending(row => row.Height).ToList();
        }
        // The final sort is by Top, shorter first on ties. Walking from the end, a row is dropped
        // and IsLayoutExact cleared when it lies inside the row just before it and is taller than
        // MinSeparatorSize. Example: rows 100..150 and 110..140 leave only 100..150. Only
        // neighbours in sort order are compared.
        Rows = Rows.OrderBy(row => row.Top).ThenBy(row => row.Height).ToList();
        for (int i = Rows.Count - 1; i > 0; i--)
        {
            // Standardzeile ist optisch vollst√§ndig in anderer Standardzeile enthalten und √úberlappung ist gr√∂√üer als die H√∂he einer Trennzeile.
            if (Rows[i].Top >= Rows[i - 1].Top && Rows[i].Top + Rows[i].Height <= Rows[i - 1].Top + (Rows[i - 1].Height) && Rows[i].Height > MinSeparatorSize)
            {
                Rows.RemoveAt(i);
                IsLayoutExact = false;
            }
        }

        // Same snapping for columns, on Left and Width, walking from the right edge of the slide
        // leftward.
        outerShapes = outerShapes.OrderByDescending(snapshot => snapshot.Left).ThenBy(snapshot => snapshot.Width).ToList();
        for (int i = 0; i < outerShapes.Count - 1; i++)
        {
            if (outerShapes[i].Left < outerShapes[i + 1].Left + SnapTolerance && outerShapes[i + 1].Width > MinSeparatorSize)
            {
                if (Math.Abs(outerShapes[i].Left - outerShapes[i + 1].Left) > MaxDrift)
                {
                    IsLayoutExact = false;
                }
                outerShapes[i + 1].Left = outerShapes[i].Left;
            }
        }
        outerShapes = outerShapes.OrderByDescending(snapshot => snapshot.Left).ThenBy(snapshot => snapshot.Width).ToList();
        // Same folding as for rows, using Left and Width and storing each column's left in Width
        // and its size in Height. There is no separator case, so a shape starting at a column's
        // left adds nothing unless it ends Beyond.
        foreach (ShapeSnapshot snapshot in outerShapes)
        {
            start = snapshot.Left;
            size = snapshot.Width;
            if (Columns.Count == 0)
            {
                Columns.Add(new FloatPair(start, size));
            }
            else
            {
                // The zone tests match the row version, with Columns[0].Width as the left edge and
                // Width + Height as the right edge.
                Zone startZone = ((start < Columns[0].Width - SnapTolerance / 2) ? Zone.Before : Zone.AtStart);
                Zone endZone = ((start + size < Columns[0].Width - SnapTolerance) ? Zone.Before : ((start + size < Columns[0].Width + SnapTolerance) ? Zone.AtStart : ((start + size < (Columns[0].Width + Columns[0].Height) - SnapTolerance) ? Zone.Inside : ((start + size >= (Columns[0].Width + Columns[0].Height) - SnapTolerance && start + size < (Columns[0].Width + Columns[0].Height) + SnapTolerance) ? Zone.AtEnd : Zone.Beyond))));
                if (startZone == Zone.Before)
                {
                    if (endZone <= Zone.AtStart)
                    {
                        // case 1
                        Columns.Add(new FloatPair(start, size));
                    }
                    else if (endZone == Zone.Inside)
                    {
                        // Example: column 100..150 and shape 80..120 give the columns 80..100,
                        // 120..150 and 100..120.
                        Columns.Add(new FloatPair(start, Columns[0].Width - start));
                        Columns.Add(new FloatPair(start + size, Columns[0].Width + Columns[0].Height - (start + size)));
                        Columns[0].Height = start + size - Columns[0].Width;
                    }
                    else if (endZone == Zone.AtEnd)
                    {
                        Columns[0].Width = start;
                        Columns[0].Height = size;
                    }
                    else if (endZone == Zone.Beyond)
                    {
                        if (Columns.Count == 1)
                        {
                            Columns[0].Width = start;
                            Columns[0].Height = size;
                        }
                        else if (start + size - Columns[1].Width > SnapTolerance)
                        {
                            Columns.Add(new FloatPair(start, Columns[0].Width - start));
                        }
                        else
                        {
                            Columns[0].Width = start;
                            Columns[0].Height = size;
                        }
                    }
                }
                else if (startZone == Zone.AtStart)
                {
                    if (endZone == Zone.Beyond)
                    {
                        if (Columns[0].Height < (MinSeparatorSize))
                        {
                            Columns.Add(new FloatPair(start, size));
                        }
                        else if (Columns.Count == 1)
                        {
                            Columns[0].Height = size;
                        }
                        else if (start + size - SnapTolerance <= Columns.ElementAt(1).Width)
                        {
                            Columns[0].Height = size;
                        }
                    }
                }
            }
            // Keeps Columns[0] the leftmost column; on equal lefts the wider column comes first.
            Columns = Columns.OrderBy(column => column.Width).ThenByDescending(column => column.Height).ToList();
        }
        Columns = Columns.OrderBy(column => column.Width).ThenBy(column => column.Height).ToList();
        // A column is dropped only when it starts strictly after and ends strictly before the
        // column just before it, and is wider than MinSeparatorSize. A column sharing an edge with
        // its neighbour stays.
        for (int i = Columns.Count - 1; i > 0; i--)
        {
            // Standardzeile ist optisch vollst√§ndig in anderer Standardzeile enthalten und √úberlappung ist gr√∂√üer als die H√∂he einer Trennzeile.
            if (Columns[i].Width > Columns[i - 1].Width && Columns[i].Width + Columns[i].Height < Columns[i - 1].Width + Columns[i - 1].Height && Columns[i].Height > MinSeparatorSize)
            {
                Columns.RemoveAt(i);
                IsLayoutExact = false;
            }
        }
    }

    /// <summary>
    /// Average empty space between consecutive rows. It takes the span from the first top to the
    /// last bottom, subtracts the summed heights, divides by the number of gaps and rounds to
    /// tenths. Example: rows 100..120, 125..145 and 151..171 span 71 with heights 60, so the gap is
    /// 11 / 2 = 5.5. One row gives 0, overlapping rows give a negative value, and the method needs
    /// at least one row.
    /// </summary>
    internal float GetRowGap()
    {
        if (Rows.Count == 1)
        {
            return 0;
        }
        else
        {
            float totalHeight = Rows.Sum(row => row.Height);
            return (float)Math.Round(((Rows[Rows.Count - 1].Top + Rows[Rows.Count - 1].Height) - Rows[0].Top - totalHeight) / (Rows.Count - 1) * 10) / 10;
        }
    }

    /// <summary>
    /// Same as GetRowGap for columns: Height is each column's width, and Width is its left edge.
    /// </summary>
    internal float GetColumnGap()
    {
        if (Columns.Count == 1)
        {
            return 0;
        }
        float totalWidth = Columns.Sum(column => column.Height);
        return (float)Math.Round((Columns[Columns.Count - 1].Width + Columns[Columns.Count - 1].Height - Columns[0].Width - totalWidth) / (Columns.Count - 1) * 10) / 10;
    }

    /// <summary>
    /// For each snapshot, finds its starting row and column, its spans and how it is sized and
    /// aligned in each direction. It then clamps the spans to the grid and, if writeTags is true,
    /// stores the results in the shape's tags. It reads the snapped snapshot positions from
    /// BuildLayout and needs at least one row and one column.
    /// </summary>
    internal void AssignAnchorsAndTags(bool writeTags)
    {
        float top, width, left, height;
        foreach (ShapeSnapshot snapshot in Shapes)
        {
            top = snapshot.Top;
            height = snapshot.Height;
            left = snapshot.Left;
            width = snapshot.Width;
            // StartIndex is set before each test, so a shape that matches no row ends with the
            // last row's index. A thin shape matches only a thin row whose top is within
            // SnapTolerance of its own. Any other shape matches the first non-thin row whose top
            // minus SnapTolerance lies below the shape's top, and whose bottom minus SnapTolerance
            // lies at or below it.
            foreach (RowInfo row in Rows)
            {
                snapshot.StartIndex = Rows.IndexOf(row);
                if (height < MinSeparatorSize && row.Height < MinSeparatorSize)
                {
                    if (top >= row.Top - (SnapTolerance) && top <= row.Top + (SnapTolerance))
                    {
                        break;
                    }
                }
                else if (height >= MinSeparatorSize && row.Height >= MinSeparatorSize && top > row.Top - SnapTolerance && top <= (row.Top + row.Height) - SnapTolerance)
                {
                    // From the matched row onward, ColumnSpan grows by one for each row whose
                    // bottom the shape's bottom passes by more than SnapTolerance. Example: rows
                    // 100..150 and 160..200 with shape 100..195. 195 > 155 adds one, and 195 > 205
                    // fails, so the count stops there.
                    for (int index = Rows.IndexOf(row); index < Rows.Count; index++)
                    {
                        if (top + height > Rows[index].Top + Rows[index].Height + SnapTolerance)
                        {
                            snapshot.ColumnSpan++;
                            continue;
                        }
                        break;
                    }
                    break;
                }
            }
            // shape is in row (if row height is not less than the shape height)
            if (snapshot.ColumnSpan == 1 && height < Rows.ElementAt(snapshot.StartIndex).Height * 0.9 || snapshot.Rotation % 90 != 0)
            {
                snapshot.SecondaryAnchor = SizeMode.Fixed;
                // Fill is set in this order. Middle applies when the shape's centre lies strictly
                // within SnapTolerance of the row's centre. Top or Bottom applies when that edge
                // is within AlignTolerance of the row's edge. Otherwise it is Offset. Example: row
                // 100..150 and shape 110..130 have centres 120 and 125; 120 is not above 125 - 5,
                // and neither edge is close, so the result is Offset.
                if (top + height / 2 > Rows.ElementAt(snapshot.StartIndex).Top + Rows.ElementAt(snapshot.StartIndex).Height / 2 - SnapTolerance && top + height / 2 < Rows.ElementAt(snapshot.StartIndex).Top + Rows.ElementAt(snapshot.StartIndex).Height / 2 + SnapTolerance)
                {
                    snapshot.Fill = VerticalAlignment2.Middle;
                }
                else if (top < Rows.ElementAt(snapshot.StartIndex).Top + AlignTolerance)
                {
                    snapshot.Fill = VerticalAlignment2.Top;
                }
                else if (top + height > Rows.ElementAt(snapshot.StartIndex).Top + Rows.ElementAt(snapshot.StartIndex).Height - AlignTolerance)
                {
                    snapshot.Fill = VerticalAlignment2.Bottom;
                }
                else
                {
                    snapshot.Fill = VerticalAlignment2.Offset;
                }
                // for case D
                snapshot.OffsetX = snapshot.Top - Rows.ElementAt(snapshot.StartIndex).Top;
                // Together with OffsetX, this records the gap from the row's top to the shape's
                // top and from the shape's bottom to the row's bottom. In the example these are 10
                // and 20. Both are stored for every Fixed shape, whatever its Fill.
                snapshot.OffsetY = Rows.ElementAt(snapshot.StartIndex).Top + Rows.ElementAt(snapshot.StartIndex).Height - (snapshot.Top + snapshot.Height);
            }
            else
            {
                snapshot.SecondaryAnchor = SizeMode.Stretch;
            }

            // Same search over Columns. EndIndex ends as the matched column's index, or the last
            // one, and RowSpan grows for each column whose right edge the shape passes by more
            // than SnapTolerance.
            foreach (FloatPair column in Columns)
            {
                snapshot.EndIndex = Columns.IndexOf(column);
                if (width < MinSeparatorSize && column.Height < (MinSeparatorSize))
                {
                    if (left >= column.Width - (SnapTolerance) && left <= column.Width + (SnapTolerance))
                    {
                        break;
                    }
                }
                else if (width >= MinSeparatorSize && column.Height >= (MinSeparatorSize) && left > column.Width - (SnapTolerance) && left <= column.Width + column.Height - SnapTolerance)
                {
                    for (int index = Columns.IndexOf(column); index < Columns.Count; index++)
                    {
                        if (left + width > Columns[index].Width + Columns[index].Height + (SnapTolerance))
                        {
                            snapshot.RowSpan++;
                            continue;
                        }
                        break;
                    }
                    break;
                }
            }
            // shape is in row (if row width is not less than the shape width)
            if (snapshot.RowSpan == 1 && width < Columns.ElementAt(snapshot.EndIndex).Height * 0.9 || snapshot.Rotation % 90 != 0)
            {
                // The horizontal Fixed test mirrors the vertical one: the shape is rotated, or it
                // is a single-column shape narrower than 90% of its column. Border comes from the
                // shape's centre and edges relative to that column.
                snapshot.PrimaryAnchor = SizeMode.Fixed;
                if (left + width / 2 > Columns.ElementAt(snapshot.EndIndex).Width + Columns.ElementAt(snapshot.EndIndex).Height / 2 - SnapTolerance && left + width / 2 < Columns.ElementAt(snapshot.EndIndex).Width + Columns.ElementAt(snapshot.EndIndex).Height / 2 + SnapTolerance)
                {
                    snapshot.Border = HorizontalAlignment2.Center;
                }
                else if (left < Columns.ElementAt(snapshot.EndIndex).Width + AlignTolerance)
                {
                    snapshot.Border = HorizontalAlignment2.Left;
                }
                else if (left + width > Columns.ElementAt(snapshot.EndIndex).Width + Columns.ElementAt(snapshot.EndIndex).Height - AlignTolerance)
                {
                    snapshot.Border = HorizontalAlignment2.Right;
                }
                else
                {
                    snapshot.Border = HorizontalAlignment2.Offset;
                }
                // f√ºr Case D
                snapshot.ScaleX = snapshot.Left - Columns.ElementAt(snapshot.EndIndex).Width;
                // Together with ScaleX, this records the gap from the column's left edge to the
                // shape's left and from the shape's right edge to the column's right.
                snapshot.ScaleY = Columns.ElementAt(snapshot.EndIndex).Width + Columns.ElementAt(snapshot.EndIndex).Height - (snapshot.Left + snapshot.Width);
            }
            else
            {
                snapshot.PrimaryAnchor = SizeMode.Stretch;
            }
            // falls das Shape gr√∂√üer als die Row ist, wird die Anzahl der belegten Rows reduziert, damit bei der Einrich ung nicht √ºber den Rand gesetzt wird
            snapshot.ColumnSpan = System.Math.Min(snapshot.ColumnSpan, Rows.Count - snapshot.StartIndex);
            // With the ColumnSpan line above, keeps StartIndex + ColumnSpan and EndIndex + RowSpan
            // within the row and column counts. ApplyRowsToShapes and ApplyColumnsToShapes index
            // the last spanned row and column with these sums. Example: with 3 rows, StartIndex 2
            // and ColumnSpan 2 becomes 1.
            snapshot.RowSpan = System.Math.Min(snapshot.RowSpan, Columns.Count - snapshot.EndIndex);
            if (writeTags)
            {
                // The ROW tags get StartIndex and ColumnSpan, and the COLUMN tags get EndIndex and
                // RowSpan, each alongside GroupId. FindShapeAt, GetRowCount and GetColumnCount
                // read them back.
                snapshot.SourceShape.Tags.Add("ROW_AND_COLUMN_SET", "TRUE");
                snapshot.SourceShape.Tags.Add("ROW_AND_COLUMN_SHAPES_SLIDE_GUID", this.GroupId);
                snapshot.SourceShape.Tags.Add("ROW_AND_COLUMN_SHAPE_STARTING_ROW", snapshot.StartIndex.ToString());
                snapshot.SourceShape.Tags.Add("ROW_AND_COLUMN_SHAPE_USED_ROWS", snapshot.ColumnSpan.ToString());
                snapshot.SourceShape.Tags.Add("ROW_AND_COLUMN_SHAPE_STARTING_COLUMN", snapshot.EndIndex.ToString());
                snapshot.SourceShape.Tags.Add("ROW_AND_COLUMN_SHAPE_USED_COLUMNS", snapshot.RowSpan.ToString());
            }
        }
    }

    /// <summary>
    /// Only shapes that are Fixed in both directions take part. An inner shape lying within an
    /// unrotated outer shape, within AlignTolerance, gets that shape as Parent, and its Border,
    /// Fill and offsets are recomputed against it instead of the grid cell. When several shapes
    /// contain it, the last match in Shapes order wins. The outer.Parent != inner test stops two
    /// equal-sized shapes from becoming each other's parent.
    /// </summary>
    internal void LinkAlignedShapes()
    {
        foreach (ShapeSnapshot inner in Shapes.Where(snapshot => snapshot.SecondaryAnchor == SizeMode.Fixed && snapshot.PrimaryAnchor == SizeMode.Fixed))
        {
            foreach (ShapeSnapshot outer in Shapes.Where(snapshot => snapshot.SecondaryAnchor == SizeMode.Fixed && snapshot.PrimaryAnchor == SizeMode.Fixed))
            {
                if (inner != outer && outer.Parent != inner)
                {
                    // wenn Shape bereits innerhalb Shape 2 liegt, wird Shape 1 als darin befindlich gekennzeichnet.
                    if (inner.Left >= outer.Left - AlignTolerance && inner.Left + inner.Width <= outer.Left + outer.Width + AlignTolerance && inner.Top >= outer.Top - AlignTolerance && inner.Top + inner.Height <= outer.Top + outer.Height + AlignTolerance && outer.Rotation == 0)
                    {
                        inner.Parent = outer;
                        // shape is in column
                        if (inner.Left + inner.Width / 2 > outer.Left + outer.Width / 2 - SnapTolerance && inner.Left + inner.Width / 2 < outer.Left + outer.Width / 2 + SnapTolerance)
                        {
                            inner.Border = HorizontalAlignment2.Center;
                        }
                        else if (inner.Left < outer.Left + AlignTolerance)
                        {
                            inner.Border = HorizontalAlignment2.Left;
                        }
                        else if (inner.Left + inner.Width > outer.Left + outer.Width - AlignTolerance)
                        {
                            inner.Border = HorizontalAlignment2.Right;
                        }
                        else
                        {
                            inner.Border = HorizontalAlignment2.Offset;
                        }
                        // Example: outer spanning 100..200 and inner 140..160 horizontally. The
                        // centres 150 and 150 match, so the result is Center with ScaleX 40 and
                        // ScaleY 40.
                        inner.ScaleX = inner.Left - outer.Left;
                        inner.ScaleY = outer.Left + outer.Width - (inner.Left + inner.Width);
                        if (inner.Top + inner.Height / 2 > outer.Top + outer.Height / 2 - SnapTolerance && inner.Top + inner.Height / 2 < outer.Top + outer.Height / 2 + SnapTolerance)
                        {
                            inner.Fill = VerticalAlignment2.Middle;
                        }
                        else if (inner.Top < outer.Top + AlignTolerance)
                        {
                            inner.Fill = VerticalAlignment2.Top;
                        }
                        else if (inner.Top + inner.Height > outer.Top + outer.Height - AlignTolerance)
                        {
                            inner.Fill = VerticalAlignment2.Bottom;
                        }
                        else
                        {
                            inner.Fill = VerticalAlignment2.Offset;
                        }
                        inner.OffsetX = inner.Top - outer.Top;
                        inner.OffsetY = outer.Top + outer.Height - (inner.Top + inner.Height);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Works on Fixed shapes with an Offset Border. For a reference without a Parent, each other
    /// shape with the same ShapeType and AutoShapeType gets the reference's offset if the two
    /// differ by at most SnapTolerance. The opposite offset absorbs the change, so each pair's sum
    /// is kept. The vertical pair (OffsetX/OffsetY) and horizontal pair (ScaleX/ScaleY) are handled
    /// separately, though the selection uses Border only. Later references can move a shape again.
    /// </summary>
    internal void AlignSiblingOffsets()
    {
        List<ShapeSnapshot> offsetShapes = Shapes.Where(snapshot => snapshot.Border == HorizontalAlignment2.Offset && snapshot.PrimaryAnchor == SizeMode.Fixed).ToList();
        // √úberpr√ºfung, ob die Felder innerhalb eines Feldes liegen
        if (offsetShapes.Count > 0)
        {
            foreach (ShapeSnapshot reference in offsetShapes)
            {
                foreach (ShapeSnapshot other in offsetShapes)
                {
                    // wenn Shape bereits innerhalb Shape 2 liegt, wird Shape 1 als darin befindlich gekennzeichnet.
                    if (reference != other)
                    {
                        if (reference.ShapeType == other.ShapeType && reference.AutoShapeType == other.AutoShapeType && reference.Parent == null)
                        {
                            // L√§ngenanpassung
                            if (Math.Abs(reference.OffsetX - other.OffsetX) <= SnapTolerance)
                            {
                                // Example: reference OffsetX 10, other OffsetX 12 and OffsetY 8.
                                // The other becomes OffsetX 10 and OffsetY 10, keeping the total
                                // of 20.
                                other.OffsetY += other.OffsetX - reference.OffsetX;
                                other.OffsetX = reference.OffsetX;
                            }

                            // Breitenanpassung
                            if (Math.Abs(reference.ScaleX - other.ScaleX) <= SnapTolerance)
                            {
                                other.ScaleY += other.ScaleX - reference.ScaleX;
                                other.ScaleX = reference.ScaleX;
                            }
                        }

                    }
                }
            }
        }
    }

    /// <summary>
    /// Moves every snapshot's shape vertically as if the grid were scaled by scale around the first
    /// row's top. A shape starts at that top plus the scaled heights of the rows above it plus
    /// StartIndex unscaled gaps. Rows itself is left unchanged, and shapes with a Parent are moved
    /// here too.
    /// </summary>
    internal void ApplyRowPositions(float scale)
    {
        float gap = GetRowGap();
        foreach (ShapeSnapshot snapshot in Shapes)
        {
            if (snapshot.Fill == VerticalAlignment2.Top)
            {
                // Example: row heights 20 and 30, gap 5, scale 2 and StartIndex 1 give Top = start
                // + 40 + 5. A Bottom shape 10 high gets start + 100 + 5 - 10.
                snapshot.SourceShape.Top = GetRowsStart() + Rows.Take(snapshot.StartIndex).Sum(row => row.Height) * scale + snapshot.StartIndex * gap;
            }
            else if (snapshot.Fill == VerticalAlignment2.Bottom)
            {
                snapshot.SourceShape.Top = GetRowsStart() + Rows.Take(snapshot.StartIndex + 1).Sum(row => row.Height) * scale + snapshot.StartIndex * gap - ShapeExtensions.Height(snapshot.SourceShape);
            }
            else if (snapshot.Fill == VerticalAlignment2.Middle)
            {
                snapshot.SourceShape.Top = GetRowsStart() + Rows.Take(snapshot.StartIndex).Sum(row => row.Height) * scale + snapshot.StartIndex * gap + (Rows[snapshot.StartIndex].Height * scale - ShapeExtensions.Height(snapshot.SourceShape)) / 2;
            }
            else if (snapshot.Fill == VerticalAlignment2.Offset)
            {
                // A shape nearer its row's bottom (OffsetX > OffsetY) keeps its bottom gap,
                // otherwise its top gap, each plus the value TopDiffOfRotatedShape returns.
                if (snapshot.OffsetX > snapshot.OffsetY)
                {
                    snapshot.SourceShape.Top = GetRowsStart() + Rows.Take(snapshot.StartIndex + 1).Sum(row => row.Height) * scale + snapshot.StartIndex * gap - ShapeExtensions.Height(snapshot.SourceShape) - snapshot.OffsetY + snapshot.SourceShape.TopDiffOfRotatedShape();
                }
                else
                {
                    snapshot.SourceShape.Top = GetRowsStart() + Rows.Take(snapshot.StartIndex).Sum(row => row.Height) * scale + snapshot.StartIndex * gap + snapshot.OffsetX + snapshot.SourceShape.TopDiffOfRotatedShape();
                }
            }
            else
            {
                snapshot.SourceShape.Top = GetRowsStart() + Rows.Take(snapshot.StartIndex).Sum(row => row.Height) * scale + snapshot.StartIndex * gap;
            }
            // Stretch heights scale, but the gaps they span must not, so (ColumnSpan - 1) gaps
            // times (1 - scale) are added back. Example: a shape over rows of 20 and 30 with gap 5
            // is 55 high; with scale 2 it becomes 110 - 5 = 105, which equals 40 + 5 + 60.
            if (snapshot.SecondaryAnchor == SizeMode.Stretch)
            {
                snapshot.SourceShape.Height *= scale;
                snapshot.SourceShape.Height += (snapshot.ColumnSpan - 1) * gap * (1 - scale);
            }
        }
    }

    /// <summary>
    /// Horizontal counterpart for root shapes only. It uses the columns' Height as widths, EndIndex
    /// as the column and RowSpan as the spanned column count.
    /// </summary>
    internal void ApplyColumnPositions(float scale)
    {
        float gap = GetColumnGap();
        List<ShapeSnapshot> rootShapes = Shapes.Where(snapshot => snapshot.Parent == null).ToList();
        foreach (ShapeSnapshot snapshot in rootShapes)
        {
            if (snapshot.Border == HorizontalAlignment2.Left)
            {
                snapshot.SourceShape.Left = GetColumnsStart() + Columns.Take(snapshot.EndIndex).Sum(column => column.Height) * scale + snapshot.EndIndex * gap;
            }
            else if (snapshot.Border == HorizontalAlignment2.Right)
            {
                snapshot.SourceShape.Left = GetColumnsStart() + Columns.Take(snapshot.EndIndex + 1).Sum(column => column.Height) * scale + snapshot.EndIndex * gap - ShapeExtensions.Width(snapshot.SourceShape);
            }
            else if (snapshot.Border == HorizontalAlignment2.Center)
            {
                snapshot.SourceShape.Left = GetColumnsStart() + Columns.Take(snapshot.EndIndex).Sum(column => column.Height) * scale + snapshot.EndIndex * gap + (Columns[snapshot.EndIndex].Height * scale - ShapeExtensions.Width(snapshot.SourceShape)) / 2;
            }
            else if (snapshot.Border == HorizontalAlignment2.Offset)
            {
                if (snapshot.ScaleX > snapshot.ScaleY)
                {
                    snapshot.SourceShape.Left = GetColumnsStart() + Columns.Take(snapshot.EndIndex + 1).Sum(column => column.Height) * scale + snapshot.EndIndex * gap - ShapeExtensions.Width(snapshot.SourceShape) - snapshot.ScaleY + snapshot.SourceShape.LeftDiffOfRotatedShape();
                }
                else
                {
                    snapshot.SourceShape.Left = GetColumnsStart() + Columns.Take(snapshot.EndIndex).Sum(column => column.Height) * scale + snapshot.EndIndex * gap + snapshot.ScaleX + snapshot.SourceShape.LeftDiffOfRotatedShape();
                }
            }
            else
            {
                snapshot.SourceShape.Left = GetColumnsStart() + Columns.Take(snapshot.EndIndex).Sum(column => column.Height) * scale + snapshot.EndIndex * gap;
            }
            if (snapshot.PrimaryAnchor == SizeMode.Stretch)
            {
                snapshot.SourceShape.Width *= scale;
                snapshot.SourceShape.Width += (snapshot.RowSpan - 1) * gap * (1 - scale);
            }
        }
    }

    /// <summary>
    /// Gives every row the average height and equal spacing from the first row's top, using the gap
    /// measured beforehand. It then re-places root shapes in their new rows. Example: rows 100..120
    /// and 140..180 have gap 20 and average height 30, so they become 100..130 and 150..180.
    /// </summary>
    internal void NormalizeRows()
    {
        float gap = GetRowGap();
        float averageHeight = Rows.Sum(row => row.Height) / Rows.Count;
        for (int index = 0; index < Rows.Count; index++)
        {
            Rows[index].Height = averageHeight;
            // At index 0 this leaves Rows[0].Top as it was, so every later row is laid out from
            // the original first top.
            Rows[index].Top = Rows[0].Top + index * (averageHeight + gap);
        }
        foreach (ShapeSnapshot snapshot in Shapes.Where(item => item.Parent == null).ToList())
        {
            // Each root shape first goes to its row's top, which is where Top and any unhandled
            // Fill leave it. Middle and Bottom then re-centre it or align its bottom. Offset keeps
            // the top gap when OffsetX < OffsetY, otherwise the bottom gap.
            snapshot.SourceShape.Top = Rows[snapshot.StartIndex].Top;
            if (snapshot.Fill == VerticalAlignment2.Middle)
            {
                snapshot.SourceShape.Top = snapshot.SourceShape.Top + (Rows[snapshot.StartIndex].Height - ShapeExtensions.Height(snapshot.SourceShape)) / 2;
            }
            else if (snapshot.Fill == VerticalAlignment2.Bottom)
            {
                snapshot.SourceShape.Top = Rows[snapshot.StartIndex].Top + Rows[snapshot.StartIndex].Height - ShapeExtensions.Height(snapshot.SourceShape);
            }
            else if (snapshot.Fill == VerticalAlignment2.Offset)
            {
                if (snapshot.OffsetX < snapshot.OffsetY)
                {
                    snapshot.SourceShape.Top = Rows[snapshot.StartIndex].Top + snapshot.OffsetX + snapshot.SourceShape.TopDiffOfRotatedShape();
                }
                else
                {
                    snapshot.SourceShape.Top = Rows[snapshot.StartIndex].Top + Rows[snapshot.StartIndex].Height - ShapeExtensions.Height(snapshot.SourceShape) - snapshot.OffsetY + snapshot.SourceShape.TopDiffOfRotatedShape();
                }
            }
            if (snapshot.SecondaryAnchor == SizeMode.Stretch)
            {
                // A Stretch height covers ColumnSpan rows of the new uniform height plus the gaps
                // between them. Example: two rows of 30 with gap 20 give 80.
                snapshot.SourceShape.Height = Rows[snapshot.StartIndex].Height * snapshot.ColumnSpan + gap * (snapshot.ColumnSpan - 1);
            }
        }
    }

    /// <summary>
    /// Column counterpart of NormalizeRows. Example: columns 0..40 and 60..80 have gap 30 and
    /// average width 30, so they become 0..30 and 60..90.
    /// </summary>
    internal void NormalizeColumns()
    {
        float gap = GetColumnGap();
        float averageWidth = Columns.Sum(column => column.Height) / Columns.Count;
        for (int index = 0; index < Columns.Count; index++)
        {
            Columns[index].Height = averageWidth;
            Columns[index].Width = Columns[0].Width + index * (averageWidth + gap);
        }
        foreach (ShapeSnapshot snapshot in Shapes.Where(item => item.Parent == null).ToList())
        {
            snapshot.SourceShape.Left = Columns[snapshot.EndIndex].Width;
            if (snapshot.Border == HorizontalAlignment2.Center)
            {
                snapshot.SourceShape.Left = snapshot.SourceShape.Left + (Columns[snapshot.EndIndex].Height - ShapeExtensions.Width(snapshot.SourceShape)) / 2;
            }
            else if (snapshot.Border == HorizontalAlignment2.Right)
            {
                snapshot.SourceShape.Left = Columns[snapshot.EndIndex].Width + Columns[snapshot.EndIndex].Height - ShapeExtensions.Width(snapshot.SourceShape);
            }
            else if (snapshot.Border == HorizontalAlignment2.Offset)
            {
                if (snapshot.ScaleX < snapshot.ScaleY)
                {
                    snapshot.SourceShape.Left = Columns[snapshot.EndIndex].Width + snapshot.ScaleX + snapshot.SourceShape.LeftDiffOfRotatedShape();
                }
                else
                {
                    snapshot.SourceShape.Left = Columns[snapshot.EndIndex].Width + Columns[snapshot.EndIndex].Height - ShapeExtensions.Width(snapshot.SourceShape) - snapshot.ScaleY + snapshot.SourceShape.LeftDiffOfRotatedShape();
                }
            }
            if (snapshot.PrimaryAnchor == SizeMode.Stretch)
            {
                snapshot.SourceShape.Width = Columns[snapshot.EndIndex].Height * snapshot.RowSpan + gap * (snapshot.RowSpan - 1);
            }
        }
    }

    /// <summary>
    /// Collects, in the slide's shape order, every shape whose group tag equals groupId.
    /// </summary>
    internal List<Shape> FindShapesByTag(Slide slide, string groupId)
    {
        List<Shape> result = new List<Shape>();
        foreach (Shape shape in ((_Slide)slide).Shapes)
        {
            if (shape.Tags["ROW_AND_COLUMN_SHAPES_SLIDE_GUID"] == groupId)
            {
                result.Add(shape);
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the largest starting-column plus used-columns value among the group's shapes, read
    /// from the COLUMN tags. It returns 0 when no shape matches.
    /// </summary>
    internal int GetRowCount(Slide slide, string groupId)
    {
        int count = 0;
        foreach (Shape shape in ((_Slide)slide).Shapes)
        {
            if (shape.Tags["ROW_AND_COLUMN_SHAPES_SLIDE_GUID"] == groupId)
            {
                count = System.Math.Max(count, shape.Tags["ROW_AND_COLUMN_SHAPE_STARTING_COLUMN"].SafeToInt32() + shape.Tags["ROW_AND_COLUMN_SHAPE_USED_COLUMNS"].SafeToInt32());
            }
        }
        return count;
    }

    /// <summary>
    /// Returns the largest starting-row plus used-rows value among the group's shapes, read from
    /// the ROW tags. It returns 0 when no shape matches.
    /// </summary>
    internal int GetColumnCount(Slide slide, string groupId)
    {
        int count = 0;
        foreach (Shape shape in ((_Slide)slide).Shapes)
        {
            if (shape.Tags["ROW_AND_COLUMN_SHAPES_SLIDE_GUID"] == groupId)
            {
                count = System.Math.Max(count, shape.Tags["ROW_AND_COLUMN_SHAPE_STARTING_ROW"].SafeToInt32() + shape.Tags["ROW_AND_COLUMN_SHAPE_USED_ROWS"].SafeToInt32());
            }
        }
        return count;
    }

    /// <summary>
    /// Returns the first shape in list order whose tagged row and column ranges include the cell,
    /// or null if none does. The ranges are half-open, so a shape starting at column 1 with 2 used
    /// columns covers columns 1 and 2 only.
    /// </summary>
    internal Shape FindShapeAt(List<Shape> shapes, int row, int column)
    {
        Shape result = null;
        foreach (Shape shape in shapes)
        {
            if (shape.Tags["ROW_AND_COLUMN_SHAPE_STARTING_COLUMN"].SafeToInt32() <= column && shape.Tags["ROW_AND_COLUMN_SHAPE_STARTING_COLUMN"].SafeToInt32() + shape.Tags["ROW_AND_COLUMN_SHAPE_USED_COLUMNS"].SafeToInt32() > column && shape.Tags["ROW_AND_COLUMN_SHAPE_STARTING_ROW"].SafeToInt32() <= row && shape.Tags["ROW_AND_COLUMN_SHAPE_STARTING_ROW"].SafeToInt32() + shape.Tags["ROW_AND_COLUMN_SHAPE_USED_ROWS"].SafeToInt32() > row)
            {
                result = shape;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Keeps the first column and every width, and moves each later column to start gap after the
    /// previous one ends. Example: columns 0..40 and 50..80 with gap 2 put the second at 42..72. It
    /// relies on Columns being sorted by left edge, and it changes only Columns; shapes follow when
    /// ApplyColumnsToShapes runs.
    /// </summary>
    internal void SpaceColumns(float gap)
    {
        for (int index = 1; index < Columns.Count; index++)
        {
            Columns[index].Width = Columns[index - 1].Width + Columns[index - 1].Height + gap;
        }
    }

    /// <summary>
    /// Row counterpart of SpaceColumns. Each row's top becomes the previous row's bottom plus gap,
    /// and heights are kept.
    /// </summary>
    internal void SpaceRows(float gap)
    {
        for (int index = 1; index < Rows.Count; index++)
        {
            Rows[index].Top = Rows[index - 1].Top + Rows[index - 1].Height + gap;
        }
    }

    /// <summary>
    /// Writes Rows back to root shapes. A Stretch shape takes the height from its start row's top
    /// to the bottom of its last spanned row, which relies on the span clamping in
    /// AssignAnchorsAndTags. A Fixed shape is aligned within its row by Fill, and any other Fill
    /// leaves Top unchanged. The snapshot's Top and Height are then refreshed from the shape, so
    /// later steps read the placed values.
    /// </summary>
    internal void ApplyRowsToShapes()
    {
        Shape shape;
        float areaTop;
        float areaHeight;
        List<ShapeSnapshot> rootShapes = Shapes.Where(item => item.Parent == null).ToList();
        foreach (ShapeSnapshot snapshot in rootShapes)
        {
            shape = snapshot.SourceShape;
            switch (snapshot.SecondaryAnchor)
            {
                case SizeMode.Stretch:
                    // Example: rows 100..130 and 140..170 with StartIndex 0 and ColumnSpan 2 give
                    // a height of 170 - 100 = 70, which includes the gap.
                    shape.SetHeight(Rows[snapshot.StartIndex + snapshot.ColumnSpan - 1].Top + Rows[snapshot.StartIndex + snapshot.ColumnSpan - 1].Height - Rows[snapshot.StartIndex].Top);
                    shape.Top = Rows[snapshot.StartIndex].Top + shape.TopDiffOfRotatedShape();
                    break;
                case SizeMode.Fixed:
                    {
                        areaTop = snapshot.Parent == null ? Rows[snapshot.StartIndex].Top : snapshot.Parent.Top;
                        areaHeight = snapshot.Parent == null ? Rows[snapshot.StartIndex].Height : snapshot.Parent.Height;
                        switch (snapshot.Fill)
                        {
                            case VerticalAlignment2.Top:
                                shape.Top = areaTop + shape.TopDiffOfRotatedShape();
                                break;
                            case VerticalAlignment2.Middle:
                                shape.Top = areaTop + areaHeight / 2 - ShapeExtensions.Height(shape) / 2 + shape.TopDiffOfRotatedShape();
                                break;
                            case VerticalAlignment2.Bottom:
                                shape.Top = areaTop + areaHeight - ShapeExtensions.Height(shape) + shape.TopDiffOfRotatedShape();
                                break;
                            case VerticalAlignment2.Offset:
                                {
                                    if (snapshot.OffsetX > snapshot.OffsetY)
                                    {
                                        shape.Top = areaTop + areaHeight - ShapeExtensions.Height(shape) + shape.TopDiffOfRotatedShape() - snapshot.OffsetY;
                                    }
                                    else
                                    {
                                        shape.Top = areaTop + shape.TopDiffOfRotatedShape() + snapshot.OffsetX;
                                    }
                                }
                                break;
                        }
                        break;
                    }
            }
            snapshot.Top = ShapeExtensions.Top(shape);
            snapshot.Height = ShapeExtensions.Height(shape);
        }
    }

    /// <summary>
    /// Horizontal counterpart of ApplyRowsToShapes. It stretches across EndIndex to EndIndex +
    /// RowSpan - 1, aligns Fixed shapes by Border and refreshes the snapshot's Left and Width.
    /// </summary>
    internal void ApplyColumnsToShapes()
    {
        Shape shape;
        float areaLeft;
        float areaWidth;
        List<ShapeSnapshot> rootShapes = Shapes.Where(item => item.Parent == null).ToList();
        foreach (ShapeSnapshot snapshot in rootShapes)
        {
            shape = snapshot.SourceShape;
            switch (snapshot.PrimaryAnchor)
            {
                case SizeMode.Stretch:
                    shape.SetWidth(Columns[snapshot.EndIndex + snapshot.RowSpan - 1].Width + Columns[snapshot.EndIndex + snapshot.RowSpan - 1].Height - Columns[snapshot.EndIndex].Width);
                    shape.Left = Columns[snapshot.EndIndex].Width + shape.LeftDiffOfRotatedShape();
                    break;
                case SizeMode.Fixed:
                    {
                        areaLeft = snapshot.Parent == null ? Columns[snapshot.EndIndex].Width : snapshot.Parent.Left;
                        areaWidth = snapshot.Parent == null ? Columns[snapshot.EndIndex].Height : snapshot.Parent.Width;
                        switch (snapshot.Border)
                        {
                            case HorizontalAlignment2.Left:
                                shape.Left = areaLeft + snapshot.SourceShape.LeftDiffOfRotatedShape();
                                break;
                            case HorizontalAlignment2.Center:
                                shape.Left = areaLeft + areaWidth / 2 - ShapeExtensions.Width(shape) / 2 + shape.LeftDiffOfRotatedShape();
                                break;
                            case HorizontalAlignment2.Right:
                                shape.Left = areaLeft + areaWidth - ShapeExtensions.Width(shape) + shape.LeftDiffOfRotatedShape();
                                break;
                            case HorizontalAlignment2.Offset:
                                {
                                    if (snapshot.ScaleX > snapshot.ScaleY)
                                    {
                                        shape.Left = areaLeft + areaWidth - ShapeExtensions.Width(shape) + shape.LeftDiffOfRotatedShape() - snapshot.ScaleY;
                                    }
                                    else
                                    {
                                        shape.Left = areaLeft + snapshot.SourceShape.LeftDiffOfRotatedShape() + snapshot.ScaleX;
                                    }
                                }
                                break;
                        }
                        break;
                    }
            }
            snapshot.Left = ShapeExtensions.Left(shape);
            snapshot.Width = ShapeExtensions.Width(shape);
        }
    }

    /// <summary>
    /// Places each shape that has a Parent relative to the parent's current bounds on the slide,
    /// using the Border, Fill and offsets from LinkAlignedShapes. Sizes stay unchanged. It reads
    /// the parent's live position, so root shapes must be placed first, as in ApplyAllPositions.
    /// </summary>
    internal void PlaceLinkedShapes()
    {
        Shape shape;
        float parentLeft;
        float parentWidth;
        float parentTop;
        float parentHeight;
        List<ShapeSnapshot> linkedShapes = Shapes.Where(item => item.Parent != null).ToList();
        foreach (ShapeSnapshot snapshot in linkedShapes)
        {
            shape = snapshot.SourceShape;
            // Width und Left des containingShape
            parentLeft = ShapeExtensions.Left(snapshot.Parent.SourceShape);
            parentWidth = ShapeExtensions.Width(snapshot.Parent.SourceShape);
            parentTop = ShapeExtensions.Top(snapshot.Parent.SourceShape);
            parentHeight = ShapeExtensions.Height(snapshot.Parent.SourceShape);
            // X-Position des Inside-Shapes
            switch (snapshot.Border)
            {
                case HorizontalAlignment2.Left:
                    shape.Left = parentLeft + snapshot.SourceShape.LeftDiffOfRotatedShape();
                    break;
                case HorizontalAlignment2.Center:
                    shape.Left = parentLeft + parentWidth / 2 - ShapeExtensions.Width(shape) / 2 + shape.LeftDiffOfRotatedShape();
                    break;
                case HorizontalAlignment2.Right:
                    shape.Left = parentLeft + parentWidth - ShapeExtensions.Width(shape) + shape.LeftDiffOfRotatedShape();
                    break;
                case HorizontalAlignment2.Offset:
                    {
                        // Example: parent 100..200, child 20 wide with ScaleX 60 and ScaleY 20.
                        // The right gap is kept, so Left = 100 + 100 - 20 - 20 = 160, plus the
                        // value LeftDiffOfRotatedShape returns.
                        if (snapshot.ScaleX > snapshot.ScaleY)
                        {
                            shape.Left = parentLeft + parentWidth - ShapeExtensions.Width(shape) + shape.LeftDiffOfRotatedShape() - snapshot.ScaleY;
                        }
                        else
                        {
                            shape.Left = parentLeft + snapshot.SourceShape.LeftDiffOfRotatedShape() + snapshot.ScaleX;
                        }
                    }
                    break;
            }
            // Y-Position des Inside-Shapes
            switch (snapshot.Fill)
            {
                case VerticalAlignment2.Top:
                    shape.Top = parentTop + shape.TopDiffOfRotatedShape();
                    break;
                case VerticalAlignment2.Middle:
                    shape.Top = parentTop + parentHeight / 2 - ShapeExtensions.Height(shape) / 2 + shape.TopDiffOfRotatedShape();
                    break;
                case VerticalAlignment2.Bottom:
                    shape.Top = parentTop + parentHeight - ShapeExtensions.Height(shape) + shape.TopDiffOfRotatedShape();
                    break;
                case VerticalAlignment2.Offset:
                    {
                        if (snapshot.OffsetX > snapshot.OffsetY)
                        {
                            shape.Top = parentTop + parentHeight - ShapeExtensions.Height(shape) + shape.TopDiffOfRotatedShape() - snapshot.OffsetY;
                        }
                        else
                        {
                            shape.Top = parentTop + shape.TopDiffOfRotatedShape() + snapshot.OffsetX;
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Returns the first row's top, or 0 with no rows. ApplyRowPositions uses it as the fixed
    /// origin when scaling.
    /// </summary>
    internal float GetRowsStart()
    {
        if (Rows.Count > 0)
        {
            return Rows[0].Top;
        }
        return 0;
    }

    /// <summary>
    /// Returns the distance from the first row's top to the last row's bottom, or 0 with no rows.
    /// It assumes Rows is sorted by Top.
    /// </summary>
    internal float GetRowsExtent()
    {
        if (Rows.Count > 0)
        {
            return (Rows[Rows.Count - 1].Top + Rows[Rows.Count - 1].Height) - Rows[0].Top;
        }
        return 0;
    }

    /// <summary>
    /// Returns the first column's left edge, stored in Width, or 0 with no columns.
    /// </summary>
    internal float GetColumnsStart()
    {
        if (Columns.Count > 0)
        {
            return Columns[0].Width;
        }
        return 0;
    }

    /// <summary>
    /// Returns the distance from the first column's left edge to the last column's right edge, or 0
    /// with no columns.
    /// </summary>
    internal float GetColumnsExtent()
    {
        if (Columns.Count > 0)
        {
            return (Columns[Columns.Count - 1].Width + Columns[Columns.Count - 1].Height) - Columns[0].Width;
        }
        return 0;
    }

    /// <summary>
    /// The order matters: rows and columns place the root shapes first, then linked shapes are
    /// placed against their parents' new bounds.
    /// </summary>
    internal void ApplyAllPositions()
    {
        ApplyRowsToShapes();
        ApplyColumnsToShapes();
        PlaceLinkedShapes();
    }

    /// <summary>
    /// Drops the lists and disposes every snapshot. After this, any call that reads Rows, Columns
    /// or Shapes throws a NullReferenceException. A second Dispose only assigns the nulls again.
    /// </summary>
    public void Dispose()
    {
        Rows = null;
        Columns = null;
        if (Shapes != null)
        {
            foreach (ShapeSnapshot snapshot in Shapes)
            {
                snapshot.Dispose();
            }
        }
        Shapes = null;
    }
}
