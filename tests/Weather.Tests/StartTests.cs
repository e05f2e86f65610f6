using System.Windows.Forms;
using PEXShared.Controls;
using PEXShared.Data;
using Weather.Handler_Support;
using Xunit;

namespace Weather.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartWithSavedLocationsListsThemWithTheFirstSelected()
		{
			using (Channel c = new Channel().Saved(Channel.Zip("10001"), Channel.Zip("60601")).Start())
			{
				LocationListHandler list = c.Get<LocationListHandler>("locationsListHdlr");
				Assert.Equal(2, list.GetNumItems());
				Assert.Equal("10001", ((LocationItem)list.GetSelectedItem()).LocationDesc);
				Assert.Equal("My Weather", c.Form.Text);
				TuxedoCommandBar bar = c.Get<TuxedoCommandBar>("CommandBar");
				Assert.True(bar.Visible);
				Assert.Equal(new[] { "Page One", "Update", "New" }, new[] { bar.GetItem(0).Text, bar.GetItem(1).Text, bar.GetItem(2).Text });
			}
		}

		[Fact]
		public void StartWithNoLocationsSaysSo()
		{
			using (Channel c = new Channel())
			{
				c.Answer(DialogResult.OK);
				c.Start();
				Assert.Contains("You have no saved locations", c.Dialogs[0]);
				Assert.True(c.Get<RenderedListControl>("LocationsList").Visible);
			}
		}
	}
}
