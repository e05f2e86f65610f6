// Stand-in for the weather server: an HTTP server on 127.0.0.1 that answers the pages the weather
// channel asks for, from its data file of places (places.txt beside the program). Each page is a
// handler in Pages under its name, the URL's path.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace WeatherServer
{
	/// <summary>What a page answers.</summary>
	public class Reply
	{
		public int Status = 200;
		public string ContentType = "text/plain; charset=utf-8";
		public byte[] Body;

		public static Reply Text(string text, int status = 200)
		{
			Reply reply = new Reply();
			reply.Status = status;
			reply.Body = Encoding.UTF8.GetBytes(text);
			return reply;
		}
	}

	public class Server
	{
		HttpListener listener;
		public readonly Atlas Atlas;
		public readonly Dictionary<string, Func<NameValueCollection, Reply>> Pages =
			new Dictionary<string, Func<NameValueCollection, Reply>>(StringComparer.OrdinalIgnoreCase);

		public Server() : this(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "places.txt")) { }

		public Server(string dataFile)
		{
			Atlas = new Atlas(dataFile);
			Pages["express30_supercall.php"] = new Supercall(Atlas).Answer;
			Pages["express30_weather.php"] = new Radar(Atlas).Answer;
			Pages["express30_ski_reports.php"] = new SkiReports(Atlas).Answer;
		}

		public void Start(int port)
		{
			listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			Thread thread = new Thread(Listen);
			thread.IsBackground = true;
			thread.Start();
		}

		public void Stop()
		{
			listener.Close();
		}

		void Listen()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;		// stopped
				}
				ThreadPool.QueueUserWorkItem(delegate { Answer(context); });
			}
		}

		void Answer(HttpListenerContext context)
		{
			string page = context.Request.Url.AbsolutePath.TrimStart('/');
			Func<NameValueCollection, Reply> handler;
			Reply reply;
			try
			{
				reply = Pages.TryGetValue(page, out handler) ? handler(context.Request.QueryString) : Reply.Text("NO SUCH PAGE.", 404);
			}
			catch (Exception e)
			{
				reply = Reply.Text("SERVER ERROR: " + e.Message, 500);
			}
			try
			{
				context.Response.StatusCode = reply.Status;
				context.Response.ContentType = reply.ContentType;
				context.Response.ContentLength64 = reply.Body.Length;
				context.Response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
				context.Response.Close();
			}
			catch (Exception)
			{
				// the client went away
			}
		}
	}
}
