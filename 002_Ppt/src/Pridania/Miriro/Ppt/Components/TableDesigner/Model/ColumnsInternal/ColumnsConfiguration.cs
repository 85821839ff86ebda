/*
 * Keeps one ColumnActions entry per table column in an observable list, and keeps that list
 * matched to a given set of columns through Sync, AddColumn and RemoveColumn. When an entry raises
 * MenuOpened, the configuration menus of all other entries are closed. Widths are laid out at
 * construction and again on each Painted event of the table, with the width one column lacks
 * handed on to the next. Dispose detaches from the table and disposes each entry.
 */
namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using Common.Model.Data;

    public class ColumnsConfiguration : ModelBase, IDisposable
    {
        public ColumnsConfiguration(IEnumerable<Column> columns, Table table)
        {
            Table = table;
            this.Configurations = new ObservableCollection<ColumnActions>(columns.Select(e => new ColumnActions(e)));
            this.ReorderColumns();

            foreach (ColumnActions configuration in Configurations)
            {
                configuration.MenuOpened += this.CloseOtherMenus;
            }
            this.Table.Painted += this.TableOnPainted;
        }

        private Table Table { get; set; }

        private void TableOnPainted(object sender, TablePaintedEventArgs e)
        {
            this.ReorderColumns();
        }

        /// <summary>
        /// Carries overflow from left to right: each entry is resized with the width its
        /// predecessor reported missing, clamped at zero. For example, if the first entry reports
        /// MissingWidth 12, the second gets Resize(12), and a negative report passes 0 to the next.
        /// The first entry always gets 0.
        /// </summary>
        private void ReorderColumns()
        {
            int missingWidth = 0;

            foreach (ColumnActions configuration in Configurations)
            {
                configuration.Resize(missingWidth);
                missingWidth = Math.Max(0, configuration.MissingWidth);
            }
        }

        public void Dispose()
        {
            // Unhooking Painted stops the table from calling ReorderColumns on this object after
            // disposal and from keeping it reachable through the handler.
            this.Table.Painted -= this.TableOnPainted;

            foreach (ColumnActions configuration in Configurations)
            {
                configuration.Dispose();
            }
            this.Table = null;
        }

        private void CloseOtherMenus(object sender, Column column)
        {
            // Columns are matched with ==, so every entry except the one whose column was passed
            // in is closed.
            foreach (ColumnActions actions in Configurations.Where(e => e.Column.Value != column))
            {
                actions.IsConfigurationOpen.Value = false;
            }
        }

        public ObservableCollection<ColumnActions> Configurations { get; private set; }

        public void AddColumn(Column column)
        {
            // The new entry is appended to the end and is not laid out until the next Painted
            // event.
            ColumnActions actions = new ColumnActions(column);
            actions.MenuOpened += this.CloseOtherMenus;
            Configurations.Add(actions);
        }

        public void RemoveColumn(Column column)
        {
            // Removing a column that has no entry does nothing.
            var actions = Configurations.FirstOrDefault(e => e.Column.Value == column);

            if (actions != null)
            {
                actions.MenuOpened -= this.CloseOtherMenus;
                Configurations.Remove(actions);
                actions.Dispose();
            }
        }

        public void Sync(IEnumerable<Column> columns)
        {
            // Missing columns are appended at the end, whatever their position in the given
            // sequence.
            foreach (Column column in columns)
            {
                if (Configurations.All(e => e.Column.Value != column))
                {
                    this.AddColumn(column);
                }
            }

            // Iterates over a snapshot because RemoveColumn changes Configurations during the
            // loop.
            foreach (ColumnActions actions in this.Configurations.ToArray())
            {
                if (columns.All(e => e != actions.Column.Value))
                {
                    this.RemoveColumn(actions.Column.Value);
                }
            }
        }
    }
}
