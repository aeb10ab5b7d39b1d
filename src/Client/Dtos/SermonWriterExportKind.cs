using System;

namespace Lorvinix.SermonWriterApi.Client.Dtos;

public enum SermonWriterExportKind
{
	ProclaimPresentation,
}

public static class SermonWriterExportKindMapper
{
	/// <summary>
	/// The string an export's Kind holds for the given kind.
	/// </summary>
	public static string Map(SermonWriterExportKind kind) => kind switch
	{
		SermonWriterExportKind.ProclaimPresentation => "proclaimPresentation",
		_ => throw new ArgumentOutOfRangeException(nameof( kind )),
	};
}
