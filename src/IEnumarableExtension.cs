using System.Collections.Generic;
using System.Linq;

namespace Renlavex
{
	public static class IEnumarableExtension
	{
		/// <summary>
		/// The items' texts joined by the separator (an action lists its subactions this way).
		/// </summary>
		public static string ItemsToString<T>(this IEnumerable<T> items, string separator)
		{
			return string.Join(separator, items.Select(z => z?.ToString()));
		}
	}
}
