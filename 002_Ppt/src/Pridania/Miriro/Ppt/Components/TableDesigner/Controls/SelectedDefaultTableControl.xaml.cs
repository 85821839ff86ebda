/*
 * Drives the task-pane control for the table being edited as a template. It binds the margin,
 * spacing, final and column-option controls to the selected table and to the table service's
 * selected columns. It saves or updates the table's design in the libraries, builds a new table
 * from the target layout on the active slide, and releases the current table when the pane is
 * closed. SetupPane must run first: it subscribes to the table service events and the backstage
 * watcher. SetLayout and SetupSelectedTable then supply the layout and table. Two flags,
 * _isCloseClick and _isBackstageOpened, stop the pane's hide handler from prompting or closing
 * when the pane is hidden by the close button or the backstage view.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Tools;

using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Analytics;
using Pridania.Miriro.Common.Data;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Forms.Library;
using Pridania.Miriro.Common.Infrastructure;
using Pridania.Miriro.Common.Logging;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Model.Library;
using Pridania.Miriro.Common.Win32;
using Pridania.Miriro.Ppt.Base.Panes;
using Pridania.Miriro.Ppt.Base.Service;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal;
using Pridania.Miriro.Ppt.Components.TableDesigner.Panes;
using Pridania.Miriro.Ppt.Components.TableDesigner.Service;
using Pridania.Miriro.Ppt.Model;
using System.Collections.Specialized;
using Pridania.Miriro.Common.Utils;

using Pridania.Miriro.Common.Forms;
using Pridania.Miriro.Common.Extensions;

using Application = Microsoft.Office.Interop.PowerPoint.Application;
using Table = Pridania.Miriro.Ppt.Components.TableDesigner.Model.Table;
using Column = Pridania.Miriro.Ppt.Components.TableDesigner.Model.Column;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Controls
{
    /// <summary>
    /// Interaktionslogik für SelectedDefaultTableControl.xaml
    /// </summary>
    public partial class SelectedDefaultTableControl : UserControl
    {
        /// <summary>
        /// Table currently edited. SetupSelectedTable and ReCreateTable set it, BtnCloseClick
        /// clears it, and every binding in SetupView reads it.
        /// </summary>
        private Table _selectedTable;
        /// <summary>
        /// True only while BtnCloseClick runs, so the VisibleChanged handler ignores the pane hide
        /// that closing itself causes. Without it, that hide would trigger the close or
        /// confirmation branch again.
        /// </summary>
        private bool _isCloseClick = false;
        /// <summary>
        /// Set by the backstage watcher events. While true, hiding the pane neither closes the
        /// table nor asks the user.
        /// </summary>
        private bool _isBackstageOpened = false;
        private SelectedDefaultLayoutPane2 _selectedDefaultLayoutPane2;

        /// <summary>
        /// Watches the PowerPoint main window for backstage open and close. It is created in
        /// SetupPane, and CleanUp detaches its handlers.
        /// </summary>
        private NativeWindowEventWatcher _nativeWindowEventWatcher;

        public SelectedDefaultTableControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only the watcher handlers write through this property; the VisibleChanged handler reads
        /// the field directly.
        /// </summary>
        private bool BackstageOpened
        {
            get => _isBackstageOpened;
            set => _isBackstageOpened = value;
        }

        /// <summary>
        /// Selected table in ppt.
        /// </summary>
        public Table SelectedTable => _selectedTable;
        /// <summary>
        /// Layout that saving, updating and table creation work from; it is set only through
        /// SetLayout.
        /// </summary>
        public PridaniaPptTableLayout TargetLayout { get; private set; }

        private void TargetLayout_Changed(PridaniaPptTableLayout value)
        {
            TargetLayout = value;
        }

        /// <summary>
        /// Library entry the layout belongs to. A null or empty name makes SetupView show the
        /// local-table label, and a successful library save replaces it.
        /// </summary>
        public LibraryItemTableDesign LibraryItemTableDesign { get; set; }

        /// <summary>
        /// Call before SetupSelectedTable, so that the SetupView run there already shows the right
        /// library name.
        /// </summary>
        public void SetLayout(PridaniaPptTableLayout targetLayout, LibraryItemTableDesign libraryItemTableDesign)
        {
            TargetLayout_Changed(targetLayout);
            LibraryItemTableDesign = libraryItemTableDesign;
        }



        /// <summary>
        /// Update control with new values.
        /// </summary>
        /// <param name="table"></param>
        public void SetupSelectedTable(Table table)
        {
            // Stores the table, refreshes links and bindings without forcing a rebind, then
            // refreshes the column checkboxes.
            _selectedTable = table;
            SetupView();
            SelectedColumnChanged();
        }

        /// <summary>
        /// Call when control created.
        /// </summary>
        /// <param name="selectedDefaultLayoutPane2"></param>
        public void SetupPane(SelectedDefaultLayoutPane2 selectedDefaultLayoutPane2)
        {
            // A change to the selected-columns collection only refreshes the column checkboxes.
            // Selection and dimension events rerun SetupView. BtnCloseClick removes these three
            // handlers and ReCreateTable adds them again.
            var tableService = PridaniaFactory.GetInstance<TableService>();
            tableService.SelectedColumns.CollectionChanged += SelectedColumns_CollectionChanged;
            tableService.Events.RaiseColumnSelectionChanged += SelectedColumnChanged;
            tableService.Events.ColumnDimensionChanged += ColumnDimensionChanged;

            // Every setup starts with all four sections expanded and the close flag cleared.
            tableExpander.IsExpanded = true;
            layoutExpander.IsExpanded = true;
            sizeExpander.IsExpanded = true;
            finalExpander.IsExpanded = true;
            _isCloseClick = false;

            var p = PridaniaFactory.GetInstance<Application>();
            // The watcher gets the application window handle and the add-in's frame class, and
            // reports backstage open and close through the two events hooked below.
            _nativeWindowEventWatcher = new NativeWindowEventWatcher(p.HWND, ThisAddIn.FrameClass);
            _nativeWindowEventWatcher.RaiseBackstageOpened += _nativeWindowEventWatcher_RaiseBackstageOpened;
            _nativeWindowEventWatcher.RaiseBackstageClosed += _nativeWindowEventWatcher_RaiseBackstageClosed;

            _selectedDefaultLayoutPane2 = selectedDefaultLayoutPane2;
            // Mirrors pane visibility into TemplateEditMode. It then handles only a hide that came
            // from neither the close button nor the backstage view.
            _selectedDefaultLayoutPane2.Pane.VisibleChanged += (s, a) =>
            {
                PridaniaFactory.GetInstance<TableService>().TemplateEditMode = _selectedDefaultLayoutPane2.Pane.Visible;

                if (!_selectedDefaultLayoutPane2.Pane.Visible && !_isCloseClick && !_isBackstageOpened)
                {
                    // With at least one table and the add-in not closing, the first table's slide
                    // decides the outcome. Otherwise the table is closed without asking.
                    if (tableService.Tables.Count > 0 && !PridaniaFactory.GetInstance<ThisAddIn>().IsClosing.Value)
                    {
                        var presentation = tableService.Tables[0].Presentation;
                        // The first table's slide ID no longer matches any slide in its
                        // presentation, so the table is closed without a prompt.
                        if (!presentation.Slides.Cast<Slide>().Any(slide => slide.SlideID == tableService.Tables[0].SlideId))
                        {
                            BtnCloseClick(this, null);
                        }
                        else
                        {
                            // The active slide ID is saved before jumping to the table's slide, so
                            // that after a confirmed close the user is returned to it.
                            var presentationService = PridaniaFactory.GetInstance<PresentationService>();
                            var activeSlideId = presentationService.ActiveSlideId;
                            // Windows is a 1-based interop collection. The first window is
                            // activated and the table's slide selected so the table is in view
                            // while the question is shown.
                            var window = tableService.Tables[0].Presentation.Windows[1];
                            window.Activate();
                            ((Slide)tableService.Tables[0].Presentation.Slides.FindBySlideID(tableService.Tables[0].SlideId)).Select();

                            // Confirming closes the table and reselects the slide that was active
                            // before. Declining shows the pane again.
                            if (PridaniaConfirmationForm.ShowFormModal(Pridania.Miriro.Ppt.Resources.ResourcesTable.DLG_APPLY_CHANGES_PANE_CLOSED))
                            {
                                BtnCloseClick(this, null);
                                ((Slide)presentationService.ActivePresentation.FindSlide(activeSlideId)).Select();
                            }
                            else
                            {
                                // Visible is set back to true from a new background thread started
                                // here, not inside this VisibleChanged handler.
                                var thread = new System.Threading.Thread(new System.Threading.ThreadStart(() =>
                                {
                                    System.Threading.Thread.CurrentThread.IsBackground = true;
                                    _selectedDefaultLayoutPane2.Pane.Visible = true;
                                }));

                                thread.Start();
                            }
                        }
                    }
                    else if (!_isBackstageOpened)
                    {
                        // Reached when there are no tables or the add-in is closing: the table is
                        // closed without asking.
                        BtnCloseClick(this, null);
                    }
                }
            };
        }

        /// <summary>
        /// Detaches only the backstage handlers. The table service subscriptions and the
        /// VisibleChanged lambda are left as they are.
        /// </summary>
        public void CleanUp()
        {
            if (_nativeWindowEventWatcher != null)
            {
                _nativeWindowEventWatcher.RaiseBackstageOpened -= _nativeWindowEventWatcher_RaiseBackstageOpened;
                _nativeWindowEventWatcher.RaiseBackstageClosed -= _nativeWindowEventWatcher_RaiseBackstageClosed;
            }
        }

        /// <summary>
        /// Refreshes the library label, link states and control bindings. With isenable true and a
        /// table present, the DataContexts are first set to null. Assigning the same table object
        /// again would otherwise not count as a DataContext change, so the bindings would not be
        /// rebuilt.
        /// </summary>
        private void SetupView(bool isenable=false)
        {
            libraryNameLabel.Content = string.IsNullOrEmpty(LibraryItemTableDesign?.Name) ? Pridania.Miriro.Ppt.Resources.ResourcesTable.SetupView_localTable : LibraryItemTableDesign.Name;
            removeTableLink.IsEnabled = _selectedTable?.Layout != null;
            // Save-as and update need a layout and exactly nine columns. For example, a table with
            // eight columns gets both links disabled, while remove and create stay enabled.
            saveAsLibraryLink.IsEnabled = _selectedTable?.Layout != null && _selectedTable.Columns.Count == 9;
            updateLibraryLink.IsEnabled = _selectedTable?.Layout != null && _selectedTable.Columns.Count == 9;
            createTableLink.IsEnabled = _selectedTable?.Layout != null;
            if (_selectedTable != null && isenable)
            {
                marginNumeric.DataContext = null;
                spacingNumeric.DataContext = null;
                finalCheckBox.DataContext = null;
                SelectedColumnChanged();

            }
            // Margin and spacing bind to the table itself and the final checkbox to its Final
            // object. All three become null when no table is selected.
            marginNumeric.DataContext = _selectedTable;
            spacingNumeric.DataContext = _selectedTable;
            finalCheckBox.DataContext = _selectedTable?.Final;
        }

        /// <summary>
        /// When columns are selected, the checkbox DataContexts are nulled first so the following
        /// rebind always rebuilds them. Both branches end in SelectedRowChanged.
        /// </summary>
        private void SelectedColumnChanged()
        {
            var tableService = PridaniaFactory.GetInstance<TableService>();
            if (tableService.SelectedColumns.Any())
            {
                columnConfigCheckBox.DataContext = null;
                characterCheckBox.DataContext = null;
                SelectedRowChanged();
            }
            else
            {
                SelectedRowChanged();
            }
        }

        private void SelectedRowChanged()
        {
            var tableService = PridaniaFactory.GetInstance<TableService>();
            // Two picks are made from the selected columns: the first column that allows character
            // display, and the first with a Configuration. For example, with the selection [A with
            // configuration but no character display, B with character display], the config
            // checkbox binds to A's Configuration. The character checkbox binds to B's and is
            // enabled. With nothing selected, both boxes get null contexts and are disabled.
            var selectedRow = tableService.SelectedColumns.FirstOrDefault(item => item.ShowCharacterAllowed);
            var column = tableService.SelectedColumns.FirstOrDefault(col => col.Configuration != null);
            columnConfigCheckBox.DataContext = column?.Configuration;
            columnConfigCheckBox.IsEnabled = column?.Configuration != null;

            // The character checkbox falls back to the configured column when no selected column
            // allows character display. It is enabled only if the chosen column allows it.
            var selectedRowConfiguration = selectedRow ?? column;
            characterCheckBox.DataContext = selectedRowConfiguration?.Configuration;
            characterCheckBox.IsEnabled = selectedRowConfiguration != null ? selectedRowConfiguration.ShowCharacterAllowed : false;
        }

        private void SelectedColumns_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SelectedRowChanged();
        }

        /// <summary>
        /// Signature matches the table service events. Both event handlers ignore their arguments
        /// and just rerun SetupView.
        /// </summary>
        private void SelectedColumnChanged(Table table, Column column)
        {
            SetupView();
        }

        private void ColumnDimensionChanged(Table table, Column column)
        {
            SetupView();
        }

        private void BtnLibrarySaveClick(object sender, RoutedEventArgs e)
        {
            // Logs the command and renders a thumbnail onto the layout, so the saved design
            // carries it. It reloads every library instance's table designs, then opens the save
            // form.
            PridaniaFactory.GetInstance<AnalyticsService>().Log(Pridania.Miriro.Ppt.Resources.ResourcesTable.AnalyticsCategory_PaneCmd, Pridania.Miriro.Ppt.Resources.ResourcesTable.PaneCmd_SaveToLib);
            
            try
            {
                var table = SelectedTable;
                if (table != null)
                {
                    var image = new TableThumbnailService().CreateTableThumbnail(table);

                    table.Layout.Thumbnail = image;

                    var instances = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().LibraryHost.Instances;

                    // Reload the table designs of all library instances.
                    foreach (var instance in instances)
                    {
                        new LibraryLoader().Reload(instance.TableDesigns);
                    }

                    // Only instances whose library path is not read-only are offered as save
                    // targets. The document is disposed once the form closes.
                    using (var doc = new LibraryDocumentSaveTableDesign(
                        table, 
                        instances.Where(item => !item.LibraryPath.IsReadonly.Value).Select(item => item.TableDesigns).ToArray(), 
                        image))
                    {
                        doc.HelpLink = Pridania.Miriro.Ppt.Resources.ResourcesTable.Table_SaveHelpLink;

                        PridaniaLibrarySaveFormNew.ShowFormModal(doc);
                        // A null ChosenDesign means the form was left without a choice, and
                        // nothing changes. Otherwise TargetLayout takes the chosen name and the
                        // table's layout and stops counting as new.
                        if (doc.ChosenDesign != null)
                        {
                            LibraryItemTableDesign = doc.ChosenDesign;
                            TargetLayout.Name = LibraryItemTableDesign.Name;
                            TargetLayout.FromSource(table.Layout);
                            TargetLayout.IsNew = false;
                        }
                    }

                    // Refreshes the label so it shows the newly chosen library name.
                    SetupView(false);
                }
            }
            catch (Exception exception)
            {
                // Failures are logged through the UI logger and not rethrown, so the click handler
                // returns normally.
                PridaniaFactory.GetInstance<ILogger>().LogExceptionUI(exception);
            }
        }

        private void BtnLibrarySaveAsClick(object sender, RoutedEventArgs e)
        {
            PridaniaFactory.GetInstance<AnalyticsService>(). Log(Pridania.Miriro.Ppt.Resources.ResourcesTable.AnalyticsCategory_PaneCmd, Pridania.Miriro.Ppt.Resources.ResourcesTable.PaneCmd_UpdateLib);
            
            try
            {
                // A layout never saved to a library goes through the full save dialog. A null
                // TargetLayout falls through to the in-place update below.
                if (TargetLayout?.IsNew == true)
                {
                    BtnLibrarySaveClick(null, null);
                }
                else
                {
                
                var table = SelectedTable;
                if (table != null)
                {
                    var image = new TableThumbnailService().CreateTableThumbnail(table);

                    table.Layout.Thumbnail = image;

                    // Overwrites the current LibraryItemTableDesign from the table, thumbnail
                    // included, then reports success. The message is the resource text followed by
                    // the design name and "!".
                    LibraryDocumentSaveTableDesign.SaveUtils(LibraryItemTableDesign, table);
                        
                    SetupView();
                    System.Windows.MessageBox.Show(Pridania.Miriro.Ppt.Resources.ResourcesTable.TableDesignSuccessfullyUpdated + LibraryItemTableDesign.Name + "!", Pridania.Miriro.Ppt.Resources.ResourcesTable.TableDesignUpdate);
                }
                }
            }
            catch (Exception exception)
            {
                PridaniaFactory.GetInstance<ILogger>().LogExceptionUI(exception);
            }
        }

        private void BtnCreateTableClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Order matters. Closing first releases the old table and detaches the handlers.
                // ReCreateTable then builds and selects the new table and reattaches them, and
                // finally every pane of this type is shown again.
                BtnCloseClick(null, null);
                ReCreateTable();
                SetupView(false);

                PridaniaFactory.GetInstance<TaskPaneService>().ExecuteForPanesOfType<SelectedDefaultLayoutPane2>(
                    pane =>
                    {
                        Execute.Call(
                            () =>
                            {
                                pane.Visible = true;
                            },
                            Execute.CatchMode.User);
                    });
            }
            catch (Exception exception)
            {
                PridaniaFactory.GetInstance<ILogger>().LogExceptionUI(exception);
            }
        }

        /// <summary>
        /// Create a new table from the target layout on the active slide.
        /// </summary>
        private void ReCreateTable()
        {
            // Places a new table, built from TargetLayout, on the active slide. The position comes
            // from the current selection, the slide's title placeholder, or a fixed default.
            var selection = PridaniaFactory.GetInstance<SelectionService>().Selection();
            var tablePane = PridaniaFactory.GetInstance<TaskPaneService>().Pane<SelectedTablePane2>(true);
            int slideId;

            float left;
            float top;

            // The new table is built from a clone of TargetLayout, with IsNew set from the
            // original explicitly.
            var layout = TargetLayout.Clone();
            layout.IsNew = TargetLayout.IsNew;

            slideId = PridaniaFactory.TryGetInstance<PresentationService>().ActiveSlideId;
            var shape =
                PridaniaFactory.TryGetInstance<PresentationService>().ActivePresentation.FindSlide(slideId).GetPlaceholder(PpPlaceholderType.ppPlaceholderTitle);
            
            left = 0;
            top = 0;
            float distanceCursor = 0;
            float offsetHeight = 0;

            // && binds tighter than ||, so this reads as (selection non-null and shapes selected)
            // or text selected. A null selection makes both sides false.
            var isShapeInSelection = selection != null && selection.Type == PpSelectionType.ppSelectionShapes || selection?.Type == PpSelectionType.ppSelectionText;

            // With a shape or text selected, the table goes at the first selected shape's top-left
            // and uses that shape's height as the offset height. That shape is deleted once the
            // table exists.
            if (isShapeInSelection)
            {
                left = selection.ShapeRange[1].Left();
                top = selection.ShapeRange[1].Top();
                distanceCursor = 1f.CentimeterToPoints();
                offsetHeight = selection.ShapeRange[1].Height();
            }
            else
            {
                // Without a selection, the table goes 0.5 cm below the title placeholder at its
                // left edge, or at 0.7 cm by 2 cm when the slide has no title. The offset height
                // is then a fixed 12.6 cm.
                if (shape!=null)
                {
                    left = shape.Left;
                    top = shape.Top + shape.Height + 0.5f.CentimeterToPoints();
                }
                else
                {
                    left = 0.7f.CentimeterToPoints();
                    top = 2f.CentimeterToPoints();

                }

                distanceCursor = 1f.CentimeterToPoints();
                offsetHeight = 12.6f.CentimeterToPoints();
            }

            var adder = new TableSlideRenderer();

            IndexedTable newTable = adder.CreateTableWithLayout(slideId, left, top, distanceCursor, offsetHeight, layout, PridaniaFactory.GetInstance<PresentationService>().ActivePresentation, true);

            if (isShapeInSelection)
            {
                selection.ShapeRange[1].Delete();
            }

            // Hides the SelectedTablePane2 fetched above and selects the new table's bounding
            // shape.
            tablePane.Pane.Visible = false;
            newTable.GetTable().Adorner.BoundingShape.Select();
            
            
            // The sample data provider is chosen by a fixed name.
            var dataProvider = new SampleDataFactory().First(item => item.Name == "06.01_15_MonitoringBauprozessInput");

            newTable.GetTable().SetDataProvider(dataProvider, 0);

            // Each data header's DisplayValue is mapped to a column model type name, which picks
            // the matching layout column, or null if none matches. For example, "Quarterwheel"
            // maps to HarveyBallColumn. Only Textbox, Progressbar and Trend also pass a Type; the
            // others pass null. An unknown DisplayValue throws, which stops the remaining columns
            // and ends in BtnCreateTableClick's catch.
            foreach (var dataHeader in dataProvider.Columns2())
            {
                string modelColumnTypeName = string.Empty;

                Type modelColumnType = null;

                switch (dataHeader.DisplayValue)
                {
                    case "Shape":
                        modelColumnTypeName = typeof(ShapeColumn).FullName;
                        break;

                    case "Textbox":
                        modelColumnType = typeof(TextboxColumn);
                        modelColumnTypeName = typeof(TextboxColumn).FullName;
                        break;

                    case "Checkbox":
                        modelColumnTypeName = typeof(CheckBoxColumn).FullName;
                        break;

                    case "Number":
                        modelColumnTypeName = typeof(NumberColumn).FullName;
                        break;

                    case "Progressbar":
                        modelColumnType = typeof(ProgressbarColumn);
                        modelColumnTypeName = typeof(ProgressbarColumn).FullName;
                        break;

                    case "Quarterwheel":
                        modelColumnTypeName = typeof(HarveyBallColumn).FullName;
                        break;

                    case "Trend":
                        modelColumnType = typeof(TrendColumn);
                        modelColumnTypeName = typeof(TrendColumn).FullName;
                        break;

                    case "Status":
                        modelColumnTypeName = typeof(RagColumn).FullName;
                        break;

                    case "Date":
                        modelColumnTypeName = typeof(DateColumn).FullName;
                        break;
                    default:
                        throw new IndexOutOfRangeException();
                }

                var layoutColumn = layout.Columns.FirstOrDefault(item => item.ModelColumnTypeName == modelColumnTypeName);

                adder.AddColumn(newTable.GetTable(), slideId, dataHeader, modelColumnType, layoutColumn);
            }

            // Once all columns are added, the table is registered and the observer is told its
            // model changed.
            adder.AddExistingTable(newTable.GetTable());

            PridaniaFactory.GetInstance<TableObserver>().DetectChanges(TableChangeRequest.ModelChanged, newTable.GetTable());

            // The new table becomes the selected one. Removing the handlers before adding them
            // keeps a single subscription each, even when earlier ones are still attached.
            _selectedTable = newTable.GetTable();

            var tableService = PridaniaFactory.GetInstance<TableService>();
            tableService.SelectedColumns.CollectionChanged -= SelectedColumns_CollectionChanged;
            tableService.Events.RaiseColumnSelectionChanged -= SelectedColumnChanged;
            tableService.Events.ColumnDimensionChanged -= ColumnDimensionChanged;
            tableService.SelectedColumns.CollectionChanged += SelectedColumns_CollectionChanged;
            tableService.Events.RaiseColumnSelectionChanged += SelectedColumnChanged;
            tableService.Events.ColumnDimensionChanged += ColumnDimensionChanged;

            // Forces the numeric and checkbox bindings to rebuild for the new table, then enters
            // template design mode and adds a named undo entry.
            SetupView(true);
            
            PridaniaFactory.GetInstance<TableService>().ActivateTemplateDesignMode();
            PridaniaFactory.GetInstance<Application>().NewUndoEntryLog("New table!");
        }

        private void BtnCloseClick(object sender, RoutedEventArgs e)
        {
            PridaniaFactory.GetInstance<AnalyticsService>().Log(Pridania.Miriro.Ppt.Resources.ResourcesTable.AnalyticsCategory_PaneCmd, Pridania.Miriro.Ppt.Resources.ResourcesTable.PaneCmd_DeslectTable);

            // Set before any work so the pane hide below is ignored by the VisibleChanged handler.
            // The finally block clears it even when closing fails.
            _isCloseClick = true;
            try
            {
                var tableService = PridaniaFactory.GetInstance<TableService>();

                var selectedTable = SelectedTable;

                // With no selected table, only the analytics entry and the flag toggle happen.
                if (selectedTable != null)
                {
                    // Handlers are detached and the field cleared before the table is removed and
                    // disposed. The following SetupView(true) then runs with a null table,
                    // disabling the links and unbinding every control.
                    tableService.SelectedColumns.CollectionChanged -= SelectedColumns_CollectionChanged;
                    tableService.Events.RaiseColumnSelectionChanged -= SelectedColumnChanged;
                    tableService.Events.ColumnDimensionChanged -= ColumnDimensionChanged;
                    _selectedTable = null;
                    SetupView(true);
                    tableService.Tables.RemoveDispose(selectedTable, false);

                    selectedTable.Dispose();

                    // Clears the observer's last selection, leaves template design mode and hides
                    // every pane of this type.
                    PridaniaFactory.GetInstance<TableObserver>().ClearLastSelection();
                    tableService.DeactivateTemplateDesignMode();

                    PridaniaFactory.GetInstance<TaskPaneService>().ExecuteForPanesOfType<SelectedDefaultLayoutPane2>(
                        pane =>
                        {
                            Execute.Call(
                                () =>
                                {
                                    pane.Visible = false;
                                },
                                Execute.CatchMode.User);
                        });
                }
            }
            catch (Exception exception)
            {
                PridaniaFactory.GetInstance<ILogger>().LogExceptionUI(exception);
            }
            finally
            {
                _isCloseClick = false;
            }
        }

        private void _nativeWindowEventWatcher_RaiseBackstageClosed(object sender, EventArgs e)
        {
            // The pane may now be hidden again without being ignored.
            BackstageOpened = false;
        }

        private void _nativeWindowEventWatcher_RaiseBackstageOpened(object sender, EventArgs e)
        {
            BackstageOpened = true;
        }

        private void HighlightClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Turns the column separators on. Without a selected table it does nothing, and
                // the delete handler below turns them off the same way.
                _selectedTable?.Columns.SetColumnSeperator(true);
            }
            catch (Exception exception)
            {
                PridaniaFactory.GetInstance<ILogger>().LogExceptionUI(exception);
            }
        }

        private void DeleteHighlightClick(object sender, RoutedEventArgs e)
        {
            try
            {
                _selectedTable?.Columns.SetColumnSeperator(false);
            }
            catch (Exception exception)
            {
                PridaniaFactory.GetInstance<ILogger>().LogExceptionUI(exception);
            }
        }

        private void ScrollViewerPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scrollViewer = (ScrollViewer)sender;
            // Moves the offset opposite to the wheel delta. For example, a delta of +120 (wheel
            // up) lowers the offset by 120 and scrolls up. Marking the event handled stops child
            // controls from consuming the wheel.
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
            e.Handled = true;
        }
    }
}
