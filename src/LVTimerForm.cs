/*
 * Dialog for editing the recording interval, its time unit, the number of recordings and whether
 * time stops during a pause. Each edited value has a snapshot field: the public setters write both
 * the control and the snapshot, OK copies the controls into the snapshots, and Cancel copies the
 * snapshots back into the controls. Both buttons hide the form rather than close it, so the same
 * instance and its snapshots are kept for the next time it is shown. OnTranslate reloads every
 * caption from the resource strings, including the unit button, whose key depends on the current
 * unit.
 */
using System.Windows.Forms;
using RaltaLia.Windows.Forms;
using System.ComponentModel;
using RaltaLia.Localization;
using System.Reflection;
using System.Threading;
using RaltaLia.Windows.GuiComponents;
using RaltaLia.Windows.Forms.PagePanels;
using System;
using System.Drawing;

namespace RaltaLia.Instruments.PelneTra
{
	/// <summary>
	/// Dialog for the recording timer settings.
	/// </summary>
	public class LVTimerForm : LVForm
	{
        private LVButton btnOk;
        private LVButton btnCancel;
        private IContainer components;
        private LVLanguagePropertyProvider languageProvider;
        private LVGroupBox lvGroupBox1;
        private LVButton btnTimeUnits;
        private LVNumericTextBox numberTextBox;
        private LVNumericTextBox intervalTextBox;
        private LVLabel recNumberLabel;
        private LVLabel recIntervalLabel;
        public enum TimeUnitsEnum
        {
            Sec=0,
            Min=1,
            Hr=2
        }

        /// <summary>
        /// Unit in force when the dialog was last set or confirmed; Cancel restores timeUnits from
        /// it.
        /// </summary>
        private TimeUnitsEnum oldUnits;
        /// <summary>
        /// Unit currently shown on btnTimeUnits; it can differ from oldUnits until OK or Cancel is
        /// pressed.
        /// </summary>
        private TimeUnitsEnum timeUnits;

        public LVTimerForm()
        {
            // manual intialize code
            InitializeComponent();

            // Called after InitializeComponent so the controls exist when the current UI culture's
            // language is applied.
            base.SetLanguage(System.Threading.Thread.CurrentThread.CurrentUICulture.Name);
        }

        #region public properties
        public string Interval
        {
            get { return LVThreadSafe.GetText(intervalTextBox); }
            set 
            {
                LVThreadSafe.SetText(intervalTextBox, value);
                // A value set by the caller also becomes the Cancel target, so Cancel reverts to
                // it rather than to an older entry.
                oldInterval = value;
            }
        }

        public string Number
        {
            get { return numberTextBox.Text; }
            set 
            {
                LVThreadSafe.SetText(numberTextBox, value);
                oldNumber = value;
            }
        }

        public string Units
        {
            // Returns the translated caption of the unit button, not the enum value; use TimeUnits
            // for the unit itself.
            get { return LVThreadSafe.GetText(btnTimeUnits); }
        }

        public TimeUnitsEnum TimeUnits
        {
            get { return timeUnits; }
            set 
            {
                timeUnits = value;
                oldUnits = value;
                // The caption must be refreshed here because the button shows the unit only
                // through its text.
                SetBtnTimeUnitsText();
            }
        }

        private LVCheckBox stopTimeCheckBox;
        private bool oldStopTime;

        public bool StopTime
        {
            get { return stopTimeCheckBox.Checked; }
            set { stopTimeCheckBox.Checked = value;
                oldStopTime = value;
            }
        }

        /// <summary>
        /// Starts at "1" to match the text the designer gives both numeric boxes, so a Cancel
        /// before any set restores the initial state.
        /// </summary>
        private string oldInterval = "1";
        private string oldNumber = "1";

        #endregion public properties

        #region public methods
        public System.Resources.ResourceManager GetRessMgr()
        {
            return LVLanguage.GetTranslateResManager(Assembly.GetExecutingAssembly());
        }

        public void Translate(string language)
        {
            LVLanguage.SetLanguage(language);
        }

        public override void OnTranslate(object sender, EventArgs e)
        {
            base.OnTranslate(sender, e);

            System.Type type = typeof(Resources.Translation.Strings);
            
            LVThreadSafe.SetPropertyFromResKey(recIntervalLabel, type, "LKEY_73", "Text", null);
            LVThreadSafe.SetPropertyFromResKey(recNumberLabel, type, "LKEY_74", "Text", null);
            LVThreadSafe.SetPropertyFromResKey(btnOk, type, "LKEY_64", "Text", null);
            LVThreadSafe.SetPropertyFromResKey(btnCancel, type, "LKEY_65", "Text", null);
            LVThreadSafe.SetPropertyFromResKey(stopTimeCheckBox, type, "StopTimeWhilePause", "Text", null);
            
            LVThreadSafe.SetPropertyFromResKey(this, type, "LKEY_79", "Text", null);
            // The unit caption is chosen from timeUnits rather than a fixed key, so it is set
            // separately after the fixed captions.
            SetBtnTimeUnitsText();
        }

        #endregion

        #region private methods
        private void OnBtnOkClick(object sender, System.EventArgs e)
        {
            // Each return below leaves DialogResult unchanged and the form visible, so the user
            // can correct the value; the boxes already reject negative and fractional input, so
            // zero is the remaining invalid count.
            if(intervalTextBox.NumericValue == 0)
            {
                System.Windows.Forms.MessageBox.Show(this, 
                    Resources.Translation.Strings.LKEY_88, 
                    Resources.Translation.Strings.LKEY_79,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if(numberTextBox.NumericValue == 0)
            {
                System.Windows.Forms.MessageBox.Show(this, 
                    Resources.Translation.Strings.LKEY_87, 
                    Resources.Translation.Strings.LKEY_79,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            DialogResult = DialogResult.OK;
            // Commits the accepted values so a later Cancel reverts to these.
            oldInterval = Interval;
            oldNumber = Number;
            oldUnits = timeUnits;
            oldStopTime = StopTime;
            Hide();
        }

        private void OnBtnCancelClick(object sender, System.EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Interval = oldInterval;
            Number = oldNumber;
            // The field is set directly, bypassing the TimeUnits setter, so the caption has to be
            // refreshed explicitly on the next line.
            timeUnits = oldUnits;
            SetBtnTimeUnitsText();
            StopTime = oldStopTime;
            Hide();
        }

        private void OnBtnTimeUnitsClick(object sender, System.EventArgs e)
        {
            System.Type type = typeof(Resources.Translation.Strings);
            // Cycles Sec to Min to Hr and back to Sec, setting the caption of the new unit; for
            // example, from Min the button shows LKEY_78 and timeUnits becomes Hr. The key mapping
            // must stay identical to SetBtnTimeUnitsText.
            switch (timeUnits)
            {
                case TimeUnitsEnum.Sec:
                    LVThreadSafe.SetPropertyFromResKey(btnTimeUnits, type, "LKEY_77", "Text", null);
                    timeUnits = TimeUnitsEnum.Min;
                    break;
                case TimeUnitsEnum.Min:
                    LVThreadSafe.SetPropertyFromResKey(btnTimeUnits, type, "LKEY_78", "Text", null);
                    timeUnits = TimeUnitsEnum.Hr;
                    break;
                case TimeUnitsEnum.Hr:
                    LVThreadSafe.SetPropertyFromResKey(btnTimeUnits, type, "LKEY_76", "Text", null);
                    timeUnits = TimeUnitsEnum.Sec;
                    break;
            }
        }

        /// <summary>
        /// Parses with Convert under the current culture; any conversion exception yields false,
        /// and a null string converts to 0 and counts as valid.
        /// </summary>
        private static bool IsInteger(string value)
        {
            try
            { System.Convert.ToInt32(value); return true; }
            catch { return false; }
        }

        private static bool IsDouble(string value)
        { 
            try
            { Convert.ToDouble(value); return true; }
            catch { return false;}
        }

        /// <summary>
        /// Maps Sec, Min and Hr to LKEY_76, LKEY_77 and LKEY_78.
        /// </summary>
        private void SetBtnTimeUnitsText()
        {
            System.Type type = typeof(Resources.Translation.Strings);
            switch (timeUnits)
            {
                case TimeUnitsEnum.Sec:
                    LVThreadSafe.SetPropertyFromResKey(btnTimeUnits, type, "LKEY_76", "Text", null);
                    break;
                case TimeUnitsEnum.Min:
                    LVThreadSafe.SetPropertyFromResKey(btnTimeUnits, type, "LKEY_77", "Text", null);
                    break;
                case TimeUnitsEnum.Hr:
                    LVThreadSafe.SetPropertyFromResKey(btnTimeUnits, type, "LKEY_78", "Text", null);
                    break;
            }
        }
        #endregion  
  
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The container owns languageProvider, so disposing it also releases the
				// translation provider.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new Container();
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(LVTimerForm));
            this.btnOk = new LVButton();
            this.btnCancel = new LVButton();
            this.languageProvider = new LVLanguagePropertyProvider(this.components);
            this.btnTimeUnits = new LVButton();
            this.recNumberLabel = new LVLabel();
            this.recIntervalLabel = new LVLabel();
            this.stopTimeCheckBox = new LVCheckBox();
            this.lvGroupBox1 = new LVGroupBox();
            this.numberTextBox = new LVNumericTextBox();
            this.intervalTextBox = new LVNumericTextBox();
            this.lvGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(119, 130);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 22);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "OK";
            this.languageProvider.SetTranslationID(this.btnOk, "LKEY_64");
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.OnBtnOkClick);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(200, 130);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.languageProvider.SetTranslationID(this.btnCancel, "LKEY_65");
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.OnBtnCancelClick);
            // 
            // btnTimeUnits
            // 
            this.btnTimeUnits.Location = new System.Drawing.Point(219, 11);
            this.btnTimeUnits.Name = "btnTimeUnits";
            this.btnTimeUnits.Size = new System.Drawing.Size(33, 23);
            this.btnTimeUnits.TabIndex = 13;
            this.languageProvider.SetTranslationID(this.btnTimeUnits, "LKEY_76");
            this.btnTimeUnits.UseVisualStyleBackColor = true;
            this.btnTimeUnits.Click += new System.EventHandler(this.OnBtnTimeUnitsClick);
            // 
            // recNumberLabel
            // 
            this.recNumberLabel.AutoSize = true;
            this.recNumberLabel.Location = new System.Drawing.Point(6, 41);
            this.recNumberLabel.Name = "recNumberLabel";
            this.recNumberLabel.Size = new System.Drawing.Size(108, 13);
            this.recNumberLabel.TabIndex = 10;
            this.recNumberLabel.Text = "Number of recordings";
            this.languageProvider.SetTranslationID(this.recNumberLabel, "LKEY_74");
            // 
            // recIntervalLabel
            // 
            this.recIntervalLabel.AutoSize = true;
            this.recIntervalLabel.Location = new System.Drawing.Point(6, 16);
            this.recIntervalLabel.Name = "recIntervalLabel";
            this.recIntervalLabel.Size = new System.Drawing.Size(80, 13);
            this.recIntervalLabel.TabIndex = 9;
            this.recIntervalLabel.Text = "Record Interval";
            this.languageProvider.SetTranslationID(this.recIntervalLabel, "LKEY_73");
            // 
            // stopTimeCheckBox
            // 
            this.stopTimeCheckBox.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.stopTimeCheckBox.Location = new System.Drawing.Point(10, 70);
            this.stopTimeCheckBox.Name = "stopTimeCheckBox";
            this.stopTimeCheckBox.Size = new System.Drawing.Size(242, 31);
            this.stopTimeCheckBox.TabIndex = 14;
            this.stopTimeCheckBox.Text = "Stop Time While Pause";
            this.stopTimeCheckBox.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.languageProvider.SetTranslationID(this.stopTimeCheckBox, "StopTimeWhilePause");
            this.stopTimeCheckBox.UseVisualStyleBackColor = true;
            // 
            // lvGroupBox1
            // 
            this.lvGroupBox1.Controls.Add(this.stopTimeCheckBox);
            this.lvGroupBox1.Controls.Add(this.btnTimeUnits);
            this.lvGroupBox1.Controls.Add(this.numberTextBox);
            this.lvGroupBox1.Controls.Add(this.intervalTextBox);
            this.lvGroupBox1.Controls.Add(this.recNumberLabel);
            this.lvGroupBox1.Controls.Add(this.recIntervalLabel);
            this.lvGroupBox1.Location = new System.Drawing.Point(12, 12);
            this.lvGroupBox1.Name = "lvGroupBox1";
            this.lvGroupBox1.Size = new System.Drawing.Size(263, 112);
            this.lvGroupBox1.TabIndex = 3;
            this.lvGroupBox1.TabStop = false;
            // 
            // numberTextBox
            // 
            this.numberTextBox.AllowFloat = false;
            this.numberTextBox.AllowNegative = false;
            this.numberTextBox.BaseMode = 10;
            this.numberTextBox.Location = new System.Drawing.Point(160, 36);
            this.numberTextBox.MaxLength = 15;
            this.numberTextBox.Name = "numberTextBox";
            this.numberTextBox.NumericValue = 1F;
            this.numberTextBox.Size = new System.Drawing.Size(52, 20);
            this.numberTextBox.TabIndex = 12;
            this.numberTextBox.Text = "1";
            this.numberTextBox.ValueMask = "";
            // 
            // intervalTextBox
            // 
            this.intervalTextBox.AllowFloat = false;
            this.intervalTextBox.AllowNegative = false;
            this.intervalTextBox.BaseMode = 10;
            this.intervalTextBox.Location = new System.Drawing.Point(160, 11);
            this.intervalTextBox.Name = "intervalTextBox";
            this.intervalTextBox.NumericValue = 1F;
            this.intervalTextBox.Size = new System.Drawing.Size(52, 20);
            this.intervalTextBox.TabIndex = 11;
            this.intervalTextBox.Text = "1";
            this.intervalTextBox.ValueMask = "";
            // 
            // LVTimerForm
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(287, 165);
            this.Controls.Add(this.lvGroupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LVTimerForm";
            this.mHelpProvider.SetShowHelp(this, true);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Timer";
            this.languageProvider.SetTranslationID(this, "LKEY_66");
            this.lvGroupBox1.ResumeLayout(false);
            this.lvGroupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion
    }
}
