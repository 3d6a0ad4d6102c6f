/*
 * Checks the file commands against the shared table: Save As then Open, Save of an unnamed table,
 * the recent-files menu, an old binary file, a file in neither format, and the save prompt on New
 * and Close. Each test deletes its own file in a shared temp folder first, so a leftover file
 * cannot make an existence check pass. Commands take their dialog answers in the order the dialogs
 * open. The fixture fails a test if a listed answer goes unused or a dialog opens with no answer
 * for it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace PelneTra.Tests
{
	/// <summary>
	/// Tests in the "Table" collection share one TableFixture and its running form, and xUnit runs
	/// them one after another, never in parallel.
	/// </summary>
	[Collection("Table")]
	public class FileTests
	{
		private TableFixture mTable;
		/// <summary>
		/// One folder serves every test; each test names its own file inside it.
		/// </summary>
		private string mDir = Path.Combine(Path.GetTempPath(), "pelnetra-tests");

		public FileTests(TableFixture table)
		{
			mTable = table;
			// Creating a folder that already exists does nothing, so each new test instance can
			// call this.
			Directory.CreateDirectory(mDir);
		}

		[Fact]
		public void SaveAsThenOpenBringsBackLabelsUnitsWidthsAndValues()
		{
			string path = Path.Combine(mDir, "round.tbl");
			File.Delete(path);
			mTable.NewTable();
			mTable.SetCell(0, 1, "2.5");
			mTable.SetCell(3, 1, "-7");
			// Column 1 is made current so that Edit.Properties edits that column.
			mTable.Run(() => mTable.Grid.CurrentCell = mTable.Grid.Rows[0].Cells[1]);
			mTable.Command("Edit.Properties", TableFixture.Fill("textBoxLabel", "Volt", "textBoxUnit", "mV", "textBoxDescription", "input 1"));
			mTable.Run(() => mTable.Grid.Columns[1].Width = 140);
			mTable.Command("File.SaveAs", TableFixture.FileName(path));
			Assert.True(File.Exists(path));
			// A successful Save As leaves the table unmodified, so the following File.New shows no
			// save prompt.
			Assert.False(mTable.CurrentFile.Modified);

			mTable.Command("File.New");
			Assert.Null(mTable.Cell(0, 1));
			mTable.Command("File.Open", TableFixture.FileName(path));

			Assert.Equal(path, mTable.CurrentFile.Name);
			Assert.Equal("2.5", mTable.Cell(0, 1));
			Assert.Equal("-7", mTable.Cell(3, 1));
			Assert.Equal("Volt", mTable.ColumnInfo(1).Label);
			Assert.Equal("mV", mTable.ColumnInfo(1).Unit);
			Assert.Equal("input 1", mTable.ColumnInfo(1).Description);
			// The width is read on the UI thread, because the grid belongs to that thread.
			Assert.Equal(140, mTable.Get(() => mTable.Grid.Columns[1].Width));
		}

		[Fact]
		public void SaveOfANeverSavedTableAsksForANameAndRecentFilesReopensIt()
		{
			string path = Path.Combine(mDir, "recent.tbl");
			File.Delete(path);
			mTable.NewTable();
			mTable.SetCell(1, 0, "42");
			// The table has never been saved, so Save opens the file dialog, and the answer types
			// the path into it.
			mTable.Command("File.Save", TableFixture.FileName(path));
			Assert.True(File.Exists(path));

			mTable.Command("File.New");
			// This walks the first top menu to its last item, then takes that item's first
			// subitem: the newest recent file, whose text is the full path.
			MenuItem recent = mTable.Get(() => mTable.Form.Menu.MenuItems[0].MenuItems.Cast<MenuItem>().Last().MenuItems.Cast<MenuItem>().First());
			Assert.Equal(path, recent.Text);
			mTable.Run(() => recent.PerformClick());
			Assert.Equal("42", mTable.Cell(1, 0));
			Assert.Equal(path, mTable.CurrentFile.Name);
		}

		[Fact]
		public void RecentFilesAreKeptForTheNextRunAndOneGoneFromDiskShowsTheMessage()
		{
			string path = Path.Combine(mDir, "kept.tbl");
			string gone = Path.Combine(mDir, "gone.tbl");
			File.Delete(path);
			File.Delete(gone);
			mTable.NewTable();
			mTable.SetCell(2, 2, "17");
			mTable.Command("File.SaveAs", TableFixture.FileName(gone));
			mTable.Command("File.SaveAs", TableFixture.FileName(path));
			File.Delete(gone);

			// A new run starts with an empty list, and its first table brings the kept one back.
			mTable.Run(() => mTable.Form.MRUMenuItem.MenuItems.Clear());
			// Both saved paths were kept, so after File.New the list holds both, including the one
			// just deleted from disk.
			mTable.Command("File.New");
			MenuItem[] recent = mTable.Get(() => mTable.Form.MRUMenuItem.MenuItems.Cast<MenuItem>().ToArray());
			// Single fails on a duplicate entry as well as a missing one, so the path must appear
			// exactly once.
			mTable.Run(() => recent.Single(m => m.Text == path).PerformClick());
			Assert.Equal("17", mTable.Cell(2, 2));

			string caption = null;
			// Opening the deleted file shows a message box; its OK answer records the caption
			// before the click.
			mTable.Run(() => recent.Single(m => m.Text == gone).PerformClick(), TableFixture.Click("OK", d => caption = d.Text));
			Assert.Equal("Data Table", caption);
			// The failed open leaves the table on the file that was opened before it.
			Assert.Equal(path, mTable.CurrentFile.Name);
		}

		[Fact]
		public void OpenReadsATableInTheOldBinaryFormat()
		{
			string path = Path.Combine(mDir, "old.tbl");
			using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
			{
				// The header is 40 bytes: the ASCII text followed by zero bytes.
				writer.Write(Encoding.ASCII.GetBytes("Data Table File ".PadRight(40, '\0')));
				writer.Write(1u);
				writer.Write(new byte[40]);
				writer.Write(2);
				// Each column is written as its index, two ints, its width (90), the unit, the
				// label and an empty string, then a count and that many rows of a uint followed by
				// a double.
				for (int col = 0; col < 2; col++)
				{
					writer.Write((uint)col);
					writer.Write(7);
					writer.Write(col);
					writer.Write(90);
					WriteCString(writer, "V");
					WriteCString(writer, "Label" + col);
					WriteCString(writer, "");
					writer.Write(3);
					for (int row = 0; row < 3; row++)
					{
						writer.Write(0u);
						// Each value is col * 10 + row + 0.5, so column 1, row 2 holds 12.5.
						writer.Write(col * 10 + row + 0.5);
					}
				}
			}
			mTable.NewTable();
			// Held open for reading only, it can be read but not written, as a read-only file (which
			// root may write) can.
			using (File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read))
				mTable.Command("File.Open", TableFixture.FileName(path));

			Assert.Equal(2, mTable.Get(() => mTable.Grid.ColumnCount));
			Assert.Equal("Label1", mTable.ColumnInfo(1).Label);
			Assert.Equal("V", mTable.ColumnInfo(1).Unit);
			// Column 0 was written with width 90, which comes back as its grid width.
			Assert.Equal(90, mTable.Get(() => mTable.Grid.Columns[0].Width));
			// The expected text goes through ToString in the current culture, so the decimal
			// separator matches the one the table uses.
			Assert.Equal((12.5).ToString(), mTable.Cell(2, 1));
		}

		private static void WriteCString(BinaryWriter writer, string text)
		{
			// The length goes in a single byte, followed by the ASCII bytes, with no terminating
			// zero.
			writer.Write((byte)text.Length);
			writer.Write(Encoding.ASCII.GetBytes(text));
		}

		[Fact]
		public void OpenOfAFileInNeitherFormatShowsTheMessageAndKeepsTheTable()
		{
			string path = Path.Combine(mDir, "notes.tbl");
			File.WriteAllText(path, "not a table at all, just some words in a text file that is long enough");
			mTable.NewTable();
			mTable.SetCell(0, 0, "1");
			string caption = null;
			// The answers go first to the file dialog, then to the message box that rejects the
			// file.
			mTable.Command("File.Open", TableFixture.FileName(path), TableFixture.Click("OK", d => caption = d.Text));
			Assert.Equal("Data Table", caption);
			// The rejected file leaves the grid as it was.
			Assert.Equal("1", mTable.Cell(0, 0));
		}

		[Fact]
		public void NewAndCloseOfferToSaveAModifiedTableAndCancelKeepsIt()
		{
			mTable.NewTable();
			mTable.SetCell(0, 0, "3");
			// A modified table makes New ask about saving; Cancel leaves the cell in place.
			mTable.Command("File.New", TableFixture.Click("Cancel"));
			Assert.Equal("3", mTable.Cell(0, 0));
			mTable.Command("File.Close", TableFixture.Click("Cancel"));
			// When Close is cancelled the form stays visible.
			Assert.True(mTable.Get(() => mTable.Form.Visible));
			Assert.Equal("3", mTable.Cell(0, 0));

			mTable.Command("File.New", TableFixture.Click("No"));
			// No discards the changes: the grid is emptied and the new table is unmodified.
			Assert.Null(mTable.Cell(0, 0));
			Assert.False(mTable.CurrentFile.Modified);

			string path = Path.Combine(mDir, "prompted.tbl");
			File.Delete(path);
			mTable.SetCell(0, 0, "4");
			// Yes saves first; the table has no name yet, so a file dialog follows the prompt and
			// both answers are needed.
			mTable.Command("File.New", TableFixture.Click("Yes"), TableFixture.FileName(path));
			Assert.True(File.Exists(path));
			Assert.Null(mTable.Cell(0, 0));
		}
	}
}
