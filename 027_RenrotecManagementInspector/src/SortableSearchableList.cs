/*
 * Lets a bound grid sort the list by a column and find a row by a property value. A sort rewrites
 * the list's own storage in the chosen order and records the column and direction, which the grid
 * reads back. A search scans the items in their current order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Renrotec.ManagementInspector
{
    /// <summary>
    /// A BindingList a DataGridView can sort by column and search by property value.
    /// </summary>
    public class SortableSearchableList<T> : BindingList<T>
    {
        private bool isSorted;
        private PropertyDescriptor sortProperty;
        private ListSortDirection sortDirection;

        protected override bool SupportsSortingCore { get { return true; } }
        protected override bool SupportsSearchingCore { get { return true; } }
        protected override bool IsSortedCore { get { return isSorted; } }
        protected override PropertyDescriptor SortPropertyCore { get { return sortProperty; } }
        protected override ListSortDirection SortDirectionCore { get { return sortDirection; } }

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            // The sorted copy is written back into the same underlying list, so bound views keep
            // their list. OrderBy is stable, so rows with equal values keep their relative order.
            var items = (List<T>)Items;
            var sorted = direction == ListSortDirection.Ascending
                ? items.OrderBy(i => prop.GetValue(i)).ToList()
                : items.OrderByDescending(i => prop.GetValue(i)).ToList();
            items.Clear();
            items.AddRange(sorted);

            sortProperty = prop;
            sortDirection = direction;
            isSorted = true;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            isSorted = false;
            sortProperty = null;
        }

        protected override int FindCore(PropertyDescriptor prop, object key)
        {
            for (int i = 0; i < Count; i++)
            {
                // Uses object.Equals, so a key of int 5 matches an int 5 but not a long 5, and the
                // first match wins.
                if (Equals(prop.GetValue(Items[i]), key))
                    return i;
            }
            return -1;
        }
    }
}
