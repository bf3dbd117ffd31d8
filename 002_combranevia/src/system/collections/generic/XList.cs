/*
 * Extends List<T> with sorting by a stored comparison callback, an in-place shuffle and a
 * bracketed string form. The list acts as its own IComparer: each Sort overload stores the
 * callback, then passes the list to List.Sort, which calls Compare.
 */
using System.Collections.Generic;
using UnityEngine;
using com.branevia.math;

namespace com.branevia.system.collections.generic
{
    public class XList<T> : List<T> , IComparer<T>
    {
        private CompareHandler<T> sortCallback;

        public XList() : base() { }
        public XList(int capacity) : base(capacity) { }
        public XList(IEnumerable<T> collection) : base(collection) { }

        public void Sort(CompareHandler<T> p_sort_function)
        {
            // The callback stays stored after sorting and is used by any later Compare call.
            sortCallback = p_sort_function;
            Sort(this);
        }
        public void Sort(int p_start, int p_count, CompareHandler<T> p_sort_function)
        {
            sortCallback = p_sort_function;
            Sort(p_start, p_count, this);
        }

        public int Compare(T a, T b)
        {
            if (sortCallback == null)
            {
                // With no callback, every pair counts as equal.
                return 0;
            }
            return sortCallback(a, b);
        }

        public void Scramble()
        {
            int size = Count;
            for (int i = 0; i < size; i++)
            {

                // Each pass moves one item, picked by XMath.RandomRange, to the end, so the count
                // never changes.
                int pos = XMath.RandomRange(0, size - 1);
                T item = this[pos];
                RemoveAt(pos);
                this.Add(item);
            }
        }

        /// <summary>
        /// Hides List.ToString rather than overriding it, so it only runs when called through an
        /// XList reference. An empty list gives "[]".
        /// </summary>
        public new string ToString()
        {
            int size = this.Count;
            string r = "[";
            for (int i = 0; i < size; ++i)
            {
                // Concatenation calls each item's ToString.
                r += this[i] + (i < size - 1 ? "," : "");
            }

            return r + "]";
        }
    }
}
