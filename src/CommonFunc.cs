/*
 * Random helpers: an integer pick from an inclusive range, and a draw of `count` distinct list
 * elements by partial Fisher–Yates shuffle.
 */
using System.Collections.Generic;
using System;

	public class CommonFunc
	{
		public static int RandRange(int min, int max)
		{
			Random random = new Random(Guid.NewGuid().GetHashCode());
			return random.Next(min, max + 1);
		}

		public static List<T> GetRandomArray<T>(List<T> list, int count)
		{
			int num = list.Count;
			if (num < count)
			{
				return list;
			}
			Random random = new Random(Guid.NewGuid().GetHashCode());
			List<T> picked = new List<T>();
			for (int i = 0; i < count; i++)
			{
				// Swapping the pick into slot i keeps the picks distinct, so the caller's list is
				// reordered in place.
				int index = random.Next(i, num);
				picked.Add(list[index]);
				list[index] = list[i];
				list[i] = picked[i];
			}
			return picked;
		}
	}
