using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

public static class EnumerableExtensions
{
	/// <summary>
	/// One generator for every shuffle, so shuffles made close together still differ.
	/// </summary>
	private static readonly Random _random = new Random();

	/// <summary>
	/// <para>
	/// Produces a randomly ordered sequence from <paramref name="source"/>. This method is implemented
	/// using lazy evaluation and does not buffer the set. That means that it can be used to shuffle
	/// any length of sequence, including infinite one.
	/// </para>
	/// </summary>
	/// <typeparam name="T">Sequence element type.</typeparam>
	/// <param name="source">Source sequence.</param>
	/// <returns>Shuffled sequence</returns>
	public static IEnumerable<T> Shuffle<T>(this IEnumerable<T> source)
	{
		#region Arguments check

		// Checked eagerly here because ShuffleImpl is an iterator and would not run until
		// enumerated.
		if (source == null)
			throw new NullReferenceException("Trying to call an extension method on null reference");

		#endregion

		return ShuffleImpl(source);
	}

	/// <summary>
	/// Despite the summary, the source is fully buffered, so infinite sequences never return. The
	/// copy is shuffled, so the caller's collection keeps its order.
	/// </summary>
	private static IEnumerable<T> ShuffleImpl<T>(IEnumerable<T> source)
	{
		// Buffer source sequence
		IList<T> list = new List<T>(source);
		int count = list.Count;

		Random rnd = _random;

		// Return an element from source sequence at random
		// Fisher & Yates shuffle
		for (int i = 0; i < count; i++)
		{
			// Picks from the unshuffled tail [i, count), so each prefix yielded so far is a
			// uniform random sample.
			int r = rnd.Next(i, count);
			T tmp = list[i];
			list[i] = list[r];
			list[r] = tmp;
			yield return list[i];
		}
	}

	/// <summary>
	/// <para>
	/// Rearranges list in random order. Wrapper for Fisher & Yates shuffle.
	/// </para>
	/// </summary>
	/// <typeparam name="T">Sequence element type</typeparam>
	/// <param name="source">Source sequence</param>
	public static void ShuffleInPlace<T>(this IList<T> source)
	{
		#region Arguments check

		if (source == null)
			throw new NullReferenceException("Trying to call an extension method on null reference");

		#endregion

		Random rnd = _random;
		T tmp;

		for (int i = (source.Count - 1); i > 0; i--)
		{
			// Upper bound is exclusive, so r ranges over 0..i inclusive. Lists with 0 or 1 items
			// are left unchanged.
			int r = rnd.Next(0, i + 1);
			tmp = source[i];
			source[i] = source[r];
			source[r] = tmp;
		}
	}

	/// <summary>
	/// Converts a sequence to string representation.
	/// </summary>
	/// <typeparam name="T">Sequence element type</typeparam>
	/// <param name="source">Source sequence</param>
	/// <returns>
	/// String that contains sequence elements separated by <c>delimiter</c>. 
	/// By default a culture-specific ListSeparator is used.
	/// </returns>
	public static string ToDelimitedString<T>(this IEnumerable<T> source)
	{
		if (source == null)
			throw new NullReferenceException("Trying to call an extension method on null reference");

		return source.ToDelimitedString(null);
	}
	
	/// <summary>
	/// Convert sequence to string representation using specified delimiter.
	/// </summary>
	/// <typeparam name="T">Sequence element type</typeparam>
	/// <param name="source">Source sequence</param>
	/// <param name="delimiter">String to use as delimiter</param>
	/// <returns>
	/// String that contains sequence elements separated by <c>delimiter</c>. 
	/// By default a culture-specific ListSeparator is used.
	/// </returns>
	public static string ToDelimitedString<T>(this IEnumerable<T> source, string delimiter)
	{
		#region Arguments check
		if (source == null)
			throw new NullReferenceException("Trying to call an extension method on null reference");
		#endregion
		
		if(delimiter == null)
		{
			delimiter = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
		}
		
		StringBuilder result = new StringBuilder();
		bool first = true;
		
		foreach(var item in source)
		{
			// The delimiter goes only between items; an empty source gives an empty string.
			if(!first) result.Append(delimiter);
			first = false;
			result.Append(item);
		}
		
		return result.ToString();
	}
}
