/*
 * Sorting works on the BindingList's inner list in place and then raises a Reset so bound controls
 * redraw everything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Pridania.Miriro.Common.Contribution
{
    /// <summary>
    /// <see cref="BindingList{T}"/> that grids can sort by a property of its items.
    /// </summary>
    /// <typeparam name="T">Item type</typeparam>
    public class SortableBindingList<T> : BindingList<T>
    {
        private bool _isSorted;
        private ListSortDirection _sortDirection;
        private PropertyDescriptor _sortProperty;

        public SortableBindingList()
        { }

        public SortableBindingList(IList<T> list) : base(list)
        { }

        protected override bool SupportsSortingCore => true;

        protected override bool IsSortedCore => this._isSorted;

        protected override ListSortDirection SortDirectionCore => this._sortDirection;

        protected override PropertyDescriptor SortPropertyCore => this._sortProperty;

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            // Only a List<T> can be sorted in place; for other inner lists, e.g. an array passed
            // to the constructor, nothing changes and the sort state stays as it was.
            if (!(this.Items is List<T> items))
            {
                return;
            }

            // Comparer.Default orders null before any value and throws when a property value is
            // not IComparable; descending order swaps the arguments.
            Comparison<T> compare = (a, b) => Comparer.Default.Compare(prop.GetValue(a), prop.GetValue(b));
            items.Sort(direction == ListSortDirection.Ascending ? compare : (a, b) => compare(b, a));

            this._sortProperty = prop;
            this._sortDirection = direction;
            this._isSorted = true;

            this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            // Clearing the sort leaves the items in their sorted order.
            this._isSorted = false;
            this._sortProperty = null;
        }
    }
}
