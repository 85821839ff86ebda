/*
 * Extension methods on a PowerPoint shape range measure it, render it to an image and test whether
 * it can be grouped. The range's bounding box is built from the minimum and maximum edges of its
 * shapes, and ScreenCoordinates turns that box into a screen rectangle through the active window.
 * ToImage selects the range before calling Selection2Image, because Selection2Image exports
 * whatever the active window has selected. Selection2Image writes a PNG into the temp folder, and
 * ToImage loads that file and then deletes it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Pridania.Miriro.Common.Utils;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace Pridania.Miriro.Common.Extensions.Ppt
{
    public static class ShapeRangeExtension
    {
        internal static List<MsoShapeType> FreeformTypes = new List<MsoShapeType> {MsoShapeType.msoPlaceholder, MsoShapeType.msoTable};

        public static Rectangle ScreenCoordinates(this ShapeRange range)
        {
            Microsoft.Office.Interop.PowerPoint.Application app = (Microsoft.Office.Interop.PowerPoint.Application) range.Application;
            
            var left = Left(range);
            var top = Top(range);
            var width = Width(range);
            var height = Height(range);

            var result = ApplicationExtensions.ActiveWindow(app, true).PointsToScreenPixels(left, top, width, height);

            return result;
        }

        /// <summary>
        /// Example: shapes at left 10 with width 20 and at left 50 with width 30 give Left 10,
        /// Right 80 and Width 70.
        /// </summary>
        public static float Left(this ShapeRange range)
        {
            return range.ToEnumerable<Shape>().Min(a => ShapeExtensions.Left(a));
        }

        public static float Right(this ShapeRange range)
        {
            return range.ToEnumerable<Shape>().Max(a => ShapeExtensions.Left(a) + ShapeExtensions.Width(a));
        }

        public static float Top(this ShapeRange range)
        {
            return range.ToEnumerable<Shape>().Min(a => ShapeExtensions.Top(a));
        }

        public static float Bottom(this ShapeRange range)
        {
            return range.ToEnumerable<Shape>().Max(a => ShapeExtensions.Top(a) + ShapeExtensions.Height(a));
        }

        public static float Width(this ShapeRange range)
        {
            return Right(range) - Left(range);
        }

        public static float Height(this ShapeRange range)
        {
            return Bottom(range) - Top(range);
        }

        
        /// <summary>
        /// Zero width or height keeps the range's natural size. The file name is a GUID with its
        /// hyphens stripped and no extension.
        /// </summary>
        public static Image ToImage(this ShapeRange range, float width = 0, float height = 0)
        {
            Image result = null;
            range.Select();
            var path = Selection2Image(Guid.NewGuid().ToString().Replace("-",string.Empty), true, width, height);
            
            // The file is deleted right after loading, so the image must not depend on it.
            result = path.TryFromFileCopy();
            path.TryDeleteFile();

            return result;
        }

        public static void ExecuteIgnoreFail(this ShapeRange range, System.Action call)
        {
            Execute.Call( () => call(), Execute.CatchMode.CatchDoNothing);
        }

        /// <summary>
        /// Returns the path of the exported PNG. Zero width or height exports the current selection
        /// as it is and ignores respectSelection.
        /// </summary>
        public static string Selection2Image(string name, bool respectSelection, float width = 0, float height = 0)
        {
            if (!System.IO.Directory.Exists(PridaniaFolderConstants.TempFolderPath))
            {
                System.IO.Directory.CreateDirectory(PridaniaFolderConstants.TempFolderPath);
            }
            
            var path = System.IO.Path.Combine(PridaniaFolderConstants.TempFolderPath, name);
            
            var app = PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>();
            var slide = app.ActiveSlide(true, false);
            // Kept so the selection can be restored once the temporary shape has been selected and
            // exported.
            var selectedRange = app.ActiveWindow.Selection.Type == PpSelectionType.ppSelectionShapes ? app.ActiveWindow.Selection.ShapeRange : null;
            
            if (height == 0 || width == 0)
            {
                app.ActiveWindow.Selection.ShapeRange.Export(path,PpShapeFormat.ppShapeFormatPNG);
                return path;
            }
                        
            if (respectSelection && app.ActiveWindow.Selection.Type == PpSelectionType.ppSelectionShapes)
            {
                app.ActiveWindow.Selection.ShapeRange.Copy();
            }
            else
            {
                // Without a shape selection, or when respectSelection is false, the whole slide is
                // rendered.
                slide.Copy();
            }
            
            // The clipboard content is pasted as a metafile so it scales to the requested size.
            // ShapeRange indexing is one-based.
            Shape helper = slide.Shapes.PasteSpecial(PpPasteDataType.ppPasteEnhancedMetafile)[1];
            helper.Left = 0;
            helper.Top = 0;
            helper.Width = width;
            helper.Height = height;
            
            helper.Select();
            try
            {
                app.ActiveWindow.Selection.ShapeRange.Export(path, PpShapeFormat.ppShapeFormatPNG);
            }
            catch
            {
                // Restores the earlier selection without letting a second failure hide the export
                // error, which is then rethrown.
                selectedRange.ExecuteIgnoreFail(() => selectedRange.Select());
                throw;
            }
            finally
            {
                // The helper shape is removed from the slide whether or not the export succeeded.
                helper.Delete();
            }

            selectedRange?.Select();
            
            return path;
        }

        public static List<Shape> ToShapeList(this ShapeRange range)
        {
            var result = new List<Shape>();
            foreach (Shape shape in range)
            {
                result.Add(shape);
            }

            return result;
        }
        
        public static bool HasFreeform(this ShapeRange range)
        {
            return range.ToEnumerable<Shape>()
                .Where(a => a.HasFreeform()).Count() > 0;
        }
        
        
        /// <summary>
        /// True only when the range has more than one shape and none of them has a type listed in
        /// FreeformTypes.
        /// </summary>
        public static bool IsGroupable(this ShapeRange range)
        {
            var result = false;
            var list = range.ToShapeList();
            
            if (list.Count > 1)
            {
                if (!list.Where(a => FreeformTypes.Any(b => b == a.Type)).Any())
                {
                    result = true;
                }
            }

            return result;
        }
    }
}
