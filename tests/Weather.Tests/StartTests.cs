/*
 * Checks the channel's first screen: the saved-location list, the message for no locations,
 * leaving through Page One, the About, Help and Settings dialogs, and arrow keys on the list. Each
 * test starts a fresh Channel, usually with saved Zip locations, and queues dialog answers with
 * Answer before the menu or key that shows the dialog.
 */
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
	
		[Fact]
		public void PageOneFromMenuAndCommandBarClosesTheChannelAndSavesTheCache()
		{
			using (Channel c = new Channel().Saved(Channel.Zip("10001")).Start())
			{
				// The cache file is deleted first, so finding it afterwards shows that Page One
				// wrote it.
				System.IO.File.Delete(System.IO.Path.Combine(c.Data, "weathercache.xml"));
				c.Menu("menuPageOne");
				Assert.False(c.Form.Visible);
				Assert.Equal(PEXShared.Forms.CommonViewType.PageOne, c.Form.ReturnType);
				Assert.True(System.IO.File.Exists(System.IO.Path.Combine(c.Data, "weathercache.xml")));
			}
			using (Channel c = new Channel().Saved(Channel.Zip("10001")).Start())
			{
				// A tap at 5, 5 hits the command bar's first item, Page One.
				c.Tap(c.Get<TuxedoCommandBar>("CommandBar"), 5, 5);
				Assert.False(c.Form.Visible);
			}
		}

		[Fact]
		public void AboutHelpAndSettingsOpenTheirDialogs()
		{
			using (Channel c = new Channel().Saved(Channel.Zip("10001")).Start())
			{
				// Three answers queued in order, one each for About, Help and Settings; the
				// Settings answer clears the toolbar box and accepts.
				c.Answer(DialogResult.OK);
				c.Menu("menuAbout");
				c.Answer(DialogResult.Cancel);
				c.Menu("menuHelp");
				c.Answer(delegate(Form f)
				{
					((CheckBox)f.Controls["toolbar"]).Checked = false;
					f.DialogResult = DialogResult.OK;
					return true;
				});
				c.Menu("menuExpressSettings");
				// Dialogs[0] and Dialogs[1] hold the About and Help texts in menu order, and the
				// cleared box both hides the bar and is stored in ExpressSettings.
				Assert.Contains("Weather channel", c.Dialogs[0]);
				Assert.Contains("Delete Location: removes the selected location", c.Dialogs[1]);
				Assert.False(c.Get<TuxedoCommandBar>("CommandBar").Visible);
				Assert.False(ExpressSettings.ShowToolbar);
			}
		}

		[Fact]
		public void ArrowKeysMoveTheSelectionAndReturnOpensTheLocation()
		{
			using (Channel c = new Channel().Saved(Channel.Zip("10001"), Channel.Zip("60601")).Start())
			{
				LocationListHandler list = c.Get<LocationListHandler>("locationsListHdlr");
				c.Key(Keys.Down);
				Assert.Equal("60601", list.GetSelectedItem().ToString());
				c.Key(Keys.Up);
				Assert.Equal("10001", list.GetSelectedItem().ToString());
				// No declines the fetch, and the question names the selected location.
				c.Answer(DialogResult.No);
				c.Key(Keys.Return);
				Assert.Contains("There is no weather data for 10001. Get it now?", c.Dialogs[0]);
			}
		}
	}
}
