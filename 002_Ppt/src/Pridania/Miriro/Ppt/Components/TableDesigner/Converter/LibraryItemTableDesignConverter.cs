/*
 * Converts a library table design to the legacy table layout model, and renders such a layout back
 * into a saved presentation. Reading works on the first slide of the design's presentation. Each
 * shape there carries a TableLayoutShapeTag. The tags decide which shapes give the separator,
 * header and summary styles, which shapes define the columns and their content or bounding styles,
 * and which shapes are extra shapes. Writing goes the other way. CreatePptx builds a table on the
 * first slide through the shared TableService, TableSlideRenderer and a
 * LegacyGenerationDataProvider, paints it and saves the file. It also switches the service's
 * rendering and edit-mode flags around these steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Infrastructure;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Model.Library;
using Pridania.Miriro.Common.Model.Tags;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal;
using Pridania.Miriro.Ppt.Components.TableDesigner.Service;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Converter
{
  public static class LibraryItemTableDesignConverter
  {
    /// <summary>
    /// Opens the design's own presentation file and disposes it once the layout has been read.
    /// </summary>
    public static PridaniaPptTableLayout ConvertToLegacy(this LibraryItemTableDesign design)
    {
      using(var designPresentation = PresentationWrapper.Open(design.BackPptFile()))
      {
        return ConvertToLegacyCore(design, designPresentation);
      }
    }

    /// <summary>
    /// Reads from a presentation the caller already has open; the caller keeps ownership and
    /// disposes it.
    /// </summary>
    public static PridaniaPptTableLayout ConvertToLegacy(this LibraryItemTableDesign design, PresentationWrapper designPresentation)
    {
      return ConvertToLegacyCore(design, designPresentation);
    }

    /// <summary>
    /// A layout with the settings the design holds itself; its columns come from the design's presentation
    /// </summary>
    public static PridaniaPptTableLayout NewLayout(this LibraryItemTableDesign design)
    {
      return new PridaniaPptTableLayout
      {
        SlideLayout = design.SlideLayout,
        ID = design.ID,
        Name = design.Name,
        SummaryVisible = design.IsSummaryVisible,
        FinalSeperatorVisible = design.IsFinalSeperatorVisible,
        RowsMargin = design.RowsMargin,
        ColumnsMargin = design.ColumnsMargin,
        Thumbnail = design.Thumbnail,
        Left = design.Left,
        Top = design.Top,
        Height = design.Height,
      };
    }

    private static PridaniaPptTableLayout ConvertToLegacyCore(LibraryItemTableDesign design, PresentationWrapper designPresentation)
    {
      var pridaniaPptTableLayout = design.NewLayout();

      // Slides uses 1-based indexing, so this is the first slide. The tag of each shape is loaded
      // once and kept with it, because the queries below scan this array many times.
      var tableShapes = ((_Slide)designPresentation.Presentation.Slides[1]).Shapes.ToEnumerable<Shape>().Select(s => new {Shape = s, Tag = Tag.Load<TableLayoutShapeTag>(s)}).ToArray();

      // FirstOrDefault takes the first match in the slide's shape order. When no shape has this
      // tag, the layout keeps whatever separator style NewLayout gave it, and the same holds for
      // the header and summary styles below.
      var sperateStyle = tableShapes.FirstOrDefault(x => x.Tag.ModelColumnTypeName == PridaniaPptElementTags.GridSeperator);
      if(sperateStyle != null)
      {
        ((Miriro.Common.Model.Ppt.Shape)pridaniaPptTableLayout.SeperatorStyle).FromSource(sperateStyle.Shape);
      }

      var headerStyle = tableShapes.FirstOrDefault(x => x.Tag.IsColumnHeader);
      if (headerStyle != null)
      {
        ((Miriro.Common.Model.Ppt.Shape)pridaniaPptTableLayout.ColumnHeaderStyle).FromSource(headerStyle.Shape);
      }

      var summaryStyle = tableShapes.FirstOrDefault(x => x.Tag.ModelColumnTypeName == PridaniaPptElementTags.GridSummary);
      if (summaryStyle != null)
      {
        ((Miriro.Common.Model.Ppt.Shape)pridaniaPptTableLayout.SummaryStyle).FromSource(summaryStyle.Shape);
      }

      // Counts header shapes in the order they are met and indexes design.ColumnNames with that
      // count. ColumnNames therefore needs at least as many entries as there are header shapes, or
      // the lookup fails.
      var columnItem = 0;
      // Column order follows the order of shapes on the slide, not their ColumnIndex values.
      var columns = tableShapes.Where(x => x.Tag.IsColumnHeader);
      foreach (var tableShape in columns)
      {
        var column = new PridaniaPptTableLayoutColumn
        {
          Name = design.ColumnNames[columnItem++],
          Width = tableShape.Shape.Width,
          ModelColumnTypeName = tableShape.Tag.ModelColumnTypeName,
        };

        // Looks for a single ungrouped body shape in the same column. Header shapes, shapes with
        // no type name and summary bounding cells are excluded. The exclusion uses StartsWith
        // here, while the summary lookups below use exact equality.
        var elementGroup = tableShapes.FirstOrDefault(x => x.Tag.ColumnIndex == tableShape.Tag.ColumnIndex &&
                                                          !x.Tag.IsColumnHeader &&
                                                          !x.Tag.IsGrouped &&
                                                          x.Tag.ModelColumnTypeName != null &&
                                                          !x.Tag.ModelColumnTypeName.StartsWith(PridaniaPptElementTags.GridSummaryBoundingCell));


        // A single body shape means the column is drawn from one shape. Without one, the column
        // must have a grouped body shape, because the First call further down throws if none
        // exists.
        if (elementGroup != null)
        {
          // Trend and RAG columns take the body shape as content style 1. Every other type takes
          // it as its bounding style.
          if (column.ModelColumnTypeName == typeof (TrendColumn).FullName ||
              column.ModelColumnTypeName == typeof (RagColumn).FullName)
          {
            if (!String.IsNullOrEmpty(elementGroup.Tag.ColumnConfiguration))
            {
              column.ColumnConfiguration = XElement.Parse(elementGroup.Tag.ColumnConfiguration);
            }

            column.PickupShape = elementGroup.Shape;
            ((Miriro.Common.Model.Ppt.Shape)column.ContentStyle1).FromSource(elementGroup.Shape);

            var summaryElementGroup = tableShapes.FirstOrDefault(x => x.Tag.ColumnIndex == tableShape.Tag.ColumnIndex &&
                                                           x.Tag.ModelColumnTypeName == PridaniaPptElementTags.GridSummaryBoundingCell);
            if (summaryElementGroup != null)
            {
              ((Miriro.Common.Model.Ppt.Shape)column.SummaryContentStyle1).FromSource(summaryElementGroup.Shape);
            }
          }
          else
          {
            if (!String.IsNullOrEmpty(elementGroup.Tag.ColumnConfiguration))
            {
              column.ColumnConfiguration = XElement.Parse(elementGroup.Tag.ColumnConfiguration);
            }

            column.PickupShape = elementGroup.Shape;
            ((Miriro.Common.Model.Ppt.Shape)column.BoundingStyle).FromSource(elementGroup.Shape);

            var boundingElementGroup = tableShapes.FirstOrDefault(x => x.Tag.ColumnIndex == tableShape.Tag.ColumnIndex &&
                                                           x.Tag.ModelColumnTypeName == PridaniaPptElementTags.GridSummaryBoundingCell);
            if (boundingElementGroup != null)
            {
              ((Miriro.Common.Model.Ppt.Shape)column.SummaryBoundingStyle).FromSource(boundingElementGroup.Shape);
            }

            // For plain single-shape columns only the bounding styles are kept, so all four
            // content styles are dropped.
            column.ContentStyle1 = null;
            column.ContentStyle2 = null;
            column.SummaryContentStyle1 = null;
            column.SummaryContentStyle2 = null;
          }
        }
        else
        {
          // A grouped column is styled from its group members, so it has no bounding styles.
          column.BoundingStyle = null;
          column.SummaryBoundingStyle = null;

          var boundingShape = tableShapes.First(x => x.Tag.ColumnIndex == tableShape.Tag.ColumnIndex &&
                                            !x.Tag.IsColumnHeader &&
                                            x.Tag.IsGrouped).Shape;

          // The group members are sorted by their Part tag. "Content" fills content style 1 and
          // may supply the configuration, and "Group" fills content style 2. Members with any
          // other part are ignored. When several members are marked Content, each one is applied
          // in turn and the last one's configuration wins.
          foreach (var shape in boundingShape.GroupItems.ToEnumerable<Shape>().ToArray())
          {
            var tag = Tag.Load<TableLayoutShapeTag>(shape);
            if (tag.Part == "Content")
            {
              ((Miriro.Common.Model.Ppt.Shape)column.ContentStyle1).FromSource(shape);
              if (!String.IsNullOrEmpty(tag.ColumnConfiguration))
              {
                column.ColumnConfiguration = XElement.Parse(tag.ColumnConfiguration);
              }
            }

            if (tag.Part == "Group")
            {
              ((Miriro.Common.Model.Ppt.Shape)column.ContentStyle2).FromSource(shape);
            }
          }
        }

        pridaniaPptTableLayout.Columns.Add(column);
      }

      // Extra shapes are copied in slide order, separately from the columns.
      var xtraShapes = tableShapes.Where(x => x.Tag.IsExtraShape);
      foreach(var xtraShape in xtraShapes)
      {
        pridaniaPptTableLayout.XtraShapes.Add(new PridaniaPptTableLayoutXtraShape(xtraShape.Shape));
      }

      return pridaniaPptTableLayout;
    }
    
    /// <summary>
    /// Renders the layout as a table on the first slide, paints it, saves the presentation under
    /// fullFileName and then unregisters the table. TemplateEditMode is read at the start and
    /// restored at the end. LegacyRenderingMode is set to false at the end rather than to the value
    /// it had before.
    /// </summary>
    public static void CreatePptx(this PridaniaPptTableLayout layout, PresentationWrapper presentationWrapper, string fullFileName, bool isMigrating)
    {
      bool templateDesignModeBackup = PridaniaFactory.GetInstance<TableService>().TemplateEditMode;
      PridaniaFactory.GetInstance<TableService>().LegacyRenderingMode = true;

      var service = new TableSlideRenderer();

      var slideLeft = FloatExtensions.CentimeterToPoints(0.7f);
      var slideTop = FloatExtensions.CentimeterToPoints(2);
      var slideWidth = FloatExtensions.CentimeterToPoints(1);
      var slideHeight = FloatExtensions.CentimeterToPoints(12.6f);
      // The table is placed by the first slide's SlideID at the fixed offsets computed above.
      var slideId = ((_Slide)presentationWrapper.Presentation.Slides[1]).SlideID;

      var table = service.CreateTableWithLayout(slideId, slideLeft, slideTop, slideWidth, slideHeight, layout, presentationWrapper.Presentation, false);

      PridaniaFactory.GetInstance<TableService>().TemplateEditMode = false;

      // The summary and the final separator are turned on whatever the layout's own visibility
      // settings say.
      table.GetTable().Summary.Visible = true;
      table.GetTable().Final.ShowFinalSeperator = true;

      var tableGenerationDataProvider = new LegacyGenerationDataProvider(layout);

      table.GetTable().SetDataProvider(tableGenerationDataProvider, 0);

      // Each converted header carries an Index into layout.Columns, so every index the provider
      // produces must fall inside that list.
      var converter = new TemplateDataProviderColumnConverter();
      List<TemplateDataProviderColumnConverter.TemplateDataHeader> columns = converter.ConvertColumns(tableGenerationDataProvider.Columns2()).ToList();
      
      foreach (var column in columns)
      {
        var layoutColumn = layout.Columns[column.Index];
        service.AddColumn(table.GetTable(), slideId, column.Origin, column.ColumnType, layoutColumn);
      }

      // This runs after all columns exist, and forces each column's bounding shape to the width
      // stored in its layout.
      foreach(var column in table.GetTable().Columns.AllItems())
      {
        column.Adorner.BoundingShape.Width = column.Layout.Width;
      }

      service.AddTableSilently(table.GetTable());


      PridaniaFactory.GetInstance<TableService>().TemplateEditMode = false;
      TablePainting2.TryPaintTable(table.GetTable(), null);
      // The table's outer bounding shape is removed before saving, so it does not end up in the
      // file.
      table.GetTable().Adorner.BoundingShape.Delete();

      presentationWrapper.Presentation.SaveAs(FileName: fullFileName, FileFormat: PpSaveAsFileType.ppSaveAsDefault);

      PridaniaFactory.GetInstance<TableService>().TemplateEditMode = false;
      // The table is taken out of the service's table list before it is disposed.
      PridaniaFactory.GetInstance<TableService>().Tables.RemoveSilentDispose(table.GetTable());
      table.GetTable().Dispose();

      // When migrating, the rendered first slide is deleted and a blank slide is added in its
      // place, so the open presentation no longer holds the table.
      if (isMigrating)
      {
        PridaniaFactory.GetInstance<TableService>().DeactivateTemplateDesignMode();
        presentationWrapper.Presentation.Slides[1].Delete();
        presentationWrapper.Presentation.Slides.Add(PpSlideLayout.ppLayoutBlank);
      }

      PridaniaFactory.GetInstance<TableService>().LegacyRenderingMode = false;
      PridaniaFactory.GetInstance<TableService>().TemplateEditMode = templateDesignModeBackup;
    }
  }
}
