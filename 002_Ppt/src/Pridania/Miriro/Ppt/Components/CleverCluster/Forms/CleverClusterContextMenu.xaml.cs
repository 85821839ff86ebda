/*
 * Shows a small popup menu over a selected cell shape of a grid-like cluster on the current
 * PowerPoint slide, with buttons that remove, insert or merge rows and columns of that cluster.
 * Each shape in the cluster carries text tags: a master object id shared by every member, plus its
 * row and column start and span. The constructor places the window around the selection and then
 * decides which buttons to show, using one visibility check per button. Each click handler logs
 * the action and opens an undo entry. It then collects the cluster's shapes by master id into a
 * fresh LayoutEngine, moves, resizes, duplicates or deletes PowerPoint shapes directly, and
 * rebuilds the layout from the changed shape list. Most handlers finish by re-running the
 * visibility checks, repositioning the menu and giving focus back to PowerPoint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Pridania.Miriro.Ppt.Base.Service;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Analytics;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Forms;
using Microsoft.Office.Interop.PowerPoint;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using Pridania.Miriro.Common.Model;

namespace Pridania.Miriro.Ppt.Components.CleverCluster.Forms
{
    public partial class CleverClusterContextMenu : CalloutWindow
    {
        /// <summary>
        /// Resolved from the factory on every access rather than cached, so each use picks up
        /// whatever Application instance the factory currently returns; all slide, window and
        /// selection reads in this class go through it.
        /// </summary>
        private static Application PowerPointCurrentPresentationInfo
        {
            get { return PridaniaFactory.GetInstance<Application>(); }
        }

        /// <summary>
        /// hWnd and frameClass are passed to the CalloutWindow base unchanged. The selection must
        /// already hold the cluster shape when the menu is created, because both positioning and
        /// the button checks read it here.
        /// </summary>
        public CleverClusterContextMenu(int hWnd, string frameClass) : base(hWnd, frameClass)
        {
            InitializeComponent();
            // Docking happens before SetMenuPosition so that the Left, Top, Width and Height
            // written there are the final placement.
            this.DockInActiveWindow(false);
            SetMenuPosition();
            // Button visibility is computed once at construction; the insert and merge handlers
            // repeat it after they change the cluster.
            SetVisibility();
        }

        //Methode handelt die Sichtbarkeit der einzelnen Buttons
        public void SetVisibility()
        {
            // Each button is shown only when its matching check returns true and is otherwise
            // Collapsed, so it takes no space in the menu layout. The checks run in a fixed order,
            // and each one reads the current selection independently.
            if (VisibilityRemoveColumn())
            {
                RemoveColumnButton.Visibility = Visibility.Visible;
            }
            else
            {
                RemoveColumnButton.Visibility = Visibility.Collapsed;
            }

            if (VisibilityRemoveRow())
            {
                RemoveRowButton.Visibility = Visibility.Visible;
            }
            else
            {
                RemoveRowButton.Visibility = Visibility.Collapsed;
            }

            if (VisibilityMergeBottom())
            {
                MergeBottomButton.Visibility = Visibility.Visible;
            }
            else
            {
                MergeBottomButton.Visibility = Visibility.Collapsed;
            }

            if (VisibilityMergeTop())
            {
                MergeTopButton.Visibility = Visibility.Visible;
            }
            else
            {
                MergeTopButton.Visibility = Visibility.Collapsed;
            }

            if (VisibilityMergeLeft())
            {
                MergeLeftButton.Visibility = Visibility.Visible;
            }
            else
            {
                MergeLeftButton.Visibility = Visibility.Collapsed;
            }

            if (VisibilityMergeRight())
            {
                MergeRightButton.Visibility = Visibility.Visible;
            }
            else
            {
                MergeRightButton.Visibility = Visibility.Collapsed;
            }

        }

        //Methode gibt True zurueck, wenn der Removebutton gerufen werden darf
        public bool VisibilityRemoveColumn()
        {
            // True only when every selected shape has a column-span tag equal to "1". LINQ All
            // returns true on an empty sequence, so a shape selection with no shapes also passes.
            // Note that this reads the CleverClusterColSpan tag constant, while the other checks
            // read the "PAI…" tag names as literal strings.
            return PridaniaFactory.GetInstance<SelectionService>().Selection().ShapeRange.ToEnumerable<Shape>()
                .Select(e => e.Tags)
                .All(e => e.HasTag(PridaniaPptElementTags.CleverClusterColSpan, "1"));
        }

        //Methode gibt true zurueck, wenn der RemoveRowButton gerufen werden darf
        public bool VisibilityRemoveRow()
        {
            // Same rule as the column check but for the row-span tag: every selected shape must
            // span exactly one row. Any shape with a span of "2" or more hides the button.
            return PridaniaFactory.GetInstance<SelectionService>().Selection().ShapeRange.ToEnumerable<Shape>().Select(e => e.Tags).All(e => e.HasTag(PridaniaPptElementTags.CleverClusterRowSpan, "1"));
        }

        //-------------Methoden die MergeShape abhaengig machen---------------

        public bool VisibilityMergeTop()
        {
            // Only the first selected shape is examined. A row start of 0 means there is no row
            // above, so the check ends false without building a LayoutEngine.
            bool result = false;
            Selection selection = PridaniaFactory.GetInstance<SelectionService>().Selection();
            result = selection.ShapeRange[1].Tags["PAIRowStart"].SafeToInt32() > 0;
            if (result == true)
            {
                LayoutEngine clusterCalc = new LayoutEngine();
                Shape targetShape = null;
                // The master id comes from the active window's selection, while the other tags
                // come from the SelectionService selection; both are expected to point at the same
                // first shape.
                string masterObjectId = PowerPointCurrentPresentationInfo.ActiveWindow.Selection.ShapeRange[1].Tags["PAIMasterObjectId"];
                List<Shape> shapeList = clusterCalc.FindShapesByTag(PowerPointCurrentPresentationInfo.ActiveSlide(true, false), masterObjectId);
                // Looks for the cluster shape one row above, in the same start column. For
                // example, a shape with RowStart 3 and ColStart 1 looks up cell (2, 1).
                targetShape = clusterCalc.FindShapeAt(shapeList, selection.ShapeRange[1].Tags["PAIRowStart"].SafeToInt32() - 1, selection.ShapeRange[1].Tags["PAIColStart"].SafeToInt32());
                result = targetShape != null;
                if (targetShape != null)
                {
                    // A neighbour exists, but merging is offered only if it covers exactly the
                    // same columns. The tag strings are compared as text, so ColStart "1" with
                    // ColSpan "2" must match exactly on both shapes.
                    result = selection.ShapeRange[1].Tags["PAIColStart"] == targetShape.Tags["PAIColStart"]
                  && selection.ShapeRange[1].Tags["PAIColSpan"] == targetShape.Tags["PAIColSpan"];
                }
            }

            return result;
        }

        /// <summary>
        /// Looks for a merge partner directly below the selected shape, at row RowStart + RowSpan.
        /// For example, RowStart 1 with RowSpan 2 probes row 3.
        /// </summary>
        public bool VisibilityMergeBottom()
        {
            bool result = false;
            Selection selection = PridaniaFactory.GetInstance<SelectionService>().Selection();
            LayoutEngine clusterCalc = new LayoutEngine();
            Shape targetShape = null;
            // Unlike the top check, the engine is built and the cluster's shapes are collected
            // before any bounds test, so this work happens even when the result will be false.
            string masterObjectId = PowerPointCurrentPresentationInfo.ActiveWindow.Selection.ShapeRange[1].Tags["PAIMasterObjectId"];
            List<Shape> shapeList = clusterCalc.FindShapesByTag(PowerPointCurrentPresentationInfo.ActiveSlide(true, false), masterObjectId);

            // The probe is made only when the count returned by GetColumnCount for this cluster is
            // greater than RowStart + RowSpan. Otherwise the result stays false.
            if (clusterCalc.GetColumnCount(PowerPointCurrentPresentationInfo.ActiveSlide(true, false), masterObjectId) > (selection.ShapeRange[1].Tags["PAIRowStart"].SafeToInt32() + selection.ShapeRange[1].Tags["PAIRowSpan"].SafeToInt32()))
            {
                targetShape = clusterCalc.FindShapeAt(
                          shapeList, selection.ShapeRange[1].Tags["PAIRowStart"].SafeToInt32() + selection.ShapeRange[1].Tags["PAIRowSpan"].SafeToInt32(),
                                     selection.ShapeRange[1].Tags["PAIColStart"].SafeToInt32());
                if (targetShape != null)
                {
                    // As with the top check, the shape below must have the same column start and
                    // column span as text.
                    result = selection.ShapeRange[1].Tags["PAIColStart"] == targetShape.Tags["PAIColStart"]
                  && selection.ShapeRange[1].Tags["PAIColSpan"] == targetShape.Tags["PAIColSpan"];
                }

            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Mirror of the top check on the horizontal axis. Column start 0 means there is no column
        /// to the left, so the check returns false without a lookup.
        /// </summary>
        public bool VisibilityMergeLeft()
        {
            bool result = false;
            Selection selection = PridaniaFactory.GetInstance<SelectionService>().Selection();
            result = selection.ShapeRange[1].Tags["PAIColStart"].SafeToInt32() > 0;
            if (result == true)
            {
                LayoutEngine clusterCalc = new LayoutEngine();
                Shape targetShape = null;
                string masterObjectId = PowerPointCurrentPresentationInfo.ActiveWindow.Selection.ShapeRange[1].Tags["PAIMasterObjectId"];
                List<Shape> shapeList = clusterCalc.FindShapesByTag(PowerPointCurrentPresentationInfo.ActiveSlide(true, false), masterObjectId);
                // Probes the cell in the same start row, one column to the left. For example,
                // RowStart 2 and ColStart 4 probes (2, 3).
                targetShape = clusterCalc.FindShapeAt(shapeList, selection.ShapeRange[1].Tags["PAIRowStart"].SafeToInt32(), selection.ShapeRange[1].Tags["PAIColStart"].SafeToInt32() - 1);
                result = targetShape != null;
                if (targetShape != null)
                {
                    // Merging sideways needs the neighbour to cover the same rows, so the row
                    // start and row span tags must match as strings.
                    result = selection.ShapeRange[1].Tags["PAIRowStart"] == targetShape.Tags["PAIRowStart"]
                  && selection.ShapeRange[1].Tags["PAIRowSpan"] == targetShape.Tags["PAIRowSpan"];
                }

            }

            return result;
        }
        /// <summary>
        /// Looks for a partner directly to the right, at column ColStart + ColSpan in the same
        /// start row.
        /// </summary>
        public bool VisibilityMergeRight()
        {
            bool result = false;
            Selection selection = PridaniaFactory.GetInstance<SelectionService>().Selection();
            LayoutEngine clusterCalc = new LayoutEngine();
            Shape targetShape = null;
            string masterObjectId = PowerPointCurrentPresentationInfo.ActiveWindow.Selection.ShapeRange[1].Tags["PAIMasterObjectId"];
            List<Shape> shapeList = clusterCalc.FindShapesByTag(PowerPointCurrentPresentationInfo.ActiveSlide(true, false), masterObjectId);
            // The probe is made only when the count returned by GetRowCount is greater than
            // ColStart + ColSpan; otherwise the button stays hidden.
            if (clusterCalc.GetRowCount(PowerPointCurrentPresentationInfo.ActiveSlide(true, false), masterObjectId) > selection.ShapeRange[1].Tags["PAIColStart"].SafeToInt32() + selection.ShapeRange[1].Tags["PAIColSpan"].SafeToInt32())
            {
                targetShape = clusterCalc.FindShapeAt(shapeList, selection.ShapeRange[1].Tags["PAIRowStart"].SafeToInt32(), selection.ShapeRange[1].Tags["PAIColStart"].SafeToInt32() + selection.ShapeRange[1].Tags["PAIColSpan"].SafeToInt32());
                if (targetShape != null)
                {
                    // The right-hand shape must cover the same rows: same row start and same row
                    // span text.
                    result = selection.ShapeRange[1].Tags["PAIRowStart"] == targetShape.Tags["PAIRowStart"]
                  && selection.ShapeRange[1].Tags["PAIRowSpan"] == targetShape.Tags["PAIRowSpan"];
                }
            }
            else
            {
                result = false;
            }

            return result;

        }
        //--------------Methoden um das Verhalten der Buttons zu steuern---------------

        //Es soll die angeklickt Spalte geloescht werden
        private void RemoveColumnButton_Click(object sender, RoutedEventArgs e)
        {
            // Opening the undo entry before any shape is touched groups the deletes, resizes and
            // moves below into one step the user can undo.
            PridaniaFactory.GetInstance<AnalyticsService>().Log("CleverCluster", "RemoveColumn");
            ApplicationExtensions.NewUndoEntry(PowerPointCurrentPresentationInfo);

            LayoutEngine clusterCalc = new LayoutEngine();
            string masterObjectId = PowerPointCurrentPresentationInfo.ActiveWindow.Selection.ShapeRange[1].Tags["PAIMasterObjectId"];
            // Parsed with int.Parse, so a missing or non-numeric column tag throws here, before
            // any shape is changed.
            int currentCol = int.Parse(PowerPointCurrentPresentationInfo.ActiveWindow.Selection.ShapeRange[1].Tags["PAIColStart"]);
            List<Shape> shapeList = clusterCalc.FindShapesByTag(PowerPointCurrentPresentationInfo.ActiveSlide(true, false), masterObjectId);
            // The layout is built from the collected shapes before the gap and column sizes are
            // read from the engine, and AssignAnchorsAndTags runs on that same layout before the
            // loop reads the snapshots.
            clusterCalc.BuildLayout(shapeList);
            float columnGap = clusterCalc.GetColumnGap();
            clusterCalc.AssignAnchorsAndTags(true);
            // The Height of the column entry is taken as the size of the column being removed, and
            // it is used as a width below.
            float currentWidth = clusterCalc.Columns.ElementAt(currentCol).Height;

            // The factor is chosen so that the new column sum multiplied by it equals the old sum
            // plus one gap. For example, columns summing to 300 with gap 10, removing a column of
            // 100: (300 + 10) / (300 − 100) = 1.55, and 200 × 1.55 = 310. It is applied only when
            // Ctrl is held.
            float newScaleFactor = (clusterCalc.Columns.Sum(def => def.Height) + columnGap) / (clusterCalc.Columns.Sum(def => def.Height) - currentWidth);

            // Each snapshot falls into at most one branch. A shape whose EndIndex equals the
            // column and whose RowSpan is 1 is deleted. A shape whose EndIndex..EndIndex+RowSpan−1
            // range covers the column shrinks by the column size plus one gap. A shape whose
            // EndIndex is beyond the column shifts left by the same amount. Shapes before the
            // column are left alone.
            foreach (ShapeSnapshot snapshot in clusterCalc.Shapes)
            {
                if (snapshot.EndIndex == currentCol && snapshot.RowSpan == 1)
                {
                    // The shape is removed from shapeList before it is deleted, so the later
                    // BuildLayout calls never see the deleted COM shape.
                    shapeList.Remove(snapshot.SourceShape);
                    snapshot.SourceShape.Delete();
                }
                else if (currentCol >= snapshot.EndIndex && currentCol <= snapshot.EndIndex + snapshot.RowSpan - 1)
                {
                    snapshot.SourceShape.Width -= clusterCalc.Columns.ElementAt(currentCol).Height + columnGap;
                }
                else if (currentCol < snapshot.EndIndex)
                {
                    snapshot.SourceShape.Left -= clusterCalc.Columns.ElementAt(currentCol).Height + columnGap;
                }
            }

            // After the direct edits, the layout is rebuilt from the reduced list and re-tagged,
            // so the row and column tags reflect one fewer column before any spacing is applied.
            clusterCalc.BuildLayout(shapeList);
            clusterCalc.AssignAnchorsAndTags(true);

            // Holding either Ctrl key at the moment of the click stretches the remaining columns
            // by the factor computed above. The layout is then rebuilt so the spacing step works
            // from the scaled positions.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                clusterCalc.ApplyColumnPositions(newScaleFactor);
                clusterCalc.BuildLayout(shapeList);
            }

            // The original gap is re-applied between columns, and the resulting column geometry is
            // written back onto the shapes. This runs whether or not Ctrl is held.
            clusterCalc.SpaceColumns(columnGap);
            clusterCalc.ApplyColumnsToShapes();

        }

        //Loeschalgorithmus fuer die Reihe
        private void RemoveRowButton_Click(object sender, RoutedEventArgs e)
        {
            // Same sequence as the column removal, but working along rows. The undo entry is
            // opened before any change, and the row index is parsed strictly, so a bad tag throws
            // before anything is modified.
            PridaniaFactory.GetInstance<AnalyticsService>().Log("CleverCluster", "RemoveRow");
            ApplicationExtensions.NewUndoEntry(PowerPointCurrentPresentationInfo);

            LayoutEngine clusterCalc = new LayoutEngine();
            string masterObjectId = PowerPointCurrentPresentationInfo.ActiveWindow.Selection.ShapeRange[1].Tags["PAIMasterObjectId"];
            int currentRow = int.Parse(PowerPointCurrentPresentationInfo.ActiveWindow.Selection.ShapeRange[1].Tags["PAIRowStart"]);
            List<Shape> shapeList = clusterCalc.FindShapesByTag(PowerPointCurrentPresentationInfo.ActiveSlide(true, false), masterObjectId);
            clusterCalc.BuildLayout(shapeList);
            float rowGap = clusterCalc.GetRowGap();
            clusterCalc.AssignAnchorsAndTags(true);
            // The current row's size is read after the layout and tags are built. For example,
            // rows summing to 400 with gap 8, removing a row of 100, give a factor of (400 + 8) /
            // (400 − 100) = 1.36.
            float currentHeight = clusterCalc.Rows.ElementAt(currentRow).Height;

            float newScaleFactor = (clusterCalc.Rows.Sum(def => def.Height) + rowGap) / (clusterCalc.Rows.Sum(def => def.Height) - currentHeight);

            // A shape starting in the row with ColumnSpan 1 is deleted. A shape whose
            // StartIndex..StartIndex+ColumnSpan−1 range covers the row loses the row height plus
            // one gap. A shape starting below the row moves up by the same amount. Rows above are
            // untouched.
            foreach (ShapeSnapshot snapshot in clusterCalc.Shapes)
            {
                if (snapshot.StartIndex == currentRow && snapshot.ColumnSpan == 1)
                {
                    // Keeping shapeList in step with the deletions means the rebuild below only
                    // sees shapes that still exist.
                    shapeList.Remove(snapshot.SourceShape);
                    snapshot.SourceShape.Delete();
                }
                else if (currentRow >= snapshot.StartIndex && currentRow <= snapshot.StartIndex + snapshot.ColumnSpan - 1)
                {
                    snapshot.SourceShape.Height -= clusterCalc.Rows.ElementAt(currentRow).Height + rowGap;
                }
                else if (currentRow < snapshot.StartIndex)
                {
                    snapshot.SourceShape.Top -= clusterCalc.Rows.ElementAt(currentRow).Height + rowGap;
                }
            }

            // The rebuild and re-tag renumber the remaining rows before the optional Ctrl scaling
            // and the final spacing pass.
            clusterCalc.BuildLayout(shapeList);
            clusterCalc.AssignAnchorsAndTags(true);

            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                clusterCalc.ApplyRowPositions(newScaleFactor);
                clusterCalc.BuildLayout(shapeList);
            }

            // Restores the measured gap between rows and writes the rows back to the shapes. This
            // happens for both plain and Ctrl clicks.
            clusterCalc.SpaceRows(rowGap);
            clusterCalc.ApplyRowsToShapes();

        }

        /// <summary>
        /// Inserts a new row at the selected shape's start row and pushes the existing content
        /// down. The analytics label logged here is the one written, whatever the button's name.
        /// </summary>
        private void InsertRowAboveButton_Click(object sender, RoutedEventArgs e)
        {
            PridaniaFactory.GetInstance<AnalyticsService>().Log("CleverCluster", "MergeUp");
            ApplicationExtensions.NewUndoEntry(PowerPointCurrentPresentationInfo);
            LayoutEngine clusterCalc = new LayoutEngine();

            string masterObjectId = PowerPointCurrentPresentationInfo.ActiveWindow.Selection.ShapeRange[1].Tags["PAIMasterObjectId"];
            int currentRow = int.Parse(PowerPointCurrentPresentationInfo.ActiveWindow.Selection.ShapeRange[1].Tags["PAIRowStart"]);
            List<Shape> shapeList = clusterCalc.FindShapesByTag(PowerPointCurrentPresentationInfo.ActiveSlide(true, false), masterObjectId);
            clusterCalc.BuildLayout(shapeList);
            float rowGap = clusterCalc.GetRowGap();
            clusterCalc.AssignAnchorsAndTags(true);
            // The inserted row takes the height of the current row. For example, rows summing to
            // 300 with gap 10 and a current row of 100 give a factor of (300 − 10) / (300 + 100) =
            // 0.725, and 400 × 0.725 = 290, which is the old sum minus one gap.
            float currentHeight = clusterCalc.Rows.ElementAt(currentRow).Height;

            float newScaleFactor = (clusterCalc.Rows.Sum(def => def.Height) - rowGap) / (clusterCalc.Rows.Sum(def => def.Height) + currentHeight);

            foreach (ShapeSnapshot snapshot in clusterCalc.Shapes)
            {
                // Shapes that start above the row but span down into it grow by one row plus a
                // gap, so they also cover the new row.
                if (snapshot.StartIndex < currentRow && (snapshot.StartIndex + snapshot.ColumnSpan - 1) >= currentRow)
                {
                    snapshot.SourceShape.Height += currentHeight + rowGap;
                }
                else if (snapshot.StartIndex == currentRow)
                {
                    // A single-row shape in the current row is duplicated. The copy keeps the
                    // original position and so fills the new row, while the original moves down by
                    // one row plus a gap. The copy is added to shapeList so the rebuild includes
                    // it.
                    if (snapshot.ColumnSpan == 1)
                    {
                        Shape targetShape2 = snapshot.SourceShape.Duplicate()[1];
                        shapeList.Add(targetShape2);
                        targetShape2.Left = snapshot.SourceShape.Left;
                        targetShape2.Top = snapshot.SourceShape.Top;
                        snapshot.SourceShape.Top += currentHeight + rowGap;
                    }
                    else
                    {
                        // A shape starting in this row but spanning more than one is stretched
                        // instead of duplicated, so it stays one piece across the new row.
                        snapshot.SourceShape.Height += currentHeight + rowGap;
                    }
                }
                else if (snapshot.StartIndex > currentRow)
                {
                    // Everything starting below the row moves down by one row height plus the gap.
                    snapshot.SourceShape.Top += currentHeight + rowGap;
                }
            }

            // The selection is cleared and the originally selected shape is selected again by its
            // Id. This makes the later SetVisibility and SetMenuPosition calls, which read
            // ActiveWindow.Selection, work from that shape at its moved position.
            int selectedShapeId = PowerPointCurrentPresentationInfo.ActiveWindow.Selection.ShapeRange[1].Id;
            PowerPointCurrentPresentationInfo.ActiveWindow.Selection.Unselect();
            PowerPointCurrentPresentationInfo.ActiveSlide(true, false).GetShapeById(selectedShapeId).Select(Microsoft.Office.Core.MsoTriState.msoTrue);
            clusterCalc.BuildLayout(shapeList);
            clusterCalc.AssignAnchorsAndTags(true);
            // The Ctrl scaling runs after the rebuild and re-tag. Unlike the remove handlers, no
            // spacing pass or shape write-back follows here.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                clusterCalc.ApplyRowPositions(newScaleFactor);
            }
            // The menu stays open, so its buttons and position are refreshed for the moved
            // selection. Focus then goes back to the PowerPoint window.
            SetVisibility();
            SetMenuPosition();
            PowerPointCurrentPresentationInfo.Activate();

        }

        /// <summary>
        /// Inserts a row below the selected shape. Here the reference row is the selection's last
        /// row.
        /// </summary>
        private void InsertRowBelowButton_Click(object sender, RoutedEventArgs e)
        {
            PridaniaFactory.GetInstance<AnalyticsService>().Log("CleverCluster", "MergeBottom");
            ApplicationExtensions.NewUndoEntry(PowerPointCurrentPresentationInfo);

            LayoutEngine clusterCalc = new LayoutEngine();
            string masterObjectId = PowerPointCurrentPresentationInfo.ActiveWindow.Selection.ShapeRange[1].Tags["PAIMasterObjectId"];
            // The last row is RowStart + RowSpan − 1. For example, RowStart 2 with RowSpan 3 gives
            // row 4. Both tags are parsed strictly and throw on a missing or invalid value.
            int currentRow = (int.Parse(PowerPointCurrentPresentationInfo.ActiveWindow.Selection.ShapeRange[1].Tags["PAIRowStart"])
                + int.Parse(PowerPointCurrentPresentationInfo.ActiveWindow.Selection.ShapeRange[1].Tags["PAIRowSpan"]) - 1);
            List<Shape> shapeList = clusterCalc.FindShapesByTag(PowerPointCurrentPresentationInfo.ActiveSlide(true, false), masterObjectId);
            clusterCalc.BuildLayout(shapeList);
            float rowGap = clusterCalc.GetRowGap();
            clusterCalc.AssignAnchorsAndTags(true);
            float currentHeight = clusterCalc.Rows.ElementAt(currentRow).Height;

            float newScaleFactor = (clusterCalc.Rows.Sum(def => def.Height) - rowGap) / (clusterCalc.Rows.Sum(def => def.Height) + currentHeight);

            foreach (ShapeSnapshot snapshot in clusterCalc.Shapes)
            {
                // The same three cases as the insert-above handler, all keyed on the selection's
                // last row.
                if (snapshot.StartIndex < currentRow && (snapshot.StartIndex + snapshot.ColumnSpan - 1) >= currentRow)
                {
                    snapshot.SourceShape.Height += currentHeight + rowGap;
                }
                else if (snapshot.StartIndex == currentRow)
                {
                    if (snapshot.ColumnSpan == 1)
                    {
                        // Here the original stays in place and the copy goes directly below it,
                        // offset by that row's height plus the gap. The copy therefore fills the
                        // new row, and the original is not moved.
                        Shape targetShape2 = snapshot.SourceShape.Duplicate()[1];
                        shapeList.Add(targetShape2);
                        targetShape2.Left = snapshot.SourceShape.Left;
                        targetShape2.Top = snapshot.SourceShape.Top + clusterCalc.Rows[snapshot.StartIndex].Height + rowGap;
                    }
                    else
                    {
                        snapshot.SourceShape.Height += currentHeight + rowGap;
                    }
                }
                else if (snapshot.StartIndex > currentRow)
                {
                    snapshot.SourceShape.Top += currentHeight + rowGap;
                }
            }

            // There is no unselect and reselect in this handler, since the original shape keeps
            // its position. The rebuild includes the duplicates that were added to shapeList.
            clusterCalc.BuildLayout(shapeList);
            clusterCalc.AssignAnchorsAndTags(true);
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                clusterCalc.ApplyRowPositions(newScaleFactor);
            }
            SetVisibility();
            SetMenuPosition();
            PowerPointCurrentPresentationInfo.Activate();

        }

        /// <summary>
        /// Inserts a column at the selected shape's start column and shifts later content to the
        /// right. The analytics label logged is the one written in the code.
        /// </summary>
        private void InsertColumnLeftButton_Click(object sender, RoutedEventArgs e)
        {
            PridaniaFactory.GetInstance<AnalyticsService>().Log("CleverCluster", "MergeRight");
            ApplicationExtensions.NewUndoEntry(PowerPointCurrentPresentationInfo);
            LayoutEngine clusterCalc = new LayoutEngine();

            string masterObjectId = PowerPointCurrentPresentationInfo.ActiveWindow.Selection.ShapeRange[1].Tags["PAIMasterObjectId"];
            int currentCol = int.Parse(PowerPointCurrentPresentationInfo.ActiveWindow.Selection.ShapeRange[1].Tags["PAIColStart"]);
            List<Shape> shapeList = clusterCalc.FindShapesByTag(PowerPointCurrentPresentationInfo.ActiveSlide(true, false), masterObjectId);

            clusterCalc.BuildLayout(shapeList);
            float columnGap = clusterCalc.GetColumnGap();
            clusterCalc.AssignAnchorsAndTags(true);
            // As in the remove handler, the column entry's Height is used as the width of the
            // column being inserted.
            float currentWidth = clusterCalc.Columns.ElementAt(currentCol).Height;

            // The factor makes the enlarged column sum scale back to the old sum minus one gap.
            // For example, a sum of 500, gap 20 and current width 100 give (500 − 20) / (500 +
            // 100) = 0.8, and 600 × 0.8 = 480.
            float newScaleFactor = (clusterCalc.Columns.Sum(def => def.Height) - columnGap) / (clusterCalc.Columns.Sum(def => def.Height) + currentWidth);

            foreach (ShapeSnapshot snapshot in clusterCalc.Shapes)
            {
                // Each snapshot's EndIndex serves as the column index and RowSpan as its extent
                // along columns. Shapes reaching into the column from the left widen by one column
                // plus the gap.
                if (snapshot.EndIndex < currentCol && (snapshot.EndIndex + snapshot.RowSpan - 1) >= currentCol)
                {
                    snapshot.SourceShape.Width += currentWidth + columnGap;
                }
                else if (snapshot.EndIndex == currentCol)
                {
                    if (snapshot.RowSpan == 1)
                    {
                        // For a single-span shape in the column, the copy stays at the original's
                        // position and the original shifts right, so the copy fills the new
                        // column. The copy is added to shapeList for the rebuild.
                        Shape targetShape2 = snapshot.SourceShape.Duplicate()[1];
                        shapeList.Add(targetShape2);
                        targetShape2.Left = snapshot.SourceShape.Left;
                        targetShape2.Top = snapshot.SourceShape.Top;
                        snapshot.SourceShape.Left += currentWidth + columnGap;
                    }
                    else
                    {
                        // A shape starting in this column with a larger span is widened rather
                        // than duplicated.
                        snapshot.SourceShape.Width += currentWidth + columnGap;
                    }
                }
                else if (snapshot.EndIndex > currentCol)
                {
                    snapshot.SourceShape.Left += currentWidth + columnGap;
                }
            }

            // Reselecting the original shape by Id, after its possible shift, makes the menu
            // refresh below use its new position.
            int selectedShapeId = PowerPointCurrentPresentationInfo.ActiveWindow.Selection.ShapeRange[1].Id;
            PowerPointCurrentPresentationInfo.ActiveWindow.Selection.Unselect();
            PowerPointCurrentPresentationInfo.ActiveSlide(true, false).GetShapeById(selectedShapeId).Select(Microsoft.Office.Core.MsoTriState.msoTrue);
            clusterCalc.BuildLayout(shapeList);
            clusterCalc.AssignAnchorsAndTags(true);
            // The optional Ctrl scaling is the last layout change; no column spacing pass follows
            // in this handler.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                clusterCalc.ApplyColumnPositions(newScaleFactor);
            }
            SetVisibility();
            SetMenuPosition();
            PowerPointCurrentPresentationInfo.Activate();

        }

        /// <summary>
        /// Inserts a column after the selected shape's last column, ColStart + ColSpan − 1. For
        /// example, ColStart 0 with ColSpan 2 gives column 1.
        /// </summary>
        private void InsertColumnRightButton_Click(object sender, RoutedEventArgs e)
        {
            PridaniaFactory.GetInstance<AnalyticsService>().Log("CleverCluster", "MergeLeft");
            ApplicationExtensions.NewUndoEntry(PowerPointCurrentPresentationInfo);
            LayoutEngine clusterCalc = new LayoutEngine();

            string masterObjectId = PowerPointCurrentPresentationInfo.ActiveWindow.Selection.ShapeRange[1].Tags["PAIMasterObjectId"];
            int currentCol = (int.Parse(PowerPointCurrentPresentationInfo.ActiveWindow.Selection.ShapeRange[1].Tags["PAIColStart"])
                + int.Parse(PowerPointCurrentPresentationInfo.ActiveWindow.Selection.ShapeRange[1].Tags["PAIColSpan"]) - 1);
            List<Shape> shapeList = clusterCalc.FindShapesByTag(PowerPointCurrentPresentationInfo.ActiveSlide(true, false), masterObjectId);

            clusterCalc.BuildLayout(shapeList);
            float columnGap = clusterCalc.GetColumnGap();
            clusterCalc.AssignAnchorsAndTags(true);
            float currentWidth = clusterCalc.Columns.ElementAt(currentCol).Height;

            float newScaleFactor = (clusterCalc.Columns.Sum(def => def.Height) - columnGap) / (clusterCalc.Columns.Sum(def => def.Height) + currentWidth);

            // The same three-way split as the insert-left handler, keyed on the selection's last
            // column.
            foreach (ShapeSnapshot snapshot in clusterCalc.Shapes)
            {
                if (snapshot.EndIndex < currentCol && (snapshot.EndIndex + snapshot.RowSpan - 1) >= currentCol)
                {
                    snapshot.SourceShape.Width += currentWidth + columnGap;
                }
                else if (snapshot.EndIndex == currentCol)
                {
                    if (snapshot.RowSpan == 1)
                    {
                        // The original stays put and the copy is placed one column width plus the
                        // gap to its right.
                        Shape targetShape2 = snapshot.SourceShape.Duplicate()[1];
                        shapeList.Add(targetShape2);
                        targetShape2.Left = snapshot.SourceShape.Left + clusterCalc.Columns[snapshot.EndIndex].Height + columnGap;
                        targetShape2.Top = snapshot.SourceShape.Top;
                    }
                    else
                    {
                        snapshot.SourceShape.Width += currentWidth + columnGap;
                    }
                }
                else if (snapshot.EndIndex > currentCol)
                {
                    snapshot.SourceShape.Left += currentWidth + columnGap;
                }
            }

            // No reselect is done here, because the selected shape does not move. The layout is
            // rebuilt with the added copies and then refreshed.
            clusterCalc.BuildLayout(shapeList);
            clusterCalc.AssignAnchorsAndTags(true);
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                clusterCalc.ApplyColumnPositions(newScaleFactor);
            }
            SetVisibility();
            SetMenuPosition();
            PowerPointCurrentPresentationInfo.Activate();

        }

        //--------------Methoden die das MergeShape steuern
        private void MergeTopButton_Click(object sender, RoutedEventArgs e)
        {
            // Merges the selected shape with the one directly above it. This button is shown only
            // after VisibilityMergeTop found such a neighbour with the same columns.
            PridaniaFactory.GetInstance<AnalyticsService>().Log("CleverCluster", "UnmergeSpanDown");
            ApplicationExtensions.NewUndoEntry(PowerPointCurrentPresentationInfo);
            Selection selection = PridaniaFactory.GetInstance<SelectionService>().Selection();
            // Acts only on a single selected shape. For any other selection the cluster is left
            // unchanged, but the menu is still refreshed below.
            if (selection != null && selection.Type == PpSelectionType.ppSelectionShapes && selection.ShapeRange.Count == 1)
            {
                LayoutEngine clusterCalc = new LayoutEngine();
                string masterObjectId = PowerPointCurrentPresentationInfo.ActiveWindow.Selection.ShapeRange[1].Tags["PAIMasterObjectId"];
                List<Shape> shapeList = clusterCalc.FindShapesByTag(PowerPointCurrentPresentationInfo.ActiveSlide(true, false), masterObjectId);
                // The neighbour is the cell at RowStart − 1 in the same start column. Despite its
                // variable name, this upper shape is the one that survives the merge.
                Shape deletedShape = clusterCalc.FindShapeAt(shapeList, selection.ShapeRange[1].Tags["PAIRowStart"].SafeToInt32() - 1,
                    selection.ShapeRange[1].Tags["PAIColStart"].SafeToInt32());
                List<Shape> mergedShapeList = new List<Shape>();
                mergedShapeList.Add(selection.ShapeRange[1]);
                mergedShapeList.Add(deletedShape);
                // The upper shape's row span becomes the sum of both spans. For example, spans 1
                // and 2 give 3, so it covers both rows. The tag is written before the shapes are
                // combined.
                deletedShape.Tags.Add("PAIRowSpan", (deletedShape.Tags["PAIRowSpan"].SafeToInt32() + selection.ShapeRange[1].Tags["PAIRowSpan"].SafeToInt32()).ToString());
                // Both shapes are passed to CombineParagraphsIntoShape with the upper shape as the
                // target. The upper shape is then selected so the menu refresh below follows it.
                ShapeAlignmentCommands.CombineParagraphsIntoShape(mergedShapeList, false, deletedShape);
                deletedShape.Select(Microsoft.Office.Core.MsoTriState.msoTrue);
            }
            SetVisibility();
            SetMenuPosition();
            PowerPointCurrentPresentationInfo.Activate();

        }

        /// <summary>
        /// Merges the selected shape with the cell directly below it, at RowStart + RowSpan. The
        /// selected shape is the one that remains.
        /// </summary>
        private void MergeBottomButton_Click(object sender, RoutedEventArgs e)
        {
            PridaniaFactory.GetInstance<AnalyticsService>().Log("CleverCluster", "UnmergeDown Click");
            ApplicationExtensions.NewUndoEntry(PowerPointCurrentPresentationInfo);
            Selection selection = PridaniaFactory.GetInstance<SelectionService>().Selection();
            if (selection != null && selection.Type == PpSelectionType.ppSelectionShapes && selection.ShapeRange.Count == 1)
            {
                LayoutEngine clusterCalc = new LayoutEngine();
                string masterObjectId = PowerPointCurrentPresentationInfo.ActiveWindow.Selection.ShapeRange[1].Tags["PAIMasterObjectId"];
                List<Shape> shapeList = clusterCalc.FindShapesByTag(PowerPointCurrentPresentationInfo.ActiveSlide(true, false), masterObjectId);
                Shape deletedShape = clusterCalc.FindShapeAt(shapeList, selection.ShapeRange[1].Tags["PAIRowStart"].SafeToInt32() +
                    selection.ShapeRange[1].Tags["PAIRowSpan"].SafeToInt32(), selection.ShapeRange[1].Tags["PAIColStart"].SafeToInt32());
                List<Shape> deletedShapeList = new List<Shape>();
                deletedShapeList.Add(selection.ShapeRange[1]);
                deletedShapeList.Add(deletedShape);
                // The selected shape's row span becomes its own span plus the lower shape's span.
                // For example, 2 + 1 = 3. No reselect follows, because the target is already the
                // selected shape.
                selection.ShapeRange[1].Tags.Add("PAIRowSpan", (deletedShape.Tags["PAIRowSpan"].SafeToInt32() + selection.ShapeRange[1].Tags["PAIRowSpan"].SafeToInt32()).SafeToString());
                ShapeAlignmentCommands.CombineParagraphsIntoShape(deletedShapeList, false, selection.ShapeRange[1]);
            }
            SetVisibility();
            SetMenuPosition();
            PowerPointCurrentPresentationInfo.Activate();

        }

        /// <summary>
        /// Merges with the cell directly to the left, at ColStart − 1 in the same row. The left
        /// shape is the combine target and takes over the summed column span.
        /// </summary>
        private void MergeLeftButton_Click(object sender, RoutedEventArgs e)
        {
            PridaniaFactory.GetInstance<AnalyticsService>().Log("CleverCluster", "UnMergeShape Click");
            ApplicationExtensions.NewUndoEntry(PowerPointCurrentPresentationInfo);
            Selection selection = PridaniaFactory.GetInstance<SelectionService>().Selection();
            if (selection != null && selection.Type == PpSelectionType.ppSelectionShapes && selection.ShapeRange.Count == 1)
            {
                LayoutEngine clusterCalc = new LayoutEngine();
                string masterObjectId = PowerPointCurrentPresentationInfo.ActiveWindow.Selection.ShapeRange[1].Tags["PAIMasterObjectId"];
                List<Shape> shapeList = clusterCalc.FindShapesByTag(PowerPointCurrentPresentationInfo.ActiveSlide(true, false), masterObjectId);
                Shape deletedShape = clusterCalc.FindShapeAt(shapeList, selection.ShapeRange[1].Tags["PAIRowStart"].SafeToInt32(),
                    selection.ShapeRange[1].Tags["PAIColStart"].SafeToInt32() - 1);
                List<Shape> mergedShapeList = new List<Shape>();
                mergedShapeList.Add(selection.ShapeRange[1]);
                mergedShapeList.Add(deletedShape);
                // The left shape's column span becomes the sum of both spans. For example, 1 + 1 =
                // 2 makes it cover the selected shape's column too.
                deletedShape.Tags.Add("PAIColSpan", (deletedShape.Tags["PAIColSpan"].SafeToInt32() + selection.ShapeRange[1].Tags["PAIColSpan"].SafeToInt32()).ToString());
                ShapeAlignmentCommands.CombineParagraphsIntoShape(mergedShapeList, false, deletedShape);
                // The surviving left shape is selected so the following SetVisibility and
                // SetMenuPosition calls work from it.
                deletedShape.Select(Microsoft.Office.Core.MsoTriState.msoTrue);
            }
            SetVisibility();
            SetMenuPosition();
            PowerPointCurrentPresentationInfo.Activate();

        }

        /// <summary>
        /// Merges with the cell to the right, at ColStart + ColSpan in the same row. The selected
        /// shape remains and absorbs the right-hand shape's span.
        /// </summary>
        private void MergeRightButton_Click(object sender, RoutedEventArgs e)
        {
            PridaniaFactory.GetInstance<AnalyticsService>().Log("CleverCluster", "UnMergeShape");
            ApplicationExtensions.NewUndoEntry(PowerPointCurrentPresentationInfo);
            Selection selection = PridaniaFactory.GetInstance<SelectionService>().Selection();
            if (selection != null && selection.Type == PpSelectionType.ppSelectionShapes && selection.ShapeRange.Count == 1)
            {
                LayoutEngine clusterCalc = new LayoutEngine();
                string masterObjectId = PowerPointCurrentPresentationInfo.ActiveWindow.Selection.ShapeRange[1].Tags["PAIMasterObjectId"];
                List<Shape> shapeList = clusterCalc.FindShapesByTag(PowerPointCurrentPresentationInfo.ActiveSlide(true, false), masterObjectId);
                Shape deletedShape = clusterCalc.FindShapeAt(shapeList, selection.ShapeRange[1].Tags["PAIRowStart"].SafeToInt32(),
                    selection.ShapeRange[1].Tags["PAIColStart"].SafeToInt32() + selection.ShapeRange[1].Tags["PAIColSpan"].SafeToInt32());
                List<Shape> deletedShapeList = new List<Shape>();
                deletedShapeList.Add(selection.ShapeRange[1]);
                deletedShapeList.Add(deletedShape);
                // The selected shape's column span becomes the sum of both spans before its
                // neighbour is combined into it.
                selection.ShapeRange[1].Tags.Add("PAIColSpan", (deletedShape.Tags["PAIColSpan"].SafeToInt32() + selection.ShapeRange[1].Tags["PAIColSpan"].SafeToInt32()).SafeToString());
                ShapeAlignmentCommands.CombineParagraphsIntoShape(deletedShapeList, false, selection.ShapeRange[1]);
            }
            SetVisibility();
            SetMenuPosition();
            PowerPointCurrentPresentationInfo.Activate();

        }

        /// <summary>
        /// Fits the menu window around the current selection, with a 25-unit margin on each side
        /// and a minimum size of 150 in both directions.
        /// </summary>
        public void SetMenuPosition()
        {
            // A Graphics object for the whole screen gives the system DPI. Dividing screen pixels
            // by DPI and multiplying by 96 turns them into the 96-per-inch units WPF uses for
            // window placement. For example, 300 pixels at 144 DPI become 200.
            System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero);
            float dpiX = graphics.DpiX;
            float dpiY = graphics.DpiY;
            Selection selection = null;
            selection = PowerPointCurrentPresentationInfo.ActiveWindow.Selection;
            // The selection's top-left corner in points is mapped to screen pixels, converted, and
            // moved out by 25 so the window starts just outside the shape.
            float left = PowerPointCurrentPresentationInfo.ActiveWindow.PointsToScreenPixelsX(selection.ShapeRange.Left()) * 96 / dpiX - 25;
            float top = PowerPointCurrentPresentationInfo.ActiveWindow.PointsToScreenPixelsY(selection.ShapeRange.Top()) * 96 / dpiY - 25;
            // Width is the selection's converted width plus 50 (25 on each side), but never less
            // than 150. The height below follows the same rule.
            float width = Math.Max(PowerPointCurrentPresentationInfo.ActiveWindow.PointsToScreenPixels(selection.ShapeRange.Left(), selection.ShapeRange.Top(), selection.ShapeRange.Width(), selection.ShapeRange.Height()).Width * 96 / dpiX + 50, 150);
            float height = Math.Max(PowerPointCurrentPresentationInfo.ActiveWindow.PointsToScreenPixels(selection.ShapeRange.Left(), selection.ShapeRange.Top(), selection.ShapeRange.Width(), selection.ShapeRange.Height()).Height * 96 / dpiY + 50, 150);
            // When the 150 minimum applied, the window is shifted left by half the extra width to
            // stay centred on the shape. For example, a shape 60 wide gives a width of 150, and
            // left moves by (150 − 60 − 50) / 2 = 20, so the window's centre matches the shape's
            // centre.
            if (width == 150)
            {
                left -= (150 - PowerPointCurrentPresentationInfo.ActiveWindow.PointsToScreenPixels(selection.ShapeRange.Left(), selection.ShapeRange.Top(), selection.ShapeRange.Width(), selection.ShapeRange.Height()).Width * 96 / dpiX - 50) / 2;
            }

            // The same centring is applied vertically when the height was clamped to 150.
            if (height == 150)
            {
                top -= (150 - PowerPointCurrentPresentationInfo.ActiveWindow.PointsToScreenPixels(selection.ShapeRange.Left(), selection.ShapeRange.Top(), selection.ShapeRange.Width(), selection.ShapeRange.Height()).Height * 96 / dpiY - 50) / 2;
            }

            this.Left = left;
            this.Top = top;
            this.Width = width;
            this.Height = height;
        }

        /// <summary>
        /// The menu closes as soon as the pointer leaves the window, so it exists only while the
        /// user hovers over the selected shape.
        /// </summary>
        private void Calloutwindow_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Close();
        }
    }
}
