namespace Lorvinix.SermonWriterApi.Presenter;

/// <summary>
/// Serialized as JSON into the page's config script element; CreateHtml trims a trailing slash from
/// both URLs first.
/// </summary>
public sealed class PresenterConfig
{
	/// <summary>
	/// The API base URL to connect to for requesting sermon information.
	/// </summary>
	public string ApiBaseUrl { get; set; }

	/// <summary>
	/// The API base URL to connect to for requesting proclaim services information or
	///   communicate with the Proclaim Remote.
	/// </summary>
	public string ProclaimServicesBaseUrl { get; set; }

	/// <summary>
	/// The user-specified preferred theme for the presenter.
	/// </summary>
	public PresenterTheme? Theme { get; set; }

	/// <summary>
	/// The culture code (e.g., "en-US", "es", "pt").
	/// </summary>
	public string Culture { get; set; }

	/// <summary>
	/// User id
	/// </summary>
	public string UserIdHint { get; set; }
}
