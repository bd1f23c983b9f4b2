using System;
using System.Collections.Generic;

namespace Pada1.Utils
{
	public static class LinkedListUtils
	{
		/// <returns>The first node whose value matches, or null</returns>
		public static LinkedListNode<T> Find<T>(LinkedList<T> list, Predicate<T> match)
		{
			for (LinkedListNode<T> node = list.First; node != null; node = node.Next)
			{
				if (match(node.Value))
				{
					return node;
				}
			}
			return null;
		}
	}
}
