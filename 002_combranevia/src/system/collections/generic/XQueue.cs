/*
 * Adds queue operations to XList: Enqueue appends at the end and Dequeue takes from index 0, so
 * items leave in the order they arrived.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.branevia.system.collections.generic
{
	public class XQueue<T> : XList<T>
    {
        public XQueue() : base() {  }
        public XQueue(int capacity) : base(capacity) {  }
        public XQueue(IEnumerable<T> collection) : base(collection) { }

        public void Enqueue(T p_item)
        {
            Add(p_item);
        }

        public T Dequeue()
        {
            T item = this[0];
            // RemoveAt(0) shifts every remaining item. On an empty queue the indexer throws
            // ArgumentOutOfRangeException.
            RemoveAt(0);
            return item;
        }

        /// <summary>
        /// Hides XList.ToString and gives the same output.
        /// </summary>
        public new string ToString()
        {
            string r = "[";
            for (int i = 0; i < Count; i++)
            {
                // A null item shows as nothing. An empty queue gives "[]".
                r += this[i] + (i < Count - 1 ? "," : "");
            }

            return r + "]";
        }
    }
}
