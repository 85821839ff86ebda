/*
 * Hosts the task-pane editor for the data-driven table that TableService tracks on a PowerPoint
 * slide. SetupPane subscribes to TableService table and selection events and to a native backstage
 * watcher; those events flow into SetSelectedTable and UpdateSelectedTable, which set link states
 * and data contexts, and into UpdateColumnControls, which binds the per-column option controls to
 * a suitable selected column. Click handlers load or refresh data from Excel, save or apply
 * library layouts, change designs, remove the table and edit formats or conditional rules, then
 * usually ask TableObserver to detect changes. Two flags, operation running and backstage open,
 * tell the pane's VisibleChanged handler whether a hide should discard the table, and
 * isUpdatingControls silences change handlers while controls are rebound. SetupPane must run
 * before any handler that reads ownerPane.
 */
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Analytics;
using Pridania.Miriro.Common.Contracts;
using Pridania.Miriro.Common.Contribution.Models;
using Pridania.Miriro.Common.Contribution.Receivers;
using Pridania.Miriro.Common.Contribution.Xls;
using Pridania.Miriro.Common.Data;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Forms;
using Pridania.Miriro.Common.Forms.Library;
using Pridania.Miriro.Common.Infrastructure;
using Pridania.Miriro.Common.Logging;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Model.Base;
using Pridania.Miriro.Common.Model.Data;
using Pridania.Miriro.Common.Model.Library;
using Pridania.Miriro.Common.Utils;
using Pridania.Miriro.Common.Win32;
using Pridania.Miriro.Ppt.Base.Panes;
using Pridania.Miriro.Ppt.Base.Service;
using Pridania.Miriro.Ppt.Components.TableDesigner.Converter;
using Pridania.Miriro.Ppt.Components.TableDesigner.Forms;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model.Formating;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal;
using Pridania.Miriro.Ppt.Components.TableDesigner.Panes;
using Pridania.Miriro.Ppt.Components.TableDesigner.Service;
using Pridania.Miriro.Ppt.Model;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using Column = Pridania.Miriro.Ppt.Components.TableDesigner.Model.Column;
using Table = Pridania.Miriro.Ppt.Components.TableDesigner.Model.Table;
using NumericUpDown = Pridania.Miriro.Common.Forms.Controls.WPF.NumericUpDown;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Controls
{
    public partial class SelectedTableControl : UserControl
    {
        /// <summary>
        /// Table the pane edits; null selects the empty tab. Assign it through SetSelectedTable so
        /// the links, bindings and tab are refreshed with it.
        /// </summary>
        private Table currentTable;

        /// <summary>
        /// Wrapped in NotifiableObject so a BoolSemaphore can raise and lower it around
        /// UpdateColumnControls; the Changed and SelectionChanged handlers check Value != true so
        /// that rebinding a control's DataContext does not write its value back into every selected
        /// column.
        /// </summary>
        private NotifiableObject<bool>
            isUpdatingControls; // Semaphore to prevent events when setting up properties

        /// <summary>
        /// Assigned in SetupPane and null before it; the format dialogs read its DesktopCoordinates
        /// to position themselves.
        /// </summary>
        private SelectedTablePane2 ownerPane;
        /// <summary>
        /// Static because the tooltip metadata overrides below affect the whole process and WPF
        /// rejects a second override for the same type, so only the first constructed control may
        /// apply them.
        /// </summary>
        private static bool toolTipDefaultsSet;
        /// <summary>
        /// Watches the PowerPoint main window for the backstage view opening and closing; its
        /// handlers are detached in CleanUp.
        /// </summary>
        private NativeWindowEventWatcher windowEventWatcher;
        /// <summary>
        /// True while ApplyLayout_Click or RemoveTable_Click runs; both hide the panes themselves,
        /// and the VisibleChanged handler must not read those hides as the user closing the pane.
        /// </summary>
        private bool isTableOperationRunning;
        /// <summary>
        /// True while the backstage view is shown; the VisibleChanged handler skips discarding the
        /// table while it is set.
        /// </summary>
        private bool isBackstageOpen;

        /// <summary>
        /// Builds the bindable properties, then makes the control its own DataContext so the XAML
        /// bindings resolve against them.
        /// </summary>
        public SelectedTableControl()
        {
            InitializeComponent();
            // Called before any table is assigned, so currentTable is null and the empty tab is
            // selected.
            UpdateVisibleTab();

            ColumnsDataGridSourceCommands = new CommandCollection();
            SearchColumns = new NotifiableObject<string>();
            CleanSearchCommand = new RelayCommand(ClearSearch);
            // Filtering reruns on every search text change and, through OnColumnCommandsChanged,
            // on every change to the command list.
            SearchColumns.PropertyChanged += OnSearchColumnsChanged;
            ColumnsDataGridSourceCommandsVisibility = new NotifiableObject<bool>();
            ColumnsDataGridSourceCommands.CollectionChanged += OnColumnCommandsChanged;

            isUpdatingControls = new NotifiableObject<bool>(false);
            // Set after the get-only properties exist so the first binding pass already sees them.
            DataContext = this;

            if (!toolTipDefaultsSet)
            {
                // int.MaxValue milliseconds keeps a tooltip open until the mouse leaves, and the
                // override is registered for DependencyObject, so it reaches every element in the
                // process, not just this control.
                ToolTipService.ShowDurationProperty.OverrideMetadata(typeof(DependencyObject),
                    new FrameworkPropertyMetadata(int.MaxValue));
                // Lets tooltips appear on disabled elements, such as the links UpdateSelectedTable
                // disables.
                ToolTipService.ShowOnDisabledProperty.OverrideMetadata(typeof(FrameworkElement),
                    new FrameworkPropertyMetadata(true));
                toolTipDefaultsSet = true;
            }
        }

        /// <summary>
        /// One RelayCommand per source column of the data provider, each titled by its Annotation;
        /// rebuilt by RebuildColumnCommands and filtered by SearchColumns.
        /// </summary>
        public CommandCollection ColumnsDataGridSourceCommands { get; }
        /// <summary>
        /// Filter text matched against command titles in OnSearchColumnsChanged.
        /// </summary>
        public NotifiableObject<string> SearchColumns { get; }
        /// <summary>
        /// True while the command list has at least one entry; recomputed on every list change.
        /// </summary>
        public NotifiableObject<bool> ColumnsDataGridSourceCommandsVisibility { get; }
        /// <summary>
        /// Empties the search text, which shows the commands again through OnSearchColumnsChanged.
        /// </summary>
        public CommandBase CleanSearchCommand { get; }

        /// <summary>
        /// Runs for Clear and for each Add, so after RebuildColumnCommands the visibility flag and
        /// the current filter are both applied to the new commands.
        /// </summary>
        private void OnColumnCommandsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            ColumnsDataGridSourceCommandsVisibility.Value = ColumnsDataGridSourceCommands.Any();
            OnSearchColumnsChanged(sender, null);
        }

        /// <summary>
        /// Case-insensitive substring match of each command title against the search text; with
        /// title "Sales Total" and search "SALES" the command stays visible, with search "cost" it
        /// is hidden.
        /// </summary>
        private void OnSearchColumnsChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            foreach (var item in ColumnsDataGridSourceCommands)
                item.IsVisible.Value = item.Annotation.Title.Value.ContainsIgnoreCase(SearchColumns.Value);
        }

        /// <summary>
        /// Read-only view of currentTable; the click handlers use it and throw, then log, when it
        /// is null.
        /// </summary>
        public Table SelectedTable => currentTable;
        /// <summary>
        /// Library item that SaveLayout_Click overwrites; null disables saveLayoutLink and shows
        /// the no-design label. SaveToLibrary_Click sets it from the dialog and RemoveTable_Click
        /// clears it.
        /// </summary>
        public LibraryItemTableDesign LibraryItemTableDesign { get; set; }

        /// <summary>
        /// Connects the control to its pane and to TableService, opens the sections, starts the
        /// backstage watcher and shows any table that already exists. Each call adds its
        /// subscriptions again.
        /// </summary>
        public void SetupPane(SelectedTablePane2 parentPane)
        {
            ownerPane = parentPane;
            var tableService = PridaniaFactory.GetInstance<TableService>();
            // Column selection drives the option controls, table add and remove drive
            // currentTable, and selection events refresh the links.
            tableService.SelectedColumns.CollectionChanged += OnSelectedColumnsChanged;
            tableService.Tables.Added += OnTableAdded;
            tableService.Tables.Removed += OnTableRemoved;
            tableService.Events.SelectionAdded += OnSelectionAdded;
            tableService.Events.SelectionRemoved += OnSelectionRemoved;
            tableService.SelectedTableChanged += OnSelectedTableChanged;

            tasksSection.IsExpanded = true;
            tableSection.IsExpanded = true;
            layoutSection.IsExpanded = true;
            optionsSection.IsExpanded = true;
            finalSection.IsExpanded = true;

            // Starts with the flag lowered so the first hide of the pane is handled by the discard
            // logic below.
            SetTableOperationRunning(false);

            // Watches PowerPoint's own window, identified by its HWND and the add-in's frame
            // class, to detect the backstage view.
            windowEventWatcher = new NativeWindowEventWatcher(PridaniaFactory.GetInstance<Application>().HWND, ThisAddIn.FrameClass);
            windowEventWatcher.RaiseBackstageOpened += OnBackstageOpened;
            windowEventWatcher.RaiseBackstageClosed += OnBackstageClosed;
            // Mirrors pane visibility into TemplateEditMode, and on a hide by the user, not caused
            // by a table operation or by the backstage view, decides whether the table is
            // discarded.
            ownerPane.Pane.VisibleChanged += (sender, args) =>
            {
                PridaniaFactory.GetInstance<TableService>().TemplateEditMode = ownerPane.Pane.Visible;
                if (!ownerPane.Pane.Visible && !IsTableOperationRunning() && !IsBackstageOpen())
                {
                    // Asks the user only when a table with columns exists and the add-in is not
                    // closing; otherwise the table model is dropped silently in the else branch.
                    if (tableService.Tables.Count > 0 && tableService.Tables[0].Columns.Count > 0 &&
                        !PridaniaFactory.GetInstance<ThisAddIn>().IsClosing.Value)
                    {
                        // The table's slide is looked up by the id from dvn(); when no slide in
                        // the presentation has that id, the table is removed without asking.
                        if (!((Presentation)tableService.Tables[0].Presentation).Slides.Cast<Slide>()
                            .Any(slide => slide.SlideID == tableService.Tables[0].dvn()))
                        {
                            // Unchecking makes RemoveTable_Click pass false to RemoveDispose so
                            // shapes on slides are left in place.
                            deleteShapesCheck.IsChecked = false;
                            RemoveTable_Click(this, null);
                            return;
                        }

                        // Remembers the active slide so it can be reselected after removal, then
                        // activates the presentation's first window (COM collections are 1-based)
                        // and selects the table's slide so the user sees the table while
                        // answering.
                        var activeSlideId = PridaniaFactory.GetInstance<PresentationService>().ActiveSlideId;
                        ((Presentation)tableService.Tables[0].Presentation).Windows[1].Activate();
                        ((Slide)((Presentation)tableService.Tables[0].Presentation).Slides
                            .FindBySlideID(tableService.Tables[0].dvn())).Select();

                        // On confirmation the table is removed with the current state of
                        // deleteShapesCheck and the remembered slide is selected again.
                        if (PridaniaConfirmationForm.ShowFormModal("GeneralModifyTableCloseQuestion"))
                        {
                            RemoveTable_Click(this, null);
                            ((Slide)PridaniaFactory.GetInstance<PresentationService>().ActivePresentation
                                .FindSlide(activeSlideId)).Select();
                        }
                        else
                        {
                            // When the user declines, the pane is made visible again from a new
                            // background thread instead of from inside this visibility handler.
                            var thread = new System.Threading.Thread(() =>
                            {
                                System.Threading.Thread.CurrentThread.IsBackground = true;
                                ownerPane.Pane.Visible = true;
                            });
                            thread.Start();
                        }
                    }
                    else
                    {
                        if (!IsBackstageOpen())
                        {
                            // No table, no columns or the add-in is closing: the model is removed
                            // and its shapes are kept.
                            deleteShapesCheck.IsChecked = false;
                            RemoveTable_Click(this, null);
                        }
                    }
                }
            };
            // A table created before the pane was set up is shown right away; without this the
            // pane would stay on the empty tab until the next table event.
            if (tableService.Tables.Count > 0)
            {
                SetSelectedTable(tableService.Tables.Items[0]);
                UpdateColumnControls();
            }

            // Runs again after the possible assignment so the tab matches currentTable.
            UpdateVisibleTab();
        }

        /// <summary>
        /// Detaches the backstage handlers; the null check covers a CleanUp without a previous
        /// SetupPane.
        /// </summary>
        public void CleanUp()
        {
            if (windowEventWatcher != null)
            {
                windowEventWatcher.RaiseBackstageOpened -= OnBackstageOpened;
                windowEventWatcher.RaiseBackstageClosed -= OnBackstageClosed;
            }
        }

        private void OnBackstageClosed(object sender, System.EventArgs e)
        {
            SetBackstageOpen(false);
        }

        private void OnBackstageOpened(object sender, System.EventArgs e)
        {
            SetBackstageOpen(true);
        }

        /// <summary>
        /// The accessors below are the only code that reads or writes the two state flags.
        /// </summary>
        private bool IsTableOperationRunning()
        {
            return isTableOperationRunning;
        }

        private void SetTableOperationRunning(bool running)
        {
            isTableOperationRunning = running;
        }

        private bool IsBackstageOpen()
        {
            return isBackstageOpen;
        }

        private void SetBackstageOpen(bool open)
        {
            isBackstageOpen = open;
        }

        /// <summary>
        /// Assigning through here keeps the links, bindings and tab in step with the new table,
        /// including null.
        /// </summary>
        private void SetSelectedTable(Table table)
        {
            currentTable = table;
            UpdateSelectedTable();
        }

        /// <summary>
        /// Recomputes every link state from currentTable and LibraryItemTableDesign, rebinds the
        /// table-level controls, rebuilds the column commands and selects the tab. With force, the
        /// data contexts are nulled first because WPF raises no change when a property is set to
        /// the reference it already holds, so bindings would keep stale values after a design
        /// change on the same table.
        /// </summary>
        public void UpdateSelectedTable(bool force = false)
        {
            designNameLabel.Content = LibraryItemTableDesign != null ? LibraryItemTableDesign.Name : StringsDesigner.Current.NoDesign;
            // Requires a library item, a table and at least one column; a freshly loaded table
            // with 0 columns leaves the link disabled.
            saveLayoutLink.IsEnabled = LibraryItemTableDesign != null && currentTable != null && currentTable.Columns.Count > 0;
            saveToLibraryLink.IsEnabled = currentTable?.Layout != null && currentTable.Columns.Count > 0;
            applyLayoutLink.IsEnabled = currentTable?.Layout != null && currentTable.Columns.Count > 0;
            removeTableLink.IsEnabled = currentTable != null;
            // Enabled only when the provider has a non-blank Origin, the value RefreshData_Click
            // parses to re-read the data.
            refreshDataLink.IsEnabled = string.IsNullOrWhiteSpace(currentTable?.DataProvider?.Origin) == false;
            // A lifted comparison: when currentTable is null, null > 0 is false, so the link is
            // disabled.
            clearColumnsLink.IsEnabled = currentTable?.Columns.Count > 0;
            refreshLink.IsEnabled = currentTable?.Columns.Count > 0;
            // The columns header label is hidden once the provider's DataSource2 has any entries
            // and is shown for a null table or provider.
            columnsHeaderLabel.Visibility = currentTable?.DataProvider?.DataSource2?.Any() == true
                ? Visibility.Collapsed
                : Visibility.Visible;

            if (currentTable != null && force)
            {
                summaryOptionsCheck.DataContext = null;
                sizeNumeric.DataContext = null;
                spacingNumeric.DataContext = null;
                finalCheck.DataContext = null;
                // Also nulls the column option contexts and reruns UpdateColumnControls, but only
                // when columns are selected.
                ResetColumnBindings();
            }

            // A null table leaves these controls without a data context.
            summaryOptionsCheck.DataContext = currentTable?.Summary;
            sizeNumeric.DataContext = currentTable;
            spacingNumeric.DataContext = currentTable;
            finalCheck.DataContext = currentTable?.Final;

            RebuildColumnCommands();
            UpdateVisibleTab();
        }

        private void UpdateVisibleTab()
        {
            if (currentTable != null)
            {
                tableTab.IsSelected = true;
            }
            else
            {
                emptyTab.IsSelected = true;
            }
        }

        /// <summary>
        /// Replaces the command list with one command per source column from Columns2(); with no
        /// table or no provider the list stays empty.
        /// </summary>
        internal void RebuildColumnCommands()
        {
            ColumnsDataGridSourceCommands.Clear();
            if (currentTable?.DataProvider != null)
            {
                var columns = currentTable.DataProvider.Columns2();
                for (int i = 0; i < columns.Length; i++)
                {
                    // Copied into a loop-local so each lambda keeps its own header; a for loop has
                    // one shared i, so capturing columns[i] would read the final i, which with 3
                    // headers is columns[3] and out of range.
                    var header = columns[i];
                    ColumnsDataGridSourceCommands.Add(new RelayCommand(() => AddColumnFromHeader(header))
                    {
                        Annotation = new Annotation(header.DisplayValueFull)
                    });
                }
            }
        }

        /// <summary>
        /// Recomputes the header label with the same rule as UpdateSelectedTable before expanding
        /// the columns section.
        /// </summary>
        public void ExpandColumnsSection()
        {
            columnsHeaderLabel.Visibility = currentTable?.DataProvider?.DataSource2?.Any() == true
                ? Visibility.Collapsed
                : Visibility.Visible;
            columnsSection.IsExpanded = true;
        }

        /// <summary>
        /// Leaves only the tasks section open among the four it touches.
        /// </summary>
        public void ExpandTasksSection()
        {
            tasksSection.IsExpanded = true;
            formattingSection.IsExpanded = false;
            columnsSection.IsExpanded = false;
            groupingSection.IsExpanded = false;
        }

        /// <summary>
        /// Overwrites the current library design with a snapshot of the table: thumbnail, column
        /// layouts, optional extra shapes, position and slide layout, then saves through SaveUtils.
        /// Returns without saving in template design mode or when there are no columns.
        /// </summary>
        private void SaveLayout_Click(object sender, RoutedEventArgs e)
        {
            PridaniaFactory.GetInstance<AnalyticsService>()
                .Log("Design", "GenerateSlideThumbnailTable");
            try
            {
                if (PridaniaFactory.GetInstance<TableService>().TemplateDesignMode)
                {
                    return;
                }

                if (SelectedTable.Columns.Count == 0)
                {
                    MessageBox.Show(StringsDesigner.Current.SelectedTableColumnsNotFound,
                        StringsDesigner.Current.Guide02ModifyTableExploreColumnsTitle);
                    return;
                }

                // Extra shapes are searched on the active slide here, whereas SaveToLibrary_Click
                // uses the table's own slide.
                Slide currentSlide = PridaniaFactory.GetInstance<Application>().ActiveSlide(true, false);

                var tableThumbnail = new TableThumbnailService().CreateSlideThumbnail(SelectedTable,
                    includeShapesCheck.IsChecked.Value);
                // Cleared before refilling so repeated saves do not accumulate column layouts.
                SelectedTable.Layout.Columns.Clear();
                SelectedTable.Layout.Thumbnail = tableThumbnail;

                foreach (Column column in SelectedTable.Columns.AllItems())
                {
                    var cLayout = column.ToLayout();
                    SelectedTable.Layout.Columns.Add(cLayout);
                }

                // Cleared even when the checkbox is off so shapes from an earlier save are not
                // kept.
                SelectedTable.Layout.XtraShapes.Clear();
                if (includeShapesCheck.IsChecked.Value)
                {
                    var grapicShapes = new TableLayoutShapeFinder().FindTableLayoutShapes(currentSlide);
                    SelectedTable.Layout.XtraShapes.AddRange(grapicShapes);
                }

                // Position comes from the adorner's left, top and height.
                SelectedTable.Layout.UpdateCoordinates(SelectedTable.Adorner.Left, SelectedTable.Adorner.Top,
                    SelectedTable.Adorner.Height);
                SelectedTable.Layout.UpdateSlideLayout(currentSlide.Layout);

                LibraryDocumentSaveTableDesign.SaveUtils(LibraryItemTableDesign, SelectedTable);

                // Refreshes the links after the save.
                UpdateSelectedTable();
                // The message is formatted with the number of saved columns.
                MessageBox.Show(string.Format(StringsDesigner.Current.SelectedTableSaveTableLayoutDone,
                    SelectedTable.Columns.Count), StringsDesigner.Current.SaveTableLayoutFormTitle);
            }
            catch (Exception ex)
            {
                PridaniaFactory.GetInstance<ILogger>().LogExceptionUI(ex);
            }
        }

        /// <summary>
        /// Builds the same snapshot as SaveLayout_Click but from the slide found by dvn(), then
        /// lets the user store it as a new library item in any writable library.
        /// </summary>
        private void SaveToLibrary_Click(object sender, RoutedEventArgs e)
        {
            PridaniaFactory.GetInstance<AnalyticsService>()
                .Log("Design", "SaveWithNewTableLayout");
            if (PridaniaFactory.GetInstance<TableService>().TemplateDesignMode)
            {
                return;
            }

            try
            {
                if (SelectedTable.Columns.Count == 0)
                {
                    MessageBox.Show(StringsDesigner.Current.SelectedTableColumnsNotFound,
                        StringsDesigner.Current.Guide02ModifyTableExploreColumnsTitle);
                    return;
                }

                var tableThumbnail = new TableThumbnailService().CreateSlideThumbnail(SelectedTable,
                    includeShapesCheck.IsChecked.Value);

                // The table's own slide supplies both the extra shapes and the slide layout.
                Slide slide = SelectedTable.Presentation.FindSlide(SelectedTable.dvn());
                SelectedTable.Layout.Columns.Clear();
                SelectedTable.Layout.Thumbnail = tableThumbnail;
                foreach (Column column in SelectedTable.Columns.AllItems())
                {
                    var layout = column.ToLayout();

                    SelectedTable.Layout.Columns.Add(layout);
                }

                SelectedTable.Layout.XtraShapes.Clear();
                if (includeShapesCheck.IsChecked.Value)
                {
                    var graphicShapes = new TableLayoutShapeFinder().FindTableLayoutShapes(slide);
                    SelectedTable.Layout.XtraShapes.AddRange(
                        graphicShapes);
                }

                SelectedTable.Layout.UpdateCoordinates(SelectedTable.Adorner.Left, SelectedTable.Adorner.Top,
                    SelectedTable.Adorner.Height);
                SelectedTable.Layout.UpdateSlideLayout(slide.Layout);

                // Reloads each library's table layouts so the save dialog lists their current
                // contents.
                var instances = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().LibraryHost.Instances;
                foreach (var instance in instances)
                {
                    new LibraryLoader().Reload(instance.TableLayouts);
                }

                // Only library instances whose path is not read-only are offered as targets.
                var saveForm = new LibraryDocumentSaveTableDesign(
                    SelectedTable,
                    instances.Where(o => !o.
                            LibraryPath.
                            IsReadonly.Value).
                        Select(o => o.TableLayouts).
                        ToArray(),
                    tableThumbnail);
                // The form is disposed in finally so it is released even when showing it throws.
                try
                {
                    saveForm.HelpLink = StringsDesigner.Current.Guide02ModifyTableSaveTableLayoutLink;

                    PridaniaLibrarySaveFormNew.ShowFormModal(saveForm);
                    // A null ChosenDesign means the dialog was cancelled; the previous design and
                    // layout name stay.
                    if (saveForm.ChosenDesign != null)
                    {
                        LibraryItemTableDesign = saveForm.ChosenDesign;
                        SelectedTable.Layout.Name = saveForm.ChosenDesign.Name;
                    }
                }
                finally
                {
                    saveForm.Dispose();
                }

                UpdateSelectedTable();
                // Reselects the table's slide after the modal dialog.
                slide.Select();
            }
            catch (Exception ex)
            {
                PridaniaFactory.GetInstance<ILogger>().LogExceptionUI(ex);
            }
        }

        /// <summary>
        /// Replaces the table's data source with a worksheet chosen by the user. Existing columns
        /// are discarded only after a Yes; the prompt is formatted with the column count and a line
        /// break.
        /// </summary>
        private void ImportExcel_Click(object sender, RoutedEventArgs e)
        {
            PridaniaFactory.GetInstance<AnalyticsService>()
                .Log("Design", "LoadDataSourceExcel");
            try
            {
                if (SelectedTable.Columns.Count > 0)
                {
                    var answer = MessageBox.Show(
                        string.Format(StringsDesigner.Current.Notify51DiscardColumnsText, SelectedTable.Columns.Count,
                            Environment.NewLine), StringsDesigner.Current.Notify51DiscardColumnsTitle,
                        MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (answer != MessageBoxResult.Yes)
                    {
                        return;
                    }
                }

                // A null worksheet means the user cancelled and nothing changes.
                XlsWorksheet selectedWorksheet = PridaniaExcelSheetsForm.ShowFormModal();
                if (selectedWorksheet != null)
                {
                    DataResult result = null;
                    var converter = new TableSheetDataConverter(selectedWorksheet);
                    // Conversion runs while the wait form is shown modally; result stays null when
                    // the conversion produces nothing.
                    PridaniaWaitForm.ShowFormModal(() => result = converter.Convert(), converter);

                    // With a null result the existing columns and provider are kept.
                    if (result != null)
                    {
                        // Columns are disposed with notification before the new provider is set,
                        // so no column keeps pointing into the old data.
                        SelectedTable.Columns.DisposeClearWithNotification();
                        SelectedTable.SetDataProvider(new TableDataProvider(result.DataResult2, result.Origin), 0);
                    }

                    // The worksheet is disposed whether or not conversion succeeded.
                    selectedWorksheet.Dispose();

                    // Only a successful load refreshes the commands, opens the columns section and
                    // starts the modify-table tour.
                    if (result != null)
                    {
                        RebuildColumnCommands();
                        UpdateSelectedTable();
                        columnsSection.IsExpanded = true;
                        PridaniaFactory.GetInstance<IProductGuideService>().StartTour(Guide02ModifyTable.Id);
                    }
                }
            }
            catch (Exception ex)
            {
                PridaniaFactory.GetInstance<ILogger>().LogExceptionUI(ex);
            }
        }

        /// <summary>
        /// Re-reads data from the stored Excel origin and keeps only columns whose source header is
        /// unchanged.
        /// </summary>
        private void RefreshData_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DataResult result = null;
                XElement originElement = SelectedTable?.DataProvider?.Origin.TryParse();
                var receiver = new PridaniaDataSourceExcelReceiver(originElement);
                Action action = () => { result = receiver.Receive(); };
                // The receive runs while the wait form is shown modally.
                PridaniaWaitForm.ShowFormModal(StringsDesigner.Current.Label15ContentReload, action);

                if (result != null)
                {
                    // Works on the first table of TableService rather than on currentTable.
                    var oldTable = PridaniaFactory.GetInstance<TableService>().Tables[0];
                    // The pruning and provider swap run while the observer is suspended; one
                    // DetectChanges with RefreshRequested follows after the scope ends.
                    using (PridaniaFactory.GetInstance<TableObserver>().Suspend())
                    {
                        // A column is kept only when its DataSourceIndex still names a header with
                        // the same DisplayValue. With index 2 "Revenue" and new headers "Region",
                        // "Revenue" the count is 2, 2 > 1, so it is removed; with "Region",
                        // "Cost", "Revenue" it is kept. The bounds test comes first so ElementAt
                        // is never called past the end.
                        foreach (Column column in oldTable.Columns.AllItems())
                        {
                            var dsIndex = column.DataSourceIndex;
                            if (dsIndex > result.DataResult2.Headers.Count() - 1 ||
                                column.DataColumn().DisplayValue != result.DataResult2.Headers.ElementAt(dsIndex)
                                    .DisplayValue)
                            {
                                oldTable.Columns.RemoveDispose(column, true);
                            }
                        }

                        oldTable.SetDataProvider(new TableDataProvider(result.DataResult2, result.Origin), 0, true);

                        RebuildColumnCommands();
                        UpdateSelectedTable();
                        columnsSection.IsExpanded = true;
                    }

                    PridaniaFactory.GetInstance<TableObserver>().DetectChanges(TableChangeRequest.RefreshRequested, oldTable);
                }
                else
                {
                    // A null result leaves the table untouched and tells the user the reload
                    // failed.
                    PridaniaMessageBox.ShowFormModal(StringsDesigner.Current.Label15ContentReloadNoCall,
                        StringsDesigner.Current.Notify38AdjustTableSourceTitle);
                }
            }
            catch (Exception ex)
            {
                PridaniaFactory.GetInstance<ILogger>().LogExceptionUI(ex);
            }
        }

        /// <summary>
        /// Re-renders the table slides from the current layout, then closes the design panes. The
        /// operation flag is raised so those pane hides skip the discard logic in the
        /// VisibleChanged handler.
        /// </summary>
        private void ApplyLayout_Click(object sender, RoutedEventArgs e)
        {
            SetTableOperationRunning(true);
            PridaniaFactory.GetInstance<AnalyticsService>()
                .Log("Design", "AdjustTableLayout");
            // With no columns there is nothing to render, so a message is shown instead.
            if (SelectedTable.Columns.Count == 0)
            {
                PridaniaMessageBox.ShowFormModal(StringsDesigner.Current.Guide02ModifyTableExploreColumnsTitle,
                    StringsDesigner.Current.GuideCreateTableSnapshotTitle);
                return;
            }

            Table selectedTable = null;
            PridaniaWaitForm waitForm = null;

            try
            {
                TableService tableService = PridaniaFactory.GetInstance<TableService>();
                if (tableService.TemplateDesignMode)
                {
                    return;
                }

                // Operates on the first table of TableService.
                selectedTable = tableService.Tables[0];
                Application application = PridaniaFactory.GetInstance<Application>();

                if (selectedTable != null)
                {
                    // The wait form is non-modal and is closed with ForceClose on both the success
                    // path and the exception path.
                    waitForm = PridaniaWaitForm.ShowForm(StringsDesigner.Current.Label20AdjustingTable);

                    // The active slide's layout is passed to UpdateSlideLayout; when no slide is
                    // found, null is passed.
                    int slideIndex = PridaniaFactory.TryGetInstance<PresentationService>().ActiveSlideId;
                    Slide slide = PridaniaFactory.TryGetInstance<PresentationService>().ActivePresentation
                        .FindSlide(slideIndex);
                    selectedTable.Layout.XtraShapes.Clear();
                    // Extra shapes are collected from the table's own slide, found through dvn().
                    var winPpXtraShapes =
                        new TableLayoutShapeFinder().FindTableLayoutShapes(selectedTable.Presentation,
                            selectedTable.dvn());
                    selectedTable.Layout.XtraShapes.AddRange(winPpXtraShapes);
                    selectedTable.Layout.UpdateSlideLayout(slide?.Layout);

                    // A false result makes the error pane show the no-worksheet notification after
                    // the design panes are closed.
                    bool result = new TableSlideRenderer().RefreshTableSlides(selectedTable, null);
                    // Every SelectedTablePane2 is hidden and disposed through Execute.Call.
                    PridaniaFactory.GetInstance<TaskPaneService>()
                        .ExecuteForPanesOfType<SelectedTablePane2>(pane => Execute.Call(() =>
                        {
                            pane.Visible = false;
                            ((IDisposable)pane).Dispose();
                        }));
                    if (result == false)
                    {
                        var errorPane = PridaniaFactory.GetInstance<TaskPaneService>().ErrorPane();
                        errorPane.Notification(StringsDesigner.Current.Notify26NoWorksheetText);
                        errorPane.Pane.Visible = true;
                    }

                    // Starts a new PowerPoint undo entry so the adjustment is undone on its own.
                    application.StartNewUndoEntry();
                    waitForm?.ForceClose();
                }
            }
            catch (Exception ex)
            {
                waitForm?.ForceClose();
                PridaniaFactory.GetInstance<ILogger>().LogExceptionUI(ex);
            }
            finally
            {
                // Lowered in finally so every path that reaches the try leaves the flag down.
                SetTableOperationRunning(false);
            }
        }

        /// <summary>
        /// Deletes the table model and, when deleteShapesCheck is ticked, its shapes; then closes
        /// the design panes. The operation flag keeps those hides away from the discard logic.
        /// </summary>
        private void RemoveTable_Click(object sender, RoutedEventArgs e)
        {
            SetTableOperationRunning(true);
            PridaniaFactory.GetInstance<AnalyticsService>()
                .Log("Design", "RemoveDataSource");
            try
            {
                // Clears the source-column commands and the library link before the table goes
                // away.
                ColumnsDataGridSourceCommands.Clear();
                LibraryItemTableDesign = null;
                var tableService = PridaniaFactory.GetInstance<TableService>();
                if (SelectedTable != null)
                {
                    var table = SelectedTable;
                    tableService.Tables.RemoveDispose(table, deleteShapesCheck.IsChecked.Value);
                    // The observer's remembered selection is cleared and template design mode is
                    // left, so no later event refers to the removed table.
                    PridaniaFactory.GetInstance<TableObserver>().ClearLastSelection();
                    tableService.DeactivateTemplateDesignMode();
                    // The removal forms its own undo step.
                    PridaniaFactory.GetInstance<Application>().StartNewUndoEntry();
                    // Collapses the design sections and hides the pane on the thread Execute.Call
                    // uses; applied to each SelectedTablePane2.
                    void RemovePane(Microsoft.Office.Tools.CustomTaskPane w)
                    {
                        Execute.Call(() =>
                        {
                            designLabel.Visibility = Visibility.Collapsed;
                            columnsSection.IsExpanded = false;
                            groupingSection.IsExpanded = false;
                            formattingSection.IsExpanded = false;
                            w.Visible = false;
                        });
                    }

                    PridaniaFactory.GetInstance<TaskPaneService>().ExecuteForPanesOfType<SelectedTablePane2>(RemovePane);
                    // Context menus are refreshed after the table is gone.
                    PridaniaFactory.GetInstance<ThisAddIn>().RefreshContextMenus(false);
                }
            }
            catch (Exception ex)
            {
                PridaniaFactory.GetInstance<ILogger>().LogExceptionUI(ex);
            }
            finally
            {
                SetTableOperationRunning(false);
            }
        }

        /// <summary>
        /// Removes every column without per-column notifications, narrows the bounding shape, then
        /// raises one ModelChanged so the slide is redrawn once.
        /// </summary>
        private void ClearColumns_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Table t = SelectedTable;
                t.Columns.DisposeClearWithoutNotification();
                if (t.Adorner != null && t.Adorner.BoundingShape != null)
                {
                    // Skipped when the table has no adorner or no bounding shape.
                    t.Adorner.BoundingShape.Width = 1f.CentimeterToPoints();
                }

                PridaniaFactory.GetInstance<TableObserver>().DetectChanges(TableChangeRequest.ModelChanged, t);
                UpdateSelectedTable();
            }
            catch (Exception ex)
            {
                PridaniaFactory.GetInstance<ILogger>().LogExceptionUI(ex);
            }
        }

        /// <summary>
        /// Re-renders the table's columns; uses TableService.SelectedTable and does nothing when it
        /// is null.
        /// </summary>
        private void ReloadColumns_Click(object sender, RoutedEventArgs e)
        {
            PridaniaFactory.GetInstance<AnalyticsService>().
                Log("Design", "ReloadColumns");
            try
            {
                TableObserver tableObserver = PridaniaFactory.GetInstance<TableObserver>();
                Table t = PridaniaFactory.GetInstance<TableService>().SelectedTable;
                if (t != null)
                {
                    tableObserver.DetectChanges(TableChangeRequest.RefreshRequested, t);
                }
            }
            catch (Exception ex)
            {
                PridaniaFactory.GetInstance<ILogger>().LogExceptionUI(ex);
            }
        }

        /// <summary>
        /// Runs from the commands built in RebuildColumnCommands; renders a column for the header
        /// on the table's slide, moves the view to that slide and selects the column when it is the
        /// first one.
        /// </summary>
        private void AddColumnFromHeader(DataHeader header)
        {
            try
            {
                Table t = SelectedTable;
                new TableSlideRenderer().AddColumn(t, t.dvn(), header, null, null);
                // The slide is taken from the first column's bounding shape; the null-conditional
                // chain gives null when the shape is missing, and navigation is skipped.
                Slide s = t.Columns.First().Adorner?.BoundingShape?.SlideParent(false);
                if (s != null)
                {
                    PridaniaFactory.TryGetInstance<Application>().ActiveWindow.View.GotoSlide(s.SlideIndex);
                }

                // Only a single new column is selected, so adding to an existing table does not
                // change the selection.
                if (t.Columns.Count == 1)
                {
                    t.Columns.First().Adorner?.BoundingShape?.Select(MsoTriState.msoTrue);
                }
            }
            catch (Exception ex)
            {
                PridaniaFactory.GetInstance<ILogger>().LogExceptionUI(ex);
            }
        }

        /// <summary>
        /// Sets the separator on all columns through the collection.
        /// </summary>
        private void ShowSeparator_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SelectedTable.Columns.SetColumnSeperator(true);
            }
            catch (Exception ex)
            {
                PridaniaFactory.GetInstance<ILogger>().LogExceptionUI(ex);
            }
        }

        private void HideSeparator_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SelectedTable.Columns.SetColumnSeperator(false);
            }
            catch (Exception ex)
            {
                PridaniaFactory.GetInstance<ILogger>().LogExceptionUI(ex);
            }
        }

        /// <summary>
        /// Scrolls by the raw wheel delta and marks the event handled so inner controls do not take
        /// it; one notch down gives Delta -120, raising the offset by 120.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scrollViewer = (ScrollViewer)sender;
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
            e.Handled = true;
        }

        /// <summary>
        /// On Enter applies the typed format to every selected number or date column; other column
        /// types are untouched. A blank entry falls back to "#,##0" for numbers and "YYYY-MM-DD"
        /// for dates.
        /// </summary>
        private void FormatTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return && formatTextBox.IsEnabled)
            {
                foreach (Column column in PridaniaFactory.GetInstance<TableService>().SelectedColumns)
                {
                    var configuration = column.Configuration;
                    if (configuration is NumberColumnConfiguration numberConfiguration)
                    {
                        numberConfiguration.Format = string.IsNullOrWhiteSpace(formatTextBox.Text) ? "#,##0" : formatTextBox.Text;
                    }
                    else if (configuration is DateColumnConfiguration dateConfiguration)
                    {
                        dateConfiguration.Format = string.IsNullOrWhiteSpace(formatTextBox.Text) ? "YYYY-MM-DD" : formatTextBox.Text;
                    }
                }
            }
        }

        /// <summary>
        /// The first selected number or date column chooses which dialog opens; with neither in the
        /// selection nothing happens.
        /// </summary>
        private void FormatButton_Click(object sender, RoutedEventArgs e)
        {
            Column column =
                PridaniaFactory.GetInstance<TableService>().SelectedColumns.FirstOrDefault(candidate => candidate is NumberColumn || candidate is DateColumn);
            if (column is NumberColumn numberColumn)
            {
                ShowNumberFormatDialog(numberColumn);
            }
            else
            {
                if (column is DateColumn dateColumn)
                {
                    ShowDateFormatDialog(dateColumn);
                }
            }
        }

        /// <summary>
        /// Lets the user pick a table design from the reloaded libraries and applies it to the
        /// table and each column, then forces a rebinding.
        /// </summary>
        private void ChangeDesign_Click(object sender, RoutedEventArgs e)
        {
            PridaniaFactory.GetInstance<AnalyticsService>().Log("Design", "ChangeTableLayout");

            var stock =
                PridaniaFactory.GetInstance<PridaniaPptServiceHost>().LibraryHost.Instances;
            foreach (var instance in stock)
            {
                new LibraryLoader().Reload(instance.TableDesigns);
            }

            // The select form is disposed at the end of the using block even if applying the
            // design throws.
            using (var selectForm = new LibraryDocumentSelect<LibraryItemTableDesign>(
                       stock.Select(o => o.TableDesigns).ToArray(),
                       StringsDesigner.Current.Notify50SelectTableDesignText))
            {
                PridaniaLibrarySelectFormNew.ShowFormModal(selectForm);

                if (selectForm.SelectedItem != null)
                {
                    // A null conversion result or a null table skips applying the design but still
                    // refreshes the controls.
                    var design = selectForm.SelectedItem.ConvertToLegacy();

                    if (design != null && currentTable != null)
                    {
                        // Summary visibility and layout name are saved before FromSource and
                        // restored after it so the chosen design does not change them.
                        var showSummary = currentTable.Layout.SummaryVisible;
                        var tableName = currentTable.Layout.Name;
                        currentTable.Layout.FromSource(design);
                        currentTable.Layout.SetSummaryVisible(showSummary);
                        currentTable.Layout.Name = tableName;
                        foreach (Column column in currentTable.Columns.AllItems())
                        {
                            // Each column receives the layout the design defines for it; its
                            // configuration is also read from the design only when the column says
                            // this is required.
                            var columnLayout = currentTable.Columns.DesignLayoutFromColumn(design, column);
                            column.Layout.FromSource(columnLayout);

                            if (column.Configuration.FromDesignDeserializationRequired)
                            {
                                column.Configuration.FromDesignDeserialize(columnLayout.ColumnConfiguration);
                            }
                        }

                        currentTable.Design = design;
                        // The label is shown only for a non-blank design name other than the
                        // default design name.
                        designLabel.Content = currentTable.Design.Name + StringsDesigner.Current.Label15ContentFormattingUsed;
                        if (string.IsNullOrWhiteSpace(currentTable.Design.Name) == false &&
                            currentTable.Design.Name != BkbDefaultConstants.DefaultDesignName)
                        {
                            designLabel.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            designLabel.Visibility = Visibility.Collapsed;
                        }

                        PridaniaFactory.GetInstance<TableObserver>()
                            .DetectChanges(TableChangeRequest.RefreshRequested, currentTable);
                    }

                    // force makes the rebinding happen even though currentTable is the same
                    // object.
                    UpdateSelectedTable(true);
                }
            }
        }

        /// <summary>
        /// Both selection events only refresh the links and bindings.
        /// </summary>
        private void OnSelectionAdded(Table table, Column column)
        {
            UpdateSelectedTable();
        }

        private void OnSelectionRemoved(Table table, Column column)
        {
            UpdateSelectedTable();
        }

        /// <summary>
        /// A null argument assigns a null table and shows the empty tab.
        /// </summary>
        private void OnTableAdded(TableAddedEventArgument args)
        {
            SetSelectedTable(args?.Table);
            UpdateColumnControls();
        }

        /// <summary>
        /// Removal of another table, or when no table is shown, is ignored.
        /// </summary>
        private void OnTableRemoved(TableRemovedEventArgument args)
        {
            if (args.Table == currentTable && currentTable != null)
            {
                SetSelectedTable(null);
                UpdateColumnControls();
            }
        }

        /// <summary>
        /// When no table is shown yet, the new one is assigned on the UI thread through
        /// Dispatcher.Invoke, which waits for it, and the method returns; otherwise currentTable is
        /// kept and only the column controls refresh.
        /// </summary>
        private void OnSelectedTableChanged(Table table)
        {
            Table newTable = table;
            PridaniaFactory.GetInstance<TableService>();

            if (SelectedTable == null && newTable != null)
            {
                void SetTable() => SetSelectedTable(newTable);
                Dispatcher.Invoke(SetTable);
                return;
            }

            UpdateColumnControls();
        }

        /// <summary>
        /// Does nothing when no columns are selected; otherwise nulls the column option contexts
        /// and rebinds them.
        /// </summary>
        private void ResetColumnBindings()
        {
            if (PridaniaFactory.GetInstance<TableService>().SelectedColumns.Any())
            {
                separatorCheck.DataContext = null;
                groupingModeCombo.DataContext = null;
                showCharacterCheck.DataContext = null;
                summaryModeCombo.DataContext = null;
                formatTextBox.DataContext = null;
                UpdateColumnControls();
            }
        }

        private void OnSelectedColumnsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            UpdateColumnControls();
        }

        /// <summary>
        /// Binds each option control to the first selected column that supports the option, falling
        /// back to the first selected column, which leaves the control disabled. The semaphore
        /// keeps isUpdatingControls raised for the whole pass and is disposed in finally. With a
        /// text and a number column selected where only the number column allows a summary, the
        /// summary combo binds to the number column and is enabled; with nothing selected every
        /// control gets a null context and is disabled.
        /// </summary>
        private void UpdateColumnControls()
        {
            var semaphore = new BoolSemaphore(isUpdatingControls);

            try
            {
                TableService tableService = PridaniaFactory.GetInstance<TableService>();

                Column column = tableService.SelectedColumns.FirstOrDefault();
                separatorCheck.DataContext = column?.Configuration;
                separatorCheck.IsEnabled = column?.Configuration != null;
                Column groupingColumn = tableService.SelectedColumns.FirstOrDefault(e =>
                                            e.IsGroupingAllowed()) ??
                                        column;
                groupingModeCombo.DataContext = groupingColumn?.Configuration;
                groupingModeCombo.IsEnabled = groupingColumn?.IsGroupingAllowed() ?? false;
                Column showCharacterColumn = tableService.SelectedColumns.FirstOrDefault(e =>
                                                 e.ShowCharacterAllowed) ??
                                             column;
                showCharacterCheck.DataContext = showCharacterColumn?.Configuration;
                showCharacterCheck.IsEnabled = showCharacterColumn?.ShowCharacterAllowed ?? false;
                Column summaryColumn = tableService.SelectedColumns.FirstOrDefault(e => e.SummaryAllowed) ??
                                       column;
                summaryLabel.IsEnabled = summaryColumn?.SummaryAllowed ?? false;
                summaryModeCombo.DataContext = summaryColumn?.Configuration;
                summaryModeCombo.IsEnabled = summaryColumn?.SummaryAllowed ?? false;
                Column formatColumn = tableService.SelectedColumns.FirstOrDefault(e => e.FormatAllowed) ??
                                      column;
                formatTextBox.DataContext = formatColumn?.Configuration;
                formatTextBox.IsEnabled = formatColumn?.FormatAllowed ?? false;
                formatButton.IsEnabled = formatColumn?.FormatAllowed ?? false;
                formatLabel.IsEnabled = formatColumn?.FormatAllowed ?? false;
                Column conditionalFormattingColumn = tableService.SelectedColumns.FirstOrDefault(e =>
                                                         e.
                                                             SupportsConditionalFormating) ??
                                                     column;

                // Conditional formatting is offered only when the chosen column supports it and
                // every selected column has exactly its runtime type; a number and a date column
                // together show the no-rules text.
                if (conditionalFormattingColumn != null &&
                    conditionalFormattingColumn.SupportsConditionalFormating &&
                    tableService.SelectedColumns.All(e => e.GetType() == conditionalFormattingColumn.GetType()))
                {
                    // The count shown is that of the chosen column.
                    conditionalFormatLabel.Content = string.Format(
                        StringsDesigner.Current.Label15ContentConditionalFormating,
                        conditionalFormattingColumn?.ConditionalFormatingCount ?? 0);
                    conditionalFormatLink.IsEnabled = conditionalFormattingColumn?.SupportsConditionalFormating ?? false;
                }
                else
                {
                    conditionalFormatLabel.Content = StringsDesigner.Current.Label15ContentNoConditionalFormating;
                    conditionalFormatLink.IsEnabled = false;
                }
            }
            finally
            {
                semaphore.Dispose();
            }
        }

        /// <summary>
        /// Opens the number format dialog seeded with the column and the current text, centred on
        /// the pane when its desktop position is known and on the screen otherwise. On OK the
        /// chosen format goes to every selected column with a number configuration.
        /// </summary>
        private void ShowNumberFormatDialog(NumberColumn column)
        {
            var dlg = new NumberFormatForm(column, formatTextBox.Text);

            if (ownerPane.DesktopCoordinates.HasValue)
                dlg.ShowCenteredAtWin32Location(ownerPane.DesktopCoordinates.Value);
            else
                dlg.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            dlg.ShowDialog();

            if (dlg.DialogResult == true)
            {
                foreach (Column tableColumn in PridaniaFactory.GetInstance<TableService>().SelectedColumns)
                {
                    var numberLayout = tableColumn.Configuration as NumberColumnConfiguration;
                    if (numberLayout != null)
                    {
                        numberLayout.Format = dlg.SelectedFormat;
                    }
                }
            }
        }

        /// <summary>
        /// Opens the date format dialog seeded with the current text and the column's LCID; on OK
        /// each selected date column gets the new format and LCID and raises NotifyFormatChanged.
        /// </summary>
        private void ShowDateFormatDialog(DateColumn column)
        {
            var dlg = new DateFormatForm(formatTextBox.Text, column.LCID);

            if (ownerPane.DesktopCoordinates.HasValue)
                dlg.ShowCenteredAtWin32Location(ownerPane.DesktopCoordinates.Value);
            else
                dlg.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            dlg.ShowDialog();

            if (dlg.DialogResult == true)
            {
                foreach (Column tableColumn in PridaniaFactory.GetInstance<TableService>().SelectedColumns)
                {
                    var dateLayout = tableColumn.Configuration as DateColumnConfiguration;
                    if (dateLayout != null)
                    {
                        // Format is emptied before SetFormatAndLcid applies the dialog's result
                        // and LCID.
                        dateLayout.Format = string.Empty;
                        dateLayout.SetFormatAndLcid(dlg.Result, dlg.LCID);
                        tableColumn.NotifyFormatChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Edits conditional rules for the selection; the first column's type picks the dialog, and
        /// the modal registration lasts until the using block ends. A single column edits its own
        /// rules; several columns start from an empty dialog and each receive clones of the new
        /// rules in addition to their own.
        /// </summary>
        private void ConditionalFormat_Click(object sender, RoutedEventArgs e)
        {
            using (PridaniaFactory.
                       GetInstance<CalloutServiceRoot>().
                       RegisterModalDialog())
            {
                TableService tableService = PridaniaFactory.GetInstance<TableService>();

                Column firstColumn = tableService.SelectedColumns.FirstOrDefault();
                var isMultiselection = tableService.SelectedColumns.Count > 1;
                // The casts to the matching configuration type rely on UpdateColumnControls
                // enabling the link only when all selected columns share one type.
                if (firstColumn is NumberColumn)
                {
                    var layout = firstColumn.Configuration as NumberColumnConfiguration;
                    // With several columns selected the dialog starts empty because their existing
                    // rules differ.
                    var formatRules = isMultiselection
                        ? Enumerable.Empty<NumberFormatRule>()
                        : layout.FormatRules;
                    var dlg = new ConditionalNumberFormatForm(formatRules);
                    dlg.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    var result = dlg.ShowDialog();
                    if (result == true)
                    {
                        // Single selection replaces the rules with clones, so the column does not
                        // share rule objects with the dialog.
                        if (!isMultiselection)
                        {
                            layout.FormatRules.Clear();
                            foreach (FormatRule rule in dlg.Rules)
                            {
                                layout.FormatRules.Add(rule.Clone<NumberFormatRule>());
                            }
                        }
                        else
                        {
                            // Multi selection appends: columns with 1 and 3 rules that get 2 new
                            // rules end with 3 and 5, each holding its own clones.
                            foreach (FormatRule rule in dlg.Rules)
                            {
                                foreach (Column column in tableService.SelectedColumns)
                                {
                                    (column.Configuration as NumberColumnConfiguration).FormatRules.Add(
                                        rule.Clone<NumberFormatRule>());
                                }
                            }
                        }

                        firstColumn.NotifyFormatChanged();
                        // The label shows the first column's count, 3 in that example.
                        conditionalFormatLabel.Content = string.Format(
                            StringsDesigner.Current.Label15ContentConditionalFormating,
                            layout.FormatRules.Count);
                    }
                }
                else if (firstColumn is ShapeColumn)
                {
                    // Same flow as the number branch, with shape rules and the shape dialog.
                    var layout = firstColumn.Configuration as ShapeColumnConfiguration;
                    var formatRules = isMultiselection
                        ? Enumerable.Empty<ShapeFormatRule>()
                        : layout.FormatRules;
                    var dlg = new ConditionalShapeFormatForm(formatRules);
                    dlg.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    var result = dlg.ShowDialog();
                    if (result == true)
                    {
                        if (!isMultiselection)
                        {
                            layout.FormatRules.Clear();
                            foreach (FormatRule rule in dlg.Rules)
                            {
                                layout.FormatRules.Add(rule.Clone<ShapeFormatRule>());
                            }
                        }
                        else
                        {
                            foreach (FormatRule rule in dlg.Rules)
                            {
                                foreach (Column column in tableService.SelectedColumns)
                                {
                                    (column.Configuration as ShapeColumnConfiguration).FormatRules.Add(
                                        rule.Clone<ShapeFormatRule>());
                                }
                            }
                        }

                        firstColumn.NotifyFormatChanged();
                        conditionalFormatLabel.Content = string.Format(StringsDesigner.Current.Label15ContentConditionalFormating,
                            layout.FormatRules.Count);
                    }
                }
                else if (firstColumn is TextboxColumn)
                {
                    // Same flow, with text rules and the text dialog.
                    var layout = firstColumn.Configuration as TextboxColumnConfiguration;
                    var formatRules = isMultiselection
                        ? Enumerable.Empty<TextFormatRule>()
                        : layout.FormatRules;
                    var dlg = new ConditionalTextFormatForm(formatRules);
                    dlg.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    var result = dlg.ShowDialog();
                    if (result == true)
                    {
                        if (!isMultiselection)
                        {
                            layout.FormatRules.Clear();
                            foreach (FormatRule rule in dlg.Rules)
                            {
                                layout.FormatRules.Add(rule.Clone<TextFormatRule>());
                            }
                        }
                        else
                        {
                            foreach (FormatRule rule in dlg.Rules)
                            {
                                foreach (Column column in tableService.SelectedColumns)
                                {
                                    (column.Configuration as TextboxColumnConfiguration).FormatRules.Add(
                                        rule.Clone<TextFormatRule>());
                                }
                            }
                        }

                        firstColumn.NotifyFormatChanged();
                        conditionalFormatLabel.Content = string.Format(StringsDesigner.Current.Label15ContentConditionalFormating,
                            layout.FormatRules.Count);
                    }
                }
                else if (firstColumn is DateColumn)
                {
                    // Same flow, with date rules and the date dialog.
                    var layout = firstColumn.Configuration as DateColumnConfiguration;
                    var formatRules = isMultiselection
                        ? Enumerable.Empty<DateFormatRule>()
                        : layout.FormatRules;
                    var dlg = new ConditionalDateFormatForm(formatRules);
                    dlg.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    var result = dlg.ShowDialog();
                    if (result == true)
                    {
                        if (!isMultiselection)
                        {
                            layout.FormatRules.Clear();
                            foreach (FormatRule rule in dlg.Rules)
                            {
                                layout.FormatRules.Add(rule.Clone<DateFormatRule>());
                            }
                        }
                        else
                        {
                            foreach (FormatRule rule in dlg.Rules)
                            {
                                foreach (Column column in tableService.SelectedColumns)
                                {
                                    (column.Configuration as DateColumnConfiguration).FormatRules.Add(
                                        rule.Clone<DateFormatRule>());
                                }
                            }
                        }

                        firstColumn.NotifyFormatChanged();
                        conditionalFormatLabel.Content = string.Format(StringsDesigner.Current.Label15ContentConditionalFormating,
                            layout.FormatRules.Count);
                    }
                }
            }
        }

        /// <summary>
        /// Enables all three guide tours, then starts from the select-table tour.
        /// </summary>
        private void Help_Click(object sender, RoutedEventArgs e)
        {
            IProductGuideService guideService = PridaniaFactory.GetInstance<IProductGuideService>();
            guideService.EnableTour(Guide01SelectTable.Id);
            guideService.EnableTour(Guide03ModifyColumns.Id);
            guideService.EnableTour(Guide02ModifyTable.Id);
            guideService.StartTour(Guide01SelectTable.Id);
        }

        /// <summary>
        /// Ignored while controls are being rebound; otherwise sets the mode on every selected
        /// column without per-column grouping notifications and raises one summary change on the
        /// first table, passing the first selected column.
        /// </summary>
        private void GroupingMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isUpdatingControls.Value != true)
            {
                TableService tableService = PridaniaFactory.GetInstance<TableService>();
                if (groupingModeCombo.SelectedItem != null)
                {
                    foreach (Column column in tableService.SelectedColumns)
                    {
                        column.ExecuteWithoutGroupingChanged(() =>
                            column.GroupingMode = (GroupingMode)groupingModeCombo.SelectedItem);
                    }
                }

                tableService.Tables[0].Columns.RaiseShowSummaryChanged(tableService.SelectedColumns.First());
            }
        }

        /// <summary>
        /// GetValueOrDefault turns an indeterminate check state into false; one separator change is
        /// raised for the first selected column.
        /// </summary>
        private void Separator_Changed(object sender, RoutedEventArgs e)
        {
            if (isUpdatingControls.Value != true)
            {
                TableService tableService = PridaniaFactory.GetInstance<TableService>();
                foreach (Column column in tableService.SelectedColumns)
                {
                    column.Configuration.ShowSeperator = separatorCheck.IsChecked.GetValueOrDefault();
                }

                tableService.Tables[0].Columns.RaiseShowSeperatorChanged(tableService.SelectedColumns.First());
            }
        }

        /// <summary>
        /// Only RAG columns take the value; one configuration change named by the show-character
        /// label is raised afterwards.
        /// </summary>
        private void ShowCharacter_Changed(object sender, RoutedEventArgs e)
        {
            if (isUpdatingControls.Value != true)
            {
                TableService tableService = PridaniaFactory.GetInstance<TableService>();
                foreach (Column column in tableService.SelectedColumns)
                {
                    if (column is RagColumn ragColumn)
                    {
                        ragColumn.ShowCharacter = showCharacterCheck.IsChecked.GetValueOrDefault();
                    }
                }

                tableService.Tables[0].Columns.RaiseCustomConfigurationPropertyChanged(tableService.SelectedColumns.First(),
                    StringsDesigner.Current.PrivateLabel08ShowCharacter);
            }
        }

        /// <summary>
        /// Only number columns take the summary mode; others in the selection are skipped.
        /// </summary>
        private void SummaryMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isUpdatingControls.Value != true)
            {
                TableService tableService = PridaniaFactory.GetInstance<TableService>();
                foreach (Column column in tableService.SelectedColumns)
                {
                    if (column is NumberColumn numberColumn)
                    {
                        numberColumn.SummaryMode = (NumberColumnSummaryMode)summaryModeCombo.SelectedItem;
                    }
                }

                tableService.Tables[0].Columns.RaiseShowSummaryChanged(tableService.SelectedColumns.First());
            }
        }

        /// <summary>
        /// Setting empty text reruns the filter through the PropertyChanged subscription.
        /// </summary>
        void ClearSearch()
        {
            SearchColumns.Value = string.Empty;
        }
    }
}
