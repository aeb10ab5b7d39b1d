// Stand-in for the outside Libronix.Utility.Logging library: writes each line to standard error.
using System;

namespace Libronix.Utility.Logging;

public static class LogManager
{
	public static Logger GetLogger(string name) => new(name);
}

public sealed class Logger(string name)
{
	public void Info(string message) => Write("INFO", message);

	public void Error(string message) => Write("ERROR", message);

	private void Write(string level, string message) => Console.Error.WriteLine($"{level} {name}: {message}");
}
