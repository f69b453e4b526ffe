/*
 * An observable collection that can be sorted in place. The items are moved one by one, so a
 * bound list stays bound and follows the new order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace ESRI.ArcGIS.MapCenter
{
    public class SortableObservableCollection<T> : ObservableCollection<T>
    {
        public void Sort<TKey>(Func<T, TKey> keySelector, ListSortDirection direction)
        {
            if (direction == ListSortDirection.Ascending)
            {
                ApplyOrder(this.OrderBy(keySelector).ToList());
            }
            else
            {
                ApplyOrder(this.OrderByDescending(keySelector).ToList());
            }
        }

        public void Sort<TKey>(Func<T, TKey> keySelector, IComparer<TKey> comparer)
        {
            ApplyOrder(this.OrderBy(keySelector, comparer).ToList());
        }

        private void ApplyOrder(List<T> sorted)
        {
            for (int i = 0; i < sorted.Count; i++)
            {
                // Searched from i on, so an item already placed is never moved again.
                int current = i;
                while (!EqualityComparer<T>.Default.Equals(this[current], sorted[i]))
                {
                    current++;
                }
                if (current != i)
                {
                    Move(current, i);
                }
            }
        }
    }
}
