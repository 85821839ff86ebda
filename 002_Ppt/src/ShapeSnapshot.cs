using System;
using Microsoft.Office.Core;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Ppt.Components.CleverCluster.Service;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

/// <summary>
/// Bounds of a shape taken when the layout is built, and the place in rows and columns the layout gives it
/// </summary>
internal sealed class ShapeSnapshot : IDisposable
{
    internal Shape SourceShape;
    internal MsoShapeType ShapeType;
    internal MsoAutoShapeType AutoShapeType;
    internal float Left;
    internal float Top;
    internal float Width;
    internal float Height;
    internal float Rotation;
    internal int ZOrder;
    internal bool IsGrouped;

    /// <summary>
    /// Shape this one lies in, if any
    /// </summary>
    internal ShapeSnapshot Parent;

    /// <summary>
    /// First row and column, rows and columns spanned
    /// </summary>
    internal int StartIndex;
    internal int EndIndex;
    /// <summary>
    /// A shape covers at least one row and one column, so both spans start at 1.
    /// </summary>
    internal int ColumnSpan = 1;
    internal int RowSpan = 1;

    internal VerticalAlignment2 Fill;
    internal HorizontalAlignment2 Border;
    internal SizeMode PrimaryAnchor;
    internal SizeMode SecondaryAnchor;

    /// <summary>
    /// Distances to the top and bottom (OffsetX, OffsetY) and to the left and right (ScaleX, ScaleY) of its area
    /// </summary>
    internal float OffsetX;
    internal float OffsetY;
    internal float ScaleX;
    internal float ScaleY;

    /// <summary>
    /// Bounds, rotation and z-order are read once here, so later changes to the shape don't reach
    /// this snapshot.
    /// </summary>
    internal ShapeSnapshot(Shape shape)
    {
        SourceShape = shape;
        ShapeType = shape.Type;
        AutoShapeType = shape.AutoShapeType;
        Left = ShapeExtensions.Left(shape);
        Top = ShapeExtensions.Top(shape);
        Width = ShapeExtensions.Width(shape);
        Height = ShapeExtensions.Height(shape);
        Rotation = shape.Rotation;
        ZOrder = shape.ZOrderPosition;
    }

    /// <summary>
    /// Only drops the references to the shape and the parent; the shape itself stays on the slide.
    /// </summary>
    public void Dispose()
    {
        SourceShape = null;
        Parent = null;
    }
}
