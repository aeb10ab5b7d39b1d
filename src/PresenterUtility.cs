/*
 * Reads a manifest resource of this assembly by its full name and returns its entire text through
 * a StreamReader.
 */
using System.IO;
using System.Reflection;

namespace Lorvinix.SermonWriterApi.Presenter;

internal static class PresenterUtility
{
	public static string ReadEmbeddedResource(string name)
	{
		using Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
		using StreamReader streamReader = new(stream);
		return streamReader.ReadToEnd();
	}
}
