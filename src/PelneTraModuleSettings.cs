/*
 * Registers two float settings, Conductance and Susceptance, in the "DataTable" category into the
 * inherited mSettings list, then exposes them through an indexer keyed by the nested enum. The
 * indexer casts the enum to int and passes it to the base indexer, and the constructor passes the
 * same casts as each setting's second argument.
 */
using RaltaLia;



namespace RaltaLia.Instruments.PelneTra
{
	public class PelneTraModuleSettings : LVCommonSettings
	{
		#region Public Constructors
		public PelneTraModuleSettings()
		{
            
            this.mSettings.Add(new LVSetting
			                   (
				                 0,
				                 (int)Setting.Conductance,
				                 "LKEY_1",
				                 "LKEY_9",
				                 "A determiner",
				                 typeof(float),
				                   new LVSettingCategory[] {new LVSettingCategory("DataTable")},
				                 null,
				                 null
			                   ));
			this.mSettings.Add(new LVSetting
			                   (
				                 0,
				                 (int)Setting.Susceptance,
				                 "LKEY_8",
				                 "LKEY_12",
				                 "A determiner",
				                 typeof(float),
				                   new LVSettingCategory[] {new LVSettingCategory("DataTable")},
				                 null,
				                 null
			                   ));
		}
		#endregion Public Constructors


		#region Public Properties

		/// <summary>
		/// Hides the inherited int indexer so callers can write settings[Setting.Susceptance]; a
		/// new enum member also needs a matching mSettings.Add in the constructor.
		/// </summary>
		public new LVSetting this[Setting s]
		{
			get { return base[(int)s]; }
		}

		#endregion Public Properties


		public enum Setting : int
		{
			Conductance,
			Susceptance,
		}


	
	}
}
