/*
 * Checks the table as it starts: 25 columns ending at "Y", 100 rows, the File menu and the window
 * title.
 */
using System.Windows.Forms;
using Xunit;

namespace PelneTra.Tests
{
	[Collection("Table")]
	public class StartTests
	{
		private TableFixture mTable;

		public StartTests(TableFixture table)
		{
			mTable = table;
		}

		[Fact]
		public void StartShowsTheGridWithItsMenusAndTexts()
		{
			Assert.Equal(25, mTable.Get(() => mTable.Grid.ColumnCount));
			Assert.Equal("Y", mTable.Get(() => mTable.Grid.Columns[24].HeaderText));
			// The count less one is 100; the last row is the grid's row for new entries.
			Assert.Equal(100, mTable.Get(() => mTable.Grid.Rows.Count - 1));
			Assert.Equal("File", mTable.Get(() => mTable.Form.Menu.MenuItems[0].Text));
			Assert.StartsWith("Data Table - ", mTable.Get(() => mTable.Form.Text));
		}
	}
}
