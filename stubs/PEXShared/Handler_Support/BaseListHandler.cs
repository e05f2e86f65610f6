// Part of the PEXShared stand-in: what a RenderedListControl draws through. A handler holds the
// rows, the selected index and, for a list that shows ads, the ad that occupies row 0.
using System.Collections.Generic;
using System.Drawing;
using PEXShared.Data;
using PEXShared.Miscellaneous;

namespace PEXShared.Handler_Support
{
	public class BaseListHandler
	{
		protected List<object> _Items = new List<object>();
		protected int _Index;
		protected int _ItemSize = Constants.FontNormalHeight + Configuration.ScaleY(6);
		AdvertisingItem adItem;

		/// <summary>The ad shown in row 0; null shows none.</summary>
		protected AdvertisingItem AdItem
		{
			get { return adItem; }
			set { adItem = value; }
		}

		protected virtual void GetNextAd() { }

		public bool ShowAd() { return adItem != null; }
		public void RefreshAd() { GetNextAd(); }
		public void CountAdImpression()
		{
			if (ShowAd())
				adItem.Impression();
		}

		/// <summary>The ad when row 0 holds one, else the selected row's item.</summary>
		public object GetSelectedItem() { return GetItem(_Index); }
		public void SetSelectedIndex(int index) { _Index = index; }
		public int GetSelectedIndex() { return _Index; }

		protected void Clear()
		{
			_Items.Clear();
			_Index = 0;
		}

		public virtual object GetItem(int ndx)
		{
			return ndx >= 0 && ndx < _Items.Count ? _Items[ndx] : null;
		}

		public virtual int GetNumItems() { return _Items.Count; }
		public virtual int GetItemSize(int ndx) { return _ItemSize; }

		public virtual int GetTotalHeight()
		{
			int total = 0;
			for (int i = 0; i < GetNumItems(); i++)
				total += GetItemSize(i);
			return total;
		}

		/// <summary>Draws the ad in row 0 when there is one; every other row goes to OnDrawItem
		/// with its index less the ad row, and with its list row.</summary>
		public virtual void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
		{
			if (ShowAd() && ndx == 0)
			{
				g.DrawString(adItem.adText, Constants.FontBold, Constants.BlackBrush, new RectangleF(rc.X + 2, rc.Y, rc.Width - 4, rc.Height));
				g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
				return;
			}
			OnDrawItem(g, rc, ShowAd() ? ndx - 1 : ndx, ndx);
		}

		protected virtual void OnDrawItem(Graphics g, Rectangle rc, int ndx, int OrigNdx)
		{
			object item = GetItem(OrigNdx);
			StringFormat fmt = new StringFormat();
			fmt.LineAlignment = StringAlignment.Center;
			g.DrawString(item == null ? string.Empty : item.ToString(), Constants.FontNormal, Constants.BlackBrush,
				new RectangleF(rc.X + Configuration.ScaleX(4), rc.Y, rc.Width - Configuration.ScaleX(4), rc.Height), fmt);
		}
	}

	/// <summary>A plain list of texts.</summary>
	public class DefaultListHandler : BaseListHandler
	{
		public void AddItem(string text) { _Items.Add(text); }

		protected override void OnDrawItem(Graphics g, Rectangle rc, int ndx, int OrigNdx)
		{
			base.OnDrawItem(g, rc, ndx, OrigNdx);
			g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
		}
	}

	/// <summary>The entries of a popup menu, in the order they were added.</summary>
	public class PopupMenuHandler : BaseListHandler
	{
		public bool DrawItemSeparators;

		public void AddItem(string text) { _Items.Add(text); }

		protected override void OnDrawItem(Graphics g, Rectangle rc, int ndx, int OrigNdx)
		{
			base.OnDrawItem(g, rc, ndx, OrigNdx);
			if (DrawItemSeparators)
				g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
		}
	}
}
