/*
 * Extension methods with LINQ names over IEnumerable, built on plain foreach loops. Select,
 * SelectMany, Skip, Take, Where and both Except overloads are lazy iterators that run only when
 * enumerated. The others walk the source at once.
 */
using System;
using System.Collections.Generic;

public static class SafeLinq
{
	/// <summary>
	/// Returns true on the first match and false for an empty source; a null predicate matches any
	/// element.
	/// </summary>
	public static bool Any<T>(this IEnumerable<T> enumerable, Func<T, bool> predicate)
	{
		foreach (var element in enumerable)
		{
			if (predicate == null || predicate(element))
			{
				return true;
			}
		}

		return false;
	}

	public static bool Contains<T>(this IEnumerable<T> enumerable, T instance)
	{
		foreach (T element in enumerable)
		{
			// Compares using each element's own Equals.
			if (element.Equals(instance))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// With no predicate this counts every element.
	/// </summary>
	public static int Count<T>(this IEnumerable<T> enumerable, Func<T, bool> predicate = null)
	{
		var count = 0;

		foreach (var element in enumerable)
		{
			if (predicate == null || predicate(element))
			{
				count++;
			}
		}

		return count;
	}

	public static int Sum<T>(this IEnumerable<T> enumerable, Func<T, int> predicate)
	{
		var sum = 0;

		foreach (var element in enumerable)
		{
			sum += predicate(element);
		}

		return sum;
	}

	/// <summary>
	/// Removes every element equal to toExclude, not only the first one.
	/// </summary>
	public static IEnumerable<T> Except<T>(this IEnumerable<T> enumerable, T toExclude)
	{
		foreach (var item in enumerable)
		{
			if (!toExclude.Equals(item))
			{
				yield return item;
			}
		}
	}


	/// <summary>
	/// Scans toExclude again for each item and keeps the source's duplicates and order, so [1,1,2]
	/// minus [2] gives [1,1].
	/// </summary>
	public static IEnumerable<T> Except<T>(this IEnumerable<T> enumerable, IEnumerable<T> toExclude)
	{
		foreach (var item in enumerable)
		{
			var isContained = false;

			foreach (var otherItem in toExclude)
			{
				if (otherItem.Equals(item))
				{
					isContained = true;
					break;
				}
			}

			if (!isContained)
			{
				yield return item;
			}
		}
	}

	public static T FirstOrDefault<T>(this IEnumerable<T> enumerable, Func<T, bool> predicate = null)
	{
		foreach (var element in enumerable)
		{
			if (predicate == null || predicate(element))
			{
				return element;
			}
		}

		return default(T);
	}

	/// <summary>
	/// An empty source returns int.MinValue instead of throwing, as Min below returns int.MaxValue.
	/// </summary>
	public static int Max<T>(this IEnumerable<T> enumerable, Func<T, int> predicate)
	{
		int? max = null;

		foreach (var item in enumerable)
		{
			var value = predicate(item);
			if (max == null || value > max.Value)
			{
				max = value;
			}
		}

		if (max == null)
		{
			return int.MinValue;
		}

		return max.Value;
	}

	public static int Min<T>(this IEnumerable<T> enumerable, Func<T, int> predicate)
	{
		int? min = null;

		foreach (var item in enumerable)
		{
			var value = predicate(item);
			if (min == null || value < min.Value)
			{
				min = value;
			}
		}

		if (min == null)
		{
			return int.MaxValue;
		}

		return min.Value;
	}

	public static IEnumerable<TResult> Select<TSource, TResult>(this IEnumerable<TSource> enumerable, Func<TSource, TResult> selectFunc)
	{
		foreach (var item in enumerable)
		{
			yield return selectFunc(item);
		}
	}

	public static IEnumerable<TResult> SelectMany<TSource, TResult>(this IEnumerable<TSource> enumerable, Func<TSource, IEnumerable<TResult>> selectFunc)
	{
		foreach (var item in enumerable)
		{
			var subEnumerable = selectFunc(item);
			foreach (var subitem in subEnumerable)
			{
				yield return subitem;
			}
		}
	}

	/// <summary>
	/// A count of zero or less skips nothing.
	/// </summary>
	public static IEnumerable<T> Skip<T>(this IEnumerable<T> enumerable, int count)
	{
		var numberSkippedSoFar = 0;

		foreach (var item in enumerable)
		{
			if (numberSkippedSoFar < count)
			{
				numberSkippedSoFar++;
				continue;
			}

			yield return item;
		}
	}

	public static IEnumerable<T> Take<T>(this IEnumerable<T> enumerable, int count)
	{
		var numberTakenSoFar = 0;

		foreach (var item in enumerable)
		{
			// Because the check comes before the count, a count of zero yields nothing and stops
			// after reading one element.
			if (numberTakenSoFar >= count)
			{
				break;
			}

			numberTakenSoFar++;

			yield return item;
		}
	}

	/// <summary>
	/// Copies eagerly, so later changes to the source do not show in the list.
	/// </summary>
	public static List<T> ToList<T>(this IEnumerable<T> enumerable)
	{
		var list = new List<T>();
		list.AddRange(enumerable);
		return list;
	}

	public static IEnumerable<T> Where<T>(this IEnumerable<T> enumerable, Func<T, bool> predicate)
	{
		foreach (var item in enumerable)
		{
			if (predicate(item))
			{
				yield return item;
			}
		}
	}
}
