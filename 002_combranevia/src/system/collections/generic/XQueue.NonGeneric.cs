/*
 * Names XQueue<object> without a type argument, for queues of any object.
 */
using UnityEngine;

namespace com.branevia.system.collections.generic
{
	public class XQueue : XQueue<object>
	{
        public XQueue() : base() { }
    }
}
