/*
 * Shape of a sermon's JSON as read through FromJson. Info lists the sermon's exports, and each
 * block carries its text, passage, clipping and slide groups, which the presenter renders and
 * pairs with Proclaim service items.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;

namespace Lorvinix.SermonWriterApi.Client.Dtos;

public sealed class SermonContentDto
{
	public SermonInfoDto Info { get; set; }
	public IReadOnlyList<SermonBlockDto> Blocks { get; set; }
}

public sealed class SermonInfoDto
{
	public IReadOnlyList<SermonExportDto> Exports { get; set; }
}

public sealed class SermonExportDto
{
	public string Id { get; set; }
	/// <summary>
	/// Matched against strings from SermonWriterExportKindMapper, such as "proclaimPresentation".
	/// Exports of other kinds, like the tests' "pdf", sit in the same list and are passed over.
	/// </summary>
	public string Kind { get; set; }
	/// <summary>
	/// The tests rely on this to pick among exports of the same Kind: of two proclaimPresentation
	/// exports, the mapping of the later-dated one is used.
	/// </summary>
	public DateTime Date { get; set; }

	/// <summary>
	/// JSON of a <see cref="Dtos.ProclaimServiceItemMapping"/>.
	/// </summary>
	public string ProclaimServiceItemMapping { get; set; }
}

public sealed class SermonBlockDto
{
	public string Id { get; set; }
	public string Kind { get; set; }
	public string Style { get; set; }
	public bool Question { get; set; }
	public bool Handout { get; set; }
	public bool NeedsSlides { get; set; }
	public int Indent { get; set; }
	public int UIVersion { get; set; }
	public ReadOnlyCollection<SermonBlockContentItemDto> Content { get; set; }
	public SermonPassageDto Passage { get; set; }
	public SermonClippingDto Clipping { get; set; }
	public IReadOnlyList<SlideGroupDto> SlideGroups { get; set; }
}

public sealed class SermonBlockContentItemDto
{
	public string Text { get; set; }
}

public sealed class SermonPassageDto
{
	public string Reference { get; set; }
}

public sealed class SermonClippingDto
{
	public string Text { get; set; }
}

public sealed class SlideGroupDto
{
	public SlideGroupMediaDto Media { get; set; }
	public bool UserEdited { get; set; }
	public ReadOnlyCollection<string> AdditionalBlockIds { get; set; }
}

public sealed class SlideGroupMediaDto
{
	/// <summary>
	/// Left as raw JSON. In the tests it holds a Fields array of ValueType and Value pairs, where
	/// richText values are XML and text values are plain strings.
	/// </summary>
	public JToken Data { get; set; }
}
