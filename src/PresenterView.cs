/*
 * Turns a sermon into the HTML of the presenter page. The sermon overload picks the most recent
 * export of the Proclaim presentation kind and parses its service-item mapping. It then converts
 * every block and slide group into private presenter DTOs, pairing slide groups with service items
 * by position, and serializes the result to JSON. Both overloads finish in CreateHtml, which trims
 * the config URLs, Base64-encodes the data and splices it and the config JSON into the embedded
 * index.html. Count mismatches between slide groups and service items are logged rather than
 * failing the call.
 */
using Libronix.RichText;
using Libronix.RichText.Conversions;
using Libronix.Utility;
using Libronix.Utility.IfNotNull;
using Libronix.Utility.Json;
using Libronix.Utility.Logging;
using Lorvinix.SermonWriterApi.Client.Dtos;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Xml;

namespace Lorvinix.SermonWriterApi.Presenter;

public static class PresenterView
{
	private static readonly Logger Log = LogManager.GetLogger(nameof( PresenterView ));

	public static string CreatePresenterViewHtml(SermonContentDto sermonContent, string title, string loggingId, PresenterConfig config)
	{
		var proclaimExportKindString = SermonWriterExportKindMapper.Map(SermonWriterExportKind.ProclaimPresentation);
		// Info.Exports may be null; the ?. chain then yields null and the page is built without
		// Proclaim ids.
		var proclaimServiceItemsExport = sermonContent.Info.Exports
			?.OrderByDescending(x => x.Date)
			.FirstOrDefault(x => x.Kind == proclaimExportKindString);

		var proclaimPresentationInfo = proclaimServiceItemsExport.IfNotNull(x => new ProclaimPresentationInfo(x.Id, x.ProclaimServiceItemMapping));
		// Null when there is no mapping JSON or it fails to deserialize; block conversion then
		// leaves every ProclaimServiceItemId null and records no alerts.
		var proclaimServiceItemMapping = LoadProclaimServiceItemMapping(proclaimPresentationInfo);

		var presenterSermonDto = new PresenterSermonDto
		{
			Content = new PresenterSermonContentDto
			{
				Blocks = ConvertBlocksToPresenterBlocks(sermonContent.Blocks, loggingId, proclaimServiceItemMapping),
				Info = sermonContent.Info,
			},
			ProclaimPresentationId = proclaimPresentationInfo?.PresentationId,
			Title = title,
		};

		string data = presenterSermonDto.ToJson();
		return CreateHtml(data, config);
	}

	/// <summary>
	/// Skips block conversion: dataJson is embedded exactly as given.
	/// </summary>
	public static string CreatePresenterViewHtml(string dataJson, PresenterConfig config)
	{
		return CreateHtml(dataJson, config);
	}

	/// <summary>
	/// Mutates the caller's config: one trailing slash is removed from each base URL before
	/// serialization, so "a/b/" becomes "a/b" while "a/b//" only loses one slash.
	/// </summary>
	private static string CreateHtml(string data, PresenterConfig config)
	{
		if ( config.ApiBaseUrl != null &&
			StringUtility.EndsWithOrdinal(config.ApiBaseUrl, "/") )
			config.ApiBaseUrl = config.ApiBaseUrl.Substring(0, config.ApiBaseUrl.Length - 1);
		if ( config.ProclaimServicesBaseUrl != null &&
			StringUtility.EndsWithOrdinal(config.ProclaimServicesBaseUrl, "/") )
			config.ProclaimServicesBaseUrl = config.ProclaimServicesBaseUrl.Substring(0, config.ProclaimServicesBaseUrl.Length - 1);

		// Base64 text contains no angle brackets, so sermon content cannot close the script
		// element early.
		string dataBase64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(data));
		string html = PresenterUtility.ReadEmbeddedResource("Lorvinix.SermonWriterApi.Presenter.sermon_presenter.dist.index.html");
		// Each Replace keeps the opening tag and appends the payload right after it, making it the
		// element's text; if the marker is absent from the template, nothing is inserted.
		html = html.Replace(
			"<script type=\"application/json\" id=\"sermon-config\">",
			"<script type=\"application/json\" id=\"sermon-config\">" + JsonUtility.ToJson(config));
		html = html.Replace(
			"<script type=\"application/json\" id=\"sermon-data\">",
			"<script type=\"application/json\" id=\"sermon-data\">" + dataBase64);

		return html;
	}

	/// <summary>
	/// Service items are matched to a block by BlockId and then to its slide groups by index: a
	/// block with 3 slide groups and 2 items gives the third group a null ProclaimServiceItemId.
	/// </summary>
	private static ReadOnlyCollection<PresenterSermonBlockDto> ConvertBlocksToPresenterBlocks(
		IReadOnlyList<SermonBlockDto> blocks,
		string loggingId,
		ProclaimServiceItemMapping proclaimServiceItemMapping)
	{
		List<PresenterSermonBlockDto> presenterBlocks = [];
		List<string> alerts = [];
		foreach ( SermonBlockDto sermonBlock in blocks )
		{
			// Null when there is no mapping; otherwise this block's items in their stored order,
			// which the index pairing below relies on.
			List<ProclaimServiceItem> proclaimServiceItemsForBlock = proclaimServiceItemMapping
				?.BlockServiceItems
				?.Where(x => x.BlockId == sermonBlock.Id)
				.ToList();
			List<PresenterSlideGroupDto> presenterSlideGroups = null;
			if ( sermonBlock.SlideGroups != null )
			{
				presenterSlideGroups = [];
				for ( int i = 0; i < sermonBlock.SlideGroups.Count; i++ )
				{
					var slideGroup = sermonBlock.SlideGroups[i];
					// The lifted comparison is false when the list is null, so a missing list or
					// surplus slide groups get a null service item.
					var proclaimServiceItem = proclaimServiceItemsForBlock?.Count > i ? proclaimServiceItemsForBlock[i] : null;
					presenterSlideGroups.Add(ConvertSlideGroupToPresenterSlideGroup(slideGroup, proclaimServiceItem?.ServiceItemId));
				}
			}
			presenterBlocks.Add(new PresenterSermonBlockDto
			{
				Id = sermonBlock.Id,
				Kind = sermonBlock.Kind,
				Question = sermonBlock.Question,
				Handout = sermonBlock.Handout,
				NeedsSlides = sermonBlock.NeedsSlides,
				Indent = sermonBlock.Indent,
				Content = sermonBlock.Content,
				Passage = sermonBlock.Passage,
				Clipping = sermonBlock.Clipping,
				Style = sermonBlock.Style,
				UIVersion = sermonBlock.UIVersion,
				SlideGroups = presenterSlideGroups?.ToReadOnlyCollection(),
			});
			if ( proclaimServiceItemMapping != null )
			{
				// EmptyIfNull makes null and empty count as zero, so only real count differences
				// are flagged; 3 slide groups against 2 items adds "3:2", and a null side prints
				// as "null".
				if ( proclaimServiceItemsForBlock.EmptyIfNull().Count() != presenterSlideGroups.EmptyIfNull().Count() )
				{
					alerts.Add((presenterSlideGroups?.Count.ToString() ?? "null") + ":" + (proclaimServiceItemsForBlock?.Count.ToString() ?? "null"));
				}
			}
		}

		// Counts service-item entries with a non-null BlockId that matches no block in the sermon.
		var blockIds = blocks.Select(x => x.Id).ToList();
		var deletedBlockCount = proclaimServiceItemMapping
			?.BlockServiceItems
			?.Where(x => x.BlockId != null && !blockIds.Contains(x.BlockId))
			.Count();
		if ( deletedBlockCount.HasValue && deletedBlockCount.Value > 0 )
			alerts.Add($"{deletedBlockCount} blocks (containing service items) no longer present in sermon");
		// All alerts for the call go into one Info entry tagged with loggingId, separated by
		// commas.
		if ( alerts.Count > 0 )
			Log.Info("Mismatching slide groups and service items for id " + loggingId + ": " + alerts.Join(", "));

		return presenterBlocks.ToReadOnlyCollection();
	}

	private static PresenterSlideGroupDto ConvertSlideGroupToPresenterSlideGroup(
		SlideGroupDto slideGroup,
		string proclaimServiceItemId)
	{
		return new()
		{
			Media = slideGroup.Media,
			UserEdited = slideGroup.UserEdited,
			AdditionalBlockIds = slideGroup.AdditionalBlockIds,
			PlaceholderSlideText = CreatePlaceholderSlideText(slideGroup),
			ProclaimServiceItemId = proclaimServiceItemId,
		};
	}

	private class PresenterSermonDto
	{
		public PresenterSermonContentDto Content { get; set; }
		public string ProclaimPresentationId { get; set; }
		public string Title { get; set; }
	}

	private class PresenterSermonContentDto
	{
		public ReadOnlyCollection<PresenterSermonBlockDto> Blocks { get; set; }
		public SermonInfoDto Info { get; set; }
	}

	private class PresenterSermonBlockDto
	{
		public string Id { get; set; }
		public string Kind { get; set; }
		public bool Question { get; set; }
		public bool Handout { get; set; }
		public bool NeedsSlides { get; set; }
		public int Indent { get; set; }
		public ReadOnlyCollection<SermonBlockContentItemDto> Content { get; set; }
		public SermonPassageDto Passage { get; set; }
		public SermonClippingDto Clipping { get; set; }
		public string Style { get; set; }
		public ReadOnlyCollection<PresenterSlideGroupDto> SlideGroups { get; set; }
		public int UIVersion { get; set; }
	}

	private class PresenterSlideGroupDto
	{
		public SlideGroupMediaDto Media { get; set; }
		public bool UserEdited { get; set; }
		public ReadOnlyCollection<string> AdditionalBlockIds { get; set; }
		public string PlaceholderSlideText { get; set; }
		public string ProclaimServiceItemId { get; set; }
	}

	private class AbbreviatedSlideMediaData
	{
		public ReadOnlyCollection<AbbreviatedSlideMediaField> Fields { get; set; }
	}

	private class AbbreviatedSlideMediaField
	{
		public string ValueType { get; set; }
		public string Value { get; set; }
	}

	/// <summary>
	/// Builds the placeholder text by reading each field's value, flattening rich text to plain
	/// text, trimming, dropping empty results and joining the rest with single spaces; "  Grace "
	/// and "" yield "Grace".
	/// </summary>
	private static string CreatePlaceholderSlideText(SlideGroupDto slideGroup)
	{
		// Only Fields with ValueType and Value are read from the media data; when Fields is absent
		// the whole chain returns null rather than an empty string.
		var abbreviated = slideGroup.Media.Data.ToObject<AbbreviatedSlideMediaData>();
		return abbreviated.Fields
			?.Where(x => !x.Value.IsNullOrEmpty())
			.Select(field =>
			{
				if ( field.ValueType == "richText" )
				{
					ReadOnlyCollection<RichTextElement> richText = ListUtility.CreateReadOnlyCollection<RichTextElement>();
					try
					{
						// Invalid XML leaves the empty collection in place, so the field converts
						// to an empty string and is dropped by the filter below.
						richText = RichTextSerializer.Default.ReadRichTextFromXml(field.Value);
					}
					catch ( XmlException )
					{
						// ignore invalid rich text, can't do anything about it here.
					}
					var plainTextValue = RichTextToPlainText.Convert(richText);
					return plainTextValue.Trim();
				}

				return field.Value?.Trim();
			})
			.Where(x => !x.IsNullOrEmpty())
			.Join(" ");
	}

	/// <summary>
	/// Only JsonSerializationException is caught; it is logged and turned into a null mapping, just
	/// like a missing one.
	/// </summary>
	private static ProclaimServiceItemMapping LoadProclaimServiceItemMapping(ProclaimPresentationInfo presentationInfo)
	{
		if ( presentationInfo?.ProclaimServiceItemMapping != null )
		{
			try
			{
				return presentationInfo.ProclaimServiceItemMapping.FromJson<ProclaimServiceItemMapping>();
			}
			catch ( JsonSerializationException e )
			{
				Log.Error("Could not deserialize ProclaimServiceItemMapping: " + e.Message);
			}
		}

		return null;
	}
}

/// <summary>
/// Immutable pair of a Proclaim presentation id and the raw mapping JSON, taken from the chosen
/// export.
/// </summary>
public sealed class ProclaimPresentationInfo
{
	public ProclaimPresentationInfo(string presentationId, string proclaimServiceItemMapping)
	{
		PresentationId = presentationId;
		ProclaimServiceItemMapping = proclaimServiceItemMapping;
	}

	public string PresentationId { get; }
	public string ProclaimServiceItemMapping { get; }
}
