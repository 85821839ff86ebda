/*
 * Builds a default table design once, renders a table from two rows of four values onto a new
 * slide before each test, and removes that table afterwards. SaveDefaultDesign stores a design
 * whose four columns use the Kinds types at width 60, with rows margin 2 and columns margin 4.
 * RenderTable reads that design back through Host.TableDefaultLayout, so the positions and widths
 * the tests expect all derive from those numbers. Each test then changes the model, the shapes or
 * the selection, and checks the resulting shapes, texts, selection state or events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using NUnit.Framework;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Contribution.Models;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Infrastructure;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Model.Library;
using Pridania.Miriro.Ppt.Components.TableDesigner;
using Pridania.Miriro.Ppt.Components.TableDesigner.Converter;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal;
using Pridania.Miriro.Ppt.Components.TableDesigner.Service;
using Pridania.Miriro.Ppt.Model;
using static Pridania.Miriro.Ppt.Test.PowerPointAddIn;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Table = Pridania.Miriro.Ppt.Components.TableDesigner.Model.Table;

namespace Pridania.Miriro.Ppt.Test
{
    /// <summary>
    /// The table designer's model under its ribbon ids and TableDesignerService: their entries name the WPF panes
    /// (and ThisAddIn), so the tests take the steps behind them. Only column kinds whose configurations load under Mono.
    /// </summary>
    public class TableDesignerTest
    {
        /// <summary>
        /// Order matters: the saved design's columns follow it, and the tests compare the rendered
        /// column types and header order against it, so reordering changes the expected lefts and
        /// texts.
        /// </summary>
        private static readonly Type[] Kinds = { typeof(CheckBoxColumn), typeof(ProgressbarColumn), typeof(RagColumn), typeof(TrendColumn) };

        /// <summary>
        /// Resolved through PridaniaFactory on every access rather than held in a field.
        /// </summary>
        private static PridaniaPptServiceHost Host => PridaniaFactory.GetInstance<PridaniaPptServiceHost>();

        private static TableService Service => PridaniaFactory.GetInstance<TableService>();

        /// <summary>
        /// Both are set by RenderTable before each test; table is disposed by RemoveTable after it.
        /// </summary>
        private Slide slide;
        private Table table;

        /// <summary>
        /// Runs once for the fixture: adds the design to the local library, fills it from the
        /// layout, writes its backing presentation from the same layout, then saves it with
        /// LibraryLoader so Host.TableDefaultLayout can read it back.
        /// </summary>
        [OneTimeSetUp]
        public void SaveDefaultDesign()
        {
            // the library's default design, saved as LibraryDocumentSaveTableDesign.SaveUtils saves a table's layout (its class holds a WPF brush)
            var layout = new PridaniaPptTableLayout { Name = BkbDefaultConstants.DefaultDesignName, SlideLayout = PpSlideLayout.ppLayoutTitleOnly, RowsMargin = 2, ColumnsMargin = 4, SummaryVisible = true, FinalSeperatorVisible = true };
            // Each column takes its type's short name as Name and its full name as
            // ModelColumnTypeName, for example "ProgressbarColumn" and its namespace-qualified
            // name, all at width 60.
            layout.Columns.AddRange(Kinds.Select(k => new PridaniaPptTableLayoutColumn { Name = k.Name, ModelColumnTypeName = k.FullName, Width = 60 }));
            // A 1x1 bitmap fills the image argument of the library item.
            var design = new LibraryItemTableDesign(layout.Name, new Bitmap(1, 1), LibraryItemType.TableDesign);
            Host.LibraryHost.LocalInstance.TableDesigns.AddNode(design);
            design.UpdateFromLegacyLayout(layout);
            using (var presentation = PresentationWrapper.Create())
            {
                layout.CreatePptx(presentation, design.BackPptFile(), false);
            }
            new LibraryLoader().Save(design);
        }

        [SetUp]
        public void RenderTable()
        {
            // as EditGrid renders Excel's data in a design
            slide = NewSlide();
            // Lays the columns out from the reloaded default design, left edge 50, the value the
            // first expected left in the rendering test starts from.
            var renderer = new TableSlideRenderer();
            PridaniaPptTableLayout layout = Host.TableDefaultLayout;
            table = renderer.CreateTableWithLayout(slide.SlideID, 50, 100, 28, 300, layout, PowerPoint.ActivePresentation, false).GetTable();
            // Two data rows under four headers; the range A1:D3 covers the header row plus those
            // two rows.
            table.SetDataProvider(new TableDataProvider(Data(new object[] { true, 0.5, "green", "up" }, new object[] { false, 0.25, "red", "down" }), "Sheet1!A1:D3"));
            foreach (DataHeader header in table.DataProvider.Columns2())
            {
                // Each data header gets a column built from the layout column at its Position.
                renderer.AddColumn(table, slide.SlideID, header, layout.Columns[header.Position]);
            }
            renderer.AddExistingTable(table);
            // Reports the completed table to the TableObserver as a model change.
            PridaniaFactory.GetInstance<TableObserver>().DetectChanges(TableChangeRequest.ModelChanged, table);
        }

        [TearDown]
        public void RemoveTable()
        {
            // Without this the next test's table would join this one in Service.Tables, and the
            // rendering test expects the count to drop to zero after its only table is completed.
            Service.Tables.RemoveDispose(table, false);
        }

        private static DataResult2 Data(params object[][] rows)
        {
            // Headers are numbered from 1 as spreadsheet columns.
            var headers = new[] { "Done", "Share", "Status", "Trend" }.Select((h, i) => new DataHeader(h, i + 1)).ToArray();
            // Values land at spreadsheet coordinates: row index r goes to row r+2 because row 1
            // holds the headers, and value index c goes to column c+1; the second row's "red" is
            // at row 3, column 3. Each value serves as both raw and shown value.
            return new DataResult2(headers, rows.SelectMany((row, r) => row.Select((v, c) => new DataItem(v, v, r + 2, c + 1))).ToArray());
        }

        private static string Text(Shape shape) => shape.TextFrame.TextRange.Text;

        /// <summary>
        /// Left edge of each column's header box, in column order.
        /// </summary>
        private static float[] Lefts(Table t) => t.Columns.AllItems().Select(c => c.Adorner.BoundingShape.Left).ToArray();

        [Test]
        public void TheDefaultDesignComesBackFromItsPresentationWithItsColumns()
        {
            PridaniaPptTableLayout layout = Host.TableDefaultLayout;

            Assert.That(layout.Name, Is.EqualTo("Default.design"));
            Assert.That(layout.Columns.Select(c => c.Name), Is.EqualTo(Kinds.Select(k => k.Name)));
            Assert.That(layout.Columns.Select(c => c.ModelColumnTypeName), Is.EqualTo(Kinds.Select(k => k.FullName)));
            Assert.That(layout.Columns.Select(c => c.Width), Is.All.EqualTo(60f));
            Assert.That(new[] { layout.RowsMargin, layout.ColumnsMargin }, Is.EqualTo(new[] { 2f, 4f }));
        }

        [Test]
        public void AColumnsSavedColoursComeBack()
        {
            // Single fails unless exactly one check box column was rendered.
            var column = table.Columns.AllItems().OfType<CheckBoxColumn>().Single();
            // Round trip: serialize with set colours, then deserialize into a fresh configuration
            // of the same column.
            var saved = new CheckBoxColumnConfiguration(column) { RedFontColor = 0x123456, GreenFontColor = 0x654321 }.Serialize();
            var restored = new CheckBoxColumnConfiguration(column);

            restored.Deserialize(saved);

            Assert.That(new[] { restored.RedFontColor, restored.GreenFontColor }, Is.EqualTo(new[] { 0x123456, 0x654321 }));
        }

        [Test]
        public void AStylesClickActionReachesTheShapeItIsPaintedOn()
        {
            // Two 20x20 rectangles side by side, the source carrying a named slide show click
            // action.
            Shape source = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 20, 20), target = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 30, 0, 20, 20);
            ActionSetting click = source.ActionSettings[PpMouseActivation.ppMouseClick];
            click.Action = PpActionType.ppActionNamedSlideShow;
            click.SlideShowName = "Short version";
            var style = new Common.Model.Ppt.Shape();
            // Captures the source's settings into a style model that is then painted onto the
            // target.
            style.FromSource(source);

            style.DoToTarget(target, string.Empty);

            click = target.ActionSettings[PpMouseActivation.ppMouseClick];
            Assert.That(new object[] { click.Action, click.SlideShowName }, Is.EqualTo(new object[] { PpActionType.ppActionNamedSlideShow, "Short version" }));
        }

        [Test]
        public void DataIsRenderedAsColumnsAndRowsOfShapesWithTheCellTexts()
        {
            Assert.That(table.Columns.AllItems().Select(c => c.GetType()), Is.EqualTo(Kinds));
            Assert.That(table.Columns.AllItems().Select(c => Text(c.Adorner.BoundingShape)), Is.EqualTo(new[] { "Done", "Share", "Status", "Trend" }));
            // Each step is width 60 plus margin 4: 50, 114, 178, 242.
            Assert.That(Lefts(table), Is.EqualTo(new[] { 50f, 114f, 178f, 242f }), "width 60, margin 4");
            // Margins sit only between columns: 4*60 + 3*4 = 252.
            Assert.That(table.Adorner.BoundingShape.Width, Is.EqualTo(4 * 60 + 3 * 4));

            Assert.That(table.Rows.Count, Is.EqualTo(2));
            var first = table.Rows[0].Cells;
            float headerBottom = table.Columns.AllItems()[0].Adorner.BoundingShape.Top + table.Columns.AllItems()[0].Adorner.BoundingShape.Height;
            // The first row starts one rows margin of 2 below the bottom of the header.
            Assert.That(first[0].Adorner.BoundingShape.Top, Is.EqualTo(headerBottom + 2).Within(0.01), "rows margin 2");
            // Check box values true and false are drawn as these two marks.
            Assert.That(table.Rows.AllItems().Select(r => Text(r.Cells[0].Adorner.BoundingShape.UnderlyingShape)), Is.EqualTo(new[] { "✓", "✕" }));
            // The progress cell's first child shows the share formatted the same way, so the
            // expected text follows the current culture.
            Assert.That(Text(first[1].Adorner.CloneContenShapeChild(0)), Is.EqualTo((0.5).ToString("0%")));
            // The second child, the bar, is half as wide as the first for a share of 0.5.
            Assert.That(first[1].Adorner.CloneContenShapeChild(1).Width, Is.EqualTo(first[1].Adorner.CloneContenShapeChild(0).Width / 2).Within(0.01));
            // The status cell shows a letter for "green" and a mark for "red".
            Assert.That(table.Rows.AllItems().Select(r => Text(r.Cells[2].Adorner.ContentShapeGroup)), Is.EqualTo(new[] { "G", "!" }));
            // The count of shapes tagged as final separator equals the number of columns.
            Assert.That(slide.Shapes.Cast<Shape>().Count(s => s.Tags[PridaniaPptElementTags.Element] == PridaniaPptElementTags.GridFinalSeperator), Is.EqualTo(4));
        }

        [Test]
        public void RenderingCompletesTheTableAsPlainShapes()
        {
            var removed = new List<Table>();
            // Collects tables raised by Removed; the handler is detached before the asserts so it
            // does not outlive the test.
            Action<TableRemovedEventArgument> onRemoved = e => removed.Add(e.Table);
            Service.Tables.Removed += onRemoved;
            int bounding = table.Adorner.Id;

            Assert.That(new TableSlideRenderer().RefreshTableSlides(table, null), Is.True);
            Service.Tables.Removed -= onRemoved;

            Assert.That(Service.Tables.Count, Is.Zero);
            Assert.That(removed, Is.EqualTo(new[] { table }));
            // Skips the slide's first shape, the one other tests select to move the selection off
            // the table.
            var shapes = slide.Shapes.Cast<Shape>().Skip(1).ToList();
            Assert.That(shapes.Select(s => s.Id), Has.None.EqualTo(bounding));
            Assert.That(shapes.Select(s => s.Tags.Count), Is.All.Zero);
            // Superset: the converted shapes keep at least these texts.
            Assert.That(shapes.Where(s => s.HasTextFrame == MsoTriState.msoTrue).Select(Text), Is.SupersetOf(new[] { "Done", "Share", "Status", "Trend", "✓", "✕", "G" }));
        }

        [Test]
        public void AMovedOrResizedTableIsFoundAgainAndRepainted()
        {
            float[] lefts = Lefts(table);
            float rowTop = table.Rows[0].Cells[0].Adorner.BoundingShape.Top;

            // The table's box must be selected while it is moved.
            table.Adorner.BoundingShape.Select();
            table.Adorner.BoundingShape.Left += 30;
            table.Adorner.BoundingShape.Top += 20;
            // Validate still reports true while the box is out of step with its columns.
            Assert.That(table.Validate(), Is.True, "the box figure no longer matches");
            // Moving the selection away is the step after which the test expects the table to be
            // found again and repainted.
            slide.Shapes[1].Select();

            Assert.That(Lefts(table), Is.EqualTo(lefts.Select(l => l + 30)));
            Assert.That(table.Rows[0].Cells[0].Adorner.BoundingShape.Top, Is.EqualTo(rowTop + 20).Within(0.01));
            Assert.That(table.Validate(), Is.False);

            table.Adorner.BoundingShape.Select();
            // 24 more points over four columns gives 6 each, 60 to 66; margins stay 4, so the
            // total is 4*66 + 3*4 = 276.
            table.Adorner.BoundingShape.Width += 24;
            slide.Shapes[1].Select();

            Assert.That(table.Columns.AllItems().Select(c => c.Adorner.Width), Is.All.EqualTo(66f).Within(0.01), "shared in proportion");
            Assert.That(table.Adorner.BoundingShape.Width, Is.EqualTo(4 * 66 + 3 * 4).Within(0.01));
        }

        [Test]
        public void TheServiceKnowsTheTablesOfTheActiveSlideAndTheSelectedOne()
        {
            Assert.That(Service.Tables.AllItems(), Has.Member(table));
            Assert.That(Service.ActiveSlideTables.AllItems(), Is.EqualTo(new[] { table }));

            // Index 2 is the RagColumn, by the order of Kinds.
            var status = table.Columns.AllItems()[2];
            status.Adorner.BoundingShape.Select();
            Assert.That(Service.SelectedTable, Is.SameAs(table));
            Assert.That(Service.SelectedColumns, Is.EqualTo(new[] { status }));

            // Selecting a shape outside the table clears SelectedTable.
            slide.Shapes[1].Select();
            Assert.That(Service.SelectedTable, Is.Null);
        }

        [Test]
        public void EditsOfTheModelRepaintTheTable()
        {
            float top = table.Rows[1].Cells[0].Adorner.BoundingShape.Top;
            table.RowsMargin = 10;
            // The second row sits under two rows margins, header to row and row to row, each
            // growing from 2 to 10: 2*8 = 16.
            Assert.That(table.Rows[1].Cells[0].Adorner.BoundingShape.Top, Is.EqualTo(top + 16).Within(0.01), "two row margins 8 wider");

            table.Columns.AllItems()[0].Configuration.ShowSeperator = true;
            Shape cell = table.Rows[0].Cells[0].Adorner.BoundingShape.UnderlyingShape;
            Shape line = table.Rows[0].Cells[0].Adorner.Seperator.Shape;
            // The separator spans the cell's left and width and lies 5 points below its bottom.
            Assert.That(new[] { line.Left, line.Width, line.Top }, Is.EqualTo(new[] { cell.Left, cell.Width, cell.Top + cell.Height + 5 }).Within(0.01));

            ((RagColumnConfiguration)table.Columns.AllItems()[2].Configuration).ShowCharacter = false;
            // With ShowCharacter off the status cell's content text is empty.
            Assert.That(Text(table.Rows[0].Cells[2].Adorner.ContentShapeGroup), Is.Empty);

            table.Final.ShowFinalSeperator = false;
            // Turning the final separator off removes every tagged separator shape.
            Assert.That(slide.Shapes.Cast<Shape>().Count(s => s.Tags[PridaniaPptElementTags.Element] == PridaniaPptElementTags.GridFinalSeperator), Is.Zero);

            // new data drops the columns and their headers
            Shape header = table.Columns.AllItems()[0].Adorner.BoundingShape;
            // The header shape is read before the call because afterwards Columns is empty and it
            // could no longer be reached; one data row, so the range ends at row 2.
            table.SetDataProvider(new TableDataProvider(Data(new object[] { true, 1.0, "amber", "up" }), "Sheet1!A1:D2"));
            Assert.That(header.IsValid(), Is.False);
            Assert.That(table.Columns.Count, Is.Zero);
        }
    }
}
