/*
 * Runs the table form's Edit, View and Help commands through the fixture and checks the grid's
 * cells, column and row counts, widths, headers, clipboard, menus and status bar after each one.
 * xUnit builds a new instance for every test, so the constructor's NewTable gives each test a
 * fresh table. Fill writes r*10+c into each cell of a block, so a cell's text shows where it
 * started. Select, Command and Cell act on the fixture's grid, and the actions passed after a
 * command name answer the dialogs it opens.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace PelneTra.Tests
{
	/// <summary>
	/// xUnit runs the test classes of the Table collection one after another, so they never act on
	/// the shared form at the same time.
	/// </summary>
	[Collection("Table")]
	public class EditTests
	{
		private TableFixture mTable;

		public EditTests(TableFixture table)
		{
			mTable = table;
			mTable.NewTable();
		}

		/// <summary>
		/// For example, Fill(2, 2) writes "0" and "1" into row 0 and "10" and "11" into row 1.
		/// </summary>
		private void Fill(int rows, int cols)
		{
			for (int r = 0; r < rows; r++)
				for (int c = 0; c < cols; c++)
					mTable.SetCell(r, c, (r * 10 + c).ToString());
		}

		[Fact]
		public void CopyAndPasteMoveABlockAndPastingPastTheLastRowAddsRows()
		{
			Fill(2, 2);
			mTable.Select(0, 0, 1, 1);
			mTable.Command("Edit.Copy");
			// The copied text puts a tab between the cells of a row and CRLF between the rows.
			Assert.Equal("0\t1\r\n10\t11", mTable.Get(() => Clipboard.GetText()));

			// The 2x2 block pasted at row 99 reaches row 100, which the 100-row grid lacks, so the
			// paste has to add a row.
			mTable.Select(99, 3, 99, 3);
			mTable.Command("Edit.Paste");
			Assert.Equal("0", mTable.Cell(99, 3));
			Assert.Equal("11", mTable.Cell(100, 4));
			// Row headers count from one, so the added row 100 is headed "101".
			Assert.Equal("101", mTable.Get(() => (string)mTable.Grid.Rows[100].HeaderCell.Value));
		}

		[Fact]
		public void CutEmptiesTheCellsAndDeleteCellClearsThem()
		{
			Fill(2, 2);
			mTable.Select(0, 0, 0, 1);
			mTable.Command("Edit.Cut");
			// Cut leaves empty strings in the cells, while Delete.Cell below leaves null; the
			// asserts keep the two apart.
			Assert.Equal("", mTable.Cell(0, 0));
			Assert.Equal("", mTable.Cell(0, 1));
			Assert.StartsWith("0\t1", mTable.Get(() => Clipboard.GetText()));

			mTable.Select(1, 0, 1, 1);
			mTable.Command("Edit.Delete.Cell");
			Assert.Null(mTable.Cell(1, 0));
			Assert.Null(mTable.Cell(1, 1));
		}

		[Fact]
		public void InsertAndDeleteColumnsShiftTheColumnsAndTheLastColumnStays()
		{
			Fill(1, 3);
			mTable.Select(0, 1, 0, 2);
			// With columns 1 and 2 selected, two empty columns go in at 1, so 25 columns become 27
			// and the "1" from column 1 moves to column 3.
			mTable.Command("Edit.Insert.Column");
			Assert.Equal(27, mTable.Get(() => mTable.Grid.ColumnCount));
			Assert.Equal("1", mTable.Cell(0, 3));
			Assert.Null(mTable.Cell(0, 1));
			Assert.Null(mTable.Cell(5, 2));
			// The new columns need labels that are not empty and not the same as each other.
			Assert.NotEqual("", mTable.ColumnInfo(1).Label);
			Assert.NotEqual(mTable.ColumnInfo(1).Label, mTable.ColumnInfo(2).Label);

			mTable.Select(0, 1, 0, 2);
			mTable.Command("Edit.Delete.Column");
			Assert.Equal(25, mTable.Get(() => mTable.Grid.ColumnCount));
			Assert.Equal("1", mTable.Cell(0, 1));

			// Deleting column 0 twenty-five times would remove all 25 columns, but the last column
			// is kept, so one remains.
			for (int i = 0; i < 25; i++)
			{
				mTable.Select(0, 0, 0, 0);
				mTable.Command("Edit.Delete.Column");
			}
			Assert.Equal(1, mTable.Get(() => mTable.Grid.ColumnCount));
		}

		[Fact]
		public void DeleteColumnWhileTheGridIsScrolledRightLeavesAGridThatPaints()
		{
			Fill(1, 3);
			// The selection runs from column 24 back to column 3, and deleting columns 3 to 24
			// leaves 3; the Refresh then checks that the grid can still paint.
			mTable.Select(0, 24, 0, 3);
			mTable.Command("Edit.Delete.Column");
			mTable.Run(() => mTable.Grid.Refresh());
			Assert.Equal(3, mTable.Get(() => mTable.Grid.ColumnCount));
			Assert.Equal("2", mTable.Cell(0, 2));
		}

		[Fact]
		public void InsertAndDeleteRowsShiftTheRowsAndKeepTheirNumber()
		{
			Fill(3, 1);
			mTable.Select(1, 0, 2, 0);
			// Two rows go in at row 1, yet the count stays at 100 because rows are pushed off the
			// end; "10" moves from row 1 to row 3.
			mTable.Command("Edit.Insert.Row");
			Assert.Equal(100, mTable.Get(() => mTable.Grid.Rows.Count - 1));
			Assert.Null(mTable.Cell(1, 0));
			Assert.Equal("10", mTable.Cell(3, 0));

			mTable.Select(1, 0, 2, 0);
			mTable.Command("Edit.Delete.Row");
			Assert.Equal(100, mTable.Get(() => mTable.Grid.Rows.Count - 1));
			Assert.Equal("10", mTable.Cell(1, 0));
			// After the delete, row 99 is still headed "100", so the header numbers follow the row
			// positions.
			Assert.Equal("100", mTable.Get(() => (string)mTable.Grid.Rows[99].HeaderCell.Value));
		}

		[Fact]
		public void HideUnhideAndSetColumnWidthChangeTheWidths()
		{
			mTable.Select(0, 2, 0, 2);
			// A hidden column is narrowed to 2 pixels, and unhiding it gives it a width of 75.
			mTable.Command("Edit.HideColumn");
			Assert.Equal(2, mTable.Get(() => mTable.Grid.Columns[2].Width));
			mTable.Command("Edit.UnhideColumn");
			Assert.Equal(75, mTable.Get(() => mTable.Grid.Columns[2].Width));

			mTable.Select(0, 2, 0, 3);
			mTable.Command("Edit.SetColumnWidth", TableFixture.Fill("textBoxWidth", "120"));
			Assert.Equal(120, mTable.Get(() => mTable.Grid.Columns[2].Width));
			Assert.Equal(120, mTable.Get(() => mTable.Grid.Columns[3].Width));
			// Cancel throws away the 30 typed into the box, so the width stays at 120.
			mTable.Command("Edit.SetColumnWidth", TableFixture.Click("btnCancel", d => d.Controls.Find("textBoxWidth", true)[0].Text = "30"));
			Assert.Equal(120, mTable.Get(() => mTable.Grid.Columns[2].Width));
		}

		[Fact]
		public void ClearDataTableAsksFirst()
		{
			Fill(2, 2);
			mTable.Command("Edit.ClearDataTable", TableFixture.Click("No"));
			Assert.Equal("11", mTable.Cell(1, 1));
			mTable.Command("Edit.ClearDataTable", TableFixture.Click("Yes"));
			Assert.Null(mTable.Cell(1, 1));
			// After the clear the grid still has 100 rows.
			Assert.Equal(100, mTable.Get(() => mTable.Grid.Rows.Count - 1));
		}

		/// <summary>
		/// Escape reaches the grid from its editor as the editor's dialog key; the grid keeps the focus.
		/// </summary>
		[Fact]
		public void EscapeInACellEditorCancelsTheEditAndTheGridKeepsTheFocus()
		{
			mTable.SetCell(0, 1, "7");
			mTable.Run(() =>
			{
				mTable.Grid.Focus();
				mTable.Grid.CurrentCell = mTable.Grid.Rows[0].Cells[1];
				mTable.Grid.BeginEdit(true);
				mTable.Grid.EditingControl.Text = "9";
				// ProcessDialogKey is protected, so reflection calls it on the grid with Escape,
				// as the editor would.
				typeof(Control).GetMethod("ProcessDialogKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(mTable.Grid, new object[] { Keys.Escape });
			});
			Assert.Equal("7", mTable.Cell(0, 1));
			Assert.True(mTable.Get(() => mTable.Grid.Focused));
		}

		[Fact]
		public void PropertiesSetsTheColumnTextsAndRescalesValuesForANewPrefix()
		{
			// The header height of a one-line header, kept to compare against after a two-line
			// header.
			int oneLine = mTable.Get(() => mTable.Grid.ColumnHeadersHeight);
			mTable.SetCell(0, 0, "2.5");
			mTable.SetCell(1, 0, "-1");
			// A cell that Cut has emptied is passed over: the values below it are rescaled too.
			mTable.SetCell(2, 0, "7");
			mTable.SetCell(3, 0, "4");
			mTable.Select(2, 0, 2, 0);
			mTable.Command("Edit.Cut");
			mTable.Select(0, 0, 0, 0);
			mTable.Command("Edit.Properties", TableFixture.Fill("textBoxLabel", "U", "textBoxUnit", "mV", "textBoxDescription", "probe"));
			Assert.Equal("2.5", mTable.Cell(0, 0));
			// Going from mV to uV multiplies each value by 1000: 2.5 becomes 2500, -1 becomes
			// -1000 and 4 becomes 4000, while the emptied cell stays "".
			mTable.Command("Edit.Properties", TableFixture.Fill("textBoxUnit", "uV"));
			Assert.Equal(2500f, Convert.ToSingle(mTable.Cell(0, 0)), 1);
			Assert.Equal(-1000f, Convert.ToSingle(mTable.Cell(1, 0)), 1);
			Assert.Equal("", mTable.Cell(2, 0));
			Assert.Equal(4000f, Convert.ToSingle(mTable.Cell(3, 0)), 1);
			Assert.Equal("uV", mTable.ColumnInfo(0).Unit);
			// The header puts the unit in brackets on a second line, so after a Refresh the header
			// rows are taller than oneLine.
			Assert.Equal("U\n (uV)", mTable.Get(() => mTable.Grid.Columns[0].HeaderText));
			mTable.Run(() => mTable.Grid.Refresh());
			Assert.True(mTable.Get(() => mTable.Grid.ColumnHeadersHeight) > oneLine);

			mTable.Command("Edit.Properties", TableFixture.Click("btnCancel", d => d.Controls.Find("textBoxUnit", true)[0].Text = "V"));
			Assert.Equal("uV", mTable.ColumnInfo(0).Unit);
			// A new table brings the header back to the one-line height.
			mTable.NewTable();
			mTable.Run(() => mTable.Grid.Refresh());
			Assert.Equal(oneLine, mTable.Get(() => mTable.Grid.ColumnHeadersHeight));
		}

		[Fact]
		public void StatusBarToolbarAndTheRightClickMenuWork()
		{
			mTable.Run(() => mTable.Grid.CurrentCell = mTable.Grid.Rows[4].Cells[2]);
			StatusBar bar = (StatusBar)TableFixture.Field(mTable.Form, "statusBar");
			// For the current cell at row 4, column 2, the status bar counts from one ("Row: 5
			// Col: 3") and panel 1 shows the column's letter.
			Assert.Equal(" Row: 5 Col: 3", mTable.Get(() => bar.Panels[0].Text));
			Assert.Equal(" C", mTable.Get(() => bar.Panels[1].Text));

			// Each View command is run twice, so the status bar and toolbar end up shown again.
			mTable.Command("View.StatusBar");
			Assert.False(mTable.Get(() => bar.Visible));
			mTable.Command("View.StatusBar");
			mTable.Command("View.Toolbar");
			Assert.False(mTable.Get(() => ((ToolStrip)TableFixture.Field(mTable.Form, "lvToolStrip")).Visible));
			mTable.Command("View.Toolbar");

			Fill(1, 1);
			ToolStripButton clear = (ToolStripButton)TableFixture.Field(mTable.Form, "tsBtnClearTable");
			// The toolbar's clear button asks first, just as Edit.ClearDataTable does, and "Yes"
			// empties the cells.
			mTable.Run(() => clear.PerformClick(), TableFixture.Click("Yes"));
			Assert.Null(mTable.Cell(0, 0));

			Fill(1, 1);
			mTable.Select(0, 0, 0, 0);
			MenuItem copy = (MenuItem)TableFixture.Field(mTable.Form, "menuContextCopy");
			mTable.Run(() => copy.PerformClick());
			Assert.Equal("0", mTable.Get(() => Clipboard.GetText()));
		}

		[Fact]
		public void AClickOnAHeaderSwitchesToColumnOrRowCommands()
		{
			// OnMouseClick is protected, so reflection calls it with a point 5 pixels into the
			// header cell; column -1 or row -1 names a header.
			MethodInfo click = typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance);
			MenuItem insertColumn = (MenuItem)TableFixture.Field(mTable.Form, "menuContextInsertColumn");
			MenuItem insertRow = (MenuItem)TableFixture.Field(mTable.Form, "menuContextInsertRow");
			mTable.Run(() =>
			{
				Rectangle header = mTable.Grid.GetCellDisplayRectangle(2, -1, false);
				click.Invoke(mTable.Grid, new object[] { new MouseEventArgs(MouseButtons.Left, 1, header.X + 5, header.Y + 5, 0) });
			});
			Assert.Equal(DataGridViewSelectionMode.ColumnHeaderSelect, mTable.Get(() => mTable.Grid.SelectionMode));
			// Once a column header is clicked, the right-click menu offers the column commands and
			// hides the row commands.
			Assert.True(mTable.Get(() => insertColumn.Visible));
			Assert.False(mTable.Get(() => insertRow.Visible));

			mTable.Run(() =>
			{
				Rectangle header = mTable.Grid.GetCellDisplayRectangle(-1, 3, false);
				click.Invoke(mTable.Grid, new object[] { new MouseEventArgs(MouseButtons.Left, 1, header.X + 5, header.Y + 5, 0) });
			});
			Assert.Equal(DataGridViewSelectionMode.RowHeaderSelect, mTable.Get(() => mTable.Grid.SelectionMode));
			Assert.True(mTable.Get(() => insertRow.Visible));
		}

		[Fact]
		public void ARightClickKeepsALargerSelection()
		{
			// The right button goes down on column 2, row 1, inside the selected block of rows 0-1
			// and columns 1-2; Copy still gets the whole block, so that press does not narrow the
			// selection.
			Fill(2, 3);
			mTable.Select(0, 1, 1, 2);
			MethodInfo press = typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance);
			mTable.Run(() =>
			{
				Rectangle cell = mTable.Grid.GetCellDisplayRectangle(2, 1, false);
				press.Invoke(mTable.Grid, new object[] { new MouseEventArgs(MouseButtons.Right, 1, cell.X + 5, cell.Y + 5, 0) });
			});
			MenuItem copy = (MenuItem)TableFixture.Field(mTable.Form, "menuContextCopy");
			mTable.Run(() => copy.PerformClick());
			Assert.Equal("1\t2\r\n11\t12", mTable.Get(() => Clipboard.GetText()));
		}

		[Fact]
		public void NewWithAColumnSelectedStartsAFreshTable()
		{
			mTable.Run(() =>
			{
				mTable.Grid.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
				// A column is selected in ColumnHeaderSelect mode, and the new table must end up
				// with no selected columns and a grid that paints.
				mTable.Grid.Columns[3].Selected = true;
			});
			mTable.NewTable();
			mTable.Run(() => mTable.Grid.Refresh());
			Assert.Equal(0, mTable.Get(() => mTable.Grid.SelectedColumns.Count));
		}

		[Fact]
		public void InsertRowOnALongerGridPushesTheLastRowOff()
		{
			Fill(3, 1);
			mTable.Select(0, 0, 2, 0);
			mTable.Command("Edit.Copy");
			// The paste at row 98 fills rows 98 to 100, so the grid grows to 101 rows.
			mTable.Select(98, 0, 98, 0);
			mTable.Command("Edit.Paste");
			mTable.Select(2, 0, 2, 0);
			// One row goes in at row 2: the count stays at 101, rows 98 and 99 shift down one and
			// the "20" in row 100 is pushed off.
			mTable.Command("Edit.Insert.Row");
			Assert.Equal(101, mTable.Get(() => mTable.Grid.Rows.Count - 1));
			Assert.Equal("0", mTable.Cell(99, 0));
			Assert.Equal("10", mTable.Cell(100, 0));
		}

		[Fact]
		public void AboutShowsNameVersionAndYears()
		{
			string text = null;
			// Joining the dialog's control texts with "|" lets the version assert below match only
			// a control whose whole text is the version.
			mTable.Command("Help.About", TableFixture.Click("OK", d => text = string.Join("|", d.Controls.Cast<Control>().Select(c => c.Text))));
			Assert.Contains("Data Table", text);
			Assert.Contains("2008, " + DateTime.Now.Year, text);
			Assert.Contains("|Version 1.0.0|", "|" + text + "|");
		}
	}
}
