// Stand-in for the outside Libronix.Utility library: only the members the presenter calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Libronix.Utility;

public static class StringUtility
{
	public static bool EndsWithOrdinal(string value, string suffix) => value.EndsWith(suffix, StringComparison.Ordinal);

	public static bool IsNullOrEmpty(this string value) => string.IsNullOrEmpty(value);

	public static string Join(this IEnumerable<string> values, string separator) => string.Join(separator, values);
}

public static class ListUtility
{
	public static ReadOnlyCollection<T> CreateReadOnlyCollection<T>(params T[] items) => Array.AsReadOnly(items);

	public static ReadOnlyCollection<T> ToReadOnlyCollection<T>(this IEnumerable<T> items) => items.ToList().AsReadOnly();

	public static IEnumerable<T> EmptyIfNull<T>(this IEnumerable<T> items) => items ?? [];
}
