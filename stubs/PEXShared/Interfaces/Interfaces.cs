// Part of the PEXShared stand-in: the interfaces the host's controls and channels share.
using System.Drawing;
using System.Windows.Forms;
using PEXShared.Forms;

namespace PEXShared.Interfaces
{
	/// <summary>A control that takes part in keyboard focus moves; each Move returns false at its edge.</summary>
	public interface ISupportTabbing
	{
		bool MoveUp();
		bool MoveDown();
		bool MoveLeft(bool bRocker);
		bool MoveRight(bool bRocker);
		bool Action();
		bool SetFocus();
		bool LoseFocus();
		bool HandleKey(KeyEventArgs e);
	}

	public interface IExposeSimpleSelector
	{
		int SelectedIndex { get; }
		int Index { get; }
		int ItemCount { get; }
		bool HasFocus { get; }
		object GetItem(int index);
	}

	public interface ISupportSimpleSelector
	{
		void Initialize(IExposeSimpleSelector control);
		int HitTest(Point pt);
		void OnMouseUp(MouseEventArgs e);
		void OnMouseDn(MouseEventArgs e);
		void Render(Graphics g, Rectangle rc);
	}

	public interface ISupportGetTickerText
	{
		string GetTickerText();
	}

	public enum ShareContext { Item, List }

	/// <summary>What the host offers every channel.</summary>
	public interface IProvideCommonService
	{
		void ChannelFormReady(string channel, BaseForm form);
		void ChannelFormClosing(BaseForm form);
		void ShareContent(BaseForm form, ShareContext context, object content);
	}
}
