// Stand-in for the host application that loads the weather channel: it creates the channel's
// MainForm, hands it the saved location named by the first argument (if any), offers a common
// service that prints each call it gets, runs the form and prints its ReturnType at the end.
using System;
using System.Windows.Forms;
using PEXShared.Data;
using PEXShared.Forms;
using PEXShared.Interfaces;
using PEXShared.Miscellaneous;
using Weather.Forms;

namespace Host
{
	public class PrintingCommonService : IProvideCommonService
	{
		public void ChannelFormReady(string channel, BaseForm form)
		{
			Console.WriteLine("ChannelFormReady {0}", channel);
		}

		public void ChannelFormClosing(BaseForm form)
		{
			Console.WriteLine("ChannelFormClosing");
		}

		public void ShareContent(BaseForm form, ShareContext context, object content)
		{
			Console.WriteLine("ShareContent {0} {1}", context, content == null ? "(nothing)" : content.GetType().Name);
			if (content != null)
				foreach (System.Reflection.FieldInfo f in content.GetType().GetFields())
					Console.WriteLine("  {0} = {1}", f.Name, f.GetValue(content));
		}
	}

	static class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			Utility.CommonService = new PrintingCommonService();
			MainForm form = new MainForm();
			if (args.Length > 0)
			{
				LocationItem initial = WeatherCache.Instance.Items.Find(delegate(LocationItem i) { return string.Equals(i.LocationDesc, args[0], StringComparison.OrdinalIgnoreCase); });
				if (initial != null)
					form.Properties["InitialLocation"] = initial;
				else
					Console.WriteLine("No saved location {0}", args[0]);
			}
			Application.Run(form);
			Console.WriteLine("ReturnType {0}", form.ReturnType);
		}
	}
}
