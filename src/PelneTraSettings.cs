using System;

using RaltaLia;

namespace RaltaLia.Instruments.PelneTra
{
	public class PelneTraSettings : LVCommonSettings
	{
		#region User settings definition

		public enum Setting
		{
			RecordMode
		};

		public enum RecordMode
		{
			None
			, AskData
		};

		#endregion

		// Default values
		public const RecordMode DEFAULT_RECORD_MODE=RecordMode.None;

		public PelneTraSettings()
		{
			// The indexer casts Setting to int, so Add calls must stay in the same order as the
			// Setting enum.
			mSettings.Add(new LVSetting(DEFAULT_RECORD_MODE // Default value
				, (int)Setting.RecordMode // PropertyGrid ordering
				, typeof(RecordMode) // Data type
				, null // Validaters
				));
		}

		/// <summary>
		/// This array is an helper used to access mSettings (ArrayList)
		/// with the enum index like an array.
		/// </summary>
		public new LVSetting this[Setting s] 
		{
			get 
			{
				return base[(int)s]; 
			}
		}

		/// <summary>
		/// Empty, so a setting change needs no extra action here.
		/// </summary>
		protected override void OnSettingsChanged(object sender, EventArgs args)
		{
		}
	}
}
