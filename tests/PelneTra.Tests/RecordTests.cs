/*
 * Records instrument readings into the table through a linked TestHost, whose settings name one
 * instrument with V1 in mV and V2 in V. Each ask of the host is answered with the next row of its
 * fixed readings, 1.25/3.5, 1.3/3.61 and then 1.41/3.72, counted by Asked. Each answer arrives on
 * a thread pool thread, so the tests poll with WaitFor. HostedTests gives each test a fresh table
 * and removes the instrument afterwards.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace PelneTra.Tests
{
	[Collection("Table")]
	public class RecordTests : HostedTests
	{
		public RecordTests(TableFixture table)
			: base(table)
		{
		}

		/// <summary>
		/// The answer selects every channel and sets the time-data box inside the settings dialog,
		/// then clicks its OK button.
		/// </summary>
		private static Action<Form> ChooseAll(bool timeData)
		{
			return TableFixture.Click("btnOk", d =>
			{
				TableFixture.Press(d, "btnSelectAll");
				((CheckBox)d.Controls.Find("timeDataCheckBox", true)[0]).Checked = timeData;
			});
		}

		[Fact]
		public void RecordDataAsksSettingsBuildsTheColumnsAndRecordsRowsFromTheInstrument()
		{
			// With no record settings, RecordData shows only a message and never asks the
			// instrument.
			mTable.Command("Edit.RecordData", TableFixture.Click("OK"));
			Assert.Equal(0, mHost.Asked);

			mHost.AddSettings();
			mTable.Command("Edit.RecordData", ChooseAll(true));
			TestHost.WaitFor(() => mTable.Cell(0, 2) != null);
			// With time data on, column 0 holds the time in s, and V1 and V2 follow in columns 1
			// and 2.
			Assert.Equal("Time", mTable.ColumnInfo(0).Label);
			Assert.Equal("s", mTable.ColumnInfo(0).Unit);
			Assert.Equal("V1", mTable.ColumnInfo(1).Label);
			Assert.Equal("mV", mTable.ColumnInfo(1).Unit);
			Assert.Equal("0", mTable.Cell(0, 0));
			// Readings are stored as doubles, but the elapsed time is stored as text.
			Assert.Equal(1.25, mTable.Cell(0, 1));
			Assert.Equal(3.5, mTable.Cell(0, 2));

			// The settings are kept, so this command needs no dialog and fills the next row with
			// the second reading.
			mTable.Command("Edit.RecordData");
			TestHost.WaitFor(() => mTable.Cell(1, 2) != null);
			Assert.Equal(1.3, mTable.Cell(1, 1));
			Assert.Equal(2, mHost.Asked);

			mTable.Run(() => mTable.Grid.CurrentCell = mTable.Grid.Rows[0].Cells[0]);
			mTable.Command("Edit.RecordData", TableFixture.Click("No"));
			// The host's own RecordData call brings the third ask, and row 0 takes the third
			// reading, 1.41.
			mHost.DataTable.RecordData();
			TestHost.WaitFor(() => mHost.Asked == 3);
			TestHost.WaitFor(() => mTable.Cell(0, 1).Equals(1.41));

			// A recording more than 18 hours (65535 s) after the first gets its elapsed time too.
			mTable.Run(() =>
			{
				mTable.Grid.CurrentCell = mTable.Grid.Rows[3].Cells[0];
				// initialTime is a private field; setting it to 19 hours ago in ticks puts the
				// next reading at 19 * 3600 = 68400 s.
				mTable.Form.GetType().GetField("initialTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
					.SetValue(mTable.Form, DateTime.Now.Ticks - TimeSpan.FromHours(19).Ticks);
			});
			mTable.Command("Edit.RecordData");
			TestHost.WaitFor(() => mTable.Cell(3, 2) != null);
			// The range allows up to 10 s between setting the field and recording.
			Assert.InRange(Convert.ToInt32(mTable.Cell(3, 0)), 68400, 68410);
		}

		[Fact]
		public void RecordSettingsOfATableWithSettingsAsksBeforeItIsRebuilt()
		{
			mHost.AddSettings();
			// Without time data, V1 becomes column 0.
			mTable.Command("Options.RecordSettings", ChooseAll(false));
			Assert.Equal("V1", mTable.ColumnInfo(0).Label);
			mTable.SetCell(0, 0, "5");

			// Choosing no channels on a table with settings brings a question; No keeps both the
			// data and the columns.
			mTable.Command("Options.RecordSettings", TableFixture.Click("btnOk", d => TableFixture.Press(d, "btnSelectNone")), TableFixture.Click("No"));
			Assert.Equal("5", mTable.Cell(0, 0));
			Assert.Equal("V1", mTable.ColumnInfo(0).Label);

			mTable.Command("Options.RecordSettings", TableFixture.Click("btnOk", d => TableFixture.Press(d, "btnSelectNone")), TableFixture.Click("Yes"));
			Assert.Null(mTable.Cell(0, 0));
			// Yes rebuilds the table, so the cell is empty and column 0 takes the label "A".
			Assert.Equal("A", mTable.ColumnInfo(0).Label);
		}

		[Fact]
		public void TheTimerRecordsItsNumberOfRowsWithElapsedTimeAndRefusesZero()
		{
			// An interval of 0 and then a number of 0 are each refused with a message answered OK;
			// the same dialog is then cancelled.
			mTable.Command("Options.TimerSettings",
				TableFixture.Fill("intervalTextBox", "0"), TableFixture.Click("OK"),
				TableFixture.Fill("intervalTextBox", "1", "numberTextBox", "0"), TableFixture.Click("OK"),
				TableFixture.Click("btnCancel"));
			// With no record settings, starting the timer shows only a message.
			mTable.Command("Options.TimerStart", TableFixture.Click("OK"));

			mHost.AddSettings();
			// A table that had time data asks before its timer changes, also after File.New.
			bool timeData = (bool)mTable.Get(() => TableFixture.Field(mTable.Form, "existingTimeData"));
			mTable.Command("Options.TimerSettings", timeData
				? new[] { TableFixture.Fill("intervalTextBox", "1", "numberTextBox", "2"), TableFixture.Click("Yes") }
				: new[] { TableFixture.Fill("intervalTextBox", "1", "numberTextBox", "2") });
			mTable.Command("Options.TimerStart", ChooseAll(true));
			ToolStripButton stop = (ToolStripButton)TableFixture.Field(mTable.Form, "tsBtnTimerStop");
			// The disabled stop button shows the timer has finished.
			TestHost.WaitFor(() => !mTable.Get(() => stop.Enabled) && mTable.Cell(2, 1) != null);
			Assert.Equal("0", mTable.Cell(0, 0));
			Assert.Equal("1", mTable.Cell(1, 0));
			// With a 1 s interval, the rows carry the elapsed times 0, 1 and 2.
			Assert.Equal("2", mTable.Cell(2, 0));
			// The host is fresh, so the third ask returns the third row, 1.41.
			Assert.Equal(1.41, mTable.Cell(2, 1));
			System.Threading.Thread.Sleep(1500);
			// After a further 1.5 s, more than one interval, no fourth row has been recorded.
			Assert.Null(mTable.Cell(3, 1));
		}
	}
}
