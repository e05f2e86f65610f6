/*
 * Tests adding, editing and deleting saved locations through the location dialog, which the
 * harness timer answers while the dialog is modal. LocationForm wraps that open form: Do runs a
 * script of key names, typed text and list picks, Editor finds the visible field of a type, and Ok
 * and Cancel click the first and second menu items. Each test queues its answers before the
 * command that opens the dialog, because an answer is only taken when a modal form is showing. The
 * list is then read through the private locationsListHdlr.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PEXShared.Controls;
using PEXShared.Data;
using PEXShared.Server;
using Weather.Handler_Support;
using Weather.Server;
using Xunit;

namespace Weather.Tests
{
	/// <summary>The location form as a user meets it: keys go through the form, text into the field being edited.</summary>
	class LocationForm
	{
		readonly Form form;

		public LocationForm(Form form) { this.form = form; }

		/// <summary>Steps split by ';': a key name, "=text" typed into the field, "@entry" picked in the open list.</summary>
		public LocationForm Do(string steps)
		{
			// For example "Down;Return;=Boston" raises Down and Return on the form and then sets
			// the visible text box to Boston. Text is assigned directly, so no key press events
			// reach the field, and Enum.Parse throws on a name that is not a Keys value.
			foreach (string step in steps.Split(';'))
			{
				if (step.StartsWith("="))
					Editor<TextBox>().Text = step.Substring(1);
				else if (step.StartsWith("@"))
					Editor<ExpressComboBox>().SelectedIndex = Editor<ExpressComboBox>().Items.IndexOf(step.Substring(1));
				else
					Channel.Raise(form, "OnKeyDown", new KeyEventArgs((Keys)Enum.Parse(typeof(Keys), step)));
			}
			return this;
		}

		public T Editor<T>() where T : Control
		{
			// Looks only one level inside each top-level control and returns the first visible
			// match, or null.
			foreach (Control rc in form.Controls)
				foreach (Control c in rc.Controls)
					if (c is T && c.Visible)
						return (T)c;
			return null;
		}

		/// <summary>Whether the field being edited refuses the typed character.</summary>
		public bool Refuses(char ch)
		{
			// Raises KeyPress on the visible text box and reports whether its handler marked the
			// character handled.
			KeyPressEventArgs e = new KeyPressEventArgs(ch);
			Channel.Raise(Editor<TextBox>(), "OnKeyPress", e);
			return e.Handled;
		}

		/// <summary>
		/// Both return true, so they can end an Answer action; an action that returns false is put
		/// back at the head of the queue.
		/// </summary>
		public bool Ok() { form.Menu.MenuItems[0].PerformClick(); return true; }
		public bool Cancel() { form.Menu.MenuItems[1].PerformClick(); return true; }

	}

	public class LocationTests
	{
		static string[] Listed(Channel c)
		{
			LocationListHandler list = c.Get<LocationListHandler>("locationsListHdlr");
			// Descriptions of all listed locations, in list order.
			return Enumerable.Range(0, list.GetNumItems()).Select(i => ((LocationItem)list.GetItem(i)).LocationDesc).ToArray();
		}

		static string Selected(Channel c)
		{
			return ((LocationItem)c.Get<LocationListHandler>("locationsListHdlr").GetSelectedItem()).LocationDesc;
		}


		[Fact]
		public void NewFromTheCommandBarAddsTheZipSelected()
		{
			using (Channel c = new Channel().Saved(Channel.Zip("10001")).Start())
			{
				c.Answer(f => new LocationForm(f).Do("=90210").Ok());
				// The command bar button at x 200 opens New Location; the typed zip becomes the
				// second location and is selected.
				c.Tap(c.Get<TuxedoCommandBar>("CommandBar"), 200, 5);
				Assert.StartsWith("New Location", c.Dialogs[0]);
				Assert.Equal(new[] { "10001", "90210" }, Listed(c));
				Assert.Equal("90210", Selected(c));
			}
		}

		[Fact]
		public void NewFromTheMenuWithNoLocationYetTakesTheZipSetting()
		{
			using (Channel c = new Channel("ZIP=12345"))
			{
				// With no saved location, starting opens a dialog that OK closes; the New form
				// then comes up already holding the ZIP setting, so Ok alone adds 12345.
				c.Answer(DialogResult.OK);
				c.Start();
				c.Answer(f => new LocationForm(f).Ok());
				c.Menu("menuNewLocation");
				Assert.Equal("12345", Selected(c));
			}
		}

		[Fact]
		public void NewByCityAndStateInTheUs()
		{
			using (Channel c = new Channel().Saved(Channel.Zip("10001")).Start())
			{
				c.Answer(f => new LocationForm(f).Do("Down;Return;=Boston;Down;Return;@Massachusetts;Return").Ok());
				c.Menu("menuNewLocation");
				Assert.Equal("Boston, MA", Selected(c));
			}
		}

		[Fact]
		public void NewByCityAndCountryElsewhere()
		{
			using (Channel c = new Channel().Saved(Channel.Zip("10001")).Start())
			{
				c.Answer(f => new LocationForm(f).Do("Down;Down;Down;Return;@France;Return;Up;Up;Return;=Paris").Ok());
				c.Menu("menuNewLocation");
				Assert.Equal("Paris, FR", Selected(c));
			}
		}

		/// <summary>
		/// When both a zip and a city are given, a second dialog asks which to use. Yes shows the
		/// city and state and sets UseCityState; No keeps the postal code, shown with its country.
		/// </summary>
		[Theory]
		[InlineData("=02134;Down;Return;=Boston;Down;Return;@Massachusetts;Return", DialogResult.Yes, "Use the city and state?", "Boston, MA")]
		[InlineData("=75001;Down;Return;=Paris;Down;Down;Return;@France;Return", DialogResult.No, "Use the city?", "75001, FR")]
		public void ZipAndCityBothGivenAskWhichIsUsed(string steps, DialogResult answer, string question, string shown)
		{
			using (Channel c = new Channel().Saved(Channel.Zip("10001")).Start())
			{
				c.Answer(f => new LocationForm(f).Do(steps).Ok());
				c.Answer(answer);
				c.Menu("menuNewLocation");
				Assert.Contains(question, c.Dialogs[1]);
				Assert.Equal(shown, Selected(c));
				Assert.Equal(answer == DialogResult.Yes, WeatherCache.Instance.Items[1].UseCityState);
			}
		}

		/// <summary>
		/// Each invalid entry brings a message box (Dialogs[1]), after which the New Location form
		/// is still open and is cancelled as Dialogs[2], leaving only the first location.
		/// </summary>
		[Theory]
		[InlineData("Up;Down;Return", "Please enter the name of a ski resort.")]
		[InlineData("Down", "Please enter a ZIP or postal code, or a city and a state.")]
		[InlineData("=123", "A US ZIP code has 5 digits.")]
		[InlineData("Down;Down;Down;Return;@France;Return", "Please enter a postal code or a city.")]
		public void EachCheckIsShownAndTheFormKeptOpen(string steps, string message)
		{
			using (Channel c = new Channel().Saved(Channel.Zip("10001")).Start())
			{
				c.Answer(f => new LocationForm(f).Do(steps).Ok());
				c.Answer(DialogResult.OK);
				c.Answer(f => new LocationForm(f).Cancel());
				c.Menu("menuNewLocation");
				Assert.Contains(message, c.Dialogs[1]);
				Assert.StartsWith("New Location", c.Dialogs[2]);
				Assert.Equal(new[] { "10001" }, Listed(c));
			}
		}

		[Fact]
		public void LeavingTheCountryFieldSetsTheZipRule()
		{
			using (Channel c = new Channel().Saved(Channel.Zip("10001")).Start())
			{
				object[] seen = null;
				c.Answer(delegate(Form f)
				{
					LocationForm form = new LocationForm(f);
					int usLimit = form.Editor<TextBox>().MaxLength;
					bool usLetters = !form.Refuses('a');
					// Records the postal field under US and then France: 5 characters with letters
					// refused, then 10 with letters allowed. Switching back to US clears the text
					// typed while France was chosen.
					form.Do("Down;Down;Down;Return;@France;Return;Up;Up;Up;Return");
					int frLimit = form.Editor<TextBox>().MaxLength;
					bool frLetters = !form.Refuses('a');
					form.Do("=SW1A1AA;Down;Down;Down;Return;@United States;Return;Up;Up;Up;Return");
					seen = new object[] { usLimit, usLetters, frLimit, frLetters, form.Editor<TextBox>().Text };
					return form.Cancel();
				});
				c.Menu("menuNewLocation");
				Assert.Equal(new object[] { 5, false, 10, true, "" }, seen);
			}
		}

		[Fact]
		public void NewSkiReportByResortStartsTheResortSearch()
		{
			// Nothing in the test serves port 1, so only the start of the resort search is
			// checked. PerformClick is called directly rather than through Menu, which would pump
			// messages before ProxyServer is read.
			using (Channel c = new Channel("ServerURL=http://127.0.0.1:1/").Saved(Channel.Zip("10001")).Start())
			{
				c.Answer(f => new LocationForm(f).Do("Up;Down;Return;Down;Return;=Vail").Ok());
				c.Get<MenuItem>("menuNewLocation").PerformClick();
				Assert.Equal("Vail", Selected(c));
				Assert.IsType<WeatherProxyServer>(c.Form.ProxyControl.ProxyServer);
				c.Until(() => c.Form.ProxyControl == null);
			}
		}

		[Fact]
		public void ChangingTheTypeClearsTheOtherTypesFields()
		{
			LocationItem city = Channel.Zip("02134"), ski = new LocationItem();
			city.City = "Boston";
			city.State = "MA";
			ski.LocType = LocationItem.LocationTypeEnum.Ski;
			ski.Resort = "Vail";
			ski.State = "CO";
			using (Channel c = new Channel("ServerURL=http://127.0.0.1:1/").Saved(city, ski).Start())
			{
				c.Answer(f => new LocationForm(f).Do("Up;Down;Return;Down;Return;=Stowe").Ok());
				c.Menu("menuEditLocation");
				c.Until(() => c.Form.ProxyControl == null);
				Assert.Equal("||||Stowe", string.Join("|", city.PostalCode, city.City, city.State, city.Country, city.Resort));
				c.Key(Keys.Down);
				c.Answer(f => new LocationForm(f).Do("Up;Return;Down;Down;Return;=05672").Ok());
				c.Menu("menuEditLocation");
				Assert.Equal("05672|||US|", string.Join("|", ski.PostalCode, ski.City, ski.State, ski.Country, ski.Resort));
			}
		}

		[Fact]
		public void EditOpensFilledOkCopiesTheChangesCancelKeepsThem()
		{
			using (Channel c = new Channel().Saved(Channel.Zip("10001")).Start())
			{
				string filled = null;
				// Cancel keeps the location as saved even though the field was changed; filled
				// captures what the form opened with.
				c.Answer(f => { filled = new LocationForm(f).Editor<TextBox>().Text; return new LocationForm(f).Do("=60601").Cancel(); });
				c.Menu("menuEditLocation");
				Assert.Equal("10001", Selected(c));
				c.Answer(f => new LocationForm(f).Do("=60601").Ok());
				c.Menu("menuEditLocation");
				Assert.Equal("60601", Selected(c));
				Assert.Equal("10001", filled);
				Assert.StartsWith("Edit Location", c.Dialogs[0]);
			}
		}

		[Fact]
		public void EditWaitsForTheUpdateInProgress()
		{
			LocationItem ski = new LocationItem();
			ski.LocType = LocationItem.LocationTypeEnum.Ski;
			ski.Resort = "Killington Resort";
			using (Channel c = new Channel().Served().Saved(ski).Start())
			{
				System.Threading.ManualResetEvent release = new System.Threading.ManualResetEvent(false);
				// The supercall page blocks until release is set, keeping the update in progress.
				// Edit opens no dialog then, and after the update finishes a later Edit opens
				// exactly one, and no progress control is left.
				Func<System.Collections.Specialized.NameValueCollection, WeatherServer.Reply> supercall = c.Server.Pages["express30_supercall.php"];
				c.Server.Pages["express30_supercall.php"] = q => { release.WaitOne(); return supercall(q); };
				c.Menu("menuUpdate");
				c.Answer(f => new LocationForm(f).Ok());
				c.Menu("menuEditLocation");
				Assert.Empty(c.Dialogs);
				release.Set();
				c.Until(() => c.Form.ProxyControl == null);
				c.Menu("menuEditLocation");
				c.Until(() => c.Form.ProxyControl == null);
				Assert.Single(c.Dialogs);
				Assert.Empty(c.Form.Controls.OfType<ProxyServerProgressControl>());
			}
		}

		[Fact]
		public void DeleteAsksThenRemovesTheSelectedLocationOnYesOnly()
		{
			using (Channel c = new Channel().Saved(Channel.Zip("10001"), Channel.Zip("60601"), Channel.Zip("90210")).Start())
			{
				// Two Downs select 90210. No keeps all three; Yes removes it and selects the
				// previous entry, 60601.
				c.Key(Keys.Down);
				c.Key(Keys.Down);
				c.Answer(DialogResult.No);
				c.Menu("menuDeleteLocation");
				Assert.Equal(3, Listed(c).Length);
				c.Answer(DialogResult.Yes);
				c.Menu("menuDeleteLocation");
				Assert.Contains("Delete the selected location?", c.Dialogs[1]);
				Assert.Equal(new[] { "10001", "60601" }, Listed(c));
				Assert.Equal("60601", Selected(c));
			}
		}

		[Fact]
		public void TapAndHoldOpensTheMenuWhoseEntriesRunTheirCommands()
		{
			using (Channel c = new Channel("ServerURL=http://127.0.0.1:1/").Saved(Channel.Zip("10001")).Start())
			{
				RenderedListControl list = c.Get<RenderedListControl>("LocationsList"), menu = c.Get<RenderedListControl>("rlMenu");
				// A right-button tap shows rlMenu at the tap point, shifted down by the list's
				// top; Left or a plain tap hides it.
				Action hold = () => c.Tap(list, 30, 10, MouseButtons.Right);
				hold();
				Assert.True(menu.Visible);
				Assert.Equal(new Point(30, list.Top + 10), menu.Location);
				c.Key(Keys.Left);
				Assert.False(menu.Visible);
				hold();
				c.Tap(list, 30, 10);
				Assert.False(menu.Visible);
				Assert.Empty(c.Dialogs);

				// The menu holds three rows of (Height - 2) / 3 pixels; a 92-pixel menu gives
				// 30-pixel rows, so taps at y 15 and 75 hit Edit and Delete.
				int row = (menu.Height - 2) / 3;
				c.Answer(f => new LocationForm(f).Cancel());
				hold();
				c.Tap(menu, 5, row / 2);
				Assert.StartsWith("Edit Location", c.Dialogs[0]);
				c.Answer(DialogResult.No);
				hold();
				c.Tap(menu, 5, row * 2 + row / 2);
				Assert.Contains("Delete the selected location?", c.Dialogs[1]);
			}
		}

		[Fact]
		public void AddedEditedAndDeletedLocationsStaySoAfterARestart()
		{
			byte[] saved;
			using (Channel c = new Channel().Saved(Channel.Zip("10001"), Channel.Zip("60601")).Start())
			{
				c.Answer(f => new LocationForm(f).Do("=02134").Ok());
				c.Menu("menuEditLocation");
				c.Key(Keys.Down);
				c.Answer(DialogResult.Yes);
				c.Menu("menuDeleteLocation");
				c.Answer(f => new LocationForm(f).Do("=90210").Ok());
				c.Menu("menuNewLocation");
				c.Form.Close();
				saved = File.ReadAllBytes(Path.Combine(c.Data, "weathercache.xml"));
			}
			using (Channel c = new Channel())
			{
				File.WriteAllBytes(Path.Combine(c.Data, "weathercache.xml"), saved);
				c.Start();
				Assert.Equal(new[] { "02134", "90210" }, Listed(c));
			}
		}
	}
}
