/*
 * Wraps a comparer and reverses its order by swapping the arguments, so sorting gives descending
 * order; null is rejected.
 */
using System;
using System.Collections.Generic;

public sealed class ReverseComparer<T> : IComparer<T>
{
	private readonly IComparer<T> originalComparer;

	public ReverseComparer(IComparer<T> original)
	{
		if (original == null)
		{
			throw new ArgumentNullException("original");
		}
		originalComparer = original;
	}

	public IComparer<T> OriginalComparer
	{
		get { return originalComparer; }
	}

	public int Compare(T x, T y)
	{
		return originalComparer.Compare(y, x);
	}
}
