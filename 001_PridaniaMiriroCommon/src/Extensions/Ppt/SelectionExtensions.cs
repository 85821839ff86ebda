/*
 * Extension helpers that read a PowerPoint selection: its type, whether it holds shapes or text,
 * whether a given shape is among the selected ones, and where the selected shapes sit on screen.
 * The Type and ShapeRange wrappers route their COM reads through Execute.Call, while the other
 * checks read the selection directly.
 */
using Pridania.Miriro.Common.Utils;
using Microsoft.Office.Interop.PowerPoint;
using System.Drawing;

namespace Pridania.Miriro.Common.Extensions.Ppt
{
    public static class SelectionExtensions
    {
        public static PpSelectionType? Type(this Selection selection)
        {
            return Execute.Call<PpSelectionType?>(() => selection?.Type, null, Execute.CatchMode.CatchDoNothing);
        }

        public static bool ContainsShape(this Selection selection, Shape shape)
        {
            bool contains = false;
            // HasChildShapeRange covers shapes selected inside a group; shapes are matched with
            // ==, which for these interface types compares references.
            if (selection.HasChildShapeRange || selection.IsShapesSelection())
            {
                foreach (Shape selectedShape in selection.ShapeRange)
                {
                    if (selectedShape == shape)
                    {
                        contains = true;
                        break;
                    }
                }
            }

            return contains;
        }

        /// <summary>
        /// The screen coordinates of the selected shapes in pixels.
        /// </summary>
        /// <param name="selection">The current selection.</param>
        /// <returns>A rectangle with the screen coordinates.</returns>
        public static Rectangle ScreenCoordinates(this Selection selection)
        {
            Application application = selection.Application;
            float left = selection.ShapeRange.Left();
            float top = selection.ShapeRange.Top();
            float width = selection.ShapeRange.Width();
            float height = selection.ShapeRange.Height();

            // The rectangle spans the bounding box of the whole range and is converted against the
            // application's active window, not necessarily the window holding the selection.
            return application.ActiveWindow.PointsToScreenPixels(left, top, width, height);
        }

        /// <summary>
        /// Check if the current slide selection contains at least 1 shape
        /// </summary>
        /// <param name="selection"></param>
        /// <returns></returns>
        public static bool IsShapesSelection(this Selection selection)
        {
            // A null selection gives false, since the lifted comparison of null with an enum value
            // is false.
            return selection?.Type == PpSelectionType.ppSelectionShapes;
        }

        public static bool IsShapesOrTextSelection(this Selection selection)
        {
            return selection?.Type == PpSelectionType.ppSelectionShapes
                || selection?.Type == PpSelectionType.ppSelectionText;
        }

        /// <summary>
        /// True when the selection's type equals none of args, and also true when no args are
        /// given. Unlike the checks above, a null selection throws here.
        /// </summary>
        public static bool IsNot(this Selection selection, params PpSelectionType[] args)
        {
            bool result = true;
            foreach (PpSelectionType arg in args)
            {
                if (selection.Type == arg)
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Shares its name with the interop property: inside the lambda, selection?.ShapeRange
        /// binds to the property, because extension methods are only considered for calls written
        /// with parentheses that find no instance method.
        /// </summary>
        public static ShapeRange ShapeRange(this Selection selection)
        {
            return Execute.Call<ShapeRange>(() => selection?.ShapeRange, null, Execute.CatchMode.CatchDoNothing);
        }
    }
}
