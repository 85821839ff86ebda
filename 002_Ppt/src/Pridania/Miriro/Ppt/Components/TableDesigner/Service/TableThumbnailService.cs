/*
 * Renders a designer table to an image. Each method exports a PNG under a new GUID file name in
 * the temp folder, loads it with ImageExtensions.TryFromFileCopy and removes it with
 * TryDeleteFile. CreateSlideThumbnail exports the whole slide with the table's bounding shape
 * hidden, and optionally its layout extra shapes as well, then restores their visibility and the
 * selection. CreateTableThumbnail instead gathers the names of the table's column, cell,
 * separator, summary and final shapes, selects them, exports only that shape range and then
 * reselects what was selected before.
 */
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Ppt.Base.Service;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.IO;
using Table = Pridania.Miriro.Ppt.Components.TableDesigner.Model.Table;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Service
{
    public class TableThumbnailService
    {
        public TableThumbnailService()
        {
        }

        public System.Drawing.Image CreateSlideThumbnail(Table table, bool includeXtraShapes = true)
        {
            // The temp folder is created on demand before the file path is built from it.
            if (!Directory.Exists(PridaniaFolderConstants.TempFolderPath))
            {
                Directory.CreateDirectory(PridaniaFolderConstants.TempFolderPath);
            }

            var tempPath = Path.Combine(PridaniaFolderConstants.TempFolderPath, Guid.NewGuid().ToString());

            var pptApp = PridaniaFactory.GetInstance<Application>();

            var isShapeSelected = false;

            // Whether the bounding shape was part of the selection is recorded first, so it can be
            // selected again after the export.
            if (PridaniaFactory.GetInstance<SelectionService>().HasSelection)
            {
                isShapeSelected = PridaniaFactory.GetInstance<SelectionService>().Selection().ContainsShape(table.Adorner.BoundingShape);
            }

            var visibility = table.Adorner.BoundingShape.Visible;

            // The bounding shape stays hidden during the export, and the finally block restores
            // its earlier visibility value even if the export throws.
            table.Adorner.BoundingShape.Visible = MsoTriState.msoFalse;

            IEnumerable<PridaniaPptTableLayoutXtraShape> xtraShapes = null;

            try
            {
                var slide = table.Presentation.FindSlide(table.dvn());

                // When includeXtraShapes is false, the shapes found by TableLayoutShapeFinder on
                // the slide are hidden too, and the finally block makes each of them visible
                // again.
                if (!includeXtraShapes)
                {
                    xtraShapes = new TableLayoutShapeFinder().FindTableLayoutShapes(slide);

                    xtraShapes.ForEach(e => e.Shape.Visible = MsoTriState.msoFalse);
                }

                slide.Export(tempPath, "PNG");
            }
            finally
            {
                if (xtraShapes != null)
                {
                    xtraShapes.ForEach(e => e.Shape.Visible = MsoTriState.msoTrue);
                }

                table.Adorner.BoundingShape.Visible = visibility;

                if (isShapeSelected)
                {
                    table.Adorner.BoundingShape.Select(MsoTriState.msoTrue);
                }
            }

            // This runs after the finally block, so the image is read only when the export did not
            // throw; the file is deleted afterwards.
            var thumbnail = ImageExtensions.TryFromFileCopy(tempPath);

            FileExtensions.TryDeleteFile(tempPath);

            return thumbnail;
        }

        public System.Drawing.Image CreateTableThumbnail(Table table)
        {
            if (!Directory.Exists(PridaniaFolderConstants.TempFolderPath))
            {
                Directory.CreateDirectory(PridaniaFolderConstants.TempFolderPath);
            }

            var tempPath = Path.Combine(PridaniaFolderConstants.TempFolderPath, Guid.NewGuid().ToString());

            var pptApp = PridaniaFactory.GetInstance<Application>();

            var activeSlide = pptApp.ActiveSlide(true, false);

            // The current shape selection is kept and then cleared, so that selecting the export
            // names below leaves only the table's shapes selected.
            var activeSelection = pptApp.ActiveWindow?.Selection();

            var selection = activeSelection?.ShapeRange();

            activeSelection?.Unselect();

            var exportShapeNames = new List<string>();

            // For each column, this adds the column's bounding shape and each cell's separator
            // shape. For a cell that owns its bounding shape, it adds the content group in a
            // content column that has one, and the underlying bounding shape otherwise.
            foreach (var column in table.Columns.AllItems())
            {
                exportShapeNames.Add(column.Adorner.BoundingShape.Name);

                foreach (var cell in column.Cells().AllItems())
                {
                    if (cell.Adorner.Seperator?.Shape != null)
                    {
                        exportShapeNames.SafeAdd(cell.Adorner.Seperator.Shape.Name);
                    }

                    if (cell.Adorner.IsBoundingShapeOwner)
                    {
                        if (column.IsContentColumn && cell.Adorner.ContentShapeGroup != null)
                        {
                            exportShapeNames.SafeAdd(cell.Adorner.ContentShapeGroup.Name);
                        }
                        else
                        {
                            exportShapeNames.SafeAdd(cell.Adorner.BoundingShape.UnderlyingShape.Name);
                        }
                    }
                }
            }

            // The summary bounding shape, summary separator shapes, summary cell shapes and final
            // shapes are added when present.
            if (table.Summary.Adorner.BoundingShape != null)
            {
                exportShapeNames.SafeAdd(table.Summary.Adorner.BoundingShape.Name);
            }

            if (table.Summary.Adorner?.Seperator != null)
            {
                foreach (var shape in table.Summary.Adorner.Seperator.Shapes)
                {
                    exportShapeNames.SafeAdd(shape.UnderlyingShape.Name);
                }
            }

            foreach (var cell in table.Summary.Cells.AllItems())
            {
                exportShapeNames.SafeAdd(cell.Adorner.BoundingShape.Name);
            }

            if (table.Final.Shapes != null)
            {
                foreach (var shape in table.Final.Shapes)
                {
                    exportShapeNames.SafeAdd(shape.UnderlyingShape.Name);
                }
            }

            // NOTE: select all shapes in this table to export ...

            activeSlide.Shapes.Range(exportShapeNames.ToArray()).Select(MsoTriState.msoTrue);

            // Exports the whole selected range as one PNG relative to the slide, so the image
            // holds the chosen shapes together.
            pptApp.ActiveWindow.Selection.ShapeRange.Export(tempPath, PpShapeFormat.ppShapeFormatPNG, ScaleWidth: 0, ScaleHeight: 0, ExportMode: PpExportMode.ppRelativeToSlide);

            pptApp.ActiveWindow.Selection.Unselect();

            // NOTE: restore selection after unselecting all shapes to export ...

            selection?.Select(MsoTriState.msoTrue);

            var thumbnail = ImageExtensions.TryFromFileCopy(tempPath);

            FileExtensions.TryDeleteFile(tempPath);

            return thumbnail;
        }
    }
}
