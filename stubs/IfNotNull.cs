// Stand-in for the outside Libronix.Utility.IfNotNull library: only the member the presenter calls.
using System;

namespace Libronix.Utility.IfNotNull;

public static class IfNotNullUtility
{
	public static TResult IfNotNull<T, TResult>(this T value, Func<T, TResult> func) where T : class
		=> value == null ? default : func(value);
}
