/*
 * A settings panel whose property grid shows the module's Settings under a "DataTable" category,
 * with the grid's toolbar and help pane hidden. InitializePropertyGrid builds the grid contents
 * from the application's module and yields nothing when there is no application or module.
 * OnSettingChanged redraws the grid so it shows current values.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;

using RaltaLia.Localization;
using RaltaLia.Windows.Forms;
using RaltaLia.Windows.GuiComponents;

namespace RaltaLia.Instruments.PelneTra
{
	public class PelneTraSettingsPanel : LVSettingsPanel, ITranslatableContainer
	{
		private System.ComponentModel.IContainer components;
		private LVLanguagePropertyProvider languageProvider;

		public PelneTraSettingsPanel()
		{
			InitializeComponent();

			//init
			propertyGrid.ToolbarVisible = false;
			// Set after InitializeComponent, on the propertyGrid that comes from the base panel.
			propertyGrid.HelpVisible = false;
		}

		#region Methods from ITranslatableContainer
		public System.Resources.ResourceManager GetRessMgr()
		{
			// Loads translations from the assembly that contains this panel.
			return LVLanguage.GetTranslateResManager(System.Reflection.Assembly.GetExecutingAssembly());
		}
		#endregion

		protected void OnSettingChanged(object sender, EventArgs args)
		{
			// Refresh property view
			this.RefreshGrid();
		}

		/// <summary>
		/// Returning null here leaves the grid without properties instead of dereferencing a
		/// missing application or module.
		/// </summary>
		protected override RaltaLia.PropertyBag InitializePropertyGrid()
		{
			//<added protection>
			if(PelneTra.GetApp()==null || PelneTra.GetApp().Module==null)
				return null;
			//</added protection>

			RaltaLia.PropertyBag editProperties = new RaltaLia.PropertyBag();

			//Activate editing of the Settings section
			ActivateSection(PelneTra.GetApp().Module.Settings
				,editProperties
				, new LVSettingCategory("DataTable")
				);

			// The bag holds only the Settings section activated above.
			return editProperties;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.languageProvider = new LVLanguagePropertyProvider(components);
			this.SuspendLayout();
			//
			// PelneTraSettingsPanel
			//
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.ClientSize = new System.Drawing.Size(200, 200);
			this.Name = "PelneTraSettingsPanel";
			((LVForm)this).mHelpProvider.SetShowHelp((Control)this, true);
			this.Text = "Settings";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
