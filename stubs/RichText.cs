// Stand-in for the outside Libronix.RichText library: one element for each text run of the XML.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml;

namespace Libronix.RichText;

public sealed class RichTextElement(string text)
{
	public string Text { get; } = text;
}

public sealed class RichTextSerializer
{
	public static RichTextSerializer Default { get; } = new();

	/// <summary>
	/// Malformed XML throws XmlException.
	/// </summary>
	public ReadOnlyCollection<RichTextElement> ReadRichTextFromXml(string xml)
	{
		List<RichTextElement> elements = [];
		using XmlReader reader = XmlReader.Create(new StringReader(xml));
		while ( reader.Read() )
		{
			if ( reader.NodeType is XmlNodeType.Text or XmlNodeType.CDATA or XmlNodeType.SignificantWhitespace )
				elements.Add(new RichTextElement(reader.Value));
		}
		return elements.AsReadOnly();
	}
}
