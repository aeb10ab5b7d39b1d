/*
 * Returns the text of an embedded example data JSON resource.
 */
namespace Lorvinix.SermonWriterApi.Presenter.Examples;

public static class Static
{
	public static string GetExampleData()
	{
		return PresenterUtility.ReadEmbeddedResource("Lorvinix.SermonWriterApi.Presenter.sermon_presenter.examples.static.data.json");
	}
}
