/*
 * xUnit tests that render a sermon with PresenterView.CreatePresenterViewHtml and read the page
 * back. ReadPage takes two script elements out of the HTML: sermon-config as plain JSON and
 * sermon-data as Base64 of UTF-8 JSON. Sermon builds a fixed one-block sermon around a chosen
 * mapping string. CaptureLog redirects Console.Error so the lines the logger writes during
 * rendering can be checked.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Libronix.Utility.Json;
using Lorvinix.SermonWriterApi.Client.Dtos;
using Lorvinix.SermonWriterApi.Presenter.Examples;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Lorvinix.SermonWriterApi.Presenter.Tests;

/// <summary>
/// One class, so the tests that capture standard error never run in parallel.
/// </summary>
public sealed class PresenterViewTests
{
	[Fact]
	public void SermonBecomesThePage()
	{
		// Both base URLs end in a slash, and the page config is expected to hold them without it.
		var config = new PresenterConfig { ApiBaseUrl = "http://localhost:5000/", ProclaimServicesBaseUrl = "http://localhost:5001/" };
		// Block b1 appears twice in the mapping, so its first two slide groups get s1 and s2 and
		// the third gets none.
		var (pageConfig, data) = ReadPage(PresenterView.CreatePresenterViewHtml(Sermon("{'BlockServiceItems':[{'BlockId':'b1','ServiceItemId':'s1'},{'BlockId':'b1','ServiceItemId':'s2'}]}"), "Grâce", "sermon-1", config));

		var page = JObject.Parse(data);
		// The non-ASCII title checks that sermon-data survives the UTF-8 and Base64 round trip.
		Assert.Equal("Grâce", (string) page["Title"]);
		Assert.Equal("new", (string) page["ProclaimPresentationId"]);
		var slideGroups = page["Content"]["Blocks"][0]["SlideGroups"];
		Assert.Equal("s1", (string) slideGroups[0]["ProclaimServiceItemId"]);
		Assert.Equal("s2", (string) slideGroups[1]["ProclaimServiceItemId"]);
		Assert.Equal(JTokenType.Null, slideGroups[2]["ProclaimServiceItemId"].Type);
		// The rich-text field reads as " Hello world" and the text field as " Amen ". The expected
		// value has the outer spaces gone.
		Assert.Equal("Hello world Amen", (string) slideGroups[0]["PlaceholderSlideText"]);
		// The malformed "<p>broken" field is dropped without failing the page, so only the text
		// field's value remains.
		Assert.Equal("Only", (string) slideGroups[1]["PlaceholderSlideText"]);
		Assert.Equal("http://localhost:5000", (string) pageConfig["ApiBaseUrl"]);
		Assert.Equal("http://localhost:5001", (string) pageConfig["ProclaimServicesBaseUrl"]);
	}

	[Fact]
	public void ExampleDataIsEmbeddedUnchanged()
	{
		string example = Static.GetExampleData();
		var (_, data) = ReadPage(PresenterView.CreatePresenterViewHtml(example, new PresenterConfig()));

		// The string overload embeds the example JSON exactly as given.
		Assert.Equal(example, data);
		var page = JObject.Parse(data);
		Assert.NotEmpty((string) page["Title"]);
		Assert.NotEmpty(page["Content"]["Blocks"]);
	}

	[Fact]
	public void MappingProblemsAreLogged()
	{
		// The mapping is a JSON array, not an object. It fails to deserialize, an error is logged,
		// and no service item id reaches the page.
		var (log, data) = CaptureLog(() => Sermon("[{'BlockId':'b1','ServiceItemId':'s1'}]"));
		Assert.Contains("ERROR PresenterView: Could not deserialize ProclaimServiceItemMapping", log);
		Assert.DoesNotContain("\"s1\"", data);

		(log, _) = CaptureLog(() => Sermon("{'BlockServiceItems':[{'BlockId':'b1','ServiceItemId':'s1'},{'BlockId':'gone','ServiceItemId':'s9'}]}"));
		// Block b1 has three slide groups but only one mapped item, and block "gone" is not in the
		// sermon, which gives "3:1" and "1 blocks". Trim removes the newline WriteLine adds, and
		// Equal means exactly this one line was logged.
		Assert.Equal("INFO PresenterView: Mismatching slide groups and service items for id sermon-1: 3:1, 1 blocks (containing service items) no longer present in sermon",
			log.Trim());
	}

	private static (string Log, string Data) CaptureLog(Func<SermonContentDto> sermon)
	{
		TextWriter error = Console.Error;
		StringWriter log = new();
		// Console.Error is process-wide. The finally restores it even when rendering throws.
		Console.SetError(log);
		try
		{
			var (_, data) = ReadPage(PresenterView.CreatePresenterViewHtml(sermon(), "Title", "sermon-1", new PresenterConfig()));
			return (log.ToString(), data);
		}
		finally
		{
			Console.SetError(error);
		}
	}

	/// <summary>
	/// A block with three slide groups; the newest Proclaim export holds the given mapping, an older
	/// one and a newer export of another kind are passed over.
	/// </summary>
	private static SermonContentDto Sermon(string mapping) => ("""
		{
			"Info": { "Exports": [
				{ "Id": "old", "Kind": "proclaimPresentation", "Date": "2026-01-01", "ProclaimServiceItemMapping": "{'BlockServiceItems':[{'BlockId':'b1','ServiceItemId':'old'}]}" },
				{ "Id": "new", "Kind": "proclaimPresentation", "Date": "2026-02-01", "ProclaimServiceItemMapping": "MAPPING" },
				{ "Id": "pdf", "Kind": "pdf", "Date": "2026-03-01" } ] },
			"Blocks": [ { "Id": "b1", "SlideGroups": [
				{ "Media": { "Data": { "Fields": [ { "ValueType": "richText", "Value": "<p> Hello <b>world</b></p>" }, { "ValueType": "text", "Value": " Amen " } ] } } },
				{ "Media": { "Data": { "Fields": [ { "ValueType": "richText", "Value": "<p>broken" }, { "ValueType": "text", "Value": "Only" } ] } } },
				{ "Media": { "Data": { "Fields": [] } } } ] } ]
		}
		""").Replace("MAPPING", mapping).FromJson<SermonContentDto>();

	private static (JObject Config, string Data) ReadPage(string html)
	{
		// The match stops at the first </script>, and '.' does not cross a newline. A missing
		// element gives an empty string, which then fails to parse.
		string Element(string id) => Regex.Match(html, $"id=\"{id}\">(.*?)</script>").Groups[1].Value;
		return (JObject.Parse(Element("sermon-config")), Encoding.UTF8.GetString(Convert.FromBase64String(Element("sermon-data"))));
	}
}
