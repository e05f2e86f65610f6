// Part of the PEXShared stand-in: the fonts, brushes and pens every channel draws with, and the
// device the channel runs on (settings.txt: ScreenWidth, ScreenHeight, Scale, IsPocketPC,
// UseMotoQLogic, IsSmartphone).
using System.Drawing;
using System.Windows.Forms;
using PEXShared.Data;

namespace PEXShared.Miscellaneous
{
	public static class Constants
	{
		public static readonly Font FontNormal = new Font("Tahoma", 9f);
		public static readonly Font FontBold = new Font("Tahoma", 9f, FontStyle.Bold);
		public static readonly Font FontSmall = new Font("Tahoma", 8f);
		public static readonly Font FontSmallBold = new Font("Tahoma", 8f, FontStyle.Bold);
		public static readonly int FontNormalHeight = FontNormal.Height;
		public static readonly int FontBoldHeight = FontBold.Height;
		public static readonly int FontSmallHeight = FontSmall.Height;
		public static readonly int CXVSCROLL = SystemInformation.VerticalScrollBarWidth;

		public static readonly SolidBrush BlackBrush = new SolidBrush(Color.Black);
		public static readonly SolidBrush RedBrush = new SolidBrush(Color.Red);
		public static readonly SolidBrush GrayBrush = new SolidBrush(Color.Gray);
		public static readonly SolidBrush WhiteBrush = new SolidBrush(Color.White);
		public static readonly Brush ShadingBrush = new SolidBrush(Color.FromArgb(181, 205, 236));
		public static readonly Brush InactiveShadingBrush = new SolidBrush(Color.FromArgb(220, 220, 220));
		public static readonly Pen WhitePen = new Pen(Color.White);
		public static readonly Pen SeparatorLinePen = new Pen(Color.FromArgb(200, 200, 200));
	}

	public static class Configuration
	{
		public static int ScreenWidth { get { return ExpressSettings.GetInt("ScreenWidth", 240); } }
		public static int ScreenHeight { get { return ExpressSettings.GetInt("ScreenHeight", 320); } }
		static int Scale { get { return ExpressSettings.GetInt("Scale", 1); } }

		public static int ScaleX(int x) { return x * Scale; }
		public static int ScaleY(int y) { return y * Scale; }

		public static bool IsPocketPC { get { return ExpressSettings.GetBool("IsPocketPC", true); } }
		public static bool UseMotoQLogic { get { return ExpressSettings.GetBool("UseMotoQLogic", false); } }
		public static bool IsSmartphone { get { return ExpressSettings.GetBool("IsSmartphone", false); } }
		public static bool IsLandscapeScreen { get { return ScreenWidth > ScreenHeight; } }
		public static bool IsPortraitScreen { get { return ScreenHeight >= ScreenWidth; } }
		/// <summary>Whether a channel form is the active window.</summary>
		public static bool IsAppActive;
	}

	/// <summary>Draws into an off-screen bitmap, then copies it to the screen in one go.</summary>
	public class DBGraphics
	{
		Bitmap bitmap;
		public Graphics g;

		public bool CreateDoubleBuffer(Graphics target, int width, int height)
		{
			Dispose();
			if (width <= 0 || height <= 0)
				return false;
			bitmap = new Bitmap(width, height);
			g = Graphics.FromImage(bitmap);
			return true;
		}

		public bool CanDoubleBuffer()
		{
			return g != null;
		}

		public void Render(Graphics target)
		{
			if (bitmap != null)
				target.DrawImage(bitmap, 0, 0);
		}

		public void Dispose()
		{
			if (g != null)
				g.Dispose();
			if (bitmap != null)
				bitmap.Dispose();
			g = null;
			bitmap = null;
		}
	}
}
