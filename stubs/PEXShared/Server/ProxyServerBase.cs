// Part of the PEXShared stand-in: a request to the weather server. The address is the ServerURL
// setting plus the page; Execute fetches the reply into dataStream, and ProcessResponse reads it.
using System;
using System.IO;
using System.Net;
using System.Text;
using PEXShared.Data;

namespace PEXShared.Server
{
	public delegate void ProxyRequestCompleted(object sender);

	public class ProxyServerBase
	{
		/// <summary>Empty after a request that went well; else what went wrong.</summary>
		public static string LastError = string.Empty;

		protected string delimiter = "~";
		protected string BasePage = string.Empty;
		protected Stream dataStream;

		protected virtual string ConstructURL()
		{
			string url = ExpressSettings.ServerURL;
			return (url.EndsWith("/") ? url : url + "/") + BasePage;
		}

		/// <summary>The command and the parameters every request carries.</summary>
		protected string ConstructCommonURLComponents(string command)
		{
			return "cmd=" + command + "&units=" + Uri.EscapeDataString(ExpressSettings.DefaultUnits) +
				"&lang=" + Uri.EscapeDataString(ExpressSettings.Language);
		}

		/// <summary>The stream's text from its current position; null for no stream. With close,
		/// the stream is closed afterwards.</summary>
		protected string ConvertStreamToString(Stream stream, bool close)
		{
			if (stream == null)
				return null;
			string s = new StreamReader(stream, Encoding.UTF8).ReadToEnd();
			if (close)
				stream.Close();
			return s;
		}

		/// <summary>Fetches the reply. A failure leaves dataStream null and says why in LastError.</summary>
		public virtual void Execute()
		{
			LastError = string.Empty;
			dataStream = null;
			try
			{
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(ConstructURL());
				request.Timeout = 30000;
				using (WebResponse response = request.GetResponse())
				using (Stream s = response.GetResponseStream())
				{
					MemoryStream ms = new MemoryStream();
					s.CopyTo(ms);
					ms.Position = 0;
					dataStream = ms;
				}
			}
			catch (WebException e)
			{
				// a server that answers an error says why in its reply's text
				LastError = e.Response == null ? e.Message : ConvertStreamToString(e.Response.GetResponseStream(), true);
			}
			catch (Exception e)
			{
				LastError = e.Message;
			}
		}

		public virtual bool ProcessResponse()
		{
			return dataStream != null;
		}
	}
}
