/*
 * Record-settings dialog that keeps three lists in step: instrument keys in instruments, the
 * display names in the sorted instrumentComboBox, and one ArrayList of LVRecordSetting per
 * instrument in instSettings, all at the same index. The list view shows the selected instrument's
 * settings, and its check events write back each setting's Enabled flag. ColNumber links a setting
 * to a table column, and the lookup and set methods search every instrument for it.
 * AssignValuesToSettings loads instSettings from a serialized object and raises openingFile, so
 * the AddInstrument calls that follow keep the loaded settings instead of the caller's until each
 * loaded list has its key.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using RaltaLia.Localization;
using RaltaLia.Instruments.PelneTra.Resources.Translation;
using RaltaLia.Windows.Forms;
using RaltaLia;
using RaltaLia.Acq;
using RaltaLia.Windows.GuiComponents;
using RaltaLia.Drawing;



namespace RaltaLia.Instruments.PelneTra
{
	public class PelneTraRecordForm : LVModuleForm
	{
		private RaltaLia.Windows.Forms.LVGroupBox SettingsGroupBox;
		private RaltaLia.Windows.Forms.LVListView settingsListView;
		private RaltaLia.Windows.Forms.LVButton btnOk;
		private RaltaLia.Windows.Forms.LVComboBox instrumentComboBox;
		private RaltaLia.Windows.Forms.LVButton btnCancel;
		/// <summary>
		/// Instrument keys, kept at the same index as their combo box entry and their instSettings
		/// list.
		/// </summary>
		private ArrayList instruments;
		private LVLanguagePropertyProvider languageProvider;
		private System.ComponentModel.IContainer components;
		private RaltaLia.Windows.Forms.LVButton btnSelectAll;
		private RaltaLia.Windows.Forms.LVButton btnSelectNone;
		private RaltaLia.Windows.Forms.LVGroupBox selectGroupBox;
		private RaltaLia.Windows.Forms.LVCheckBox timeDataCheckBox;
		private RaltaLia.Windows.Forms.LVGroupBox recordGroupBox;
		/// <summary>
		/// Element i is an ArrayList of LVRecordSetting for instruments[i]; row j of the list view
		/// shows element j of the selected list.
		/// </summary>
		private ArrayList instSettings;
		/// <summary>
		/// True between AssignValuesToSettings and the AddInstrument call that brings the key count
		/// level with the loaded lists.
		/// </summary>
		private bool openingFile;

		
        
		public PelneTraRecordForm()
		{
			InitializeComponent();
			this.instruments = new ArrayList();
			this.instSettings = new ArrayList();
			SetLanguage(Thread.CurrentThread.CurrentUICulture.Name);
		}
		
		~PelneTraRecordForm()
		{
		}
		

		public void ClearInstruments()
		{
			this.instruments.Clear();
			this.instSettings.Clear();
			this.instrumentComboBox.Items.Clear();
		}
		
		public int GetInstrumentCount()
		{
			return this.instruments.Count;
		}
		
		/// <summary>
		/// Because the combo box is sorted, the key's index is found after adding the name.
		/// Example: names "B" and "D" exist, adding "C" puts it at 1, so k is 1 and the key and
		/// settings are inserted at 1. If two instruments share a display name, the last matching
		/// index is used.
		/// </summary>
		public void AddInstrument(string instrument, string instrumentName, ArrayList settings)
		{
			int i, j;
			int k = 0;
			ArrayList temp = new ArrayList();
		
			//remove the same instrument if it already exists
			for (i = 0; i < this.instruments.Count; i++)
			{
				if ((string)this.instruments[i] == instrument)
				{
					RemoveInstrument(instrument);
				}
			}

			//add the instrument to the list
			this.instrumentComboBox.Items.Add(instrumentName);

			//sort the instruments alphabetically and add the settings to a new list in same order
			for (j = 0; j < this.instrumentComboBox.Items.Count; j++)
			{
				if (this.instrumentComboBox.Items[j].ToString() == instrumentName)
				{
					k = j;
				}
			}

			this.instruments.Insert(k, instrument);
			
			
			// A new outer list is made, but the LVRecordSetting objects in it are the caller's, so
			// later edits here change them too.
			if (!openingFile)
			{
				for (int m = 0; m < settings.Count; m++)
				{
					temp.Add(settings[m]);
				}
			
				this.instSettings.Insert(k, temp);
			}
			else
			{
				//if all instruments have been added, stop opening file
				if (this.instruments.Count == this.instSettings.Count)
				{
					openingFile = false;
				}
			}
		}
		
		/// <summary>
		/// Selecting the entry first refills the list view for it; unchecking every row then raises
		/// OnItemCheck, which clears Enabled on that instrument's settings before all three lists
		/// drop index j.
		/// </summary>
		public void RemoveInstrument(string instrument)
		{
			int j = -1;

			for (int i = 0; i < this.instruments.Count; i++)
			{
				if ((string)this.instruments[i] == instrument)
				{
					j = i;
				}
			}

			if (j != -1)
			{
				this.instrumentComboBox.SelectedIndex = j;

				for (int k = 0; k < this.settingsListView.Items.Count; k++)
				{
					this.settingsListView.Items[k].Checked = false;
				}

				this.instruments.RemoveAt(j);
				this.instSettings.RemoveAt(j);
				this.instrumentComboBox.Items.RemoveAt(j);
			}
		}
		
		/// <summary>
		/// Returns the live list, so callers see and can change the dialog's own state.
		/// </summary>
		public ArrayList GetSettingsToRecord()
		{
			return this.instSettings;
		}
		

		/// <summary>
		/// Replaces instSettings only; instruments and the combo box are left as they are and get
		/// filled by later AddInstrument calls.
		/// </summary>
		public void AssignValuesToSettings(PelneTraSerializable dataTableDeserialize)
		{
			LVRecordSetting recordSetting;

			this.instSettings = new ArrayList();
			ArrayList temp;

			for (int i = 0; i < dataTableDeserialize.getNbInstrument(); i++)
			{
				temp = new ArrayList();

				for (int j = 0; j < dataTableDeserialize.getNbSetting(i); j++)
				{
					recordSetting = new LVRecordSetting();
					recordSetting.Instrument = dataTableDeserialize.getInstrument(i, j);
					recordSetting.Item = dataTableDeserialize.getItem(i, j);
					recordSetting.Mode = dataTableDeserialize.getMode(i, j);
					recordSetting.Unit = dataTableDeserialize.getUnit(i, j);
					recordSetting.Description = dataTableDeserialize.getDescription(i, j);
					recordSetting.ColNumber = dataTableDeserialize.getColNumber(i, j);
					recordSetting.Enabled = dataTableDeserialize.getEnabled(i, j);
					recordSetting.Input = dataTableDeserialize.getInput(i, j);
					temp.Add(recordSetting);
				}

				this.instSettings.Add(temp);
			}

			openingFile = (this.instSettings.Count > 0);
		}
		
		/// <summary>
		/// Counts are written before the per-setting fields, at the same instrument and setting
		/// indices as instSettings.
		/// </summary>
		public void AssignSettingsToValues(ref PelneTraSerializable dataTableSerialize)
		{
			dataTableSerialize.setNbInstrument(this.instSettings.Count);

			for (int i = 0; i < this.instSettings.Count; i++)
			{
				dataTableSerialize.setNbSetting(i, ((ArrayList)this.instSettings[i]).Count);

				for (int j = 0; j < ((ArrayList)this.instSettings[i]).Count; j++)
				{
					dataTableSerialize.setInstrument(i, j, ((LVRecordSetting)(((ArrayList)this.instSettings[i])[j])).Instrument);
					dataTableSerialize.setItem(i, j, ((LVRecordSetting)(((ArrayList)this.instSettings[i])[j])).Item);
					dataTableSerialize.setMode(i, j, ((LVRecordSetting)(((ArrayList)this.instSettings[i])[j])).Mode);
					dataTableSerialize.setUnit(i, j, ((LVRecordSetting)(((ArrayList)this.instSettings[i])[j])).Unit);
					dataTableSerialize.setDescription(i, j, ((LVRecordSetting)(((ArrayList)this.instSettings[i])[j])).Description);
					dataTableSerialize.setColNumber(i, j, ((LVRecordSetting)(((ArrayList)this.instSettings[i])[j])).ColNumber);
					dataTableSerialize.setEnabled(i, j, ((LVRecordSetting)(((ArrayList)this.instSettings[i])[j])).Enabled);
					dataTableSerialize.setInput(i, j, ((LVRecordSetting)(((ArrayList)this.instSettings[i])[j])).Input);
				}
			}
		}

		/// <summary>
		/// instrumentIndex and settingIndex are positions in instSettings and in that instrument's
		/// list.
		/// </summary>
		public void SetColNumber(int instrumentIndex, int settingIndex, int colNumber)
		{
			((LVRecordSetting)((ArrayList)this.instSettings[instrumentIndex])[settingIndex]).ColNumber = colNumber;
		}
		
		/// <summary>
		/// -1 marks a setting with no column, so the ColNumber lookups below skip it until
		/// SetColNumber assigns one.
		/// </summary>
		public void ResetAllColNumber()
		{
			ArrayList setting;
			LVRecordSetting rs;
			
			for (int i = 0; i < this.instSettings.Count; i++)
			{
				setting = (ArrayList)this.instSettings[i];
				for(int j = 0; j < setting.Count; j++)
				{
					rs = (LVRecordSetting)setting[j];
					rs.ColNumber = -1;
				}
			}
		}
			
		/// <summary>
		/// Returns the key of the first instrument owning a setting with this column, or an empty
		/// string when none does.
		/// </summary>
		public string GetInstrument(int colNumber)
		{			
			ArrayList setting;
			LVRecordSetting rs;

			for (int i = 0; i < this.instSettings.Count; i++)
			{
				setting = (ArrayList)this.instSettings[i];
				for(int j = 0; j < setting.Count; j++)
				{
					rs = (LVRecordSetting)setting[j];

					if (rs.ColNumber == colNumber)
					{
						return (string)this.instruments[i];
					}
				}
			}
			return "";
		}
	
		/// <summary>
		/// Returns the first match; with no match it returns a new LVRecordSetting built from four
		/// empty strings, which is not stored, so edits to it are lost.
		/// </summary>
		public LVRecordSetting GetRecordSetting(int colNumber)
		{			
			ArrayList setting;
			LVRecordSetting rs;

			for (int i = 0; i < this.instSettings.Count; i++)
			{
				setting = (ArrayList)this.instSettings[i];
				for(int j = 0; j < setting.Count; j++)
				{
					rs = (LVRecordSetting)setting[j];

					if (rs.ColNumber == colNumber)
					{
						return rs;
					}
				}
			}	

			rs = new LVRecordSetting("","","","");

			return rs;
		}

		/// <summary>
		/// Changes every setting with this column, not only the first; SetUnit below does the same
		/// for Unit.
		/// </summary>
		public void SetItem(string item, int colNumber)
		{			
			ArrayList setting;
			LVRecordSetting rs;

			for (int i = 0; i < this.instSettings.Count; i++)
			{
				setting = (ArrayList)this.instSettings[i];
				for(int j = 0; j < setting.Count; j++)
				{
					rs = (LVRecordSetting)setting[j];

					if (rs.ColNumber == colNumber)
					{
						rs.Item = item;
					}
				}
			}	
		}

		public void SetUnit(string unit, int colNumber)
		{			
			ArrayList setting;
			LVRecordSetting rs;

			for (int i = 0; i < this.instSettings.Count; i++)
			{
				setting = (ArrayList)this.instSettings[i];
				for(int j = 0; j < setting.Count; j++)
				{
					rs = (LVRecordSetting)setting[j];

					if (rs.ColNumber == colNumber)
					{
						rs.Unit = unit;
					}
				}
			}	
		}

		public ResourceManager GetRessMgr()
		{
			return LVLanguage.GetTranslateResManager(Assembly.GetExecutingAssembly());
		}
		
		public void Translate(string language)
		{
			LVLanguage.SetLanguage(language);
		}
		
		/// <summary>
		/// Sets each control's Text from the same resource keys that InitializeComponent registers
		/// with languageProvider.
		/// </summary>
		public override void OnTranslate(object sender, EventArgs e)
		{
			base.OnTranslate(sender, e);

			Type translationType = typeof(Strings);

			LVThreadSafe.SetPropertyFromResKey(this.recordGroupBox, translationType,"LKEY_94","Text",null);
			LVThreadSafe.SetPropertyFromResKey(this.timeDataCheckBox, translationType, "LKEY_86", "Text", null);
			LVThreadSafe.SetPropertyFromResKey(this.SettingsGroupBox, translationType, "LKEY_67","Text",null);
			LVThreadSafe.SetPropertyFromResKey(this.btnOk, translationType, "LKEY_64","Text",null);
			LVThreadSafe.SetPropertyFromResKey(this.btnCancel,translationType,"LKEY_65","Text",null);
			LVThreadSafe.SetPropertyFromResKey(this.selectGroupBox, translationType,"LKEY_83","Text",null);
			LVThreadSafe.SetPropertyFromResKey(this.btnSelectAll,translationType,"LKEY_81","Text",null);
			LVThreadSafe.SetPropertyFromResKey(this.btnSelectNone, translationType,"LKEY_82","Text",null);
			LVThreadSafe.SetPropertyFromResKey(this,translationType,"LKEY_66","Text",null);
		}
			
		public bool IsTimeDataSelected()
		{
			return this.timeDataCheckBox.Checked;
		}
		
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PelneTraRecordForm));
			this.SettingsGroupBox = new RaltaLia.Windows.Forms.LVGroupBox();
			this.instrumentComboBox = new RaltaLia.Windows.Forms.LVComboBox();
			this.settingsListView = new RaltaLia.Windows.Forms.LVListView();
			this.btnOk = new RaltaLia.Windows.Forms.LVButton();
			this.btnCancel = new RaltaLia.Windows.Forms.LVButton();
			this.languageProvider = new RaltaLia.Windows.Forms.LVLanguagePropertyProvider(this.components);
			this.btnSelectAll = new RaltaLia.Windows.Forms.LVButton();
			this.btnSelectNone = new RaltaLia.Windows.Forms.LVButton();
			this.selectGroupBox = new RaltaLia.Windows.Forms.LVGroupBox();
			this.timeDataCheckBox = new RaltaLia.Windows.Forms.LVCheckBox();
			this.recordGroupBox = new RaltaLia.Windows.Forms.LVGroupBox();
			this.SettingsGroupBox.SuspendLayout();
			this.selectGroupBox.SuspendLayout();
			this.recordGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// mHelpProvider
			// 
			this.mHelpProvider.HelpNamespace = "C:\\Program Files\\RaltaLia\\Helps\\DataTableNET0.chm";
			// 
			// SettingsGroupBox
			// 
			this.SettingsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.SettingsGroupBox.Controls.Add(this.instrumentComboBox);
			this.SettingsGroupBox.Controls.Add(this.settingsListView);
			this.SettingsGroupBox.Location = new System.Drawing.Point(12, 12);
			this.SettingsGroupBox.Name = "SettingsGroupBox";
			this.SettingsGroupBox.Size = new System.Drawing.Size(235, 230);
			this.SettingsGroupBox.TabIndex = 0;
			this.SettingsGroupBox.TabStop = false;
			this.SettingsGroupBox.Text = "Settings";
			this.languageProvider.SetTranslationID(this.SettingsGroupBox, "LKEY_67");
			// 
			// instrumentComboBox
			// 
			this.instrumentComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.instrumentComboBox.FormattingEnabled = true;
			this.instrumentComboBox.Location = new System.Drawing.Point(6, 15);
			this.instrumentComboBox.Name = "instrumentComboBox";
			this.instrumentComboBox.Size = new System.Drawing.Size(223, 21);
			this.instrumentComboBox.Sorted = true;
			this.instrumentComboBox.TabIndex = 3;
			this.instrumentComboBox.SelectedIndexChanged += new System.EventHandler(this.OnCBSelectedIndexChanged);
			// 
			// settingsListView
			// 
			this.settingsListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.settingsListView.CheckBoxes = true;
			this.settingsListView.Location = new System.Drawing.Point(6, 42);
			this.settingsListView.Name = "settingsListView";
			this.settingsListView.Size = new System.Drawing.Size(223, 182);
			this.settingsListView.TabIndex = 1;
			this.settingsListView.UseCompatibleStateImageBehavior = false;
			this.settingsListView.View = System.Windows.Forms.View.List;
			this.settingsListView.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.OnItemCheck);
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOk.Location = new System.Drawing.Point(208, 285);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(63, 23);
			this.btnOk.TabIndex = 1;
			this.btnOk.Text = "OK";
			this.languageProvider.SetTranslationID(this.btnOk, "LKEY_64");
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.OnBtnOkClick);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(277, 285);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(63, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.languageProvider.SetTranslationID(this.btnCancel, "LKEY_65");
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.OnBtnCancelClick);
			// 
			// btnSelectAll
			// 
			this.btnSelectAll.Location = new System.Drawing.Point(6, 19);
			this.btnSelectAll.Name = "btnSelectAll";
			this.btnSelectAll.Size = new System.Drawing.Size(75, 23);
			this.btnSelectAll.TabIndex = 3;
			this.btnSelectAll.Text = "All";
			this.languageProvider.SetTranslationID(this.btnSelectAll, "LKEY_81");
			this.btnSelectAll.UseVisualStyleBackColor = true;
			this.btnSelectAll.Click += new System.EventHandler(this.OnBtnSelectAllClick);
			// 
			// btnSelectNone
			// 
			this.btnSelectNone.Location = new System.Drawing.Point(6, 48);
			this.btnSelectNone.Name = "btnSelectNone";
			this.btnSelectNone.Size = new System.Drawing.Size(75, 23);
			this.btnSelectNone.TabIndex = 4;
			this.btnSelectNone.Text = "None";
			this.languageProvider.SetTranslationID(this.btnSelectNone, "LKEY_82");
			this.btnSelectNone.UseVisualStyleBackColor = true;
			this.btnSelectNone.Click += new System.EventHandler(this.OnBtnSelectNoneClick);
			// 
			// selectGroupBox
			// 
			this.selectGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.selectGroupBox.Controls.Add(this.btnSelectAll);
			this.selectGroupBox.Controls.Add(this.btnSelectNone);
			this.selectGroupBox.Location = new System.Drawing.Point(253, 12);
			this.selectGroupBox.Name = "selectGroupBox";
			this.selectGroupBox.Size = new System.Drawing.Size(87, 94);
			this.selectGroupBox.TabIndex = 5;
			this.selectGroupBox.TabStop = false;
			this.selectGroupBox.Text = "Select";
			this.languageProvider.SetTranslationID(this.selectGroupBox, "LKEY_83");
			// 
			// timeDataCheckBox
			// 
			this.timeDataCheckBox.AutoSize = true;
			this.timeDataCheckBox.Location = new System.Drawing.Point(6, 13);
			this.timeDataCheckBox.Name = "timeDataCheckBox";
			this.timeDataCheckBox.Size = new System.Drawing.Size(75, 17);
			this.timeDataCheckBox.TabIndex = 6;
			this.timeDataCheckBox.Text = "Time Data";
			this.languageProvider.SetTranslationID(this.timeDataCheckBox, "LKEY_86");
			this.timeDataCheckBox.UseVisualStyleBackColor = true;
			// 
			// recordGroupBox
			// 
			this.recordGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.recordGroupBox.Controls.Add(this.timeDataCheckBox);
			this.recordGroupBox.Location = new System.Drawing.Point(18, 248);
			this.recordGroupBox.Name = "recordGroupBox";
			this.recordGroupBox.Size = new System.Drawing.Size(82, 37);
			this.recordGroupBox.TabIndex = 7;
			this.recordGroupBox.TabStop = false;
			this.recordGroupBox.Text = "Record";
			this.languageProvider.SetTranslationID(this.recordGroupBox, "LKEY_94");
			// 
			// PelneTraRecordForm
			// 
			this.AcceptButton = this.btnOk;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(346, 320);
			this.Controls.Add(this.recordGroupBox);
			this.Controls.Add(this.selectGroupBox);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.SettingsGroupBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.HelpFileName = "DataTableNET0.chm";
			this.mHelpProvider.SetHelpKeyword(this, "html/Options Menu.htm");
			this.HelpKeyword = "html/Options Menu.htm";
			this.HelpNamespace = "C:\\Program Files\\RaltaLia\\Helps\\DataTableNET0.chm";
			this.mHelpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.HelpNavigator = System.Windows.Forms.HelpNavigator.Topic;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PelneTraRecordForm";
			this.mHelpProvider.SetShowHelp(this, true);
			this.Text = "Record Settings";
			this.languageProvider.SetTranslationID(this, "LKEY_66");
			this.Load += new System.EventHandler(this.OnLoad);
			this.VisibleChanged += new System.EventHandler(this.OnVisibleChanged);
			this.SettingsGroupBox.ResumeLayout(false);
			this.selectGroupBox.ResumeLayout(false);
			this.recordGroupBox.ResumeLayout(false);
			this.recordGroupBox.PerformLayout();
			this.ResumeLayout(false);
		}
		
		/// <summary>
		/// Selecting the first entry fills the list view through OnCBSelectedIndexChanged.
		/// </summary>
		private void OnLoad(object sender, EventArgs e)
		{
			if (this.instrumentComboBox.Items.Count > 0)
			{
				this.instrumentComboBox.SelectedIndex = 0;
			}
		}
		
		/// <summary>
		/// Rebuilds the rows from the selected instrument's settings; setting Checked raises
		/// OnItemCheck, which writes the same Enabled value back.
		/// </summary>
		private void OnCBSelectedIndexChanged(object sender, EventArgs e)
		{
			this.settingsListView.Items.Clear();
			int i = this.instrumentComboBox.SelectedIndex;
			if (i == -1)
			{
				return;
			}
			ArrayList temp = (ArrayList)this.instSettings[i];

			for (int j = 0; j < temp.Count; j++)
			{
				this.settingsListView.Items.Add(((LVRecordSetting)temp[j]).Item);
				this.settingsListView.Items[j].Checked = ((LVRecordSetting)temp[j]).Enabled;
			}
		}
		
		private void OnBtnOkClick(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
		private void OnBtnCancelClick(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}
		
		/// <summary>
		/// The loop bound is the selected instrument's setting count, which equals the row count;
		/// each change goes through OnItemCheck to set Enabled.
		/// </summary>
		private void OnBtnSelectAllClick(object sender, System.EventArgs e)
		{
			int i = this.instrumentComboBox.SelectedIndex;
			if (i == -1)
			{
				return;
			}
			for (int j = 0; j < ((ArrayList)this.instSettings[i]).Count; j++)
			{
				this.settingsListView.Items[j].Checked = true;
			}
		}
		
		private void OnBtnSelectNoneClick(object sender, System.EventArgs e)
		{
			int i = this.instrumentComboBox.SelectedIndex;
			if (i == -1)
			{
				return;
			}
			for (int j = 0; j < ((ArrayList)this.instSettings[i]).Count; j++)
			{
				this.settingsListView.Items[j].Checked = false;
			}
		}
		
		/// <summary>
		/// e.Index is both the row and the setting index; NewValue is read because the item's
		/// Checked value is not yet updated during ItemCheck.
		/// </summary>
		private void OnItemCheck(object sender, ItemCheckEventArgs e)
		{
			int i = instrumentComboBox.SelectedIndex;
			if (i != -1)
			{
				((LVRecordSetting)(((ArrayList)instSettings[i])[e.Index])).Enabled = e.NewValue == CheckState.Checked;
			}
		}
		
		/// <summary>
		/// Rebuilding on show makes the rows reflect instruments or settings changed while the
		/// dialog was hidden.
		/// </summary>
		private void OnVisibleChanged(object sender, EventArgs e)
		{
			if (this.Visible)
			{
				OnCBSelectedIndexChanged(instrumentComboBox, new EventArgs());
			}
		}
	}
}
