using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using PEXShared.Controls;
using PEXShared.Data;
using Weather.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Weather.Tests
{
	/// <summary>
	/// The channel as a user meets it: a fresh data folder with its settings and saved locations,
	/// the real MainForm shown, and the dialogs it opens answered the way a user would.
	/// </summary>
	public class Channel : IDisposable
	{
		public readonly string Data = Path.Combine(Path.GetTempPath(), "weather-test-" + Guid.NewGuid().ToString("N"));
		public MainForm Form;
		/// <summary>The texts of the modal dialogs answered so far, in order.</summary>
		public readonly List<string> Dialogs = new List<string>();
		readonly List<Func<Form, bool>> answers = new List<Func<Form, bool>>();
		readonly Timer answerTimer = new Timer();
		/// <summary>The WeatherServer that Served() started, else null.</summary>
		public WeatherServer.Server Server;
		bool answering;
		DateTime unansweredSince = DateTime.MaxValue;
		string unanswered;

		public Channel(params string[] settings)
		{
			Directory.CreateDirectory(Data);
			Environment.SetEnvironmentVariable("WEATHER_DATA", Data);
			File.WriteAllLines(Path.Combine(Data, "settings.txt"), settings);
			ExpressSettings.Reload();
			answerTimer.Interval = 50;
			answerTimer.Tick += delegate { AnswerOpenDialog(); };
			answerTimer.Start();
		}

		public static LocationItem Zip(string zip)
		{
			LocationItem item = new LocationItem();
			item.PostalCode = zip;
			item.Country = "US";
			return item;
		}

		/// <summary>Saves the locations as they stand, with the cache up to date for the units.</summary>
		public Channel Saved(params LocationItem[] items)
		{
			WeatherCache.Instance.Items.AddRange(items);
			WeatherCache.Instance.DefaultUnits = ExpressSettings.DefaultUnits;
			WeatherCache.SaveToCache();
			return this;
		}

		/// <summary>Starts a WeatherServer on a free loopback port, with ServerURL pointing at it.</summary>
		public Channel Served()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Server = new WeatherServer.Server();
			Server.Start(port);
			Setting("ServerURL", "http://127.0.0.1:" + port + "/");
			return this;
		}

		/// <summary>Changes a setting in the settings file.</summary>
		public void Setting(string key, string value)
		{
			ExpressSettings.Set(key, value);
			ExpressSettings.Save();
		}

		public Channel Start()
		{
			Form = new MainForm();
			Form.Show();
			Pump();
			return this;
		}

		/// <summary>Lets the form handle what is queued, for about the time given.</summary>
		public void Pump(int milliseconds = 100)
		{
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			do
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			} while (DateTime.Now < end);
		}

		/// <summary>Waits until the condition holds, pumping; fails after the timeout.</summary>
		public void Until(Func<bool> condition, int milliseconds = 10000)
		{
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			while (!condition())
			{
				Assert.True(DateTime.Now < end, "timed out");
				Pump(20);
			}
		}

		/// <summary>The next modal dialog is answered by the action; it returns true once done.</summary>
		public void Answer(Func<Form, bool> action)
		{
			answers.Add(action);
		}

		/// <summary>The next modal dialog is closed with the result (a message box's button).</summary>
		public void Answer(DialogResult result)
		{
			Answer(delegate(Form f) { f.DialogResult = result; return true; });
		}

		void AnswerOpenDialog()
		{
			if (answering)
				return;
			// the topmost: a message box over a modal form is answered first
			Form f = null;
			foreach (Form open in Application.OpenForms)
				if (open.Modal && open.Visible)
					f = open;
			if (f == null || answers.Count == 0)
			{
				// A dialog no answer was given for is cancelled after a while, and the test fails
				// instead of hanging.
				unansweredSince = f == null ? DateTime.MaxValue : unansweredSince == DateTime.MaxValue ? DateTime.Now : unansweredSince;
				if (f != null && DateTime.Now - unansweredSince > TimeSpan.FromSeconds(10))
				{
					unanswered = Text(f);
					f.DialogResult = DialogResult.Cancel;
				}
				return;
			}
			// Answered outside this tick, and taken off the queue first: Mono does not tick a timer
			// again until its tick returns, and closing a form may open the next dialog.
			answering = true;
			f.BeginInvoke(new MethodInvoker(delegate
			{
				answering = false;
				Func<Form, bool> answer = answers[0];
				answers.RemoveAt(0);
				string text = Text(f);
				Dialogs.Add(text);
				if (!answer(f))
				{
					answers.Insert(0, answer);
					Dialogs.RemoveAt(Dialogs.LastIndexOf(text));
				}
			}));
		}

		/// <summary>The title and every text a dialog shows, a message box's message included.</summary>
		public static string Text(Form f)
		{
			string text = f.Text;
			FieldInfo message = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
			if (message != null)
				text += "\n" + message.GetValue(f);
			foreach (Control c in f.Controls)
				text += "\n" + c.Text;
			return text;
		}

		public T Get<T>(string field)
		{
			return (T)Field(Form, field);
		}

		/// <summary>The value of the object's private field.</summary>
		public static object Field(object o, string name)
		{
			return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		public void Menu(string field)
		{
			Get<MenuItem>(field).PerformClick();
			Pump();
		}

		public static void Raise(Control c, string method, EventArgs e)
		{
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
		}

		/// <summary>A tap on the control at the point, in its client coordinates.</summary>
		public void Tap(Control control, int x, int y, MouseButtons button = MouseButtons.Left)
		{
			MouseEventArgs e = new MouseEventArgs(button, 1, x, y, 0);
			Raise(control, "OnMouseDown", e);
			Raise(control, "OnMouseUp", e);
			Pump();
		}

		/// <summary>A tap on the command bar's button with the text.</summary>
		public void Press(string text)
		{
			TuxedoCommandBar bar = Get<TuxedoCommandBar>("CommandBar");
			int i = 0;
			while (bar.GetItem(i).Text != text)
				i++;
			Tap(bar, bar.Width * i / bar.Count + 5, 5);
		}

		/// <summary>A key as the window delivers it: a key the form takes for itself never reaches KeyDown.</summary>
		public void Key(Keys key, bool up = true)
		{
			Message m = Message.Create(Form.Handle, 0x100, (IntPtr)key, IntPtr.Zero);
			if (!Form.PreProcessMessage(ref m))
				Raise(Form, "OnKeyDown", new KeyEventArgs(key));
			if (up)
				Raise(Form, "OnKeyUp", new KeyEventArgs(key));
			Pump();
		}

		public void Dispose()
		{
			answerTimer.Stop();
			if (Form != null && !Form.IsDisposed)
			{
				Form.CloseEx();
				Form.Dispose();
			}
			Pump(50);
			if (Server != null)
				Server.Stop();
			Environment.SetEnvironmentVariable("WEATHER_DATA", null);
			try { Directory.Delete(Data, true); } catch (IOException) { }
			Assert.True(unanswered == null, "a dialog was left unanswered: " + unanswered);
		}
	}
}
