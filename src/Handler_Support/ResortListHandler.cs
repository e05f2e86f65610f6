/*
 * A list handler that shows resorts as bold "Name, State_CC" rows. InitializeItems replaces the
 * handler's items with the given list. OnDrawItem draws each row inside a rectangle narrowed on
 * both sides, with a separator line along its bottom edge.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using PEXShared.Data;
using Weather.Data;

using PEXShared.Miscellaneous;
using PEXShared.Handler_Support;

namespace Weather.Handler_Support
{
	/// <summary>
	/// Summary description for ResortListHandler.
	/// </summary>
	public class ResortListHandler : BaseListHandler
	{
		public void InitializeItems(System.Collections.Generic.List<ResortListItem> resorts)
		{
			Clear();
            foreach(ResortListItem item in resorts)
                _Items.Add(item);
		}
		public override string ToString()
		{
			return "ResortListHandler";
		}

		protected override void OnDrawItem(Graphics g, Rectangle rc, int ndx, int OrigNdx)
		{
            // An entry that is not a ResortListItem is left undrawn.
            ResortListItem item = _Items[ndx] as ResortListItem;
            if (item == null)
                return;

			// inset the rect a bit
			rc.Inflate(-Configuration.ScaleX(2), 0);

			g.DrawString(String.Format("{0}, {1}", item.Name, item.State_CC), Constants.FontBold, Constants.BlackBrush, rc);
			g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom-1, rc.Right, rc.Bottom-1);
		}
	}
}
