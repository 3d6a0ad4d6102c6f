/*
 * A dialog for editing three text values: a label, a unit and a description. The caller fills the
 * text boxes with Init, shows the form, and once it closes with OK reads the edited text back
 * through the three getters. The constructor builds the controls and then applies the current UI
 * culture's language. OnTranslate replaces the button, label and window captions with resource
 * strings looked up by key. OK and Cancel each set DialogResult and close the form, and
 * AcceptButton and CancelButton tie them to Enter and Escape.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using RaltaLia;
using RaltaLia.Windows.Forms;
using RaltaLia.Localization;

namespace RaltaLia.Instruments.PelneTra
{
	public class LVPropertiesForm : LVForm
	{
		#region Controls
		private System.ComponentModel.IContainer components;
		private RaltaLia.Windows.Forms.LVButton btnOk;
		private RaltaLia.Windows.Forms.LVButton btnCancel;
		private RaltaLia.Windows.Forms.LVLabel labelLabel;
		private RaltaLia.Windows.Forms.LVLabel labelUnit;
		private RaltaLia.Windows.Forms.LVLabel labelDescription;
		private RaltaLia.Windows.Forms.LVTextBox textBoxLabel;
		private RaltaLia.Windows.Forms.LVTextBox textBoxUnit;
		private RaltaLia.Windows.Forms.LVTextBox textBoxDescription;
		private RaltaLia.Windows.Forms.LVLanguagePropertyProvider languageProvider;
		#endregion

		public LVPropertiesForm()
		{
			InitializeComponent();
			// Runs after InitializeComponent so that every control whose caption depends on the
			// language already exists.
			this.SetLanguage(System.Threading.Thread.CurrentThread.CurrentUICulture.Name);
		}

		/// <summary>
		/// Initialize the form
		/// </summary>
		public void Init(string label, string unit, string description)
		{
			this.textBoxLabel.Text=label;
			this.textBoxUnit.Text=unit;
			this.textBoxDescription.Text=description;
		}
		public string GetLabel()
		{
			// Returns whatever the box holds at call time; Cancel does not restore the values
			// passed to Init, so callers should check DialogResult before reading.
			return this.textBoxLabel.Text;
		}

		public string GetUnit()
		{
			return this.textBoxUnit.Text;

		}

		public string GetDescription()
		{
			return this.textBoxDescription.Text;
		}

		#region Translation
		public System.Resources.ResourceManager GetRessMgr()
		{
			return LVLanguage.GetTranslateResManager(System.Reflection.Assembly.GetExecutingAssembly());
		}

		public void Translate(string language)
		{
			LVLanguage.SetLanguage(language);
		}

		public override void OnTranslate(object sender, EventArgs e)
		{
			// The base class translates its own parts first, and the lines below then set this
			// form's captions.
			base.OnTranslate(sender, e);

			System.Type ressourceType=typeof(RaltaLia.Instruments.PelneTra.Resources.Translation.Strings);

			// Each key here matches the one registered for the same control with languageProvider
			// in InitializeComponent; change both together.
			LVThreadSafe.SetPropertyFromResKey(btnOk, ressourceType, "LKEY_64", "Text", null);
			LVThreadSafe.SetPropertyFromResKey(btnCancel, ressourceType, "LKEY_65", "Text", null);
			LVThreadSafe.SetPropertyFromResKey(labelLabel, ressourceType, "LKEY_69", "Text", null);
			LVThreadSafe.SetPropertyFromResKey(labelUnit, ressourceType, "LKEY_70", "Text", null);
			LVThreadSafe.SetPropertyFromResKey(labelDescription, ressourceType, "LKEY_71", "Text", null);
			// Passing the form itself sets the window title from its resource key.
			LVThreadSafe.SetPropertyFromResKey(this, ressourceType, "LKEY_68", "Text", null);
		}
		#endregion

		#region INTIALIZE COMPONENT
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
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
			this.components = new System.ComponentModel.Container();
			this.btnOk = new RaltaLia.Windows.Forms.LVButton();
            this.btnCancel = new RaltaLia.Windows.Forms.LVButton();
			this.labelLabel = new RaltaLia.Windows.Forms.LVLabel();
			this.labelUnit = new RaltaLia.Windows.Forms.LVLabel();
			this.labelDescription = new RaltaLia.Windows.Forms.LVLabel();
			this.textBoxLabel = new RaltaLia.Windows.Forms.LVTextBox();
			this.textBoxUnit = new RaltaLia.Windows.Forms.LVTextBox();
			this.textBoxDescription = new RaltaLia.Windows.Forms.LVTextBox();
			this.languageProvider = new LVLanguagePropertyProvider(components);
			this.SuspendLayout();
			// 
			// mHelpProvider
			// 
			this.mHelpProvider.HelpNamespace = "C:\\Program Files\\RaltaLia\\Helps\\DataTableNET0.chm";
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(277, 18);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 0;
			this.btnOk.Text = "Ok";
            this.languageProvider.SetTranslationID(this.btnOk, "LKEY_64");
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.OnBtnOkClick);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(277, 50);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.languageProvider.SetTranslationID(this.btnCancel, "LKEY_65");
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.OnBtnCancelClick);
			// 
			// labelLabel
			// 
			this.labelLabel.AutoSize = true;
			this.labelLabel.Location = new System.Drawing.Point(22, 23);
			this.labelLabel.Name = "labelLabel";
			this.labelLabel.Size = new System.Drawing.Size(33, 13);
			this.labelLabel.TabIndex = 2;
			this.labelLabel.Text = "Label";
            this.languageProvider.SetTranslationID(this.labelLabel, "LKEY_69");
			// 
			// labelUnit
			// 
			this.labelUnit.AutoSize = true;
			this.labelUnit.Location = new System.Drawing.Point(23, 54);
			this.labelUnit.Name = "labelUnit";
			this.labelUnit.Size = new System.Drawing.Size(26, 13);
			this.labelUnit.TabIndex = 3;
			this.labelUnit.Text = "Unit";
            this.languageProvider.SetTranslationID(this.labelUnit, "LKEY_70");
			// 
			// labelDescription
			// 
			this.labelDescription.AutoSize = true;
			this.labelDescription.Location = new System.Drawing.Point(23, 84);
			this.labelDescription.Name = "labelDescription";
			this.labelDescription.Size = new System.Drawing.Size(60, 13);
			this.labelDescription.TabIndex = 4;
			this.labelDescription.Text = "Description";
            this.languageProvider.SetTranslationID(this.labelDescription, "LKEY_71");
			// 
			// textBoxLabel
			// 
			this.textBoxLabel.Location = new System.Drawing.Point(92, 21);
			this.textBoxLabel.Name = "textBoxLabel";
			this.textBoxLabel.Size = new System.Drawing.Size(169, 20);
			this.textBoxLabel.TabIndex = 5;
			// 
			// textBoxUnit
			// 
			this.textBoxUnit.Location = new System.Drawing.Point(92, 52);
			this.textBoxUnit.Name = "textBoxUnit";
			this.textBoxUnit.Size = new System.Drawing.Size(169, 20);
			this.textBoxUnit.TabIndex = 6;
			// 
			// textBoxDescription
			// 
			this.textBoxDescription.Location = new System.Drawing.Point(92, 82);
			this.textBoxDescription.Name = "textBoxDescription";
			this.textBoxDescription.Size = new System.Drawing.Size(169, 20);
			this.textBoxDescription.TabIndex = 7;
			// 
			// LVPropertiesForm
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(371, 122);
			this.Controls.Add(this.textBoxDescription);
			this.Controls.Add(this.textBoxUnit);
			this.Controls.Add(this.textBoxLabel);
			this.Controls.Add(this.labelDescription);
			this.Controls.Add(this.labelUnit);
			this.Controls.Add(this.labelLabel);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.HelpFileName = "DataTableNET0.chm";
            this.mHelpProvider.SetHelpKeyword(this, "html/EditMenu.htm");
			this.HelpKeyword = "html/EditMenu.htm";
			this.HelpNamespace = "C:\\Program Files\\RaltaLia\\Helps\\DataTableNET0.chm";
			this.HelpNavigator = System.Windows.Forms.HelpNavigator.Topic;
            this.mHelpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LVPropertiesForm";
            this.mHelpProvider.SetShowHelp(this, true);
			this.Text = "Properties";
            this.languageProvider.SetTranslationID(this, "LKEY_68");
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		#endregion

		#region EVENTS

		private void OnBtnOkClick(object sender, EventArgs e)
		{
			this.DialogResult=DialogResult.OK;
			this.Close();
		}

		private void OnBtnCancelClick(object sender, System.EventArgs e)
		{
			// btnCancel also carries DialogResult.Cancel from the designer, so this handler
			// repeats that result before closing.
			this.DialogResult=DialogResult.Cancel;
			this.Close();
		}
		#endregion
	}
}
