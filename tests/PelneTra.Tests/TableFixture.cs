using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

using RaltaLia.Instruments.PelneTra;

namespace PelneTra.Tests
{
	/// <summary>
	/// Starts the table once, as PelneTraMain does, on its own UI thread; the tests drive it there.
	/// </summary>
	public class TableFixture : IDisposable
	{
		public const int Port = 9150;
		public PelneTraModuleForm Form;
		private Queue mAnswers = new Queue();
		private int mIdleTicks;
		private static string sUnexpected;
		private static bool sClickPending;
		private Form mTop;
		private int mStable;

		public TableFixture()
		{
			string dir = Path.GetDirectoryName(typeof(PelneTraModuleForm).Assembly.Location);
			AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
			{
				string exe = Path.Combine(dir, new AssemblyName(e.Name).Name + ".exe");
				return File.Exists(exe) ? Assembly.LoadFrom(exe) : null;
			};
			ManualResetEvent loaded = new ManualResetEvent(false);
			Thread ui = new Thread(() =>
			{
				PelneTraMainModule module = new PelneTraMainModule(IntPtr.Zero, Port);
				RaltaLia.Instruments.PelneTra.PelneTra table = new RaltaLia.Instruments.PelneTra.PelneTra(module, "tcp://localhost:9151/HostFactory.rem", "0");
				Form = (PelneTraModuleForm)module.ModuleForm;
				Form.Shown += delegate { loaded.Set(); };
				System.Windows.Forms.Timer answerer = new System.Windows.Forms.Timer();
				answerer.Interval = 100;
				answerer.Tick += OnAnswererTick;
				answerer.Start();
				table.run();
			});
			ui.SetApartmentState(ApartmentState.STA);
			ui.IsBackground = true;
			ui.Start();
			loaded.WaitOne(30000);
		}

		/// <summary>
		/// Runs the action on the UI thread; each dialog it opens gets the next answer.
		/// </summary>
		public void Run(Action action, params Action<Form>[] answers)
		{
			lock (mAnswers)
			{
				mAnswers.Clear();
				foreach (Action<Form> answer in answers)
					mAnswers.Enqueue(answer);
			}
			sUnexpected = null;
			Form.Invoke(action);
			Assert.True(sUnexpected == null, "unexpected dialog: " + sUnexpected);
			lock (mAnswers)
				Assert.True(mAnswers.Count == 0, "a dialog that was expected did not open");
		}

		/// <summary>
		/// Gives the answer again to the next dialog check, for an answer that waits.
		/// </summary>
		public void Requeue(Action<Form> answer)
		{
			lock (mAnswers)
				mAnswers.Enqueue(answer);
		}

		public T Get<T>(Func<T> read)
		{
			return (T)Form.Invoke(read);
		}

		/// <summary>
		/// Clicks the menu item with the id, as a user does.
		/// </summary>
		public void Command(string id, params Action<Form>[] answers)
		{
			Run(() => FindItem(Form.Menu.MenuItems, id).PerformClick(), answers);
		}

		private MenuItem FindItem(Menu.MenuItemCollection items, string id)
		{
			RaltaLia.Windows.Forms.LVIdPropertyProvider ids = (RaltaLia.Windows.Forms.LVIdPropertyProvider)Field(Form, "idProvider");
			foreach (MenuItem item in items)
			{
				MenuItem found = ids.GetId(item) == id ? item : FindItem(item.MenuItems, id);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>
		/// Answers the newest open dialog; one that opens another dialog while it is answered gets
		/// that dialog answered from inside.
		/// </summary>
		private void OnAnswererTick(object sender, EventArgs e)
		{
			if (sClickPending)
				return;
			Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
			// Only a dialog that stays on top for two ticks is answered, not one that is closing.
			mStable = dialog == mTop ? mStable + 1 : 0;
			mTop = dialog;
			if (mStable < 2)
				return;
			Action<Form> answer = null;
			lock (mAnswers)
			{
				if (dialog != null && mAnswers.Count > 0)
					answer = (Action<Form>)mAnswers.Dequeue();
				else if (dialog != null && ++mIdleTicks > 30)
				{
					Reject(dialog);
				}
				if (dialog == null || answer != null)
					mIdleTicks = 0;
				if (answer != null)
					mStable = 0;
			}
			try
			{
				if (answer != null)
					answer(dialog);
			}
			catch (Exception exception)
			{
				sUnexpected = dialog.Text + ": " + exception;
				dialog.DialogResult = DialogResult.Cancel;
			}
		}

		/// <summary>
		/// Closes a dialog that no answer was given for, and keeps its texts for the test's failure.
		/// </summary>
		public static void Reject(Form dialog)
		{
			sUnexpected = dialog.Text + ": " + string.Join(" ", dialog.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
				.Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(dialog)));
			dialog.DialogResult = DialogResult.Cancel;
		}

		public static object Field(object o, string name)
		{
			return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
		}

		public DataGridView Grid
		{
			get { return (DataGridView)Field(Form, "dataGridView"); }
		}

		/// <summary>
		/// An answer that clicks the dialog's button whose text or name is given, once the answer
		/// has returned, so a dialog that the click opens is answered too.
		/// </summary>
		public static Action<Form> Click(string button, Action<Form> before = null)
		{
			return dialog =>
			{
				sClickPending = true;
				dialog.BeginInvoke(new Action(() =>
				{
					sClickPending = false;
					try
					{
						if (before != null)
							before(dialog);
						Press(dialog, button);
					}
					catch (Exception exception)
					{
						sUnexpected = dialog.Text + ": " + exception;
						dialog.DialogResult = DialogResult.Cancel;
					}
				}));
			};
		}

		/// <summary>
		/// Clicks the dialog's button whose text or name is given.
		/// </summary>
		public static void Press(Form dialog, string button)
		{
			Controls(dialog).OfType<Button>().First(b => b.Text.Replace("&", "") == button || b.Name == button).PerformClick();
		}

		/// <summary>
		/// An answer that types the path into a file dialog and clicks its Save or Open button.
		/// </summary>
		public static Action<Form> FileName(string path)
		{
			return dialog => Click(dialog.Text == "Save As" ? "Save" : "Open",
				d => Controls(d).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path)(dialog);
		}

		/// <summary>
		/// An answer that fills the dialog's text boxes by name and clicks OK.
		/// </summary>
		public static Action<Form> Fill(params string[] namesAndTexts)
		{
			return Click("btnOk", dialog =>
			{
				for (int i = 0; i < namesAndTexts.Length; i += 2)
					Controls(dialog).First(c => c.Name == namesAndTexts[i]).Text = namesAndTexts[i + 1];
			});
		}

		/// <summary>
		/// Starts a fresh, unmodified table.
		/// </summary>
		public void NewTable()
		{
			Run(() => ((RaltaLia.LVFileManager)Field(Form, "fileMgr")).CurrentFile.Modified = false);
			Command("File.New");
		}

		public void SetCell(int row, int col, object value)
		{
			Run(() => Grid.Rows[row].Cells[col].Value = value);
		}

		/// <summary>
		/// Makes the cell current and selects the block from it to the other corner.
		/// </summary>
		public void Select(int row, int col, int toRow, int toCol)
		{
			Run(() =>
			{
				Grid.CurrentCell = Grid.Rows[row].Cells[col];
				Grid.ClearSelection();
				for (int r = Math.Min(row, toRow); r <= Math.Max(row, toRow); r++)
					for (int c = Math.Min(col, toCol); c <= Math.Max(col, toCol); c++)
						Grid.Rows[r].Cells[c].Selected = true;
			});
		}

		public object Cell(int row, int col)
		{
			return Get(() => Grid.Rows[row].Cells[col].Value);
		}

		public RaltaLia.Instruments.PelneTra.LVColumnInfo ColumnInfo(int col)
		{
			return Get(() => (RaltaLia.Instruments.PelneTra.LVColumnInfo)((ArrayList)Field(Form, "columnsInfo"))[col]);
		}

		public RaltaLia.LVFile CurrentFile
		{
			get { return Get(() => ((RaltaLia.LVFileManager)Field(Form, "fileMgr")).CurrentFile); }
		}

		public static System.Collections.Generic.IEnumerable<Control> Controls(Control parent)
		{
			foreach (Control child in parent.Controls)
			{
				yield return child;
				foreach (Control grandChild in Controls(child))
					yield return grandChild;
			}
		}

		public void Dispose()
		{
			Form.Invoke(new Action(() =>
			{
				((RaltaLia.LVFileManager)Field(Form, "fileMgr")).CurrentFile.Modified = false;
				Form.Close();
			}));
		}
	}

	[CollectionDefinition("Table")]
	public class TableCollection : ICollectionFixture<TableFixture>
	{
	}
}
