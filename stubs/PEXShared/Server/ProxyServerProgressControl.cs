// Part of the PEXShared stand-in: the progress line docked on a form while a request runs off the
// UI thread; ProxyRequestCompleted is raised on the UI thread when the reply is in.
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using PEXShared.Miscellaneous;

namespace PEXShared.Server
{
	public class ProxyServerProgressControl : UserControl
	{
		ProxyServerBase proxyServer;
		System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
		int dots;

		public event ProxyRequestCompleted ProxyRequestCompleted;

		public ProxyServerProgressControl(Form owner, ProxyServerBase proxyServer)
		{
			this.proxyServer = proxyServer;
			Height = Constants.FontNormalHeight + 6;
			BackColor = Color.LightYellow;
			timer.Interval = 300;
			timer.Tick += delegate { dots = (dots + 1) % 4; Invalidate(); };
		}

		public ProxyServerBase ProxyServer { get { return proxyServer; } }

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			timer.Start();
			Thread worker = new Thread(delegate()
			{
				proxyServer.Execute();
				try
				{
					BeginInvoke(new MethodInvoker(Completed));
				}
				catch (InvalidOperationException)
				{
					// the form went away before the reply came
				}
			});
			worker.IsBackground = true;
			worker.Start();
		}

		void Completed()
		{
			timer.Stop();
			if (ProxyRequestCompleted != null)
				ProxyRequestCompleted(this);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.DrawString("Contacting server" + new string('.', dots), Constants.FontNormal, Constants.BlackBrush, 4, 3);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				timer.Dispose();
			base.Dispose(disposing);
		}
	}
}
