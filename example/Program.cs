using System;
using System.IO;
using Libronix.Utility.Json;
using Lorvinix.SermonWriterApi.Client.Dtos;
using Lorvinix.SermonWriterApi.Presenter;
using Lorvinix.SermonWriterApi.Presenter.Examples;

// Writes the presenter page to standard output: for the bundled example data with no argument,
// else for the SermonContentDto JSON file named, titled by the second argument or the file's name.
var config = new PresenterConfig { Theme = PresenterTheme.System, Culture = "en-US" };
if ( args.Length == 0 )
{
	Console.Write(PresenterView.CreatePresenterViewHtml(Static.GetExampleData(), config));
}
else
{
	var sermonContent = File.ReadAllText(args[0]).FromJson<SermonContentDto>();
	string title = args.Length > 1 ? args[1] : Path.GetFileNameWithoutExtension(args[0]);
	Console.Write(PresenterView.CreatePresenterViewHtml(sermonContent, title, args[0], config));
}
