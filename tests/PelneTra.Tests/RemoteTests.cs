/*
 * Drives the table through the proxy a host uses: setting the language, reading and applying
 * settings, showing the window, and linking to the LVGraph instrument. The host is created fresh
 * for each test, and its instrument is removed after each one.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RaltaLia;
using RaltaLia.AcqInterfaces;
using RaltaLia.Instruments.PelneTra;
using Xunit;

namespace PelneTra.Tests
{
	[Collection("Table")]
	public class RemoteTests : HostedTests
	{
		public RemoteTests(TableFixture table)
			: base(table)
		{
		}

		[Fact]
		public void SetLanguageAppliesEveryTextAgainAndKeepsTheLanguage()
		{
			ToolStripButton open = (ToolStripButton)TableFixture.Field(mTable.Form, "tsBtnOpen");
			mTable.Run(() =>
			{
				// Overwriting the texts shows whether SetLanguage applies them all again.
				mTable.Form.Menu.MenuItems[0].Text = "x";
				open.ToolTipText = "x";
			});
			mHost.Proxy.SetLanguage("fr");
			Assert.Equal("File", mTable.Get(() => mTable.Form.Menu.MenuItems[0].Text));
			Assert.Equal("Open Table", mTable.Get(() => open.ToolTipText));
			// The language is stored as the first application setting.
			Assert.Equal("fr", RaltaLia.Instruments.PelneTra.PelneTra.GetApp().Settings[0].Value);
			// The fixture is shared, so the language is set back for the tests that follow.
			mHost.Proxy.SetLanguage("en");
		}

		[Fact]
		public void GetAndSetSettingsCarryTheRecordSettingsAndTheWindowPlace()
		{
			mHost.AddSettings();
			// The settings carry one instrument, with the channels and units from AddSettings and
			// the window's size.
			PelneTraSerializable settings = (PelneTraSerializable)((ISerializableProxy)mHost.Proxy).GetSettings();
			Assert.Equal(1, settings.getNbInstrument());
			Assert.Equal("V2", settings.getItem(0, 1));
			Assert.Equal("mV", settings.getUnit(0, 0));
			Assert.Equal(mTable.Get(() => mTable.Form.Size), settings.WindowSize);

			settings.setUnit(0, 0, "uV");
			settings.WindowLocation = new Point(40, 50);
			((ISerializableProxy)mHost.Proxy).SetSettings(settings);
			// The new place is polled for, rather than checked once.
			TestHost.WaitFor(() => mTable.Get(() => mTable.Form.Location) == new Point(40, 50));
			PelneTraSerializable again = (PelneTraSerializable)((ISerializableProxy)mHost.Proxy).GetSettings();
			Assert.Equal("uV", again.getUnit(0, 0));
			// Settings read back after being applied equal those that were sent.
			Assert.True(settings.Equals(again));

			mHost.Proxy.Show();
			mHost.Proxy.Activate();
			Assert.True(mTable.Get(() => mTable.Form.Visible));
		}

		[Fact]
		public void GraphStartsLinksReceivesTheTableAndUnlinksWhenClosed()
		{
			object module = RaltaLia.Instruments.PelneTra.PelneTra.GetApp().Module;
			// The module's private list of known instruments gives the LVGraph entry, whose
			// RemoteObjects count its links.
			KnownInstrumentType graph = ((KnownInstrumentTypeList)TableFixture.Field(module, "mKnownInstruments"))["LVGraph"];
			mTable.SetCell(0, 0, "1.5");
			mTable.Command("View.Graph");
			TestHost.WaitFor(() => graph.RemoteObjects.Count == 2);
			mTable.SetCell(1, 0, "2.5");
			// A second View.Graph reuses the running graph, so the count stays at 2.
			mTable.Command("View.Graph");
			Assert.Equal(2, graph.RemoteObjects.Count);

			// Closing the graph's form proxy unlinks it, and the count falls to 0.
			graph.RemoteObjects.OfType<IWindowsFormProxy>().First().Close();
			TestHost.WaitFor(() => graph.RemoteObjects.Count == 0);
		}
	}
}
