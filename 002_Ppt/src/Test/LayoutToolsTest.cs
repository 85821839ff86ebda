/*
 * Drives the add-in's layout tools on new slides from NewSlide and checks the positions, sizes,
 * formats and selection they leave, all in points. Some tests go through AddInRibbon's callbacks
 * with a Control id, as a ribbon click would. Others call the services directly. The
 * clever-cluster tests fill LayoutEngine's rows, columns and shape snapshots by hand and then run
 * its steps in order, from anchoring through spacing to ApplyAllPositions. Only after that last
 * step do the shapes' own bounds show the new layout.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using NUnit.Framework;
using Pridania.Miriro.Common.Model.MsOffice;
using Pridania.Miriro.Ppt.Components.CleverCluster.Service;
using Pridania.Miriro.Ppt.Components.LogoPlacement.Service;
using static Pridania.Miriro.Ppt.Test.PowerPointAddIn;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace Pridania.Miriro.Ppt.Test
{
    public class LayoutToolsTest
    {
        /// <summary>
        /// The default size of 100 by 50 points matches the column widths and row heights the
        /// cluster tests set up.
        /// </summary>
        private static Shape Box(Slide slide, float left, float top, float width = 100, float height = 50)
        {
            return slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, left, top, width, height);
        }

        /// <summary>
        /// The first Select replaces the current selection, and msoFalse adds each further shape to
        /// it, so afterwards exactly these shapes are selected; an empty array throws.
        /// </summary>
        private static Shape[] Select(params Shape[] shapes)
        {
            shapes[0].Select();
            foreach (Shape shape in shapes.Skip(1))
            {
                shape.Select(MsoTriState.msoFalse);
            }
            return shapes;
        }

        /// <summary>
        /// Left, top, width and height, in the order the expected arrays list them.
        /// </summary>
        private static float[] Bounds(Shape shape)
        {
            return new[] { shape.Left, shape.Top, shape.Width, shape.Height };
        }

        [Test]
        public void ClusterAndSpacingAnswerForSelectedShapesAndShowTheGapsInCentimetres()
        {
            Slide slide = NewSlide();
            // The boxes leave a gap of 232 - (100 + 100) = 32 points between them.
            Shape[] shapes = Select(Box(slide, 100, 100), Box(slide, 232, 102));
            Assert.That(AddInRibbon.OnGetEnabled(new Control("cleverCluster")), Is.True);

            // what isn't a gap in centimetres leaves the shapes as they are
            AddInRibbon.OnChange(new Control("horizontalSpace"), "-1");
            // Both inputs are rejected, so the lefts below stay at 100 and 232.
            AddInRibbon.OnChange(new Control("verticalSpace"), "one");
            Assert.That(shapes.Select(a => a.Left), Is.EqualTo(new[] { 100f, 232f }));

            // The fields hold points, and the text shows centimetres at 72 / 2.54 ≈ 28.35 points
            // per cm: 34 pt ≈ 1.199 cm shows as 1.2, and 28 pt ≈ 0.988 cm shows as 0.99.
            AddInRibbon.horizontalSpace = 34f;
            AddInRibbon.verticalSpace = 28f;
            Assert.That(AddInRibbon.OnGetText(new Control("horizontalSpace")), Is.EqualTo("1.2"));
            Assert.That(AddInRibbon.OnGetText(new Control("verticalSpace")), Is.EqualTo("0.99"));

            // Selecting the slide itself leaves no shapes selected, which turns the spacing button
            // off.
            slide.Select();
            Assert.That(AddInRibbon.OnGetEnabled(new Control("incHorVertSpace")), Is.False, "nothing selected");
        }

        /// <summary>
        /// The layout that LayoutEngine.BuildLayout finds is given here: BuildLayout names WPF's MessageBox, so it can't run under Mono.
        /// </summary>
        [Test]
        public void ClusterPlacesEachShapeInItsRowsAndColumnsWithTheGaps()
        {
            Slide slide = NewSlide();
            Shape a = Box(slide, 100, 100), b = Box(slide, 234, 102), c = Box(slide, 100, 180);
            // small lies 16 points right of and 5 below the top-left corner of its cell at 234,
            // 180; tall reaches from 100 to 230, across both rows.
            Shape small = Box(slide, 250, 185, 40, 20), tall = Box(slide, 368, 100, 100, 130);
            using (var layout = new LayoutEngine())
            {
                layout.Rows = new List<RowInfo> { new RowInfo(100, 50, RowType.Standard), new RowInfo(180, 50, RowType.Standard) };
                layout.Columns = new List<FloatPair> { new FloatPair(100, 100), new FloatPair(234, 100), new FloatPair(368, 100) };
                layout.Shapes = new[] { a, b, c, small, tall }.Select(s => new ShapeSnapshot(s)).ToList();
                // The gaps follow from the rows and columns given: 234 - (100 + 100) = 34 between
                // columns and 180 - (100 + 50) = 30 between rows.
                Assert.That(layout.GetColumnGap(), Is.EqualTo(34f));
                Assert.That(layout.GetRowGap(), Is.EqualTo(30f));

                layout.AssignAnchorsAndTags(true);
                // With a 20-point column gap, the columns start at 100, 220 and 340; with a
                // 10-point row gap, the second row starts at 160.
                layout.SpaceColumns(20);
                layout.SpaceRows(10);
                layout.ApplyAllPositions();

                // small keeps its offsets in the cell: 220 + 16 = 236 and 160 + 5 = 165.
                Assert.That(new[] { a, b, c, small, tall }.Select(s => s.Left), Is.EqualTo(new[] { 100f, 220f, 100f, 236f, 340f }));
                Assert.That(new[] { a, b, c, small, tall }.Select(s => s.Top), Is.EqualTo(new[] { 100f, 100f, 160f, 165f, 100f }));
                // The new height runs from the first row's top at 100 to the second row's bottom
                // at 160 + 50 = 210.
                Assert.That(tall.Height, Is.EqualTo(110f), "spans both rows");
                Assert.That(small.Width, Is.EqualTo(40f), "keeps its size and its offsets in the cell");
                List<Shape> tagged = layout.FindShapesByTag(slide, layout.GroupId);
                Assert.That(tagged, Has.Count.EqualTo(5));
                // Indices are zero-based: small sits in the second row and second column, and tall
                // spans both rows of the third column.
                Assert.That(layout.FindShapeAt(tagged, 1, 1), Is.SameAs(small));
                Assert.That(layout.FindShapeAt(tagged, 1, 2), Is.SameAs(tall));
                // Rows and columns are packed into one number, 2 * 10 + 3 = 32, so one assertion
                // checks both counts.
                Assert.That(layout.GetRowCount(slide, layout.GroupId) * 10 + layout.GetColumnCount(slide, layout.GroupId), Is.EqualTo(32), "3 columns, 2 rows");

                // one row, one column: no gap
                layout.Rows.RemoveAt(1);
                // With a single row and a single column there is no pair to measure between, so
                // both gaps come out 0.
                layout.Columns.RemoveRange(1, 2);
                Assert.That(layout.GetRowGap() + layout.GetColumnGap(), Is.Zero);
            }
            // A plain rectangle counts as eligible, but the picture pasted from its copy below
            // does not.
            Assert.That(LayoutEngine.AnyEligibleUnconnected(new List<Shape> { a }), Is.True);
            a.Copy();
            Assert.That(LayoutEngine.AnyEligibleUnconnected(slide.Shapes.PasteSpecial(PpPasteDataType.ppPastePNG).Cast<Shape>().ToList()), Is.False, "pictures");
        }

        [Test]
        public void TwoShapesOfTheSameBoundsMoveWithTheirColumn()
        {
            Slide slide = NewSlide();
            // b and c share the same bounds, 16 points into the second column and 10 below the
            // row's top.
            Shape a = Box(slide, 100, 100), b = Box(slide, 250, 110, 40, 20), c = Box(slide, 250, 110, 40, 20);
            using (var layout = new LayoutEngine())
            {
                // as the clever-cluster overlay edits the spacing
                layout.Rows = new List<RowInfo> { new RowInfo(100, 50, RowType.Standard) };
                layout.Columns = new List<FloatPair> { new FloatPair(100, 100), new FloatPair(234, 100) };
                layout.Shapes = new[] { a, b, c }.Select(s => new ShapeSnapshot(s)).ToList();
                // Passing false, then linking the aligned shapes and aligning their offsets, are
                // the steps the overlay runs before it respaces.
                layout.AssignAnchorsAndTags(false);
                layout.LinkAlignedShapes();
                layout.AlignSiblingOffsets();
                layout.SpaceColumns(20);
                layout.ApplyAllPositions();
            }

            // The second column moves to 100 + 100 + 20 = 220, and both shapes keep their offset
            // of 16, giving 236.
            Assert.That(new[] { b.Left, c.Left }, Is.EqualTo(new[] { 236f, 236f }));
        }

        [Test]
        public void FitBoxOutlinesAndOverlayCoversTheSelection()
        {
            Slide slide = NewSlide();
            AddInRibbon.OnAction(new Control("addFitBox"));
            Assert.That(slide.Shapes.Count, Is.EqualTo(1), "nothing selected: only the title");

            Shape[] shapes = Select(Box(slide, 100, 100, 50, 50), Box(slide, 200, 150, 50, 50));
            AddInRibbon.OnAction(new Control("addFitBox"));
            // The newest shape is last in the Shapes collection, so the outline and the overlay
            // are read from the end.
            Shape outline = slide.Shapes[slide.Shapes.Count];
            // The shapes are selected again so that the overlay covers them rather than whatever
            // addFitBox left selected.
            Select(shapes);
            AddInRibbon.OnAction(new Control("transparentOverlayContextShape"));
            Shape overlay = slide.Shapes[slide.Shapes.Count];

            // The shapes span 100 to 250 across and 100 to 200 down. The outline adds 5 points on
            // each side (95, 95, 150 + 10, 100 + 10), and the overlay adds 1 point (99, 99, 152,
            // 102).
            Assert.That(Bounds(outline), Is.EqualTo(new[] { 95f, 95f, 160f, 110f }));
            Assert.That(outline.Fill.Visible, Is.EqualTo(MsoTriState.msoFalse));
            Assert.That(outline.Line.ForeColor.RGB, Is.EqualTo(0x0000FF), "red");
            Assert.That(Bounds(overlay), Is.EqualTo(new[] { 99f, 99f, 152f, 102f }));
            Assert.That(overlay.Fill.ForeColor.RGB, Is.EqualTo(0xFFFFFF));
            Assert.That(overlay.Fill.Transparency, Is.EqualTo(0.2f));
            Assert.That(overlay.Line.Visible, Is.EqualTo(MsoTriState.msoFalse));
            Assert.That(PowerPoint.ActiveWindow.Selection.ShapeRange[1], Is.SameAs(overlay));

            // in a table: around the selected cell
            Shape table = slide.Shapes.AddTable(2, 3, 100, 100, 300, 74);
            // The table has 2 rows and 3 columns over 300 by 74 points, so each cell is 100 by 37;
            // cell (2, 3) starts at 100 + 200 = 300 and 100 + 37 = 137, and the fit box matches it
            // with no margin.
            table.Table.Cell(2, 3).Select();
            AddInRibbon.OnAction(new Control("addFitBoxTable"));
            Assert.That(Bounds(slide.Shapes[slide.Shapes.Count]), Is.EqualTo(new[] { 300f, 137f, 100f, 37f }));
        }

        [Test]
        public void ClusterOverlayCentresTheShapesInTheCellsOfTheSelectedTable()
        {
            Slide slide = NewSlide();
            // Each cell of the 2 by 2 table is 100 by 50. The box's centre at 240, 170 lies in the
            // bottom-right cell, whose centre is 250, 175, so centring moves the box to 240, 165.
            Shape table = slide.Shapes.AddTable(2, 2, 100, 100, 200, 100);
            Shape box = Box(slide, 230, 160, 20, 20), outside = Box(slide, 400, 400, 20, 20);
            // outside is selected too but lies off the table, so it must stay where it is.
            Select(table, box, outside);

            ShapeAlignmentCommands.MoveShapesIntoTable();

            Assert.That(Bounds(box), Is.EqualTo(new[] { 240f, 165f, 20f, 20f }));
            Assert.That(Bounds(outside), Is.EqualTo(new[] { 400f, 400f, 20f, 20f }));
        }

        [Test]
        public void SmartSelectSelectsTheShapesLikeTheSelectedOne()
        {
            Slide slide = NewSlide();
            // red, red2 and blue are all 100 by 50, and wideRed is 150 wide; all but blue get the
            // same fill.
            Shape red = Box(slide, 10, 10), red2 = Box(slide, 200, 10), wideRed = Box(slide, 10, 200, 150), blue = Box(slide, 200, 200);
            foreach (Shape shape in new[] { red, red2, wideRed })
            {
                shape.Fill.ForeColor.RGB = 0x0000FF;
            }
            blue.Fill.ForeColor.RGB = 0xFF0000;
            // Each call sets all three toggles, so an unchecked toggle from an earlier call does
            // not linger, and it reselects red as the example shape.
            Shape[] Selected(params string[] toggles)
            {
                foreach (string id in new[] { "smartSelectShapesColor", "smartSelectShapesBorder", "smartSelectShapesSize" })
                {
                    AddInRibbon.OnSetChecked(new Control(id), toggles.Contains(id));
                }
                red.Select();
                AddInRibbon.OnAction(new Control("smartSelectShapes"));
                return PowerPoint.ActiveWindow.Selection.ShapeRange.Cast<Shape>().ToArray();
            }

            // Size alone matches all three 100 by 50 boxes, whatever their colour; adding colour
            // drops blue; colour alone brings in the wider red.
            Assert.That(Selected("smartSelectShapesSize"), Is.EquivalentTo(new[] { red, red2, blue }));
            Assert.That(AddInRibbon.OnGetChecked(new Control("smartSelectShapesSize")), Is.True);
            Assert.That(Selected("smartSelectShapesColor", "smartSelectShapesSize"), Is.EquivalentTo(new[] { red, red2 }));
            Assert.That(Selected("smartSelectShapesColor"), Is.EquivalentTo(new[] { red, red2, wideRed }));
        }

        [Test]
        public void SelectionHighlightButtonsResizeTheShapeAboutItsCentreAndStepItsLine()
        {
            Slide slide = NewSlide();
            Shape shape = Box(slide, 100, 100, 50, 50);
            shape.Select();

            ShapeSelectionTools.EnlargeSelectedShape();
            // The size grows about 5.7 percent, and the left moves back by half the growth, (52.83
            // - 50) / 2 ≈ 1.41, so the centre stays at 125; shrinking returns exactly to the
            // start.
            Assert.That(Bounds(shape), Is.EqualTo(new[] { 98.58f, 98.58f, 52.83f, 52.83f }).Within(0.01f));
            ShapeSelectionTools.ShrinkSelectedShape();
            Assert.That(Bounds(shape), Is.EqualTo(new[] { 100f, 100f, 50f, 50f }).Within(0.01f));

            var weights = new List<float>();
            foreach (var step in new System.Action[] { ShapeSelectionTools.IncreaseLineWeight, ShapeSelectionTools.DecreaseLineWeight, ShapeSelectionTools.DecreaseLineWeight, ShapeSelectionTools.DecreaseLineWeight, ShapeSelectionTools.IncreaseLineWeight })
            {
                step();
                weights.Add(shape.Line.Weight);
            }
            // The weight steps by 0.5 between 1.25, 0.75 and 0.25, goes no lower than 0.25, and
            // steps up from there to 0.5.
            Assert.That(weights, Is.EqualTo(new[] { 1.25f, 0.75f, 0.25f, 0.25f, 0.5f }));
        }

        [Test]
        public void LogoGoesOnTheTitledLayoutsOfTheMasterAndComesOff()
        {
            Slide slide = NewSlide();
            Presentation presentation = PowerPoint.ActivePresentation;
            int slides = presentation.Slides.Count;
            var placement = new LogoPlacement();
            // Logos are found by their tag on the master's custom layouts, not by their position.
            List<Shape> Logos() => presentation.SlideMaster.CustomLayouts.Cast<CustomLayout>()
                .SelectMany(l => l.Shapes.Cast<Shape>()).Where(a => a.Tags[Constants.LogoPlacementTag] == "TRUE").ToList();

            placement.AddLogoToMaster(presentation, Box(slide, 10, 10, 200, 94));
            // The second box, 60 by 30, replaces the first logo rather than adding another.
            placement.AddLogoToMaster(presentation, Box(slide, 10, 10, 60, 30));

            Assert.That(placement.IsLogoPlaced(presentation), Is.True);
            Assert.That(Logos().Select(a => ((CustomLayout)a.Parent).Name), Is.EqualTo(new[] { "Title and Content", "Title Only" }), "the layouts with a title, the newer logo only");
            // at the top right of the master's placeholders
            Shape title = presentation.SlideMaster.Shapes[1];
            // The logo keeps the 2:1 ratio of the 60 by 30 box; its right edge lines up with the
            // title's right edge and its top with the title's top.
            Assert.That(Bounds(Logos()[0]), Is.EqualTo(new[] { title.Left + title.Width - 94.11024f, title.Top, 94.11024f, 47.05512f }).Within(0.001f), "2:1 as the logo");
            Assert.That(presentation.Slides.Count, Is.EqualTo(slides));
            // The boxes handed over as logos are gone from the slide, leaving only the title
            // placeholder.
            Assert.That(slide.Shapes.Count, Is.EqualTo(1), "the title");

            // Removing the logo clears every tagged logo from the layouts, which IsLogoPlaced then
            // reports as false.
            placement.RemoveLogoFromMaster(presentation);
            Assert.That(placement.IsLogoPlaced(presentation), Is.False);
            Assert.That(Logos(), Is.Empty);
        }
    }
}
