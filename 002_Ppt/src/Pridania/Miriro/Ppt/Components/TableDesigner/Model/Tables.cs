using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Contribution;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Ppt.Base.Service;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    /// <summary>
    /// The designer tables of all open presentations.
    /// </summary>
    public class Tables : ThreadSafeReadOnlyList<Table>
    {
        public event Action<TableAddedEventArgument> Added;

        public event Action<TableRemovedEventArgument> Removed;

        /// <summary>
        /// Creates a table on the given slide of the active presentation and adds it without raising <see cref="Added"/>.
        /// </summary>
        public Table AddSilent(int slideId, float left, float top, float width, float height, PridaniaPptTableLayout layout)
        {
            var table = new Table(slideId, left, top, width, height, layout, PridaniaFactory.GetInstance<PresentationService>().ActivePresentation);
            AddItem(table);
            return table;
        }

        public void AddSilent(Table table)
        {
            if (IndexOf(table) < 0)
            {
                AddItem(table);
            }
        }

        public void RaiseTableAdded(TableAddedEventArgument argument)
        {
            Added?.Invoke(argument);
        }

        public void RaiseTableRemoved(TableRemovedEventArgument argument)
        {
            Removed?.Invoke(argument);
        }

        /// <summary>
        /// The tables of the given slide whose bounding shapes are among the given shapes.
        /// </summary>
        public IEnumerable<Table> FromShapeId(Presentation presentation, int slideId, IEnumerable<Shape> shapes)
        {
            var boundings = shapes.ToArray();
            return AllItems()
                .Where(t => t.Presentation == presentation && t.SlideId == slideId && boundings.Any(s => t.Adorner.IsBoundingShapeEqual(s)))
                .ToArray();
        }

        /// <summary>
        /// Removes the table, deletes its shapes when <paramref name="autoRefresh"/> is set, raises <see cref="Removed"/> and disposes it.
        /// </summary>
        public bool RemoveDispose(Table table, bool autoRefresh)
        {
            var removed = RemoveItem(table);
            if (removed)
            {
                if (autoRefresh)
                {
                    table.DeleteShapes();
                }
                RaiseTableRemoved(new TableRemovedEventArgument(table.SlideId, table, null));
                table.Dispose();
            }
            return removed;
        }

        public bool RemoveSilentDispose(Table table)
        {
            var removed = RemoveItem(table);
            table.Dispose();
            return removed;
        }

        public void RemoveDisposeColumns(IEnumerable<Column> columns)
        {
            foreach (var column in columns.ToArray())
            {
                column.Table.Columns.RemoveDispose(column, true);
            }
        }

        public void DisposeClear()
        {
            foreach (var table in AllItems())
            {
                RemoveSilentDispose(table);
            }
        }
    }
}
