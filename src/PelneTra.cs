/*
 * Builds a table instrument that other processes reach over .NET Remoting, with its helpers:
 * per-column metadata, a column-width dialog, a grid that evens out Mono and Windows behaviour,
 * settings and a file exporter. The PelneTra constructor opens a TCP channel on the module's
 * client port and publishes PelneTraFactory as a singleton. Remote callers then get the running
 * instrument, or a proxy of its main form, through CreateInstance. The instrument's lifetime
 * follows its main form: loading waits briefly for a Loaded subscriber, and closing runs Dispose,
 * which raises Closing and unregisters the channel. PelneTraExportFile is given a list of row
 * lists through Data, and Export then writes them in the format picked by the file extension.
 */
using System;
using System.IO;
using System.Threading;
using System.Reflection;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using RaltaLia;
using RaltaLia.AcqInterfaces;
using RaltaLia.Localization;
using RaltaLia.Windows.Forms;
using RaltaLia.Windows.IO;
using WeifenLuo.WinFormsUI.Docking;
using MatFileIO;

namespace RaltaLia.Instruments.PelneTra
{
	#region Envelope Classes
	public class LVColumnInfo
	{
		private string instrument;
		private string item;
		private int width;
		private string label;
		private string mode;
		private string unit;   // is used to convert a value from a unit to another
		private string description;
		private string input;  //name of the client instrument
		/// <summary>
		/// Position of the described column; the constructor sets it and neither Clear nor Copy
		/// touches it.
		/// </summary>
		private int colNumber;

		/// <summary>
		/// Starts with empty strings rather than nulls and a width of 100, the same state Clear
		/// restores, so callers can read any text property without a null check.
		/// </summary>
		public LVColumnInfo(int index)
		{
			colNumber = index;
			instrument = "";
			item = "";
			width = 100;
			label = "";
			mode = "";
			unit = "";
			description = "";
			input = "";
		}

		public void Clear()
		{
			instrument = "";
			item = "";
			width = 100;
			label = "";
			mode = "";
			unit = "";
			description = "";
			input = "";
		}

		/// <summary>
		/// colInfo must not be null; the receiver takes over the other column's content while
		/// keeping its own index.
		/// </summary>
		public void Copy(LVColumnInfo colInfo)
		{
			instrument = colInfo.instrument;
			item = colInfo.item;
			width = colInfo.width;
			label = colInfo.label;
			mode = colInfo.mode;
			unit = colInfo.unit;
			description = colInfo.description;
			input = colInfo.input;
		}

		public string Instrument
		{
			get{return instrument;}
			set{instrument = value;}
		}

		public string Item
		{
			get{return item;}
			set{item = value;}
		}

		public int Width
		{
			get{return width;}
			set{width = value;}
		}

		public string Label
		{
			get{return label;}
			set{label = value;}
		}

		public string Mode
		{
			get{return mode;}
			set{mode = value;}
		}
    
		public string Unit
		{
			get{return unit;}
			set{unit = value;}
		}

		public string Description
		{
			get{return description;}
			set{description = value;}
		}

		public string Input
		{
			get{return input;}
			set{input = value;}
		}

		public int ColNumber
		{
			get{return colNumber;}
			set{colNumber = value;}
		}
	}
	#endregion Envelope Classes

	#region Form Classes
	/// <summary>
	/// Modal dialog that edits one column width in pixels: the caller sets the starting value with
	/// Init, shows the form, and on DialogResult.OK reads the new value with GetWidth.
	/// </summary>
	public class LVColumnWidthForm : LVForm
	{
		private System.ComponentModel.IContainer components;

		private LVLabel labelWidth;
		private LVTextBox textBoxWidth;
		private LVLabel labelUnit;
		private LVButton btnOk;
		private LVButton btnCancel;
		private RaltaLia.Windows.Forms.LVLanguagePropertyProvider languageProvider;

		public LVColumnWidthForm()
		{
			InitializeComponent();
			// Runs after InitializeComponent so the controls already exist when the language is
			// applied.
			this.SetLanguage(Thread.CurrentThread.CurrentUICulture.Name);
		}
		#region Multi-Lingual Support
		public System.Resources.ResourceManager GetRessMgr()
		{
			return (LVLanguage.GetTranslateResManager(Assembly.GetExecutingAssembly()));
		}

		public void Translate(string language)
		{
			LVLanguage.SetLanguage(language);
		}

		/// <summary>
		/// Relabels the controls and the caption from the assembly's translation resources; the
		/// caption reuses the width label's key, so both show the same text.
		/// </summary>
		public override void OnTranslate(object sender, EventArgs e)
		{		
			base.OnTranslate(sender, e);

			Type translatedResources = typeof(RaltaLia.Instruments.PelneTra.Resources.Translation.Strings);
			labelWidth.SetPropertyFromResKey(translatedResources, "LKEY_62", "Text");
			labelUnit.SetPropertyFromResKey(translatedResources, "LKEY_63", "Text");
			btnOk.SetPropertyFromResKey(translatedResources, "LKEY_64", "Text");
			btnCancel.SetPropertyFromResKey(translatedResources, "LKEY_65", "Text");
			this.SetPropertyFromResKey(translatedResources, "LKEY_62", "Text");
		}
		#endregion Multi-Lingual Support
		#region Public Methods
		public void Init(int width)
		{
			textBoxWidth.Text = width.ToString();
		}

		/// <summary>
		/// Convert.ToInt32 throws FormatException when the text is not an integer, and no range
		/// check is made, so zero or negative widths pass through to the caller.
		/// </summary>
		public int GetWidth()
		{
			return Convert.ToInt32(textBoxWidth.Text);
		}
		#endregion Public Methods			
		#region Callback Methods
		private void OnBtnOkClick(object sender, System.EventArgs e)
		{
			// Setting DialogResult before Close makes ShowDialog return OK; the Cancel button has
			// its DialogResult preset in the designer, so both Escape and its click yield Cancel.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
		
		private void OnBtnCancelClick(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}
		#endregion Callback Methods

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
			this.labelWidth = new LVLabel();
			this.textBoxWidth = new LVTextBox();
			this.labelUnit = new LVLabel();
			this.btnOk = new LVButton();
			this.btnCancel = new LVButton();
			this.languageProvider = new RaltaLia.Windows.Forms.LVLanguagePropertyProvider(this.components);
			this.SuspendLayout();
			// 
			// mHelpProvider
			// 
			this.mHelpProvider.HelpNamespace = "C:\\Program Files\\RaltaLia\\Helps\\DataTableNET0.chm";
			// 
			// labelWidth
			// 
			this.labelWidth.AutoSize = true;
			this.labelWidth.Location = new System.Drawing.Point(12, 9);
			this.labelWidth.Name = "labelWidth";
			this.labelWidth.Size = new System.Drawing.Size(73, 13);
			this.labelWidth.TabIndex = 0;
			this.labelWidth.Text = "Column Width";
			this.languageProvider.SetTranslationID(this.labelWidth, "LKEY_62");
			// 
			// textBoxWidth
			// 
			this.textBoxWidth.Location = new System.Drawing.Point(121, 6);
			this.textBoxWidth.Name = "textBoxWidth";
			this.textBoxWidth.Size = new System.Drawing.Size(52, 20);
			this.textBoxWidth.TabIndex = 1;
			// 
			// labelUnit
			// 
			this.labelUnit.AutoSize = true;
			this.labelUnit.Location = new System.Drawing.Point(179, 9);
			this.labelUnit.Name = "labelUnit";
			this.labelUnit.Size = new System.Drawing.Size(34, 13);
			this.labelUnit.TabIndex = 2;
			this.labelUnit.Text = "Pixels";
			this.languageProvider.SetTranslationID(this.labelUnit, "LKEY_63");
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(57, 32);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 3;
			this.btnOk.Text = "Ok";
			this.languageProvider.SetTranslationID(this.btnOk, "LKEY_64");
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.OnBtnOkClick);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(138, 32);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			this.languageProvider.SetTranslationID(this.btnCancel, "LKEY_65");
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.OnBtnCancelClick);
			// 
			// LVColumnWidthForm
			// 
			this.AcceptButton = this.btnOk;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(225, 67);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.labelUnit);
			this.Controls.Add(this.textBoxWidth);
			this.Controls.Add(this.labelWidth);
			this.HelpFileName = "DataTableNET0.chm";
			this.HelpKeyword = "html/EditMenu.htm";
			this.mHelpProvider.SetHelpKeyword(this, "html/EditMenu.htm");
			this.HelpNamespace = "C:\\Program Files\\RaltaLia\\Helps\\DataTableNET0.chm";
			this.mHelpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.HelpNavigator = System.Windows.Forms.HelpNavigator.Topic;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LVColumnWidthForm";
			this.mHelpProvider.SetShowHelp(this, true);
			this.Text = "Column Width";
			this.languageProvider.SetTranslationID(this, "LKEY_62");
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion Windows Form Designer generated code
	}
	#endregion Form Classes	

	/// <summary>
	/// DataGridView that can be told to ignore mouse presses through IsClickable and that, when the
	/// Mono.Runtime type is present, reproduces several Windows behaviours; on Windows the
	/// overrides fall through to the base class.
	/// </summary>
	public class LVDataGridViewClickable : DataGridView
	{
		public bool IsClickable
		{
			get {return isClickable;}
			set {isClickable = value;}
		}

		/// <summary>
		/// With IsClickable false no press reaches the base grid, so a click neither selects nor
		/// starts editing; on Mono right presses are dropped as well.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Mono's grid moves the selection on a right button press, Windows' does not.
			if (isClickable && (e.Button != MouseButtons.Right || Type.GetType("Mono.Runtime") == null))
				base.OnMouseDown(e);
		}

		/// <summary>
		/// Mono raises no CellClick or CellMouseClick for a header cell, and its own raisers fail on
		/// one, so a click on a column or row header raises them here. Nor does it move the current
		/// cell into the column or row that a left click on its header selects, as Windows does.
		/// </summary>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			HitTestInfo hit = HitTest(e.X, e.Y);
			if (isClickable && Type.GetType("Mono.Runtime") != null
				&& (hit.Type == DataGridViewHitTestType.ColumnHeader || hit.Type == DataGridViewHitTestType.RowHeader))
			{
				// A left click on the header of column 3 with SelectionMode ColumnHeaderSelect has
				// RowIndex -1, so the current cell moves to column 3, row 0; Math.Max turns the
				// header's -1 into 0 because the address must name a real cell.
				if (e.Button == MouseButtons.Left && SelectionMode == (hit.RowIndex == -1 ? DataGridViewSelectionMode.ColumnHeaderSelect : DataGridViewSelectionMode.RowHeaderSelect))
					SetCurrentCellAddressCore(Math.Max(hit.ColumnIndex, 0), Math.Max(hit.RowIndex, 0), true, false, false);
				// The events carry the header's own indexes, so handlers get -1 on the header
				// axis.
				RaiseMonoEvent("CellClickEvent", new DataGridViewCellEventArgs(hit.ColumnIndex, hit.RowIndex));
				RaiseMonoEvent("CellMouseClickEvent", new DataGridViewCellMouseEventArgs(hit.ColumnIndex, hit.RowIndex, e.X, e.Y, e));
			}
		}

		/// <summary>
		/// Mono's grid starts editing on any message of a letter or digit key, with Ctrl held too;
		/// Windows' only when such a key goes down without Ctrl.
		/// </summary>
		protected override bool ProcessKeyEventArgs(ref Message m)
		{
			// Decided per key message: on Mono, editing is blocked for any message other than
			// key-down and for any key pressed with Ctrl held; BeginEdit reads this flag while the
			// base class handles the message.
			noEditOnKey = Type.GetType("Mono.Runtime") != null && (m.Msg != 0x100 || (ModifierKeys & Keys.Control) != 0);
			try
			{
				return base.ProcessKeyEventArgs(ref m);
			}
			finally
			{
				// Reset in finally so that a flag left set by an exception cannot block later
				// edits started by the mouse or by code.
				noEditOnKey = false;
			}
		}

		public override bool BeginEdit(bool selectAll)
		{
			// While a key message is being filtered, base.BeginEdit is not called at all and false
			// is returned, as for a refused edit.
			return !noEditOnKey && base.BeginEdit(selectAll);
		}

		/// <summary>
		/// Mono's grid takes no focus back from the editor that Escape removes; Windows' keeps it.
		/// </summary>
		protected override bool ProcessDataGridViewKey(KeyEventArgs e)
		{
			// Base handling runs first, so Escape has already ended the edit before focus is taken
			// back.
			bool processed = base.ProcessDataGridViewKey(e);
			if (e.KeyCode == Keys.Escape && Type.GetType("Mono.Runtime") != null)
				Focus();
			return processed;
		}

		/// <summary>
		/// Mono's grid keeps its header row one line high when a header text changes; Windows' fits
		/// it to the header with the most lines when the height's size mode is AutoSize.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (Type.GetType("Mono.Runtime") != null && ColumnHeadersHeightSizeMode == DataGridViewColumnHeadersHeightSizeMode.AutoSize)
			{
				// With the headers "Time" and "Force\nN", lines becomes 2, so the height is 23
				// plus one font height, e.g. 23 + 13 = 36 for a 13-pixel font.
				int lines = 1;
				foreach (DataGridViewColumn column in Columns)
					lines = Math.Max(lines, column.HeaderText.Split('\n').Length);
				ColumnHeadersHeight = 23 + (lines - 1) * ColumnHeadersDefaultCellStyle.Font.Height;	// 23: Mono's one-line header row
			}
			base.OnPaint(e);
		}

		private void RaiseMonoEvent(string key, EventArgs e)
		{
			// Reads the static non-public field of DataGridView named by key, uses its value as
			// the key into the Events list, and calls any handlers stored there with this grid as
			// sender.
			Delegate handler = Events[typeof(DataGridView).GetField(key, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)];
			if (handler != null)
				handler.DynamicInvoke(this, e);
		}

		private bool isClickable = true;
		private bool noEditOnKey;

		/// <summary>
		/// True when no row holds a non-null Value in the column, including a grid with no rows; an
		/// empty string counts as a value, and columnIndex must be valid for every row.
		/// </summary>
		public bool IsColEmpty(int columnIndex)
		{
			for (int i = 0; i < Rows.Count; i++)
			{
				if (Rows[i].Cells[columnIndex].Value != null)
					return false;
			}

			return true;
		}
	}

	/// <summary>
	/// Instrument object in the module's process: it publishes itself over remoting, passes user
	/// requests on to subscribers through its events, and disposes itself when the main form
	/// closes.
	/// </summary>
	public class PelneTra : LVInstrument, IDataTable
	{
		#region Protected Members
		public PelneTraModule module;
		/// <summary>
		/// Static so that the static GetApp can ask LVApp for the instance of the concrete type,
		/// which the constructor takes from GetType and may therefore be a subclass.
		/// </summary>
		protected static Type dataTableType;
		#endregion  Protected Members
		#region Private Members
		protected PelneTraAppSettings appSettings;
		#endregion Private Members
		#region Constructors and Destructor
		/// <summary>
		/// The base class receives a remote IFactory proxy for uri; Activator.GetObject only builds
		/// the proxy, so no connection is made until it is first used.
		/// </summary>
		public PelneTra(PelneTraModule dataTableModule, string uri, string ahMainWnd) 
			: base((IFactory)Activator.GetObject(typeof(IFactory), uri), ahMainWnd)
		{
			//Init instrument remoting
			InitRemoteService(typeof(PelneTra), typeof(PelneTraFactory), dataTableModule.ClientPort);

			mMainForm = dataTableModule.ModuleForm;
			this.module = dataTableModule;
			dataTableType = this.GetType();
            			
			mSettings = new PelneTraAppSettings();
			// Closed leads to Dispose and Load leads to the wait for Loaded; Dispose removes both
			// handlers again.
			mMainForm.Closed += new System.EventHandler(this.OnMainFormClosing);
			mMainForm.Load += new System.EventHandler(this.OnMainFormLoading);
		}

		public override void Dispose()
		{
			// Removing the handlers first means a later Closed event from the form cannot run
			// Dispose a second time.
			mMainForm.Closed -= new System.EventHandler(this.OnMainFormClosing);
			mMainForm.Load -= new System.EventHandler(this.OnMainFormLoading);

			this.Module.Dispose();
			// Subscribers hear of the closing after the module is disposed but before the base
			// class is.
			if (closingHandler != null) closingHandler(new LVInstrumentEventArgs(this));
			base.Dispose();
			// Mono ends the program only after the channel's accept thread, which now and then stays blocked in
			// accept() (Windows ends it with the process): stop the channel here.
			ChannelServices.UnregisterChannel(ChannelServices.GetChannel(typeof(PelneTra).FullName + ".Channel"));
		}
		#endregion Constructors and Destructor
		#region Public Properties
		/// <summary>
		/// Returns the instance LVApp holds for the type recorded by the latest constructor; before
		/// any construction dataTableType is null.
		/// </summary>
		public static PelneTra GetApp()
		{
			return (PelneTra)LVApp.GetApp(dataTableType); 
		}

		public IFactory AcqFactory
		{
			get {return this.mAcqFactory;}
		}

		public PelneTraModule Module
		{
			get {return module;}
		}
		#endregion Public Properties
		#region Events
		private InstrumentClosingHandler closingHandler;
		public event InstrumentClosingHandler Closing
		{
			add{ closingHandler += value;}
			remove{ closingHandler -= value;}
		}

		private InstrumentLoadedHandler loadedHandler;
		public event InstrumentLoadedHandler Loaded
		{
			add{ loadedHandler += value;}
			remove{ loadedHandler -= value;}
		}

		private InstrumentAskingHandler myAskingHandler;
		public event InstrumentAskingHandler AskingData
		{
			add{ myAskingHandler += value;}
			remove{ myAskingHandler -= value;}
		}

		private InstrumentModifyingSettingsHandler modifyingSettingsHandler;
		public event InstrumentModifyingSettingsHandler ModifyingSettings
		{
			add{ modifyingSettingsHandler += value;}
			remove{ modifyingSettingsHandler -= value;}
		}

		private InstrumentModifyingHandler modifyingHandler;		
		public event InstrumentModifyingHandler ModifyingData
		{
			add{ modifyingHandler += value;}
			remove{ modifyingHandler -= value;}
		}
		#endregion Events
		#region Public Methods
		/// <summary>
		/// Settings choosed/changed callback
		/// </summary>
		public void OnSettingsChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Blocks in the main form's message loop until the form closes, and the Closed handler
		/// then disposes the instrument.
		/// </summary>
		public void run()
		{
			Application.Run(mMainForm);
		}

		public void AskData()
		{
			// AskData, ModifySettings and ModifyData only raise their events with this instrument
			// as the argument; with no subscribers they do nothing.
			if (myAskingHandler != null) myAskingHandler(new LVInstrumentEventArgs(this));
		}

		public void ModifySettings()
		{
			if (modifyingSettingsHandler != null) modifyingSettingsHandler(new LVInstrumentEventArgs(this));
		}

		public void ModifyData()
		{
			if (modifyingHandler != null) modifyingHandler(new LVInstrumentEventArgs(this));
		}

		public void OpenGraph()
		{
			// Resolves the graph type by its assembly-qualified name at run time; Type.GetType
			// returns null if that assembly cannot be loaded.
			module.StartInstrument(Type.GetType("RaltaLia.Instruments.LVGraph.LVGraph, LVGraph"));
		}
		#endregion Public Methods
		#region Private Methods
		/// <summary>
		/// Names the channel after the instrument type so that Dispose can find it again under the
		/// same name.
		/// </summary>
		private static void InitRemoteService(Type instrumentType, Type instrumentFactoryType, int portNumber)
		{
			string channelName = instrumentType.FullName + ".Channel";

			//Channel creation
			IDictionary channelProperty = new Hashtable();
			channelProperty["name"] = channelName;
			channelProperty["port"] = portNumber;
			// rejectRemoteRequests makes the TCP channel accept connections only from the local
			// machine.
			channelProperty["rejectRemoteRequests"] = true;

			BinaryServerFormatterSinkProvider serverChannelProvider = new BinaryServerFormatterSinkProvider();
			// The Full filter level lets the binary formatter deserialize any type from callers,
			// such as object references and delegates, rather than only the low set.
			serverChannelProvider.TypeFilterLevel = TypeFilterLevel.Full;
			IChannel chan = new TcpChannel(channelProperty, new BinaryClientFormatterSinkProvider(), serverChannelProvider);
			// false: the channel asks for no encryption or authentication.
			ChannelServices.RegisterChannel(chan, false);

			//Register WKO
			RemotingConfiguration.RegisterWellKnownServiceType(instrumentFactoryType, instrumentFactoryType.Name + ".rem", WellKnownObjectMode.Singleton);
		}
		#endregion Private Methods
		#region Callbacks
		private void OnMainFormLoading(object sender, System.EventArgs e)
		{
			//Wait until instrument registration is completed... (see LVApp.setTranslation()
			for (int count = 0; (loadedHandler == null) && (count < 10); count++)
			{
				Application.DoEvents();
				Thread.Sleep(100); //1 second timeout
			}
			if (loadedHandler != null) loadedHandler(new LVInstrumentEventArgs(this));
		}

		private void OnMainFormClosing(object sender, System.EventArgs e)
		{
			// Closing the main form ends the instrument.
			Dispose();
		}
		#endregion Callbacks
	}

	/// <summary>
	/// Settings are stored by integer index, so each Setting value must match the index passed to
	/// mSettings.Add; the indexer casts the enum for typed access, e.g. this[Setting.ToYear].
	/// </summary>
	public class PelneTraAppSettings : LVCommonSettings
	{
		public enum Setting
		{
			Language,
			Version,
			FromYear,
			ToYear
		}

		public LVSetting this[Setting s]
		{
			get {return base[(int)s];}
		}

		#region Constructors and Destructors
		public PelneTraAppSettings() : base()
		{
			mSettings.Add(new LVSetting("en",                            (int)Setting.Language, typeof(string)));
			// The version is read from the file version resource of this assembly on disk.
			System.Diagnostics.FileVersionInfo versionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
			mSettings.Add(new LVSetting(versionInfo.ProductVersion,      (int)Setting.Version,  typeof(string)));
			mSettings.Add(new LVSetting(2008,                            (int)Setting.FromYear, typeof(int)));
			mSettings.Add(new LVSetting(DateTime.Now.Year,               (int)Setting.ToYear,   typeof(int)));
		}
		#endregion Constructors and Destructors
		#region Private Methods
		protected override void OnSettingsChanged(object sender, EventArgs args)
		{
		}
		#endregion Private Methods
	}

	/// <summary>
	/// This class is not a module. It is used to export the DataTable memorized data as a file.
	/// </summary>
	class PelneTraExportFile
	{
		/// <summary>
		/// Variable name offered in the MAT save dialog; it is kept between exports, so the last
		/// name entered becomes the next default.
		/// </summary>
		private string varName = "Data";

		/// <summary>
		/// Data to export
		/// </summary>
		private ArrayList data = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public PelneTraExportFile()
		{
		}

		/// <summary>
		/// Write-only input: a list of rows, each an ArrayList of cell values; it must be set
		/// before Export, because every writer reads data.Count.
		/// </summary>
		public ArrayList Data
		{
			set
			{
				data = value;
			}
		}

		/// <summary>
		/// Export data in a file
		/// </summary>
		public void Export()
		{
			//Boîte de dialogue pour sauvegarder le fichier
			SaveFileDialog dialog = new SaveFileDialog();

			dialog.DefaultExt = "dat";
			dialog.Filter = "Data Files (*.dat)|*.dat|Text Files (*.txt)|*.txt|Matlab Files (*.mat)|*.mat|Excel Files (*.csv)|*.csv|All files (*.*)|*.*";

			//Sauvegarde des valeurs par la boîte de dialogue sélectionnée...
			if(dialog.ShowDialog() == DialogResult.OK)
			{
				try
				{
					// Path.GetExtension keeps the dot and its case, and the switch is
					// case-sensitive, so ".TXT" or a name with no extension falls to the default
					// branch and is written as .dat.
					string ext = System.IO.Path.GetExtension(dialog.FileName);

					switch (ext)
					{
						case ".txt":
							SaveAsTxt(dialog.FileName);
							break;

						case ".dat":
							SaveAsDat(dialog.FileName);
							break;

						case ".mat":
							SaveAsMat(dialog.FileName);
							break;

						case ".csv":
							SaveAsCsv(dialog.FileName);
							break;

						default:
							SaveAsDat(dialog.FileName);
							break;
					}
				}
				catch
				{
					// Any failure while writing, such as a locked file or an I/O error, ends here
					// with a generic message, and the exception itself is dropped.
					MessageBox.Show(
						LVLanguage.GetText("LKEY_59", Assembly.GetExecutingAssembly()),
						LVLanguage.GetText("LKEY_58", Assembly.GetExecutingAssembly()),
						MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
		}

		/// <summary>
		/// Tab-separated rows with an extra padding tab after short cells: "3.5" (length 3) writes
		/// "3.5\t\t", "12345678" writes "12345678\t", and a null cell writes two tabs. Every row,
		/// the last included, ends with CR LF.
		/// </summary>
		private void SaveAsTxt(string fileName)
		{
			StreamWriter outfile = null;
			System.IO.FileStream fs;

			fs = new System.IO.FileStream(fileName, System.IO.FileMode.Create);
			outfile = new System.IO.StreamWriter(fs);
			
			// An empty data list still leaves an empty file behind, because the stream was created
			// before this check.
			if(data.Count < 1)
			{
				outfile.Close();
				return;
			}

			string x;
			for (int j = 0; j < data.Count; j++)
			{
				for (int k = 0; k < ((ArrayList)data[j]).Count; k++)
				{
					x = "";
					if (((ArrayList)data[j])[k] != null)
					{
						x = ((ArrayList)data[j])[k].ToString();
						outfile.Write(x);
					}
					outfile.Write("\t");

					if (x.Length < 8)
					{
						outfile.Write("\t");
					}
				}

				outfile.Write('\r');
				outfile.Write('\n');
			}

			outfile.Close();
		}

		/// <summary>
		/// Cells are separated by single spaces with none after the last one, so the row [1, null,
		/// 2] becomes "1  2", where the null leaves an empty field.
		/// </summary>
		private void SaveAsDat(string fileName)
		{
			StreamWriter outfile = null;
			System.IO.FileStream fs = new System.IO.FileStream(fileName, System.IO.FileMode.Create);
			outfile = new System.IO.StreamWriter(fs);
			
			if (data.Count < 1)
			{
				outfile.Close();
				return;
			}

			string x;
			for (int j = 0; j < data.Count; j++)
			{
				for(int k = 0; k < ((ArrayList)data[j]).Count; k++)
				{
					if (((ArrayList)data[j])[k] != null)
					{
						x = ((ArrayList)data[j])[k].ToString();
						outfile.Write(x);
					}
					if(k < ((ArrayList)data[j]).Count-1)
						outfile.Write(" ");
				}
				outfile.Write('\r');
				outfile.Write('\n');
			}
			
			outfile.Close();
		}

		/// <summary>
		/// Unlike the text writers, an empty list returns before any dialog opens or file is
		/// created. MAT matrices are stored column by column, so cell (i, j) goes to i + j*nbRows:
		/// with 2 rows and 3 columns, cell (1, 2) lands at 1 + 2*2 = 5.
		/// </summary>
		private void SaveAsMat(string fileName)
		{
			if(data.Count < 1)
				return;

			//Confirmation pour overwrite le fichier
			if (File.Exists(fileName))
			{
				// For an existing file the dialog also offers overwriting versus appending a
				// variable; cancelling it writes nothing.
				SaveMatrixForm form = new SaveMatrixForm();
				form.ShowSaveFileOptions = true;
				form.VarName = varName;

				if(form.ShowDialog() == DialogResult.OK)
				{
					if (form.Overwrite)
					{
						MatFileWriter mfw = new MatFileWriter(fileName, LVLanguage.GetText("LKEY_60", Assembly.GetExecutingAssembly()));
						varName = form.VarName;
						int nbRows = data.Count;
						// The column count comes from the first row; a shorter later row throws
						// inside the try below and gets zeros, and a longer one is cut off.
						int nbCols = ((ArrayList)data[0]).Count;
						double[] doubleData = new double[nbRows * nbCols];

						for(int i = 0; i < nbRows; i++)
							for(int j = 0; j < nbCols; j++)
							{
								try
								{
									doubleData[i + (j*nbRows)] = Convert.ToDouble(((ArrayList)data[i])[j]);
								}
								catch
								{
									doubleData[i + (j*nbRows)] = 0;
								}
							}

						mfw.WriteVar(varName,doubleData,nbRows,nbCols);
					}
					else
					{
						// Appending keeps the variables already in the file and adds this one
						// under the chosen name.
						MatFileAppender mfa = new MatFileAppender(fileName);
						varName = form.VarName;
						int nbRows = data.Count;
						int nbCols = ((ArrayList)data[0]).Count;
						double[] doubleData = new double[nbRows * nbCols];

						for(int i = 0; i < nbRows; i++)
							for(int j = 0; j < nbCols; j++)
							{
								try
								{
									doubleData[i + (j*nbRows)] = Convert.ToDouble(((ArrayList)data[i])[j]);
								}
								catch
								{
									doubleData[i + (j*nbRows)] = 0;
								}
							}

						mfa.AppendVar(varName,doubleData,nbRows,nbCols);
					}
				}
			}
			else
			{
				SaveMatrixForm form = new SaveMatrixForm();
				form.ShowSaveFileOptions = false;
				form.VarName = varName;

				if(form.ShowDialog() == DialogResult.OK)
				{
					MatFileWriter mfw = new MatFileWriter(fileName, LVLanguage.GetText("LKEY_60", Assembly.GetExecutingAssembly()));
					varName = form.VarName;
					int nbRows = data.Count;
					int nbCols = ((ArrayList)data[0]).Count;
					double[] doubleData = new double[nbRows * nbCols];

					for(int i = 0; i < nbRows; i++)
						for(int j = 0; j < nbCols; j++)
						{
							try
							{
								doubleData[i + (j*nbRows)] = Convert.ToDouble(((ArrayList)data[i])[j]);
							}
							catch
							{
								doubleData[i + (j*nbRows)] = 0;
							}
						}

					mfw.WriteVar(varName,doubleData,nbRows,nbCols);
				}
			}
		}

		private void SaveAsCsv(string fileName)
		{
			StreamWriter outfile = null;

			// Cells are joined with the current culture's list separator, e.g. "," for en-US and
			// ";" for fr-FR, so the file matches what a spreadsheet under that culture expects.
			string separator = Thread.CurrentThread.CurrentCulture.TextInfo.ListSeparator;

			System.IO.FileStream fs;

			fs = new System.IO.FileStream(fileName, System.IO.FileMode.Create);
			outfile = new System.IO.StreamWriter(fs);
			
			if(data.Count < 1)
			{
				outfile.Close();
				return;
			}

			string x;
			for (int j = 0; j < data.Count; j++)
			{
				for (int k = 0; k < ((ArrayList)data[j]).Count; k++)
				{
					if (((ArrayList)data[j])[k] != null)
					{
						x = ((ArrayList)data[j])[k].ToString();
						outfile.Write(x);
					}

					if (k < ((ArrayList)data[j]).Count-1)
					{
						outfile.Write(separator);
					}
				}
				outfile.Write("\r\n");
			}

			outfile.Close();
		}

	}
	#region Factory
	/// <summary>
	/// Remoting singleton that gives callers the running instrument or a proxy of its main form;
	/// only CreateInstance and CreateMultiInstance return, and the other members throw
	/// NotImplementedException.
	/// </summary>
	public sealed class PelneTraFactory : MarshalByRefObject, IFactory
	{
		System.Collections.Hashtable mRemoteObjects = null;

		/// <summary>
		/// Initializes a new instance of the PelneTraFactory class.
		/// </summary>
		public PelneTraFactory() : base()
		{
			mRemoteObjects = new System.Collections.Hashtable();

			System.Diagnostics.Trace.WriteLine("Création d'une instance de " + this.GetType().FullName);
		}

		#region IRemoteFactory Members
		/// <summary>
		/// Matches on the interface's simple name, so any type named IInstrument or
		/// IWindowsFormProxy matches whatever its namespace; IWindowsFormProxy yields null when the
		/// instrument has no main form.
		/// </summary>
		public object CreateInstance(Type interfaceType, object[] args)
		{
			string interfaceName = interfaceType.Name;
			object instance = null;
			switch (interfaceName)
			{
				case "IInstrument":
					instance = LVApp.GetApp(typeof(PelneTra));
					break;

				case "IWindowsFormProxy":
					Form mainForm = PelneTra.GetApp().MainForm;
					if (mainForm != null)
						instance = new PelneTraFormProxy(mainForm);
					break;

				default:
					throw new Exception("Le type " + interfaceType.FullName + " n'est pas connu de " + this.GetType().FullName);
			}
			return instance ;
		}

		public object GetInstanceOf(Type type)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Multiple instances are not offered; null is returned for every type and index.
		/// </summary>
		public object CreateMultiInstance(Type type, int index, object[] args)
		{
			return null;
		}

		public object GetMultiInstanceOf(Type type, int index)
		{
			throw new NotImplementedException();
		}

		public int GetNbInstance(Type type)
		{
			throw new NotImplementedException();
		}
		/// <summary>
		/// A null lease makes the singleton live as long as the hosting process instead of expiring
		/// after the default lease time.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			//Note: la vie de l'objet est determine par le manager.
			return null;
		}
		#endregion IRemoteFactory Members
	}
	#endregion Factory
}
