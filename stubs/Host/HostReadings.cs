// Stand-in for a measuring instrument of the host (real instruments are not available here): its
// serial number, items and readings all come from a plain text file.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using RaltaLia;

namespace RaltaLia.Host
{
	/// <summary>
	/// A readings file, one statement per line ('#' starts a comment line, blank lines are skipped):
	///   instrument: SERIAL [display name]
	///   item: ITEM MODE UNIT [description]     (one per item, in column order)
	///   READING READING ...                    (one number per item, one row per recording)
	/// </summary>
	public class HostReadings
	{
		/// <summary>
		/// The instrument's serial number and display name.
		/// </summary>
		public string Serial = "";
		public string Name = "";
		/// <summary>
		/// The items as LVRecordSetting, in column order.
		/// </summary>
		public ArrayList Settings = new ArrayList();
		/// <summary>
		/// The rows of readings, each a double[] with one value per item.
		/// </summary>
		public ArrayList Rows = new ArrayList();

		private int mNextRow;

		public HostReadings(string fileName)
		{
			string[] lines = File.ReadAllLines(fileName);
			for (int n = 0; n < lines.Length; n++)
			{
				string line = lines[n].Trim();
				if (line == "" || line.StartsWith("#"))
					continue;

				if (line.StartsWith("instrument:"))
				{
					string[] words = Split(line.Substring(11), 2);
					if (words.Length < 1)
						throw Error(n, "instrument: needs a serial number");
					Serial = words[0];
					Name = words.Length > 1 ? words[1] : Serial;
				}
				else if (line.StartsWith("item:"))
				{
					string[] words = Split(line.Substring(5), 4);
					if (words.Length < 3)
						throw Error(n, "item: needs an item, a mode and a unit");
					LVRecordSetting setting = new LVRecordSetting(Serial, words[0], words[1], words[2]);
					if (words.Length > 3)
						setting.Description = words[3];
					Settings.Add(setting);
				}
				else
				{
					string[] words = Split(line, 0);
					if (words.Length != Settings.Count)
						throw Error(n, words.Length + " readings for " + Settings.Count + " items");
					double[] row = new double[words.Length];
					for (int i = 0; i < words.Length; i++)
					{
						if (!double.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out row[i]))
							throw Error(n, "not a number: " + words[i]);
					}
					Rows.Add(row);
				}
			}

			if (Serial == "" || Settings.Count == 0 || Rows.Count == 0)
				throw new Exception(fileName + ": needs an instrument: line, item: lines and at least one row of readings");
			foreach (LVRecordSetting setting in Settings)
				setting.Instrument = Serial;
		}

		/// <summary>
		/// The next row as LVRecordData, one per item; after the last row it starts again at the first.
		/// </summary>
		public ArrayList NextRow(out int rowNumber)
		{
			double[] row;
			lock (this)
			{
				rowNumber = mNextRow + 1;
				row = (double[])Rows[mNextRow];
				mNextRow = (mNextRow + 1) % Rows.Count;
			}

			ArrayList data = new ArrayList();
			for (int i = 0; i < row.Length; i++)
				data.Add(new LVRecordData(Serial, ((LVRecordSetting)Settings[i]).Item, row[i]));
			return data;
		}

		private static string[] Split(string text, int count)
		{
			char[] blanks = new char[] { ' ', '\t' };
			text = text.Trim();
			if (text == "")
				return new string[0];
			string[] words = count > 0 ? text.Split(blanks, count, StringSplitOptions.RemoveEmptyEntries) : text.Split(blanks, StringSplitOptions.RemoveEmptyEntries);
			// The last piece of a limited split keeps the blanks between its words.
			words[words.Length - 1] = words[words.Length - 1].Trim();
			return words;
		}

		private static Exception Error(int lineIndex, string message)
		{
			return new Exception("line " + (lineIndex + 1) + ": " + message);
		}
	}
}
