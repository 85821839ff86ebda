/*
 * Extension methods for PowerPoint shapes, mostly geometry: the Left, Top, Width and Height
 * extensions describe the axis-aligned box a rotated shape covers, SetWidth and SetHeight write
 * frame sizes from such a box size, and the Screen methods turn these values into pixels of the
 * active window. Other helpers find the slide a shape sits on, record the connectors attached to a
 * shape so ApplyConnectedConnectors can reattach them, replace text through groups and tables, and
 * fix theme colors as RGB. ConnectorData and ConnectorBeginOrEnd carry one recorded connector end
 * between those two calls.
 */
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Utils;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Pridania.Miriro.Common.Extensions.Ppt
{
    public static class ShapeExtensions
    {
        /// <summary>
        /// A null shape skips the call; the delete itself goes through Execute.Call in
        /// CatchDoNothing mode.
        /// </summary>
        public static void SafeDelete(this Shape shape)
        {
            Execute.Call(() => shape?.Delete(), Execute.CatchMode.CatchDoNothing);
        }

        public static bool IsValid(this Shape shape)
        {
            // A null shape is invalid outright; otherwise reading Id probes whether the COM object
            // still answers, and the delegate given as second argument is the only place that sets
            // result to false.
            bool result = shape != null;
            if (result)
            {
                Execute.Call(() => 
                {
                    int id = shape.Id;
                }, _ => result = false, Execute.CatchMode.CatchDoNothing);
            }

            return result;
        }

        /// <summary>
        /// Returns the slide object the shape is placed on. If the shape is a grouped element, it returns the root slide object of that hierarchy elements. Returns null if there is no parent slide object and throwException is false.
        /// </summary>
        /// <param name="shape">The shape that should get searched for its slide</param>
        /// <returns>The Slide instance or null if no slide was found</returns>
        public static Slide SlideParent(this Shape shape, bool throwException = true)
        {
            if (shape == null)
            {
                throw new ArgumentNullException(nameof(shape));
            }

            Slide slide = null;

            // Climbs the Parent chain, so a shape inside nested groups reaches its slide after
            // several steps; the loop also ends when a Parent read yields null, leaving slide
            // null.
            object controlShape = shape;
            while (controlShape != null)
            {
                controlShape = controlShape.SafePropertyGet<object>("Parent");

                slide = controlShape as Slide;
                if (slide != null)
                {
                    break;
                }
            }

            // Null input always throws; throwException only decides whether a failed search throws
            // or returns null.
            if (slide == null && throwException)
            {
                throw new InvalidOperationException($"{nameof(ShapeExtensions)}::{nameof(SlideParent)} was unable to locate the parent slide of the given shape.");
            }

            return slide;
        }

        public static int ScreenLeft(this Shape shape)
        {
            Application application = shape.Application;
            float pointsValue = shape.Left();
            // Uses the bounding-box left edge, so a rotated shape maps to where it appears rather
            // than to its unrotated frame.
            return application.ActiveWindow.PointsToScreenPixelsX(pointsValue);
        }

        public static int ScreenWidth(this Shape shape)
        {
            Application application = shape.Application;
            float left = shape.Left();
            float width = shape.Width();
            // Width is taken as the gap between two converted x positions, because
            // PointsToScreenPixelsX converts a position on the slide, not a length.
            int screenLeft = application.ActiveWindow.PointsToScreenPixelsX(left);

            return application.ActiveWindow.PointsToScreenPixelsX(left + width) - screenLeft;
        }

        /// <summary>
        /// The screen coordinates of the shape in pixels.
        /// </summary>
        /// <param name="shape">The selected shape.</param>
        /// <returns>A rectangle with the screen coordinates.</returns>
        public static Rectangle ScreenCoordinates(this Shape shape)
        {
            Application application = shape.Application;
            float left = shape.Left();
            float top = shape.Top();
            float width = shape.Width();
            float height = shape.Height();

            return application.ActiveWindow.PointsToScreenPixels(left, top, width, height);
        }

        public static float Center(this Shape shape)
        {
            // Uses the unrotated frame; Left() and Width() below keep the frame's centre as the
            // box's centre, so this equals Left() + Width() / 2.
            return shape.Left + shape.Width / 2;
        }

        public static float Middle(this Shape shape)
        {
            return shape.Top + shape.Height / 2;
        }

        public static float Left(this Shape shape)
        {
            float tmpLeft = 0;

            // Width() with parentheses is the extension giving the bounding width, Width the
            // frame's own property; the box is centred on the frame, so its left edge moves by
            // half the difference. E.g. Left 200, Width 100, Height 50 at 90°: Width() is 50, so
            // 200 - (50 - 100) / 2 = 225.
            if (shape.Rotation != 0)
            {
                tmpLeft = shape.Left - (shape.Width() - shape.Width) / 2;
            }
            else
            {
                tmpLeft = shape.Left;
            }

            return tmpLeft;
        }

        public static float LeftDiffOfRotatedShape(this Shape shape)
        {
            // The amount Left() subtracts from the frame's Left; -25 in the example there.
            return (shape.Width() - shape.Width) / 2;
        }

        public static float Top(this Shape shape)
        {
            float tmpTop = 0;

            // Mirrors Left() on the vertical axis, using Height() against the frame's Height.
            if (shape.Rotation != 0)
            {
                tmpTop = shape.Top - (shape.Height() - shape.Height) / 2;
            }
            else
            {
                tmpTop = shape.Top;
            }

            return tmpTop;
        }

        public static float TopDiffOfRotatedShape(this Shape shape)
        {
            return (shape.Height() - shape.Height) / 2;
        }

        public static float Width(this Shape shape)
        {
            float rotation = shape.Rotation;

            // Width of the axis-aligned box around the rotated frame, |w·cos r| + |h·sin r| with r
            // in degrees; e.g. 100 × 50 at 30° gives 86.6 + 25 = 111.6, and at 90° gives 50.
            float tmpWidth = (float)(
                Math.Abs(shape.Width * Math.Cos((rotation * Math.PI) / 180)) +
                Math.Abs(shape.Height * Math.Sin((rotation * Math.PI) / 180)));

            return tmpWidth;
        }

        public static void SetWidth(this Shape shape, float width)
        {
            float rotation = shape.Rotation;

            // Exact half and quarter turns are handled directly: at 90 or 270 the frame's Height
            // lies horizontally, so it is the value written.
            if (rotation == 0 || rotation == 180)
            {
                shape.Width = width;
            }
            else if (rotation == 90 || rotation == 270)
            {
                shape.Height = width;
            }
            else if(rotation <= 90)
            {
                // This and the following branches reduce rotation to an angle a between 0 and 90
                // (r, 180 - r, 270 - r or 360 - r, with sin and cos swapped in the 270 case) and
                // solve width = w·cos a + h'·sin a for the new frame width w, where h' is the
                // current Height scaled by width / Width(). Only Width is assigned. Rotations
                // above 360 throw IndexOutOfRangeException.
                shape.Width = (float)(
                    (width - (shape.Height * width / shape.Width() * Math.Sin(rotation * Math.PI / 180))) 
                    / (Math.Cos(rotation * Math.PI / 180)));
            }
            else if (rotation <= 180)
            {
                shape.Width = (float)(
                    (width - (shape.Height * width / shape.Width() * Math.Sin((180 - rotation) * Math.PI / 180))) 
                    / (Math.Cos((180 - rotation) * Math.PI / 180)));
            }
            else if (rotation <= 270)
            {
                shape.Width = (float)(
                    (width - (shape.Height * width / shape.Width() * Math.Cos((270 - rotation) * Math.PI / 180))) 
                    / (Math.Sin((270 - rotation) * Math.PI / 180)));
            }
            else if (rotation <= 360)
            {
                shape.Width = (float)(
                    (width - (shape.Height * width / shape.Width() * Math.Sin((360 - rotation) * Math.PI / 180))) 
                    / (Math.Cos((360 - rotation) * Math.PI / 180)));
            }
            else
            {
                throw new IndexOutOfRangeException(nameof(rotation));
            }
        }

        public static float Height(this Shape shape)
        {
            float rotation = shape.Rotation;

            // Height of the bounding box, |w·sin r| + |h·cos r|; 100 × 50 at 90° gives 100.
            float tmpHeigt = (float)(
                Math.Abs(shape.Width * Math.Sin((rotation * Math.PI) / 180)) +
                Math.Abs(shape.Height * Math.Cos((rotation * Math.PI) / 180)));

            return tmpHeigt;
        }

        public static void SetHeight(this Shape shape, float height)
        {
            float rotation = shape.Rotation;

            // Mirror of SetWidth with the roles of Width and Height swapped: at 90 or 270 the
            // frame's Width lies vertically, and the angle branches solve for Height.
            if (rotation == 0 || rotation == 180)
            {
                shape.Height = height;
            }
            else if (rotation == 90 || rotation == 270)
            {
                shape.Width = height;
            }
            else if(rotation <= 90)
            {
                shape.Height = (float)(
                    (height - (shape.Width * height / shape.Height() * Math.Sin(rotation * Math.PI / 180))) 
                    / (Math.Cos(rotation * Math.PI / 180)));
            }
            else if (rotation <= 180)
            {
                shape.Height = (float)(
                    (height - (shape.Width * height / shape.Height() * Math.Sin((180 - rotation) * Math.PI / 180))) 
                    / (Math.Cos((180 - rotation) * Math.PI / 180)));
            }
            else if (rotation <= 270)
            {
                shape.Height = (float)(
                    (height - (shape.Width * height / shape.Height() * Math.Cos((270 - rotation) * Math.PI / 180))) 
                    / (Math.Sin((270 - rotation) * Math.PI / 180)));
            }
            else if (rotation <= 360)
            {
                shape.Height = (float)(
                    (height - (shape.Width * height / shape.Height() * Math.Sin((360 - rotation) * Math.PI / 180))) 
                    / (Math.Cos((360 - rotation) * Math.PI / 180)));
            }
            else
            {
                throw new IndexOutOfRangeException(nameof(rotation));
            }
        }

        public static float Right(this Shape shape)
        {
            // Edges of the rotated bounding box, not of the frame.
            return shape.Left() + shape.Width();
        }

        public static float Bottom(this Shape shape)
        {
            return shape.Top() + shape.Height();
        }

        public static bool IsSmartSticker(this Shape shape)
        {
            return shape.Tags.HasTag(
                PridaniaPptElementTags.Element, PridaniaPptElementTags.SmartSticker);
        }

        public static bool HasFreeform(this Shape shape)
        {
            bool hasFreeform = false;

            // Groups are searched recursively, and the loop stops at the first item that is, or
            // contains, a freeform; every other type yields false.
            if (shape.Type == MsoShapeType.msoGroup)
            {
                foreach (Shape item in shape.GroupItems)
                {
                    hasFreeform = item.HasFreeform();
                    if (hasFreeform)
                    {
                        break;
                    }
                }
            }
            else if (shape.Type == MsoShapeType.msoFreeform)
            {
                hasFreeform = true;
            }

            return hasFreeform;
        }

        public static void ReplaceText(this Shape shape, string oldText, string newText)
        {
            int i = 0;
            int j = 0;
            Table table;

            //For a shape with text
            if (shape.HasTextFrame == MsoTriState.msoTrue)
            {
                // IndexOf gives a 0-based position while get_Characters counts from 1, hence
                // startIndex + 1. The next search starts after the inserted text, so a newText
                // containing oldText is not matched again; e.g. "a-a" with "a" → "bb" gives
                // "bb-a", searches from 2, then "bb-bb", searches from 5 and stops. An empty or
                // null oldText changes nothing.
                if (!string.IsNullOrEmpty(oldText) && shape.TextFrame2.TextRange.Text.IndexOf(oldText) >= 0)
                {
                    int startIndex = shape.TextFrame2.TextRange.Text.IndexOf(oldText);
                    while (startIndex >= 0)
                    {
                        (shape.TextFrame2.TextRange.get_Characters(startIndex + 1, oldText.Length)).Text = newText;
                        startIndex = shape.TextFrame2.TextRange.Text.IndexOf(oldText, startIndex + (newText?.Length ?? 0));
                    }
                }
            }
            //For a group shape
            else if (shape.Type == MsoShapeType.msoGroup)
            {

                // Each group item goes through the same three checks, so nested groups and tables
                // inside groups are reached.
                foreach (Microsoft.Office.Interop.PowerPoint.Shape item in shape.GroupItems)
                {
                    //This function that we are are currently in is a Recursive call
                    ReplaceText(item, oldText, newText);
                }
            }
            //For a Table Type
            else if (shape.HasTable == MsoTriState.msoTrue)
            {
                // Rows and columns are 1-based; each cell's Shape is handled like any text shape.
                table = shape.Table;
                for (i = 1; i <= table.Rows.Count; i++)
                {
                    for (j = 1; j <= table.Columns.Count; j++)
                    {
                        ReplaceText(
                            table.Cell(i, j).Shape,
                            oldText,
                            newText);
                    }
                }
            }
        }

        public static List<ConnectorData> GetConnectedConnectors(this Shape shape)
        {
            // Only the top-level Shapes of the parent slide are scanned, and SlideParent(true)
            // throws if the shape is on no slide. Ends are matched by Id; a connector with both
            // ends on this shape yields two entries, one Begin and one End.
            var shapeId = shape.Id;
            var parentSlide = shape.SlideParent(true);
            List<ConnectorData> connectorData = new List<ConnectorData>();

            foreach (Shape connector in parentSlide.Shapes)
            {
                if (connector.Connector == MsoTriState.msoTrue)
                {

                    if ((connector.ConnectorFormat.BeginConnected == MsoTriState.msoTrue)
                        && (connector.ConnectorFormat.BeginConnectedShape.Id == shapeId))
                        connectorData.Add(new ConnectorData
                        {
                            ConnectorID = connector.Id,
                            ConnectorSite = connector.ConnectorFormat.BeginConnectionSite,
                            ConnectorBeginOrEnd = ConnectorBeginOrEnd.Begin
                        });

                    if ((connector.ConnectorFormat.EndConnected == MsoTriState.msoTrue)
                        && (connector.ConnectorFormat.EndConnectedShape.Id == shapeId))
                        connectorData.Add(new ConnectorData
                        {
                            ConnectorID = connector.Id,
                            ConnectorSite = connector.ConnectorFormat.EndConnectionSite,
                            ConnectorBeginOrEnd = ConnectorBeginOrEnd.End
                        });
                }
            }

            return connectorData;
        }

        public static void ApplyConnectedConnectors(this Shape shape, List<ConnectorData> connectorData)
        {
            // Replays entries from GetConnectedConnectors onto this shape, so the list can be
            // applied to a different shape than the one it was read from. The connector is looked
            // up by its recorded id on this shape's slide, and the recorded end is attached at the
            // recorded site. Each entry runs in its own Execute.Call with CatchDoNothing, and the
            // slide is looked up again for every entry.
            foreach (var cd in connectorData)
            {
                Execute.Call(() =>
                {
                    switch (cd.ConnectorBeginOrEnd)
                    {
                        case ConnectorBeginOrEnd.Begin:
                            shape.SlideParent(true).GetShapeById(cd.ConnectorID).ConnectorFormat.BeginConnect(shape, cd.ConnectorSite);
                            break;
                        case ConnectorBeginOrEnd.End:
                            shape.SlideParent(true).GetShapeById(cd.ConnectorID).ConnectorFormat.EndConnect(shape, cd.ConnectorSite);
                            break;
                    }
                }, Execute.CatchMode.CatchDoNothing);
            }
        }

        public static bool IsConnector(this Shape shape)
        {
            return Execute.Call(() => PptUtils.ToBool(shape.Connector), false, Execute.CatchMode.CatchDoNothing);
        }

        public static bool IsConnected(this Shape shape)
        {
            bool result = false;

            // IsConnector is checked first, so ConnectorFormat is read only on connectors; one
            // attached end is enough.
            if (shape.IsConnector())
            {
                if (shape.ConnectorFormat.BeginConnected == MsoTriState.msoTrue || shape.ConnectorFormat.EndConnected == MsoTriState.msoTrue)
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Reading each RGB value and writing it back sets the color as explicit RGB, replacing a
        /// theme or scheme color reference with the color it currently resolves to. Line colors are
        /// touched only when the line is visible, text colors for the whole text range, and group
        /// items are converted after the group itself.
        /// </summary>
        public static void ConvertColorsToRGB(this Shape shape)
        {
            //fill color and fill back color
            shape.Fill.ForeColor.RGB = shape.Fill.ForeColor.RGB;
            shape.Fill.BackColor.RGB = shape.Fill.BackColor.RGB;

            //frame color and frame back color
            if (shape.Line.Visible == MsoTriState.msoTrue)
            {
                shape.Line.ForeColor.RGB = shape.Line.ForeColor.RGB;
                shape.Line.BackColor.RGB = shape.Line.BackColor.RGB;
            }

            if (shape.HasTextFrame == MsoTriState.msoTrue)
            {
                shape.TextFrame2.TextRange.Font.Fill.ForeColor.RGB = shape.TextFrame2.TextRange.Font.Fill.ForeColor.RGB;
                shape.TextFrame2.TextRange.Font.Fill.BackColor.RGB = shape.TextFrame2.TextRange.Font.Fill.BackColor.RGB;
            }

            if (shape.Type == MsoShapeType.msoGroup)
            {
                foreach (Shape groupShape in shape.GroupItems)
                {
                    groupShape.ConvertColorsToRGB();
                }
            }
        }

        /// <summary>
        /// Adding this EXTENSION because underlying id getter property is not implemented when coming from VSTO from Interop
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        public static int SafeShapeId(this Shape shape)
        {
            // If Id throws NotImplementedException, the id of the nearest enclosing group that
            // answers is returned instead, so the result can belong to a group rather than the
            // shape. With no parent group, the original exception is rethrown; other exceptions
            // pass through.
            try
            {
                return shape.Id;
            }
            catch (NotImplementedException)
            {
                Shape parent = SafeParentShape(shape);
                if (parent != null)
                {
                    return SafeShapeId(parent);
                }

                throw;
            }
        }

        public static Shape SafeParentShape(this Shape shape)
        {
            try
            {
                // Any exception while reading ParentGroup yields null, which ends the climb in
                // SafeShapeId.
                return shape.ParentGroup;
            }
            catch
            {
                return null;
            }
        }

        public static MsoShapeType ShapeOrContainedType(this Shape shape)
        {
            // For a placeholder, the type of what it holds is returned instead, so a filled
            // placeholder reads like the shape it contains.
            MsoShapeType type = shape.Type;
            if (type == MsoShapeType.msoPlaceholder)
            {
                type = shape.PlaceholderFormat.ContainedType;
            }

            return type;
        }
    }

    /// <summary>
    /// One recorded connector end, filled by GetConnectedConnectors and consumed by
    /// ApplyConnectedConnectors; the parameterless constructor serves object initializers, and the
    /// end defaults to Begin.
    /// </summary>
    public class ConnectorData
    {
        public ConnectorData()
        {
        }

        public ConnectorData(int connectorID, int connectorSite, ConnectorBeginOrEnd connectorBeginOrEnd)
        {
            ConnectorID = connectorID;
            ConnectorSite = connectorSite;
            ConnectorBeginOrEnd = connectorBeginOrEnd;
        }

        public int ConnectorID { get; set; }
        public int ConnectorSite { get; set; }
        public ConnectorBeginOrEnd ConnectorBeginOrEnd { get; set; } = ConnectorBeginOrEnd.Begin;
    }

    public enum ConnectorBeginOrEnd
    {
        Begin, End
    }
}
