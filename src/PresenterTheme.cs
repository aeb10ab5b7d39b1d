/*
 * Selectable presenter themes; PresenterConfig.Theme holds one or stays null when unset.
 */
namespace Lorvinix.SermonWriterApi.Presenter;

public enum PresenterTheme
{
	Light = 0,
	Dark = 1,
	System = 2
};
