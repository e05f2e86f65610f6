// Stand-in for the weather server: serves on 127.0.0.1, on the port given as the first argument
// (8780 by default), until it is stopped.
using System;
using System.Threading;

namespace WeatherServer
{
	static class Program
	{
		static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8780;
			new Server().Start(port);
			Console.WriteLine("WeatherServer on http://127.0.0.1:{0}/", port);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
