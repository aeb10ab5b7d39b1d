/*
 * Pairs sermon block ids with Proclaim service item ids, read from an export's mapping JSON.
 */
using System.Collections.Generic;

namespace Lorvinix.SermonWriterApi.Client.Dtos;

public sealed class ProclaimServiceItemMapping
{
	public IReadOnlyList<ProclaimServiceItem> BlockServiceItems { get; set; }
}

public sealed class ProclaimServiceItem
{
	public string BlockId { get; set; }
	public string ServiceItemId { get; set; }
}
