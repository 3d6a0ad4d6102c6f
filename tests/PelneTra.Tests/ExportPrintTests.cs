/*
 * Exports the table as .dat, .txt, .csv and .mat files to a temporary folder and reads the files
 * back, then runs a print preview and a print through the form's PrintDocument. The constructor
 * starts each test with a new table holding 1.5 and 2 in row 0 and -3 in row 1. Export answers the
 * file dialog, and a test adds its own answers for the dialogs that follow.
 */
using System;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PelneTra.Tests
{
	[Collection("Table")]
	public class ExportPrintTests
	{
		private TableFixture mTable;
		private string mDir = Path.Combine(Path.GetTempPath(), "pelnetra-tests");

		public ExportPrintTests(TableFixture table)
		{
			mTable = table;
			Directory.CreateDirectory(mDir);
			mTable.NewTable();
			mTable.SetCell(0, 0, "1.5");
			mTable.SetCell(0, 1, "2");
			mTable.SetCell(1, 0, "-3");
		}

		/// <summary>
		/// Exports under the name; the file dialog asks before an existing file is replaced.
		/// </summary>
		private string Export(string name, params Action<Form>[] more)
		{
			string path = Path.Combine(mDir, name);
			// When the file already exists, "OK" answers the question about replacing it before
			// any further answers run.
			Action<Form>[] answers = File.Exists(path) ? new[] { TableFixture.FileName(path), TableFixture.Click("OK") } : new[] { TableFixture.FileName(path) };
			mTable.Command("File.Export", answers.Concat(more).ToArray());
			return path;
		}

		/// <summary>
		/// Every row keeps a field for each column, an empty cell's too, so D1's 4 stays under D;
		/// in the .txt each field takes its second tab by its own length, so a long label keeps C in line.
		/// </summary>
		[Fact]
		public void ExportWritesLabelsModesUnitsThenTheRowsAsDatTxtAndCsv()
		{
			foreach (string name in new[] { "x.dat", "x.txt", "x.csv" })
				File.Delete(Path.Combine(mDir, name));
			mTable.SetCell(0, 3, "4");
			string[] dat = File.ReadAllLines(Export("x.dat"));
			Assert.StartsWith("A B C D", dat[0]);
			// A .dat row has one field for each of the 25 columns, split by single spaces: "1.5 2
			// 4" uses 3 spaces, and 21 more follow for the empty columns 4 to 24, 24 in all.
			Assert.Equal("1.5 2  4" + new string(' ', 21), dat[3]);
			Assert.Equal("-3" + new string(' ', 24), dat[4]);
			// Three header lines followed by 100 rows make 103 lines, and the first row of data is
			// dat[3].
			Assert.Equal(103, dat.Length);

			mTable.Select(0, 1, 0, 1);
			mTable.Command("Edit.Properties", TableFixture.Fill("textBoxLabel", "Bath-Level"));
			string[] txt = File.ReadAllLines(Export("x.txt"));
			Assert.StartsWith("A\t\tBath-Level\tC\t\tD\t\t", txt[0]);
			Assert.StartsWith("1.5\t\t2\t\t\t\t4\t\t\t\t", txt[3]);

			string[] csv = File.ReadAllLines(Export("x.csv"));
			string separator = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
			Assert.StartsWith("A" + separator + "Bath-Level" + separator, csv[0]);
			// The fields of a .csv row are split by the culture's list separator, and the row has
			// 25 fields.
			Assert.Equal(new[] { "1.5", "2", "", "4" }.Concat(Enumerable.Repeat("", 21)), csv[3].Split(separator[0]));
		}

		[Fact]
		public void ExportAsMatWritesANewFileThenOverwritesOrAppends()
		{
			string path = Path.Combine(mDir, "x.mat");
			File.Delete(path);
			Export("x.mat", TableFixture.Fill("varNameTextBox", "table"));
			// The matrix is stored column by column, 103 entries to a column, with the data rows
			// starting at entry 3; the 2 in row 0, column 1 is at 103 + 3.
			double[] values = LastMatrix(path, 103 * 25);
			Assert.Equal(0, values[0]);
			Assert.Equal(1.5, values[3]);
			Assert.Equal(-3, values[4]);
			Assert.Equal(2, values[103 + 3]);
			long size = new FileInfo(path).Length;

			mTable.SetCell(0, 0, "7");
			Export("x.mat", TableFixture.Fill("varNameTextBox", "table"));
			// Exporting over the file again leaves its size unchanged, so the matrix is replaced
			// rather than added.
			Assert.Equal(size, new FileInfo(path).Length);
			Assert.Equal(7, LastMatrix(path, 103 * 25)[3]);

			Export("x.mat", TableFixture.Click("btnOk", d => ((RadioButton)d.Controls.Find("appendRadioButton", true)[0]).Checked = true));
			// Append adds a whole matrix of 8-byte doubles, so the file grows by more than 103 *
			// 25 * 8 bytes, and the last matrix holds the new values.
			Assert.True(new FileInfo(path).Length > size + 103 * 25 * 8);
			Assert.Equal(7, LastMatrix(path, 103 * 25)[3]);
		}

		/// <summary>
		/// The values of the file's last matrix: its doubles end the file.
		/// </summary>
		private static double[] LastMatrix(string path, int count)
		{
			byte[] bytes = File.ReadAllBytes(path);
			// Value i is read from the file's last count * 8 bytes, at offset i * 8 inside them.
			return Enumerable.Range(0, count).Select(i => BitConverter.ToDouble(bytes, bytes.Length - (count - i) * 8)).ToArray();
		}

		[Fact]
		public void PrintPreviewDrawsALongTablePageByPageAndStops()
		{
			mTable.Run(() =>
			{
				// Twenty rows are added after the default 100, and 120 rows of three filled
				// columns take more than one page.
				mTable.Grid.Rows.Add(20);
				for (int row = 0; row < 120; row++)
					for (int col = 0; col < 3; col++)
						mTable.Grid.Rows[row].Cells[col].Value = (row * 3 + col).ToString();
			});
			PrintDocument document = (PrintDocument)TableFixture.Field(mTable.Form, "printDocument");
			int pages = 0;
			bool ended = false;
			document.PrintPage += (s, e) => pages++;
			document.EndPrint += (s, e) => ended = true;
			Action<Form> close = null;
			// Dialogs other than the preview are turned down. The preview is closed only once
			// EndPrint has run; until then it is requeued so it can be checked again.
			close = dialog =>
			{
				if (!(dialog is PrintPreviewDialog))
					TableFixture.Reject(dialog);
				else if (ended)
					dialog.Close();
				else
					mTable.Requeue(close);
			};
			mTable.Command("File.PrintPreview", close);
			Assert.InRange(pages, 2, 4);
			Assert.Equal(25, mTable.Get(() => mTable.Grid.ColumnCount));
			Assert.Equal("0", mTable.Cell(0, 0));
		}

		[Fact]
		public void PrintAfterAPreviewGoesToThePrinter()
		{
			PrintDocument document = (PrintDocument)TableFixture.Field(mTable.Form, "printDocument");
			bool ended = false;
			bool preview = true;
			document.EndPrint += (s, e) => ended = true;
			// preview keeps the PrintController's IsPreview from the last page printed, so it ends
			// false only if the print run after the preview used a controller that is not a
			// preview one.
			document.PrintPage += (s, e) => preview = document.PrintController.IsPreview;
			Action<Form> close = null;
			close = dialog =>
			{
				if (ended)
					dialog.Close();
				else
					mTable.Requeue(close);
			};
			mTable.Command("File.PrintPreview", close);
			mTable.Command("File.Print", TableFixture.Click("OK"));
			Assert.False(preview);
		}
	}
}
