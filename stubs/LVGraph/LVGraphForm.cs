// Stand-in for the graph instrument's window and its remote proxy (LVGraph, not available here): lists
// the series and data the table sends, in the window and on standard output, instead of drawing them.
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using RaltaLia;
using RaltaLia.AcqInterfaces;

namespace RaltaLia.Instruments.LVGraph
{
	/// <summary>
	/// The "Graph" window: a list of the language, the series and the data last received.
	/// </summary>
	public class LVGraphForm : Form
	{
		private ListBox mList;
		private string mLanguage = "";
		private ArrayList mSettingLines = new ArrayList();
		private ArrayList mDataLines = new ArrayList();

		public LVGraphForm()
		{
			mList = new ListBox();
			mList.Dock = DockStyle.Fill;
			mList.IntegralHeight = false;
			Controls.Add(mList);
			Text = "Graph";
			ClientSize = new System.Drawing.Size(400, 300);
		}

		/// <summary>
		/// Shows the language the table asked for.
		/// </summary>
		public void SetLanguage(string language)
		{
			mLanguage = language;
			Print(new ArrayList(new string[] { "language: " + language }));
		}

		/// <summary>
		/// Replaces the listed series; any thread.
		/// </summary>
		public void SetSettingLines(ArrayList lines)
		{
			mSettingLines = lines;
			Print(lines);
		}

		/// <summary>
		/// Replaces the listed data; any thread.
		/// </summary>
		public void SetDataLines(ArrayList lines)
		{
			mDataLines = lines;
			Print(lines);
		}

		private void Print(ArrayList lines)
		{
			foreach (string line in lines)
				Console.WriteLine(line);
			Console.Out.Flush();
			BeginInvoke(new MethodInvoker(RefreshList));
		}

		private void RefreshList()
		{
			mList.BeginUpdate();
			mList.Items.Clear();
			mList.Items.Add("language: " + mLanguage);
			mList.Items.AddRange(mSettingLines.ToArray());
			mList.Items.AddRange(mDataLines.ToArray());
			mList.EndUpdate();
		}
	}

	/// <summary>
	/// Remote entry point to the graph window for the table.
	/// </summary>
	public class LVGraphFormProxy : MarshalByRefObject, IWindowsFormProxy, IGraphProxy
	{
		private LVGraphForm mForm;

		public LVGraphFormProxy(LVGraphForm form)
		{
			mForm = form;
		}

		/// <summary>
		/// Returns before the window closes: the table waits for this call in its Closing handler.
		/// </summary>
		public void Close()
		{
			mForm.BeginInvoke(new MethodInvoker(mForm.Close));
		}

		public void SetLanguage(string language)
		{
			mForm.Invoke(new MethodInvoker(delegate { mForm.SetLanguage(language); }));
		}

		public void Show()
		{
			mForm.Invoke(new MethodInvoker(mForm.Show));
		}

		public void Activate()
		{
			mForm.Invoke(new MethodInvoker(mForm.Activate));
		}

		/// <summary>
		/// One series per label, shown as "label (unit)".
		/// </summary>
		public void AddGraphSetting(ArrayList setting, ArrayList units)
		{
			string line = "settings:";
			for (int i = 0; i < setting.Count; i++)
				line += (i > 0 ? "," : "") + " " + setting[i] + " (" + (i < units.Count ? units[i] : "") + ")";
			if (setting.Count == 0)
				line += " none";
			mForm.SetSettingLines(new ArrayList(new string[] { line }));
		}

		/// <summary>
		/// One list of values per series, one line each.
		/// </summary>
		public void AddGraphData(ArrayList data)
		{
			ArrayList lines = new ArrayList();
			for (int i = 0; i < data.Count; i++)
			{
				string line = "data: series " + (i + 1) + ":";
				foreach (object value in (ArrayList)data[i])
					line += " " + Convert.ToString(value, CultureInfo.InvariantCulture);
				lines.Add(line);
			}
			if (data.Count == 0)
				lines.Add("data: none");
			mForm.SetDataLines(lines);
		}

		/// <summary>
		/// Keeps this remoted object alive for as long as the process runs.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}
	}
}
