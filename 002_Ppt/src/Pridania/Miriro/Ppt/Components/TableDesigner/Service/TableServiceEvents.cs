/*
 * Relays change notifications from every table that Tables announces through its Added event,
 * turning them into one set of events per table designer. Tables.Added attaches a table's column,
 * summary, final-line and table events to private forwarders. Tables.Removed detaches them. Each
 * forwarder raises one of the public events with the same arguments. Every attach also checks
 * whether the TableService now exists and, if so, follows its SelectedColumns collection, turning
 * each change there into SelectionAdded or SelectionRemoved, each followed by
 * RaiseColumnSelectionChanged.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Pridania.Miriro.Common;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Service
{
    /// <summary>
    /// The changes of the designer tables' models, gathered from every table the service's tables add.
    /// </summary>
    public class TableServiceEvents
    {
        /// <summary>
        /// The collection currently listened to. It is kept so that its handler can be removed when
        /// the service hands out a different collection instance.
        /// </summary>
        private ObservableCollection<Column> selectedColumns;

        /// <summary>
        /// Only tables announced through RaiseTableAdded get attached, so Tables.AddSilent alone
        /// does not attach. RemoveSilentDispose and DisposeClear raise no Removed, so their tables
        /// are not detached here.
        /// </summary>
        public TableServiceEvents(Tables tables)
        {
            // These lambdas are never removed, so tables holds a reference to this object for as
            // long as it lives.
            tables.Added += e => Attach(e.Table);
            tables.Removed += e => Detach(e.Table);
        }

        public event Action<Table, Column> ModelChangedColumnAdded;

        public event Action<Table, Column> ModelChangedColumnDeleted;

        public event Action<Table, Column> ModelChangedColumnWidthChanged;

        public event Action<Table, Column> ModelChangedCellSorterChanged;

        public event Action<Table, Column> ModelChangedCellSorterDirectionChanged;

        public event Action<Table, Column, string> ModelChangedCellSorterModeChanged;

        public event Action<Table, Column> ModelChangedColumnSumModeChanged;

        public event Action<Table, Column, Column> ModelChangedColumnResetAllWidths;

        public event Action<Table> TableSummaryChanged;

        public event Action<Table> TableShowFinalSeperatorChanged;

        public event Action<Table> TableStateChanged;

        public event Action<Table> TableDataProviderChanged;

        public event Action<Table> TableMarginChanged;

        public event Action<Table, Column> SelectionAdded;

        public event Action<Table, Column> SelectionRemoved;

        public event Action<Table, Column> RaiseColumnSelectionChanged;

        public event Action<Table, Column> ColumnDimensionChanged;

        /// <summary>
        /// A null table is ignored.
        /// </summary>
        private void Attach(Table table)
        {
            if (table == null)
            {
                return;
            }

            // Removing the handlers first means that a table announced twice still gets each
            // handler only once. Removing a handler that is not subscribed does nothing.
            Detach(table);
            table.Columns.Added += OnColumnAdded;
            table.Columns.Removed += OnColumnRemoved;
            table.Columns.ShowSeperatorChanged += OnShowSeperatorChanged;
            table.Columns.GroupingChanged += OnGroupingChanged;
            table.Columns.FormatChanged += OnFormatChanged;
            table.Columns.CustomConfigurationPropertyChanged += OnCustomConfigurationPropertyChanged;
            table.Columns.ShowSummaryChanged += OnShowSummaryChanged;
            table.Columns.TypeChanged += OnTypeChanged;
            table.Summary.VisibleChanged += OnSummaryVisibleChanged;
            table.Final.ShowFinalSeperatorChanged += OnShowFinalSeperatorChanged;
            table.StateChanged += OnStateChanged;
            table.DataProviderChanged += OnDataProviderChanged;
            table.MarginChanged += OnMarginChanged;
            // Runs on every attach, because the TableService may not exist when the first tables
            // arrive.
            AttachSelection();
        }

        /// <summary>
        /// This must remove the same thirteen handlers that Attach adds, or a removed table keeps
        /// raising this object's events.
        /// </summary>
        private void Detach(Table table)
        {
            if (table == null)
            {
                return;
            }

            table.Columns.Added -= OnColumnAdded;
            table.Columns.Removed -= OnColumnRemoved;
            table.Columns.ShowSeperatorChanged -= OnShowSeperatorChanged;
            table.Columns.GroupingChanged -= OnGroupingChanged;
            table.Columns.FormatChanged -= OnFormatChanged;
            table.Columns.CustomConfigurationPropertyChanged -= OnCustomConfigurationPropertyChanged;
            table.Columns.ShowSummaryChanged -= OnShowSummaryChanged;
            table.Columns.TypeChanged -= OnTypeChanged;
            table.Summary.VisibleChanged -= OnSummaryVisibleChanged;
            table.Final.ShowFinalSeperatorChanged -= OnShowFinalSeperatorChanged;
            table.StateChanged -= OnStateChanged;
            table.DataProviderChanged -= OnDataProviderChanged;
            table.MarginChanged -= OnMarginChanged;
        }

        /// <summary>
        /// Follows the table service's selected columns, once the service is there.
        /// </summary>
        private void AttachSelection()
        {
            // TryGetInstance gives null while no TableService exists. In that case nothing
            // changes, and a later Attach tries again.
            var columns = PridaniaFactory.TryGetInstance<TableService>()?.SelectedColumns;
            // Only a new collection instance causes a switch. The same instance is never
            // subscribed twice.
            if (columns != null && columns != selectedColumns)
            {
                if (selectedColumns != null)
                {
                    selectedColumns.CollectionChanged -= OnSelectedColumnsChanged;
                }
                selectedColumns = columns;
                selectedColumns.CollectionChanged += OnSelectedColumnsChanged;
            }
        }

        /// <summary>
        /// Additions are reported before removals. A Replace reports the new column as added and
        /// the old one as removed. A Reset has neither list, so it raises nothing.
        /// </summary>
        private void OnSelectedColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // NewItems is null when nothing was added, so an empty sequence stands in.
            foreach (var column in e.NewItems?.Cast<Column>() ?? Enumerable.Empty<Column>())
            {
                SelectionAdded?.Invoke(column.Table, column);
                RaiseColumnSelectionChanged?.Invoke(column.Table, column);
            }
            // Likewise, OldItems is null when nothing was removed.
            foreach (var column in e.OldItems?.Cast<Column>() ?? Enumerable.Empty<Column>())
            {
                SelectionRemoved?.Invoke(column.Table, column);
                RaiseColumnSelectionChanged?.Invoke(column.Table, column);
            }
        }

        /// <summary>
        /// Each forwarder passes its arguments unchanged to the public event it invokes. The event
        /// is raised only when it has subscribers.
        /// </summary>
        private void OnColumnAdded(Table table, Column column) => ModelChangedColumnAdded?.Invoke(table, column);

        private void OnColumnRemoved(Table table, Column column) => ModelChangedColumnDeleted?.Invoke(table, column);

        private void OnShowSeperatorChanged(Table table, Column column) => ModelChangedColumnWidthChanged?.Invoke(table, column);

        private void OnGroupingChanged(Table table, Column column) => ModelChangedCellSorterChanged?.Invoke(table, column);

        private void OnFormatChanged(Table table, Column column) => ModelChangedCellSorterDirectionChanged?.Invoke(table, column);

        /// <summary>
        /// The third argument is the name of the configuration property that changed.
        /// </summary>
        private void OnCustomConfigurationPropertyChanged(Table table, Column column, string property) => ModelChangedCellSorterModeChanged?.Invoke(table, column, property);

        private void OnShowSummaryChanged(Table table, Column column) => ModelChangedColumnSumModeChanged?.Invoke(table, column);

        /// <summary>
        /// Both columns pass through in the order the columns collection gives them.
        /// </summary>
        private void OnTypeChanged(Table table, Column oldColumn, Column newColumn) => ModelChangedColumnResetAllWidths?.Invoke(table, oldColumn, newColumn);

        private void OnSummaryVisibleChanged(Table table) => TableSummaryChanged?.Invoke(table);

        private void OnShowFinalSeperatorChanged(Table table) => TableShowFinalSeperatorChanged?.Invoke(table);

        private void OnStateChanged(Table table) => TableStateChanged?.Invoke(table);

        private void OnDataProviderChanged(Table table) => TableDataProviderChanged?.Invoke(table);

        private void OnMarginChanged(Table table) => TableMarginChanged?.Invoke(table);
    }
}
