/*
 * Lookup, export and tag helpers for a single PowerPoint slide that find a shape by id,
 * placeholder type or name, write the slide to a PNG in the temp folder, and remove tagged shapes
 * from the current selection.
 */
using System;
using System.Drawing;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace Pridania.Miriro.Common.Extensions.Ppt
{
    public static class SlideExtensions
    {

        /// <summary>
        /// Returns the first shape whose Id matches, or null when none does.
        /// </summary>
        public static Shape GetShapeById(this Slide slide, int id)
        {
            Shape result = null;
            foreach (Shape shape in slide.Shapes)
            {
                if (shape.Id == id)
                {
                    result = shape;
                    break;
                }
            }

            return result;
        }
        
        /// <summary>
        /// Checks only placeholder shapes and returns the first one with the requested placeholder
        /// type, or null.
        /// </summary>
        public static Shape GetPlaceholder(this Slide slide, PpPlaceholderType placeholderFormatType)
        {

            Shape result = null;
            foreach (Shape shape in slide.Shapes)
            {
                if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoPlaceholder)
                {
                    if (shape.PlaceholderFormat.Type == placeholderFormatType)
                    {
                        result = shape;
                        break;
                    }
                }   
            }

            return result;
        }

        public static void ExportToImage(this Slide slide)
        {
            slide.Export(System.IO.Path.Combine(PridaniaFolderConstants.TempFolderPath, "test.png"),"PNG");
        }

        /// <summary>
        /// Exports at a scale width of 500 pixels to a fixed file name, copies the file into an
        /// image and then deletes it.
        /// </summary>
        public static Image ToImage(this Slide slide)
        {
            slide.Export(PridaniaFolderConstants.TempFolderPath + "test.png","PNG", 500);
            var result = (PridaniaFolderConstants.TempFolderPath + "test.png").TryFromFileCopy();
            (PridaniaFolderConstants.TempFolderPath + "test.png").TryDeleteFile();
            return result;
        }
        
        /// <summary>
        /// Acts on the application's active-window selection rather than on the slide's shapes, and
        /// only when shapes or text are selected. Each selected shape whose tag name and value both
        /// match case-insensitively is deleted.
        /// </summary>
        public static void DeleteShapesByTag(this Slide slide, string tagName, string tagValue)
        {
            if (slide.Application.ActiveWindow.Selection.Type == PpSelectionType.ppSelectionShapes ||
                slide.Application.ActiveWindow.Selection.Type == PpSelectionType.ppSelectionText)
            {
                foreach (var selectedShape in slide.Application.ActiveWindow.Selection.ShapeRange.ToEnumerable<Shape>()
                    .Where(a => a.Tags.HasTag(tagName, tagValue)))
                {
                    selectedShape.Delete();    
                }
            }
        }

        public static Presentation Presentation(this Slide slide)
        {
            return (Presentation) slide.Parent;
        }

        /// <summary>
        /// Shapes.Range takes 1-based indices, hence i + 1. Every shape whose name is in the array
        /// is included, so shapes that share a name all match.
        /// </summary>
        public static ShapeRange ShapesByName(this Slide slide, string[] names)
        {
            var indices = slide.Shapes.Cast<Shape>().Select((a, i) => new {name = a.Name, index = i + 1})
                .Where(a => names.Contains(a.name))
                .Select(a => a.index).ToArray();
            
            return slide.Shapes.Range(indices);
        }
    }
}
