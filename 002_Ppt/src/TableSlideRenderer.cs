/*
 * Manages tables on slides: it creates and registers tables, adds columns laid out left to right,
 * and removes a table by spreading its data over newly inserted summary slides. RefreshTableSlides
 * repeatedly calls DeleteTableSummary, and each new slide starts after the last data row that the
 * previous slide showed, until the data provider's rows run out. The layout's extra shapes are
 * carried onto each slide by CreateSummaryXtraShapesOnSlide, and their text markers are then
 * filled by SetShapeDeleteText. Shared state comes from factory services: the TableService's
 * Tables collection and the TableObserver's SyncRoot, which most structural changes lock.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Collections.Generic;

using Microsoft.Office.Core;

using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Analytics;
using Pridania.Miriro.Common.Utils;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Contribution.Models;
using Pridania.Miriro.Common.Model.Tags;
using Pridania.Miriro.Common.Exceptions;
using Pridania.Miriro.Common.Forms;
using Pridania.Miriro.Common.Interop.PowerPoint;

using Pridania.Miriro.Ppt.Base.Service;
using Pridania.Miriro.Ppt.Base.Panes;
using Pridania.Miriro.Ppt.Components.TableDesigner.Panes;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model;
using Pridania.Miriro.Ppt.Components.TableDesigner.Service;

using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Slide = Microsoft.Office.Interop.PowerPoint.Slide;

/// <summary>
/// Service for handling tables/adorners. 
/// </summary>
internal sealed class TableSlideRenderer {

	#region functions

	/// <summary>
	/// Returns the releaseSlideId flag from the most recent summary slide painted, or true when the
	/// table already shows the end of its data source and no summary slides are made.
	/// </summary>
	internal bool RefreshTableSlides(Table table, CallbackCaller caller) {
		PridaniaFactory.GetInstance<AnalyticsService>().Log("table.delete.start", "");
		bool result = true;
		// Lock the observer
		TableObserver to = PridaniaFactory.GetInstance<TableObserver>();
		Tables tables = PridaniaFactory.GetCreateInstance<TableService>()
			.Tables;
		// Maps each slide to the extra shapes on it. The original slide goes in first so that its
		// markers are filled too, and the enumeration order later supplies each slide's page
		// index.
		Dictionary<Slide, List<Shape>> xtraShapesSlides = new Dictionary<Slide, List<Shape>>();
		lock (to.SyncRoot) {

			// make sure one hw changes (e.g. moves) are terminated and all requested changes (e.g. column recalc) are are triggered and done correctly in case it was not already done from UI -> because casual deletiion at end of data source is not a gentle operation
			TablePainting.PaintTable(table, TablePaintMode.Render, TableValidationReason.Other);

			// The original table's slide is the copy source for every summary slide's extra shapes
			// and the base for marker numbering.
			Slide currentSlide = table.Presentation.FindSlide(table.GetSlideId());

			// get xtra shapes of original table - will be reapplied later
			string[] names = table.Layout.XtraShapes.Select(item => item.Shape.Name).ToArray();
			xtraShapesSlides.Add(currentSlide, currentSlide.ShapesByName(names).ToShapeList());

			// not "fake" empty table for summary???
			if (!table.ShowsEndOfDataSource) {

				// SUMMARY experiment
				int count = 1;
				// The original slide counts as page 1, so the first generated slide reports 2.
				if (caller != null) { caller.Report(String.Format(Lang.table_delete_progress, count + 1)); }

				bool releaseSlideId = true;
				// The cast needs LastRowDataSourceIndex to have a value. DeleteTableSummary adds 1
				// to it, so the new slide begins at the first row the original slide did not show.
				Table summaryTable = DeleteTableSummary(table, (int)table.LastRowDataSourceIndex, count, ref releaseSlideId);
				result = releaseSlideId;

				// The original slide is passed as the copy source, so shapes are copied from where
				// the table lived rather than from each shape's own parent slide.
				if (CollectionChecks.HasItems(summaryTable.Layout.XtraShapes)) {
					Slide changedSlide = summaryTable.Presentation.FindSlide(summaryTable.GetSlideId());
					List<Shape> slideXtraShapes = CreateSummaryXtraShapesOnSlide(table.Layout.XtraShapes, currentSlide, changedSlide);

					if (CollectionChecks.HasItems(slideXtraShapes)) {
						xtraShapesSlides.Add(changedSlide, slideXtraShapes);
					}
				}

				// Repeat as long as end of datasource is not reached
				if (summaryTable.LastRowDataSourceIndex.HasValue && summaryTable.LastRowDataSourceIndex < table.DataProvider.Rows().Length - 1) {
					// With 50 rows and a slide ending at index 29, 29 < 49 holds and another slide
					// starting at row 30 is made; the loop ends once a slide reaches index 49.
					while (summaryTable.LastRowDataSourceIndex < table.DataProvider.Rows().Length - 1) {
						// Captured before the current summary table is completed and disposed,
						// because the variable is replaced by the next slide's table.
						int lastIndex = summaryTable.LastRowDataSourceIndex.Value;
						if (caller != null) { caller.Report(String.Format(Lang.table_delete_progress, count + 2)); }

						summaryTable.Complete();
						summaryTable.Dispose();
						// Incrementing count inserts the next slide one position further after the
						// active slide, which keeps the summary slides in data order.
						count++;

						// create new slide
						summaryTable = DeleteTableSummary(table, lastIndex, count, ref releaseSlideId);
						if (!releaseSlideId) {
							// placeholder will not be released
							result = false;
						} else {
							// When the last slide reaches the end of the data and should show its
							// summary, it is reset to start at row 0 with a row limit equal to the
							// full row count.
							result = true;
							// let placeholder rows in peace, unless the end of the data source is reached
							if (summaryTable.SummaryShouldVisible() & summaryTable.LastRowDataSourceIndex >= table.DataProvider.Rows().Length - 1) {
								summaryTable.StartRowDataSourceIndex = 0;
								summaryTable.DataProvider.SetRowCountLimit(summaryTable.DataProvider.Rows().Length);
							}
						}
						// collect xtra shapes
						Slide changedSlide = summaryTable.Presentation.FindSlide(summaryTable.GetSlideId());
						List<Shape> slideXtraShapes = CreateSummaryXtraShapesOnSlide(table.Layout.XtraShapes, currentSlide, changedSlide);
						if (CollectionChecks.HasItems(slideXtraShapes)) {
							xtraShapesSlides.Add(changedSlide, slideXtraShapes);
						}

						// A slide with no last row index has no remaining data to show, so no
						// further slides are made.
						if (!summaryTable.LastRowDataSourceIndex.HasValue) {
							// done if no remaining data
							break;
						}
					}
				} else {
					// fall to earlier
					summaryTable.StartRowDataSourceIndex = 0;
					// The first summary slide held all remaining rows, so it is reset to cover
					// rows 0 through the last index; for 50 rows that index is 49.
					summaryTable.TableSummaryLastRowIndex = summaryTable.DataProvider.Rows().Length - 1;
				}

				// The final summary table is finished before the original is completed and removed
				// without events. TableRemoved is raised only after the lock is released.
				summaryTable.Complete();
				summaryTable.Dispose();
			}
			table.Complete();
			tables.RemoveSilentDispose(table);
		}

		// handle shapes in the standard ot xtra layout on target slides
		if (xtraShapesSlides.Any()) {
			// Every marked shape gets the total slide count (the map's size) and its slide's
			// zero-based position; for the original plus two summary slides, max is 3 and count
			// runs 0, 1, 2.
			int max = xtraShapesSlides.Count;
			int count = 0;
			foreach (var item in xtraShapesSlides) {
				foreach (var item2 in item.Value) {
					SetShapeDeleteText(item2, count, max);
				}
				count++;
			}
		}

		// Listeners receive the original table's slide id, even though the table has already been
		// removed from the collection.
		tables.RaiseTableRemoved(new TableRemovedEventArgument(table.GetSlideId(), table, null));

		return result;
	}

	/// <summary>
	/// Builds a Table object without adding it to the Tables collection. It throws if a table is
	/// already registered and legacy rendering mode is off. Template edit mode is switched on
	/// before the lock when requested.
	/// </summary>
	internal IndexedTable CreateTableWithLayout(int slideId, float left, float top, float width, float height, PridaniaPptTableLayout layout, Microsoft.Office.Interop.PowerPoint.Presentation pres, bool setPaneToTemplateEditMode) {
		Table table = null;

		TableObserver to = PridaniaFactory.GetInstance<TableObserver>();
		Tables tables = PridaniaFactory.GetCreateInstance<TableService>()
			.Tables;

		if (setPaneToTemplateEditMode) {
			Pridania.Miriro.Common.PridaniaFactory.GetInstance<TableService>().TemplateEditMode = true;
		}
		lock (to.SyncRoot) {
			if (tables.Count > 0 && !PridaniaFactory.GetInstance<TableService>().LegacyRenderingMode) {
				throw new PridaniaException(Lang.ribbon_exc_only_one_table_limit);
			}
			table = new Table(slideId, left, top, width, height, layout, pres);
		}

		// handling xtra shapes: If data slide is from table layout, the original xtra shapes are already there
		// but if target slide has another layout they must be applied
		if (CollectionChecks.HasItems(layout.XtraShapes)) {
			Slide currentSlide = table.Presentation.FindSlide(slideId);
			// A null reference slide makes CreateSummaryXtraShapesOnSlide copy from the slide that
			// owns the first extra shape.
			CreateSummaryXtraShapesOnSlide(table.Layout.XtraShapes, null, currentSlide);
		}
		return new IndexedTable(0, table);
	}

	/// <summary>
	/// Registers a table built elsewhere and then notifies listeners. Neither this method nor
	/// AddTableSilently takes the observer lock.
	/// </summary>
	internal void AddExistingTable(Table table) {
		Tables tables = PridaniaFactory.GetCreateInstance<TableService>()
			.Tables;
		tables.AddSilent(table);
		tables.RaiseTableAdded(new TableAddedEventArgument(table.GetSlideId(), table, null));
	}

	internal void AddTableSilently(Table table)
	{
		Tables tables = PridaniaFactory.GetCreateInstance<TableService>().Tables;
		tables.AddSilent(table);
	}

	/// <summary>
	/// Allows only one registered table. If one exists, its window is activated and its slide
	/// selected. If that selection throws, the stale table is removed and creation goes on;
	/// otherwise the pane that matches its type is shown (or a modal message for other types) and
	/// an exception ends the call.
	/// </summary>
	internal Table AddNewTable(int slideId, float left, float top, float width, float height, PridaniaPptTableLayout layout) {
		Table table = null;
		PridaniaFactory.GetInstance<TableService>().TemplateEditMode = true;

		TableObserver to = PridaniaFactory.GetInstance<TableObserver>();
		TableService tableService = PridaniaFactory.GetCreateInstance<TableService>();
		Tables tables = tableService.Tables;
		lock (to.SyncRoot) {
			if (tables.Count > 0) {
				// bring the existing table to front
				tables[0].Presentation.Windows[1].Activate();
				bool removed = false;
				try {
					tables[0].Presentation.Slides.FindBySlideID(tables[0].GetSlideId()).Select();
				} catch (Exception) {
					// slide of the existing table is gone
					tables.RemoveDispose(tables[0], false);
					removed = true;
				}
				if (!removed) {
					TableType tableType = tableService.Tables[0].TableType;
					if (tableType == TableType.DynamicGrid) {
						PridaniaFactory.GetInstance<TaskPaneService>().Pane<SelectedTablePane2>(true).Pane.Visible = true;
						throw new PridaniaException(Lang.ribbon_exc_only_one_table_limit);
					} else if (tableType == TableType.Design) {
						PridaniaFactory.GetInstance<TaskPaneService>().Pane<SelectedDefaultLayoutPane2>(true).Pane.Visible = true;
						throw new PridaniaException(StringLookup.Get(-21805749));
					}
					PridaniaMessageBox.ShowFormModal(StringLookup.Get(-21805542), StringLookup.Get(-21805462));
					throw new PridaniaException(StringLookup.Get(-21805499));
				}
			}
			// AddSilent creates and registers the table. TableAdded is raised only after the extra
			// shapes are on the slide.
			table = tables.AddSilent(
                slideId, left, top, width, height, layout);
		}

		if (CollectionChecks.HasItems(layout.XtraShapes)) {
			Slide currentSlide = table.Presentation.FindSlide(slideId);
			CreateSummaryXtraShapesOnSlide(table.Layout.XtraShapes, null, currentSlide);
		}
		tables.RaiseTableAdded(new TableAddedEventArgument(slideId, table, null));
		return table;
	}

	/// <summary>
	/// Adds the column to a table
	/// </summary>
	internal Column AddColumn(Table table, int dataSourceIndex, DataHeader columnName, PridaniaPptTableLayoutColumn columnLayout) {
		Column column = null;
		lock (PridaniaFactory.GetInstance<TableObserver>().SyncRoot) {
			// The new column is placed to the right of the existing ones, aligned with the table
			// adorner's top edge.
			float left = GetNewColumnLeft(table);
			float top = table.Adorner.Top;
			column = table.Columns.Add(columnName.Position, left, top, columnLayout.Width, dataSourceIndex, columnName.DisplayValue, columnLayout);
		}
		table.Columns.RaiseAdded(column);
		return column;
	}

	/// <summary>
	/// Adds the column to a table
	/// </summary>
	internal Column AddColumn(Table table, int dataSourceIndex, DataHeader columnName, Type columnType, PridaniaPptTableLayoutColumn columnLayout)
	{
		Column column = null;
		lock (PridaniaFactory.GetInstance<TableObserver>().SyncRoot)
		{
			float left = GetNewColumnLeft(table);
			float top = table.Adorner.Top;
			column = table.Columns.Add(columnName.Position, left, top, dataSourceIndex, columnName.DisplayValue, columnType, columnLayout);
		}
		table.Columns.RaiseAdded(column);
		return column;
	}

	// Returns the left Position for a new Column
	private float GetNewColumnLeft(Table table) {
		// Example: with adorner left 10, margin 5 and valid columns 100 and 80 wide, the offset is
		// 185 and the result is 10 + 185 + 5 = 200. With no columns it stays 10.
		float left = table.Adorner.Left;
		float offest = GetOffestWidth(table);
		if (offest > 0) {
			left += offest;
			left += table.ColumnsMargin;
		}
		return left;
	}

	/// <summary>
	/// Every valid column adds its width plus one margin, and one margin is taken off the end. If
	/// columns exist but none is valid, the result is minus the margin, which GetNewColumnLeft
	/// treats like zero.
	/// </summary>
	private float GetOffestWidth(Table table) {
		float returnValue = 0;
		List<Column> columns = table.Columns.AllItems();
		if (columns.Count > 0) {
			returnValue = columns
				.Where(by => by.Adorner.BoundingShape.IsValid())
				.Sum(by => by.Adorner.BoundingShape.Width + table.ColumnsMargin);
			returnValue -= table.ColumnsMargin;
		}
		return returnValue;
	}

	// Handles duplication of data slide with data if a "later" summary is demanded
	private Table DeleteTableSummary(Table tableOrg, int startDataIndex, int countFromOriginalTable, ref bool releaseSlideId) {
		// Inserts a new slide right after the active slide, offset by the summary count, and
		// builds a copy of the original table at the same bounds that shares its data provider.
		PowerPoint.Presentation pres = PridaniaFactory.GetInstance<PresentationService>().ActivePresentation;
		int selectedIndex = PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().ActiveSlide(true, false).SlideIndex;
		PowerPoint.Slide slide = pres.Slides.Add(selectedIndex + countFromOriginalTable, tableOrg.Layout.SlideLayout, PowerPoint.PpSlideLayout.ppLayoutBlank);
		// dupicate table
		Table table = new Table(slide.SlideID, tableOrg.Adorner.BoundingShape.Left, tableOrg.Adorner.BoundingShape.Top, tableOrg.Adorner.BoundingShape.Width, tableOrg.Adorner.BoundingShape.Height, tableOrg.Layout, pres);
		// Data starts one row after startDataIndex, which is the last row shown on the previous
		// slide.
		table.SetDataProvider(tableOrg.DataProvider, startDataIndex + 1);

		List<Column> columns = tableOrg.Columns.AllItems();
		bool rowLimitSet = false;
		// With two or more columns, the original provider is held to one row while columns are
		// copied, and this limit is reset right after. With zero or one column no limit is set.
		if (columns.Count > 1) {
			tableOrg.DataProvider.SetRowCountLimit(1);
			rowLimitSet = true;
		}
		for (int i = 0; i < columns.Count; i++) {
			Column orgColumn = columns[i];
			Column col = table.Columns.Add(
				orgColumn.DataSourceIndex,
				orgColumn.Adorner.BoundingShape.Left,
				orgColumn.Adorner.BoundingShape.Top, slide.SlideID,
				orgColumn.Caption, orgColumn.GetType(), orgColumn.Layout);
			col.ApplyProperties(orgColumn);
			// Each copied column gets the original's properties and its bounding width explicitly,
			// so the copy matches the source table's layout.
			col.Adorner.SetWidth(orgColumn.Adorner.BoundingShape.Width);
		}
		table.PropertiesFromTable(tableOrg);
		if (rowLimitSet) {
			tableOrg.DataProvider.ResetCountLimit();
		}

		// Painting sets releaseSlideId, which RefreshTableSlides turns into its return value.
		TablePainting.PaintTable(table, TablePaintMode.Render, TableValidationReason.Other, ref releaseSlideId);
		return table;
	}

	/// <summary>
	/// Duplicates reporting xtra shapes from standard slide to summary slide 
	/// </summary>
	private List<Shape> CreateSummaryXtraShapesOnSlide(List<PridaniaPptTableLayoutXtraShape> xtraShapes, Slide refSlide, Slide slide) {
		// Valid, non-placeholder shapes are copied through the clipboard. All other extra shapes
		// are rebuilt from their stored model further down.
		List<PridaniaPptTableLayoutXtraShape> xtraShapesOfInterest = xtraShapes.Where(_ => _.Shape.IsValid() && !(_.Shape.Type == MsoShapeType.msoPlaceholder))
													.ToList();
		List<Shape> ourShapes = new List<Shape>();
		if (CollectionChecks.HasItems(xtraShapesOfInterest)) {
			// Failures are logged and skipped, so a failed copy leaves ourShapes empty and the
			// rebuilt shapes are still added.
			Execute.CallWithRetry(() => {
				string[] names = xtraShapesOfInterest.Select(_ => _.Shape.Name)
					.ToArray();
				// Without a reference slide, the slide of the first shape of interest is used as
				// the copy source.
				Slide refSlide2 = refSlide ?? xtraShapesOfInterest[0].Shape?.SlideParent(false);
				refSlide2.ShapesByName(names).Copy();

				List<Shape> tempList = slide.Shapes.Paste()?
					.ToShapeList();

				// might be null because IntPtr = 0 - if the data slide has been deleted
				if (tempList != null) {
					// In legacy mode, pasted shapes are tagged as extra shapes; otherwise the
					// layout tag is removed from them.
					if (PridaniaFactory.GetInstance<TableService>().LegacyRenderingMode) {
						// tag new extra shapes to prevent removing them
						foreach (Shape s in tempList) {
							new TableLayoutShapeTag(){IsExtraShape = true}.Save(s);
						}
					} else {
						// remove tag as all shapes are in the slide
						foreach (Shape s in tempList) {
							new TagsWrapper(s.Tags).Delete(TableLayoutShapeTag.TAG);
						}
					}
				}

				ourShapes = tempList ?? new List<Shape>();
			}, 2, 20, Execute.CatchMode.LogAndContinue);
		}
		// Complement with extra shapes that are not reported in the xtra layout but are on the slide
		var normalShapesList = xtraShapes.ToList().Except(xtraShapesOfInterest).ToList();
		foreach (PridaniaPptTableLayoutXtraShape normalShape in normalShapesList) {
			Shape newShape = CreateAndTagShapeFromXtraShape(normalShape, slide);
			if (newShape == null) {
				continue;
			}
			new TableLayoutShapeTag(){IsExtraShape = true}.Save(newShape);
			ourShapes.Add(newShape);
		}
		return ourShapes;
	}

	/// <summary>
	/// Only the first model shape is used. A title or body placeholder reuses the slide's single
	/// matching placeholder, is skipped (null) when several match, and is created new when none
	/// exists.
	/// </summary>
	private Shape CreateAndTagShapeFromXtraShape(PridaniaPptTableLayoutXtraShape xtraShape, Slide slide) {
		Shape shape = null;

		Pridania.Miriro.Common.Model.Ppt.Shape xtraShapeModel = xtraShape.Shapes[0];
		if (IsContentPlaceholder(xtraShapeModel)) {
			bool placeholderIsAmbigous;
			Shape pptPlaceholder = GetPlaceholderFromSlide(slide.Shapes.ToEnumerable<Shape>(), xtraShapeModel.PlaceholderFormat.Type, out placeholderIsAmbigous);
			if (pptPlaceholder != null) {
				xtraShape.ApplyToSlide(slide, pptPlaceholder);
				shape = pptPlaceholder;
			} else if (!placeholderIsAmbigous) {
				shape = xtraShape.ApplyToSlide(slide)[0];
			}
		} else {
			shape = xtraShape.ApplyToSlide(slide)[0];
		}
		return shape;
	}


	/// <summary>
	/// Set date/index/... in text
	/// </summary>
	/// <param name="shape"></param>
	/// <param name="count"></param>
	/// <param name="countMax"></param>
	private void SetShapeDeleteText(Shape shape, int count, int countMax) {
		// Each loop replaces a run of characters starting at its marker; the +1 converts the
		// zero-based IndexOf result to the 1-based index that get_Characters expects. A loop stops
		// once its marker is gone or after 11 replacements. The date uses the dd.MM.yyyy pattern,
		// and the current page is count + 1, so the first slide shows 1.
		int breakCounter = 0;
		if (shape.HasTextFrame == MsoTriState.msoTrue) {
			while (shape.TextFrame2.TextRange.Text.Contains("dynDat:")) {
				shape.TextFrame2.TextRange.get_Characters(shape.TextFrame2.TextRange.Text.IndexOf("dynDat:") + 1, 6).Text = DateTime.Now.ToString("dd.MM.yyyy", new CultureInfo("de-AT"));
				breakCounter++;
				if (breakCounter > 10) {
					break;
				}
			}
			breakCounter = 0;
			while (shape.TextFrame2.TextRange.Text.Contains("dynTot:")) {
				shape.TextFrame2.TextRange.get_Characters(shape.TextFrame2.TextRange.Text.IndexOf("dynTot:") + 1, 2).Text = countMax.ToString();
				breakCounter++;
				if (breakCounter > 10) {
					break;
				}
			}
			breakCounter = 0;
			while (shape.TextFrame2.TextRange.Text.Contains("dynCur:")) {
				shape.TextFrame2.TextRange.get_Characters(shape.TextFrame2.TextRange.Text.IndexOf("dynCur:") + 1, 1).Text = (count + 1).ToString();
				breakCounter++;
				if (breakCounter > 10) {
					break;
				}
			}
		}
	}


	/// <summary>
	/// Helper method for CreateAndTagShape
	/// </summary>
	private Shape GetPlaceholderFromSlide(IEnumerable<Shape> shapes, PowerPoint.PpPlaceholderType placeholderType, out bool placeholderIsAmbigous) {
		// Returns the placeholder only when exactly one shape matches the type. With several
		// matches it returns null and sets the ambiguous flag; with none it returns null and the
		// flag stays false.
		Shape foundShape = null;
		placeholderIsAmbigous = false;
		IEnumerable<Shape> shapesWithPlaceholders = shapes.Where(_ => _.Type == MsoShapeType.msoPlaceholder);
		shapesWithPlaceholders = shapesWithPlaceholders.Where(_ => _.PlaceholderFormat.Type == placeholderType);
		int count = shapesWithPlaceholders.Count();
		if (count == 1) {
			foundShape = shapesWithPlaceholders.First();
		} else if (count > 1) {
			placeholderIsAmbigous = true;
		}
		return foundShape;
	}

	/// <summary>
	/// Only title, centre title, vertical title and body placeholders count; any other shape,
	/// placeholder or not, gives false.
	/// </summary>
	internal bool IsContentPlaceholder(Pridania.Miriro.Common.Model.Ppt.Shape shape) {
		bool isPlaceholder = false;
		if (shape.Type == MsoShapeType.msoPlaceholder) {
			if (shape.PlaceholderFormat.Type == PowerPoint.PpPlaceholderType.ppPlaceholderTitle ||
				shape.PlaceholderFormat.Type == PowerPoint.PpPlaceholderType.ppPlaceholderCenterTitle ||
				shape.PlaceholderFormat.Type == PowerPoint.PpPlaceholderType.ppPlaceholderVerticalTitle ||
				shape.PlaceholderFormat.Type == PowerPoint.PpPlaceholderType.ppPlaceholderBody) {
				return true;
			}
		}
		return isPlaceholder;
	}
	#endregion
}
