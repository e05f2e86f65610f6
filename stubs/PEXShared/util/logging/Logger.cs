// Part of the PEXShared stand-in: logging, written to standard error when the LOG setting is on
// (severe always).
using System;
using PEXShared.Data;

namespace PEXShared.util.logging
{
	public class Level
	{
		public static readonly Level SEVERE = new Level("SEVERE");
		public static readonly Level INFO = new Level("INFO");
		readonly string name;
		Level(string name) { this.name = name; }
		public override string ToString() { return name; }
	}

	public class Logger
	{
		public static readonly Logger global = new Logger("global");
		readonly string name;

		public Logger(string name) { this.name = name; }

		public void log(Level level, string format, object[] args)
		{
			if (level == Level.SEVERE || ExpressSettings.GetBool("LOG", false))
				Console.Error.WriteLine("{0} {1} {2}: {3}", DateTime.Now.ToString("HH:mm:ss"), level, name, string.Format(format, args));
		}

		public void info(string message) { log(Level.INFO, "{0}", new object[] { message }); }
		public void severe(string message) { log(Level.SEVERE, "{0}", new object[] { message }); }
	}

	public class LogManager
	{
		static readonly LogManager manager = new LogManager();
		readonly System.Collections.Generic.Dictionary<string, Logger> loggers = new System.Collections.Generic.Dictionary<string, Logger>();

		public static LogManager getLogManager() { return manager; }

		public Logger getLogger(string name)
		{
			Logger logger;
			if (!loggers.TryGetValue(name, out logger))
				loggers[name] = logger = new Logger(name);
			return logger;
		}
	}
}
