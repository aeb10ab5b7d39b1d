// Stand-in for the outside Libronix.RichText.Conversions library: the elements' text joined.
using System.Collections.Generic;
using System.Linq;

namespace Libronix.RichText.Conversions;

public static class RichTextToPlainText
{
	public static string Convert(IEnumerable<RichTextElement> elements) => string.Concat(elements.Select(x => x.Text));
}
