/*
 * Hosts an instrument data table: a grid whose columns are mapped to recorded instrument items,
 * edited by the user and stored in a PelneTraFile through the module's file manager. Main menu,
 * context menu and toolstrip items all carry a string id, and ProcessCommand dispatches on it.
 * Readings flow through a queue: AddAcquisitionRequest or the timer adds a request, the
 * ManageRequests thread sets RecordMode to AskData, AddTableData writes the returned values into
 * the current row, and DataAdded moves to the next row and releases the next request. columnsInfo
 * stays index-aligned with the grid columns, and Initialize, called from OnLoad, must run before
 * the other members.
 */
using System;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using System.Reflection;
using System.Timers;


using RaltaLia.Instruments.PelneTra.Resources.Translation;

using RaltaLia;
using RaltaLia.Windows.Forms;
using RaltaLia.Windows.GuiComponents;
using RaltaLia.Localization;
using RaltaLia.Drawing;

using WeifenLuo.WinFormsUI.Docking;

namespace RaltaLia.Instruments.PelneTra
{
    /// <summary>
    /// Main window where all the datatable GUI is defined
    ///</summary>	
	public class PelneTraModuleForm : LVFileModuleForm, ITranslatableContainer 
	{
		#region Constant

		/// <summary>
		/// Column count of a fresh grid. AskSettingsToRecord and Options.RecordSettings use it as a
		/// floor and widen the grid only when more settings are enabled, so 10 enabled settings
		/// give 25 columns and 30 give 30.
		/// </summary>
		private const int	DEFAULT_NBR_COL		= 25;
		/// <summary>
		/// Data rows in a fresh or cleared grid, not counting the new-row placeholder. AddTableData
		/// and Paste compare row indexes against it to decide when to append a row.
		/// </summary>
		private const int	DEFAULT_NBR_ROW		= 100;
		#endregion

		#region Fields

		private LVModuleMenu							mainMenu;
		private LVLanguagePropertyProvider				languageProvider;
		private System.ComponentModel.IContainer		components;
		protected LVIdPropertyProvider					idProvider;
		private System.Windows.Forms.MenuItem			fileMenu;
		private System.Windows.Forms.MenuItem			fileMenuNew;
		private System.Windows.Forms.MenuItem			fileMenuOpen;
		private System.Windows.Forms.MenuItem			fileMenuSave;
		private System.Windows.Forms.MenuItem			fileMenuSaveAs;
		private System.Windows.Forms.MenuItem			menuItem10;
		private System.Windows.Forms.MenuItem			fileMenuPrint;
		private System.Windows.Forms.MenuItem			fileMenuPrintPreview;
		private System.Windows.Forms.MenuItem			fileMenuPrintSetup;
		private System.Windows.Forms.MenuItem			menuItem11;
		private System.Windows.Forms.MenuItem			fileMenuClose;
		private System.Windows.Forms.MenuItem			editMenu;
		private System.Windows.Forms.MenuItem			editMenuCut;
		private System.Windows.Forms.MenuItem			editMenuCopy;
		private System.Windows.Forms.MenuItem			editMenuPaste;
		private System.Windows.Forms.MenuItem			menuItem16;
		private System.Windows.Forms.MenuItem			editMenuInsert;
		private System.Windows.Forms.MenuItem			editMenuInsertCol;
		private System.Windows.Forms.MenuItem			editMenuInsertRow;
		private System.Windows.Forms.MenuItem			editMenuDelete;
		private System.Windows.Forms.MenuItem			editMenuDeleteCol;
		private System.Windows.Forms.MenuItem			editMenuDeleteRow;
		private System.Windows.Forms.MenuItem			menuItem23;
		private System.Windows.Forms.MenuItem			editMenuHideCol;
		private System.Windows.Forms.MenuItem			editMenuUnhideCol;
		private System.Windows.Forms.MenuItem			editMenuSetColWidth;
		private System.Windows.Forms.MenuItem			menuItem30;
		private System.Windows.Forms.MenuItem			editMenuClearTable;
		private System.Windows.Forms.MenuItem			menuItem28;
		private System.Windows.Forms.MenuItem			editMenuProperties;
		private System.Windows.Forms.MenuItem			viewMenu;
		private System.Windows.Forms.MenuItem			viewMenuToolbar;
		private System.Windows.Forms.MenuItem			viewMenuStatusBar;
		private System.Windows.Forms.MenuItem			viewMenuGraph;
		private System.Windows.Forms.MenuItem			optionsMenu;
		private System.Windows.Forms.MenuItem			optionsMenuRecord;
		private System.Windows.Forms.MenuItem			optionsMenuTimerSettings;
		private System.Windows.Forms.MenuItem			optionsMenuTimerStart;
		private System.Windows.Forms.MenuItem			optionsMenuTimerStop;
		private System.Windows.Forms.MenuItem			helpMenu;
		private System.Windows.Forms.MenuItem			helpMenucontentandIndex;
		private System.Windows.Forms.MenuItem			menuItem39;
		private System.Windows.Forms.MenuItem			helpMenuAbout;
		private System.Windows.Forms.MenuItem			raltaliaMenu;
		private System.Windows.Forms.MenuItem			raltaliaMenuWeb;
		private System.Windows.Forms.MenuItem			raltaLiaMenuWebHome;
		private System.Windows.Forms.MenuItem			raltaLiaMenuWebSupport;
		private System.Windows.Forms.ImageList			tbBtnImageList;
		protected LVTimerForm							timerSetting;
		protected PelneTraRecordForm					dataTableRecordForm;
		protected PelneTraSettingsPanel				settingsPanel;
		private WeifenLuo.WinFormsUI.Docking.DockPanel	dockPanel;
		private LVDataGridViewPrint						dataGridViewPrint;
		protected LVAboutForm							aboutForm;
		private System.Windows.Forms.MenuItem			editMenuRecordData;
		private System.Windows.Forms.MenuItem			menuItem2;
		protected PelneTraRecordForm					recordSettingsForm;
		protected LVPropertiesForm						propertiesForm;
		protected LVColumnWidthForm						columnWidthForm;
		private LVStatusBar								statusBar;
		private System.Windows.Forms.StatusBarPanel		statusBarPanelIndex;
		private System.Windows.Forms.StatusBarPanel		statusBarPanelSetting;
		private System.Windows.Forms.StatusBarPanel		statusBarPanelUnit;
		private System.Windows.Forms.StatusBarPanel		statusBarPanelDescription;
		private System.Windows.Forms.MenuItem			menuItem1;
		private System.Windows.Forms.MenuItem			fileMenuRecentFiles;
		/// <summary>
		/// One LVColumnInfo per grid column, in the same order. Every column insert or removal must
		/// be done here at the same index too, because AddTableData, UpdateStatusBar, MakeFile and
		/// MakeHeaderText all use one index for both lists.
		/// </summary>
		private ArrayList								columnsInfo;
		private System.Windows.Forms.MenuItem			menuItem3;
		private LVContextMenu							contextMenu;
		private System.Windows.Forms.MenuItem			menuContextCut;
		private System.Windows.Forms.MenuItem			menuContextCopy;
		private System.Windows.Forms.MenuItem			menuContextPaste;
		private System.Windows.Forms.MenuItem			menuContextInsert;
		private System.Windows.Forms.MenuItem			menuContextInsCol;
		private System.Windows.Forms.MenuItem			menuContextInsRow;
		private System.Windows.Forms.MenuItem			menuContextDelete;
		private System.Windows.Forms.MenuItem			menuContextDelCol;
		private System.Windows.Forms.MenuItem			menuContextDelRow;
		private System.Windows.Forms.MenuItem			menuContextInsertColumn;
		private System.Windows.Forms.MenuItem			menuContextDeleteColumn;
		private System.Windows.Forms.MenuItem			menuContextHideColumn;
		private System.Windows.Forms.MenuItem			menuContextUnhideColumn;
		private System.Windows.Forms.MenuItem			menuContextColumnWidth;
		private System.Windows.Forms.MenuItem			menuContextProperties;
		private System.Windows.Forms.MenuItem			menuContextInsertRow;
		private System.Windows.Forms.MenuItem			menuContextDeleteRow;
		private LVFileManager							fileMgr;
		private PrintDocument							printDocument;
		private PrintInvoker							printMethods;
		private System.Windows.Forms.MenuItem			fileMenuExport;
		private System.Windows.Forms.MenuItem			editMenuDeleteCell;
		private LVToolStrip								lvToolStrip;
		private System.Windows.Forms.ToolStripButton	tsBtnNew;
		private System.Windows.Forms.ToolStripButton	tsBtnOpen;
		private System.Windows.Forms.ToolStripButton	tsBtnSave;
		private System.Windows.Forms.ToolStripButton	tsBtnPrint;
		private System.Windows.Forms.ToolStripSeparator	toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton	tsBtnRecordData;
		private System.Windows.Forms.ToolStripButton	tsBtnInsertRow;
		private System.Windows.Forms.ToolStripButton	tsBtnDeleteRow;
		private System.Windows.Forms.ToolStripButton	tsBtnClearTable;
		private System.Windows.Forms.ToolStripButton	tsBtnTimerSettings;
		private System.Windows.Forms.ToolStripButton	tsBtnTimerStart;
		private System.Windows.Forms.ToolStripButton	tsBtnTimerStop;
		private System.Windows.Forms.ToolStripSeparator	toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton	tsBtnGraph;
		private LVDataGridViewClickable					dataGridView;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
		/// <summary>
		/// Tick values read by GetTotalTimeSinceFirstRecording. An initialTime of zero means no
		/// time stamp has been taken yet. File.New, File.Open, Clear Data Table and Record Settings
		/// reset all three together.
		/// </summary>
		private long									initialTime;
		private long									lastStopDelay;
		private long									lastStartTime;
		/// <summary>
		/// Countdown of timed records still to take. It is loaded from timerSetting.Number in
		/// Initialize, TimerStop and TimerSettings, and the Elapsed handler of AddTimedRecord
		/// decrements it.
		/// </summary>
		private int										recordNumber;
		/// <summary>
		/// Grid index of the time stamp column, or -1 when there is none. The column insert and
		/// delete cases shift or clear it so it keeps pointing at the same column.
		/// </summary>
		private int										timeColumn;
		private LVTimerForm.TimeUnitsEnum				currentTimeUnits;
		/// <summary>
		/// True when the current record settings added a time column; TimerSettings then asks
		/// before clearing the rows that hold old time stamps.
		/// </summary>
		private bool									existingTimeData;
		/// <summary>
		/// True while the record settings form lists at least one instrument. Record Data, Start
		/// Timer and Record Settings show a warning and do nothing while it is false.
		/// </summary>
		private bool									isInstrumentsOpened;
		/// <summary>
		/// Set only while LoadFile fills the grid, so that MakeFile, called from cell-change
		/// handlers, does not copy a half-loaded grid back into the file.
		/// </summary>
		private bool									fileOpening;
		private System.Windows.Forms.ToolStripButton	tsBtnRecordSettings;
		/// <summary>
		/// Background thread running ManageRequests; Initialize starts it and OnClosing aborts it.
		/// </summary>
		private Thread									requestManager;
		/// <summary>
		/// Raised by OnCellValidating when a value is typed into an empty column and consumed by
		/// OnCellValidated to refresh the graph settings.
		/// </summary>
		private bool									insertColumnInGraph;
		/// <summary>
		/// True from InitGrid until ChangeRecordSettings maps settings to columns. While true,
		/// Record Data and Start Timer first ask for record settings, and Record Settings skips its
		/// rebuild confirmation.
		/// </summary>
		private bool									newTable		= true;
		private PelneTraExportFile					exportFile		= new PelneTraExportFile();
		/// <summary>
		/// Initialize sets SynchronizingObject to this form, so Elapsed is marshalled to the UI
		/// thread and AddTimedRecord may touch the grid.
		/// </summary>
		private System.Timers.Timer						timer			= new System.Timers.Timer();
		/// <summary>
		/// Queue of pending acquisition requests; each entry is a bool telling whether the request
		/// also writes a time stamp. All access is under lock(requests).
		/// </summary>
		private ArrayList								requests		= new ArrayList();
		/// <summary>
		/// Auto-reset signal set after each queued request. One Set may cover several Adds, so
		/// ManageRequests sets it again while entries remain.
		/// </summary>
		private AutoResetEvent							waitRequests	= new AutoResetEvent(false);
		/// <summary>
		/// Starts signalled so the first request goes out at once. DataAdded sets it after a row is
		/// filled, so only one request is outstanding at a time.
		/// </summary>
		private AutoResetEvent							waitDataAdded	= new AutoResetEvent(true);
		/// <summary>
		/// Paired with insertColumnInGraph: cleared when a validated cell belongs to a column that
		/// already had values, and set again once OnCellValidated sees that column empty.
		/// </summary>
		private bool									columnEmpty		= true;
		#endregion Fields
		
		#region Constructor
		/// <summary>
		///  Constructor that will link this window to the windows module application
		/// </summary>		
		/// <param name="hParent">Windows Handle of his genitor window</param>
		public PelneTraModuleForm( IntPtr hParent )
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//
			// [MANDATORY] Register the language property provider in the language provider table with the form 
			// it will provide language support. This cannot be done in the OnContructed method because the 
			// visual inheritance doesn't work (the components created need to be member of the the Form where 
			// visual inheritance is allowed).
			//
			LVLanguage.LanguagePropertyProviderHashtable.Add( this, languageProvider );

			//
			// [MANDATORY] Enable the module menu items event handling.
			//
			// Note that this cannot be processed earlier than this point because the event
			// MenuIteMclick will generate a call to OnMenuItemClick that will intefir with
			// the initialisation of the Form and trigger unwanted behaviour.
			//
			// For exemple, calling OnMenuItemClick('File.New') would create a new document
			// and then delete it do insure the coherence of the FileManager (if a document 
			// is open is displays the MRU).
			//
			mainMenu.EnableItemEvents();
			
			//
			// [MANDATORY] Do the base class initialization. Take also care of makeing this form
			// a child of his parent shown by the handle given when created.
			//
			base.Initialize();

			//
			// Define the MRUMenu to use in this document.
			//
			this.MRUMenuItem = this.fileMenuRecentFiles;

			//
			// Set the handle of the parent window to be the parent of this window
			//
			Win32.SetWindowLong(this.Handle, Win32.GWW_HWNDPARENT, hParent);

			//
			// Create the aboutDialog
			//
			aboutForm = new LVAboutForm();

			// One print document serves Print, Print Preview and Print Setup, so page settings
			// chosen in setup carry over to later prints.
			printDocument = new PrintDocument();

			printDocument.DefaultPageSettings	= new PageSettings();
			// Zero default margins; OnPrintPage offsets the drawing by the printer's hard margins
			// instead.
			printDocument.DefaultPageSettings.Margins = new Margins(0,0,0,0);
			printDocument.PrintPage				+= new PrintPageEventHandler(this.OnPrintPage);
			printDocument.BeginPrint			+= new PrintEventHandler(this.OnBeginPrint);

			// Renders the grid onto pages. PrintTable calls its DrawDataGridView once per page,
			// and the result decides HasMorePages.
			dataGridViewPrint = new LVDataGridViewPrint(this.dataGridView, this.printDocument, true, 
														false, "", new Font("Tahoma", 18, FontStyle.Bold),
														System.Drawing.Color.Black, false);
			
			// Passes the current UI culture name to SetLanguage so the form starts in that
			// language.
			this.SetLanguage( Thread.CurrentThread.CurrentUICulture.Name );
		}
		#endregion Constructor

		#region ITranslatableContainer Members
		
		/// <summary>
		/// Implementation of ITranslatableContainer.Translate() method.
		/// Written only to respect patterns rules.
		/// </summary> 
		/// <param name="language">The language name to translate to. Use a standard RFC 1766 value 
		/// (e.g. "en-US").</param>
		/// <category>Localization</category>
		public new void Translate( string language )
		{
			// Hides the base member with new and only forwards the language to LVLanguage; the
			// actual string update happens in OnTranslate.
			LVLanguage.SetLanguage( language );
		}

		/// <summary>
		/// Translate all the application strings.
		/// </summary> 
		/// <param name="sender">Object that raised the event.</param>
		/// <param name="e">Translation related information.</param>
		public override void OnTranslate(object sender, EventArgs e)
		{
			// Base translation runs first, then the parts the language provider does not cover:
			// the about dialog, the title bar and the toolstrip tool tips.
			base.OnTranslate(sender, e);

			// Translate the about dialog manually since not in parent form
			this.TranslateAboutDialog();

			// Update the windows title bar
			UpdateTitleText();

			// Toolstrip buttons get no translation IDs in InitializeComponent, so their tool tips
			// are reassigned from Strings on every translation. This list also covers the
			// record-settings and timer-settings buttons, which Initialize leaves without tool
			// tips.
			this.tsBtnNew.ToolTipText			= Strings.LKEY_46;
			this.tsBtnOpen.ToolTipText			= Strings.LKEY_47;
			this.tsBtnSave.ToolTipText			= Strings.LKEY_48;
			this.tsBtnPrint.ToolTipText			= Strings.LKEY_49;
			this.tsBtnRecordData.ToolTipText	= Strings.LKEY_50;
			this.tsBtnRecordSettings.ToolTipText= Strings.LKEY_66;
			this.tsBtnInsertRow.ToolTipText		= Strings.LKEY_51;
			this.tsBtnDeleteRow.ToolTipText		= Strings.LKEY_52;
			this.tsBtnClearTable.ToolTipText	= Strings.LKEY_53;
			this.tsBtnGraph.ToolTipText			= Strings.LKEY_54;
			this.tsBtnTimerSettings.ToolTipText	= Strings.LKEY_79;
			this.tsBtnTimerStart.ToolTipText	= Strings.LKEY_72;
			this.tsBtnTimerStop.ToolTipText		= Strings.LKEY_75;
		}

		/// <summary>
		/// Retrieves the resource manager associated with this class.
		/// </summary>
		/// <category>Localization</category>
		public new ResourceManager GetRessMgr()
		{
			// Returns the translation resource manager for the assembly that holds this form.
			return LVLanguage.GetTranslateResManager( Assembly.GetExecutingAssembly() );
		}
		#endregion ITranslatableContainer Members

		#region Property

		/// <summary>
		/// Gets the settings panel associated with this form.
		/// </summary>
		public PelneTraSettingsPanel DataTableSettingsPanel
		{
			get { return settingsPanel; }
		}

		/// <summary>
		/// Get the record settings sub form associated with this form.
		/// </summary>
		public PelneTraRecordForm RecordForm
		{
			// Null until Initialize creates the form.
			get { return recordSettingsForm; }
		}
		#endregion Property

		#region Public

		/// <summary>
		/// Release the window of his parent.
		/// </summary>
		public void releaseParent() 
		{
			// Clears the owner window set by the constructor's SetWindowLong call.
			Win32.SetWindowLong(this.Handle, Win32.GWW_HWNDPARENT, IntPtr.Zero);
		}
		
		/// <summary>
		/// This function calls the method OnSettingsChanged() when one of the Counter Settings has been
		/// changed (i.e. one of the relevent LVSettings).
		/// </summary>
		public void InitEventPropertyGrid() 
		{
			// Only the RecordMode setting is subscribed; ManageRequests writes AskData into it for
			// each acquisition request.
			LVCommonSettings commonSettings = PelneTra.GetApp().Module.Settings;
						
			// set event handlers
			commonSettings[(int)PelneTraSettings.Setting.RecordMode].SettingChanged += new System.EventHandler(this.OnSettingsChanged);
		}

		public void ClearDataTable()
		{

		}

		public void ResetSettings()
		{

		}

		public void AddTableSetting( string instrument, string instrumentName, ArrayList setting  )
		{
			while( recordSettingsForm == null);

			 // Registers the instrument and its settings with the record settings form, where the
			 // user later picks which items become columns.
			 recordSettingsForm.AddInstrument( instrument, instrumentName, setting  );

			 // Recomputed from the form's count after each add, so duplicates or failures inside
			 // AddInstrument are reflected as the form reports them.
			 isInstrumentsOpened = recordSettingsForm.GetInstrumentCount() > 0;
		}

		/// <summary>
		/// Called with the readings for one request, possibly from another thread; Invoke blocks
		/// the caller until the UI thread has written the values.
		/// </summary>
		public void AddTableData( ArrayList data )
		{
			if( this.InvokeRequired ) 
			{
				MethodInvoker_AddTableData mdi = new MethodInvoker_AddTableData( AddTableData );
				this.Invoke( mdi, new object[] { data } );
				return;
			}

			bool rowAdded = false;

		
			// For each reading, every column whose Instrument and Item both match receives the
			// value in the current row. A reading with no matching column is dropped, and the row
			// is not advanced here; DataAdded does that.
			for( int j = 0; j < data.Count; j++ )
			{
				for ( int i = 0 ; i < dataGridView.ColumnCount ; i++ )
				{
					if( ((LVColumnInfo)columnsInfo[i]).Instrument == ((LVRecordData)data[j]).Instrument &&
						((LVColumnInfo)columnsInfo[i]).Item == ((LVRecordData)data[j]).Item )
					{
						// Near the bottom of the grid one extra row is appended, at most once per
						// call. With 100 data rows, a current row of 99 meets 99 + 1 >= 100.
						// Rows.Add inserts before the new-row placeholder.
						if(dataGridView.CurrentRow.Index +1 >= DEFAULT_NBR_ROW)
						{
							if(!rowAdded)
							{
								dataGridView.Rows.Add(1);

								if(dataGridView.CurrentRow.Index == dataGridView.Rows.Count -1)
								{
									dataGridView.CurrentCell = dataGridView.Rows[dataGridView.CurrentRow.Index-2].Cells[0];
								}

								// Numbers the row after the current one with its 1-based position:
								// current row 99 labels row 100 as "101".
								dataGridView.Rows[dataGridView.CurrentRow.Index+1].HeaderCell.Value = (dataGridView.CurrentRow.Index +2).ToString();

								rowAdded = true;
							}
						}
						dataGridView.Rows[dataGridView.CurrentRow.Index].Cells[i].Value = ((LVRecordData)data[j]).Data;
					}
				}
			
			}		
		}

		/// <summary>
		/// Finishes one acquisition request: moves to the next row, saves the grid into the file
		/// and releases ManageRequests. Invoke is synchronous, so the signal is set only after the
		/// UI work is done.
		/// </summary>
		public void DataAdded()
		{
			if(dataGridView.InvokeRequired)
			{
				dataGridView.Invoke(new DataAddedDelegate(DataAdded));
				return;
			}

			// Column 0 of the next row becomes current, which is the row AddTableData and the time
			// stamp write use for the next request.
			dataGridView.CurrentCell = dataGridView.Rows[dataGridView.CurrentRow.Index +1].Cells[0];

			UpdateStatusBar(dataGridView.CurrentCell.RowIndex, dataGridView.CurrentCell.ColumnIndex);

			MakeFile();
		
			// Lets ManageRequests pass its second wait and send the next queued request.
			waitDataAdded.Set();
		}
		
		/// <summary>
		/// BeginInvoke queues the call without blocking the calling thread, so the removal happens
		/// later on the UI thread.
		/// </summary>
		public void RemoveTableSettings( string instrument )
		{

			if( lvToolStrip.InvokeRequired ) 
			{
				lvToolStrip.BeginInvoke( new RemoveTableSettingsDelegate(RemoveTableSettings), new object[] { instrument } );
				return;
			}

			recordSettingsForm.RemoveInstrument( instrument );
					
			isInstrumentsOpened = recordSettingsForm.GetInstrumentCount() > 0;

			// With no instrument left there is nothing to record, so a running timer is stopped
			// through the normal Stop Timer command.
			if(recordSettingsForm.GetInstrumentCount() == 0)
			{
				ProcessCommand("Options.TimerStop");
			}
		}

		/// <summary>
		/// Fills two parallel lists, one label and one unit per column that has data or is mapped.
		/// Both lists are cleared first, so callers may reuse them.
		/// </summary>
		public void GetGraphSetting( ref ArrayList setting, ref ArrayList units )
		{
			setting.Clear();
			units.Clear();
			
			int colNb = columnsInfo.Count;

			for ( int i = 0 ; i < colNb; i++ )
			{
				bool isSettingValid = false; 
				// get array of row setting
				for( int x=0;x < dataGridView.RowCount; x++)
				{
					// The first non-null cell, even an empty string, qualifies the column. An
					// empty label is replaced by a 1-based name, so column index 2 becomes "Col
					// 3".
					if( dataGridView.Rows[x].Cells[i].Value != null )
					{
						if(((LVColumnInfo)columnsInfo[i]).Label == "")
						{
							setting.Add("Col " + (i+1));
						}
						else
						{
							setting.Add(((LVColumnInfo)columnsInfo[i]).Label);
						}
						units.Add(((LVColumnInfo)columnsInfo[i]).Unit);
						isSettingValid = true;
						break;
					}
				}

				// A column without values still contributes when it is mapped to an instrument or
				// has a unit; its label is used as is, even if empty.
				if(!isSettingValid)
				{
					if( ((LVColumnInfo)columnsInfo[i]).Instrument != "" || ((LVColumnInfo)columnsInfo[i]).Unit != "")
					{
						setting.Add(((LVColumnInfo)columnsInfo[i]).Label);
						units.Add(((LVColumnInfo)columnsInfo[i]).Unit);
					}
				}
			}
		}
			
		/// <summary>
		/// Produces one list per column that holds at least one non-empty value. Columns with no
		/// values are skipped, so list positions do not equal grid column indexes.
		/// </summary>
		public void GetGraphData( ref ArrayList data )
		{
			data.Clear();
			
			int colNb = dataGridView.ColumnCount;

			for ( int i = 0 ; i < colNb; i++ )
			{
				// get array of row data
				int rowNb = -1;

				// Scans upward for the last row holding a non-empty string, so trailing blank rows
				// are left out of the series.
				for( int x= dataGridView.Rows.Count - 1; x >= 0; x-- )
				{
					if(dataGridView.Rows[x].Cells[i].Value != null)
						if(dataGridView.Rows[x].Cells[i].Value.ToString() != "")
						{
							rowNb = x;
							break;
						}
				}

				if(rowNb != -1)
				{
					ArrayList rowData = new ArrayList();

					// Rows up to that last value are copied, with null cells replaced by 0 and
					// other values kept as they are. Cells [null, "2", "", "5"] give [0, "2", "",
					// "5"].
					for( int y=0; y <= rowNb; y++ )
					{
						if(dataGridView.Rows[y].Cells[i].Value != null)
							rowData.Add(dataGridView.Rows[y].Cells[i].Value);
						else
							rowData.Add(0);
					}

					data.Add(rowData);
				}
			}
		}

		/// <summary>
		/// Queues one reading request for ManageRequests. The bool entry decides whether that
		/// thread also writes a time stamp before asking for data.
		/// </summary>
		public void AddAcquisitionRequest()
		{
			// While the timer runs (Stop enabled) or Time Data is chosen, and a time column exists,
			// every request carries a time stamp.
			if( (tsBtnTimerStop.Enabled || recordSettingsForm.IsTimeDataSelected()) && timeColumn != -1 )
			{	
				// Add and Set are done under the same lock ManageRequests takes, so a request
				// cannot be removed between being added and being signalled.
				lock( this.requests )
				{
					this.requests.Add( true );
					this.waitRequests.Set();
				}
			}
			else 
			{
				lock( this.requests )
				{
					this.requests.Add( false );
					this.waitRequests.Set();
				}
			}
		}
		#endregion

		#region Protected

		/// <summary>
		/// The about form and the dock panel are disposed on every call, while the designer
		/// components are disposed only when disposing is true.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(aboutForm != null)
				aboutForm.Dispose();

			if(dockPanel != null)
				dockPanel.Dispose();

			if( disposing )
			{
				if(components != null)				
					components.Dispose();
			}

			base.Dispose( disposing );
		}

		protected void Graph()
		{
		}

		protected void InsertRow()
		{}

		/// <summary>
		/// Every main menu item has an id assigned through idProvider; the event args carry that id
		/// to ProcessCommand.
		/// </summary>
		protected override void OnMenuItemClick(object sender, EventArgs e)
		{
			string id = ((LVModuleMenuEventArgs)e).Id;

			ProcessCommand(id);
		}

		protected override void OnMenuPopUp(object sender, EventArgs e)
		{
			string cmdName = ((LVModuleMenuEventArgs)e).Id;

			switch(cmdName)
			{
				case "View":
					break;
			}
		}

		/// <summary>
		/// Only RecordMode is subscribed, so this runs when that setting changes. A value of
		/// AskData makes the application request readings, which later come back through
		/// AddTableData.
		/// </summary>
		protected void OnSettingsChanged(object sender, System.EventArgs args)
		{
			PelneTra dataTable = PelneTra.GetApp();
			
			// select which setting has changed
			int settingId = ((LVSetting)sender).Id;

			switch (settingId)
			{
				case (int)PelneTraSettings.Setting.RecordMode :
					if ((PelneTraSettings.RecordMode)((LVSetting)sender).Value == PelneTraSettings.RecordMode.AskData) 
					{
						dataTable.AskData();
					}
					break;
			}
		}

		protected void Record()
		{
			
		}

		/// <summary>
		/// Called from OnLoad. The order matters: the record settings form must exist before
		/// InitGrid calls ResetAllColNumber, the grid before the new file takes columnsInfo.Count,
		/// and the grid before the request thread starts.
		/// </summary>
		protected override void Initialize()
		{		
			// Timer dialog state supplies the record count, interval and units read by
			// SetTimerInterval and the timer commands.
			timerSetting				= new LVTimerForm();
			recordNumber				= System.Convert.ToInt32(timerSetting.Number);
			timeColumn					= -1;
			initialTime					= 0;
			lastStartTime				= 0;
			lastStopDelay				= 0;
			SetTimerInterval();
			// With the form as SynchronizingObject, Elapsed runs on the UI thread, so
			// AddTimedRecord may call ProcessCommand and touch controls.
			timer.SynchronizingObject	= this;

			// Must exist before InitGrid, which resets its column numbers, and before
			// UpdateStatusBar shows column details.
			recordSettingsForm			= new PelneTraRecordForm();

			//create properties form
			propertiesForm				= new LVPropertiesForm();

			columnWidthForm				= new LVColumnWidthForm();

			settingsPanel				= new PelneTraSettingsPanel();

			// Builds 25 lettered columns and 100 numbered rows, and fills columnsInfo to match.
			InitGrid( DEFAULT_NBR_ROW, DEFAULT_NBR_COL );		
	
			defaultFileType				= typeof(PelneTraFile);
			fileMgr						= PelneTra.GetApp().Module.FileManager;

			// Open and save dialogs browse for .tbl files, and new files get the same extension.
			BrowserFilter				= "Data Table Files(*.tbl)|*.tbl|All Files(*.*)|*.*";
			BrowserDefaultExt			= "tbl";
			fileMgr.NewFileDefaultExt	= "tbl";
			
			// Clean up the files manager before anything else
			fileMgr.CloseAll();

			// Create a new file data and register it in the files manager.
			int newFileId = NewFile(fileMgr, new PelneTraFile());
			((PelneTraFile)fileMgr[newFileId]).Extension = fileMgr.NewFileDefaultExt;
			((PelneTraFile)fileMgr[newFileId]).NbrCol = columnsInfo.Count;
			((PelneTraFile)fileMgr[newFileId]).Modified = false;

			//set tool tip text
			this.tsBtnNew.ToolTipText			= Strings.LKEY_46;
			this.tsBtnOpen.ToolTipText			= Strings.LKEY_47;
			this.tsBtnSave.ToolTipText			= Strings.LKEY_48;
			this.tsBtnPrint.ToolTipText			= Strings.LKEY_49;
			this.tsBtnRecordData.ToolTipText	= Strings.LKEY_50;
			this.tsBtnInsertRow.ToolTipText		= Strings.LKEY_51;
			this.tsBtnDeleteRow.ToolTipText		= Strings.LKEY_52;
			this.tsBtnClearTable.ToolTipText	= Strings.LKEY_53;
			this.tsBtnGraph.ToolTipText			= Strings.LKEY_54;
			this.tsBtnTimerStart.ToolTipText	= Strings.LKEY_72;
			this.tsBtnTimerStop.ToolTipText		= Strings.LKEY_75;

			//add OnContextMenuItemClick as the click event handler 
			//for all the items in context menu
			for( int i = 0; i < this.contextMenu.MenuItems.Count; i++) 
			{
				// Only top-level context items are wired. The Insert and Delete submenus stay
				// hidden, so their children are never shown; the flat column and row items reuse
				// the same ids instead.
				this.contextMenu.MenuItems[i].Click += new System.EventHandler(this.OnContextMenuItemClick);
			}

			InitEventPropertyGrid();

			// At least one and at most four decimals for numeric cell values: 2 shows as 2.0 and
			// 3.14159 as 3.1416. Values stored as strings, as most cells are, are shown
			// unformatted.
			dataGridView.DefaultCellStyle.Format = "0.0###";

			viewMenuToolbar.Checked = this.lvToolStrip.Visible;
			viewMenuStatusBar.Checked = this.statusBar.Visible;

			// The thread blocks on waitRequests until the first request is queued.
			requestManager = new Thread(new ThreadStart(this.ManageRequests));
			requestManager.Start();

			dataGridView.UserAddedRow += new DataGridViewRowEventHandler(this.OnUserAddedRow);
		}

		/// <summary>
		/// Handler for the dataGridView UserAddedRow event.
		/// Sets the row index to start with 1, just as the other row headers.
		/// </summary>
		/// <param name="sender">Object that raised this event.</param>
		/// <param name="e">Events generated within this event handler include the row index of this new row.</param>
		private void OnUserAddedRow(object sender, DataGridViewRowEventArgs e) 
		{
			// e.Row is the fresh new-row placeholder, so the row the user just committed sits one
			// index above it. Its 1-based number equals the placeholder's index: with the
			// placeholder at 101, row 100 is labelled "101".
			int row		= e.Row.Index;
			dataGridView.Rows[row-1].HeaderCell.Value=  row.ToString();
		}

		/// <summary>
		/// A negative index means the base class did not open the file, so the grid keeps its
		/// current contents; the title is refreshed in both cases.
		/// </summary>
		protected override int OpenRecentFile(LVFileManager aFileMgr, string aRecentFileName)
		{
			int index = base.OpenRecentFile(aFileMgr, aRecentFileName);

			if(index >= 0)
				LoadFile();
			
			UpdateTitleText();

			return index;
		}

		/// <summary>
		/// Skipped until the about form and the application object exist, since it can be reached
		/// through OnTranslate.
		/// </summary>
		protected void TranslateAboutDialog()
		{
			if( (aboutForm == null) || (PelneTra.GetApp() == null) )
				return;

			aboutForm.Title		= Strings.LKEY_55;
			aboutForm.SoftName	= Strings.LKEY_56;

			PelneTraAppSettings appSetting = (PelneTraAppSettings)PelneTra.GetApp().Settings;
			aboutForm.Version	= (string)appSetting[PelneTraAppSettings.Setting.Version].Value;

			int ifromYear		= (int)appSetting[PelneTraAppSettings.Setting.FromYear].Value;
			int itoYear			= (int)appSetting[PelneTraAppSettings.Setting.ToYear].Value;

			// A negative FromYear shows ToYear alone; otherwise both values are joined by a comma.
			if (ifromYear < 0)
				aboutForm.Year	= itoYear.ToString();
			else
				aboutForm.Year	= ifromYear.ToString() + ", " + itoYear.ToString();
		}

		#endregion

		#region Privates		
		/// <summary>
		/// Designer layout. It gives each menu item an id through idProvider, which are the strings
		/// ProcessCommand switches on, and a translation key through languageProvider. Toolstrip
		/// buttons carry the same ids in Tag. It also wires the grid events handled below and adds
		/// the form's Closing and Load handlers.
		/// </summary>
		private void InitializeComponent() 
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PelneTraModuleForm));
			WeifenLuo.WinFormsUI.Docking.DockPanelSkin dockPanelSkin1 = new WeifenLuo.WinFormsUI.Docking.DockPanelSkin();
			WeifenLuo.WinFormsUI.Docking.AutoHideStripSkin autoHideStripSkin1 = new WeifenLuo.WinFormsUI.Docking.AutoHideStripSkin();
			WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient1 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
			WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient1 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
			WeifenLuo.WinFormsUI.Docking.DockPaneStripSkin dockPaneStripSkin1 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripSkin();
			WeifenLuo.WinFormsUI.Docking.DockPaneStripGradient dockPaneStripGradient1 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripGradient();
			WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient2 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
			WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient2 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
			WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient3 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
			WeifenLuo.WinFormsUI.Docking.DockPaneStripToolWindowGradient dockPaneStripToolWindowGradient1 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripToolWindowGradient();
			WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient4 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
			WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient5 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
			WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient3 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
			WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient6 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
			WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient7 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			this.mainMenu = new LVModuleMenu();
			this.idProvider = new LVIdPropertyProvider(this.components);
			this.fileMenu = new System.Windows.Forms.MenuItem();
			this.fileMenuNew = new System.Windows.Forms.MenuItem();
			this.fileMenuOpen = new System.Windows.Forms.MenuItem();
			this.fileMenuSave = new System.Windows.Forms.MenuItem();
			this.fileMenuSaveAs = new System.Windows.Forms.MenuItem();
			this.fileMenuExport = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.fileMenuPrint = new System.Windows.Forms.MenuItem();
			this.fileMenuPrintPreview = new System.Windows.Forms.MenuItem();
			this.fileMenuPrintSetup = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.fileMenuClose = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.fileMenuRecentFiles = new System.Windows.Forms.MenuItem();
			this.editMenu = new System.Windows.Forms.MenuItem();
			this.editMenuRecordData = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.editMenuCut = new System.Windows.Forms.MenuItem();
			this.editMenuCopy = new System.Windows.Forms.MenuItem();
			this.editMenuPaste = new System.Windows.Forms.MenuItem();
			this.menuItem16 = new System.Windows.Forms.MenuItem();
			this.editMenuInsert = new System.Windows.Forms.MenuItem();
			this.editMenuInsertCol = new System.Windows.Forms.MenuItem();
			this.editMenuInsertRow = new System.Windows.Forms.MenuItem();
			this.editMenuDelete = new System.Windows.Forms.MenuItem();
			this.editMenuDeleteCol = new System.Windows.Forms.MenuItem();
			this.editMenuDeleteRow = new System.Windows.Forms.MenuItem();
			this.editMenuDeleteCell = new System.Windows.Forms.MenuItem();
			this.menuItem23 = new System.Windows.Forms.MenuItem();
			this.editMenuHideCol = new System.Windows.Forms.MenuItem();
			this.editMenuUnhideCol = new System.Windows.Forms.MenuItem();
			this.editMenuSetColWidth = new System.Windows.Forms.MenuItem();
			this.menuItem30 = new System.Windows.Forms.MenuItem();
			this.editMenuClearTable = new System.Windows.Forms.MenuItem();
			this.menuItem28 = new System.Windows.Forms.MenuItem();
			this.editMenuProperties = new System.Windows.Forms.MenuItem();
			this.viewMenu = new System.Windows.Forms.MenuItem();
			this.viewMenuToolbar = new System.Windows.Forms.MenuItem();
			this.viewMenuStatusBar = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.viewMenuGraph = new System.Windows.Forms.MenuItem();
			this.optionsMenu = new System.Windows.Forms.MenuItem();
			this.optionsMenuRecord = new System.Windows.Forms.MenuItem();
			this.optionsMenuTimerSettings = new System.Windows.Forms.MenuItem();
			this.optionsMenuTimerStart = new System.Windows.Forms.MenuItem();
			this.optionsMenuTimerStop = new System.Windows.Forms.MenuItem();
			this.helpMenu = new System.Windows.Forms.MenuItem();
			this.helpMenucontentandIndex = new System.Windows.Forms.MenuItem();
			this.menuItem39 = new System.Windows.Forms.MenuItem();
			this.helpMenuAbout = new System.Windows.Forms.MenuItem();
			this.raltaliaMenu = new System.Windows.Forms.MenuItem();
			this.raltaliaMenuWeb = new System.Windows.Forms.MenuItem();
			this.raltaLiaMenuWebHome = new System.Windows.Forms.MenuItem();
			this.raltaLiaMenuWebSupport = new System.Windows.Forms.MenuItem();
			this.menuContextCut = new System.Windows.Forms.MenuItem();
			this.menuContextCopy = new System.Windows.Forms.MenuItem();
			this.menuContextPaste = new System.Windows.Forms.MenuItem();
			this.menuContextInsCol = new System.Windows.Forms.MenuItem();
			this.menuContextInsRow = new System.Windows.Forms.MenuItem();
			this.menuContextDelCol = new System.Windows.Forms.MenuItem();
			this.menuContextDelRow = new System.Windows.Forms.MenuItem();
			this.menuContextInsertColumn = new System.Windows.Forms.MenuItem();
			this.menuContextDeleteColumn = new System.Windows.Forms.MenuItem();
			this.menuContextHideColumn = new System.Windows.Forms.MenuItem();
			this.menuContextUnhideColumn = new System.Windows.Forms.MenuItem();
			this.menuContextColumnWidth = new System.Windows.Forms.MenuItem();
			this.menuContextProperties = new System.Windows.Forms.MenuItem();
			this.menuContextInsertRow = new System.Windows.Forms.MenuItem();
			this.menuContextDeleteRow = new System.Windows.Forms.MenuItem();
			this.languageProvider = new LVLanguagePropertyProvider(this.components);
			this.menuContextInsert = new System.Windows.Forms.MenuItem();
			this.menuContextDelete = new System.Windows.Forms.MenuItem();
			this.tbBtnImageList = new System.Windows.Forms.ImageList( this.components );
			this.dockPanel = new WeifenLuo.WinFormsUI.Docking.DockPanel();
			this.statusBar = new LVStatusBar();
			this.statusBarPanelIndex = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelSetting = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelUnit = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelDescription = new System.Windows.Forms.StatusBarPanel();
			this.contextMenu = new LVContextMenu();
			this.lvToolStrip = new LVToolStrip();
			this.tsBtnNew = new System.Windows.Forms.ToolStripButton();
			this.tsBtnOpen = new System.Windows.Forms.ToolStripButton();
			this.tsBtnSave = new System.Windows.Forms.ToolStripButton();
			this.tsBtnPrint = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.tsBtnRecordData = new System.Windows.Forms.ToolStripButton();
			this.tsBtnRecordSettings = new System.Windows.Forms.ToolStripButton();
			this.tsBtnInsertRow = new System.Windows.Forms.ToolStripButton();
			this.tsBtnDeleteRow = new System.Windows.Forms.ToolStripButton();
			this.tsBtnClearTable = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.tsBtnGraph = new System.Windows.Forms.ToolStripButton();
			this.tsBtnTimerSettings = new System.Windows.Forms.ToolStripButton();
			this.tsBtnTimerStart = new System.Windows.Forms.ToolStripButton();
			this.tsBtnTimerStop = new System.Windows.Forms.ToolStripButton();
			this.dataGridView = new LVDataGridViewClickable();
			this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelIndex)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelSetting)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelUnit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelDescription)).BeginInit();
			this.lvToolStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
			this.SuspendLayout();
			// 
			// mHelpProvider
			// 
			this.mHelpProvider.HelpNamespace = "C:\\Program Files\\RaltaLia\\Helps\\DataTableNET0.chm";
			// 
			// mainMenu
			// 
			this.mainMenu.IdProvider = this.idProvider;
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.fileMenu,
																					 this.editMenu,
																					 this.viewMenu,
																					 this.optionsMenu,
																					 this.helpMenu,
																					 this.raltaliaMenu});
			// 
			// idProvider
			// 
			this.idProvider.SetId(this.fileMenu, "File");
			// 
			// fileMenu
			// 
			this.fileMenu.Index = 0;
			this.fileMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.fileMenuNew,
																					 this.fileMenuOpen,
																					 this.fileMenuSave,
																					 this.fileMenuSaveAs,
																					 this.fileMenuExport,
																					 this.menuItem10,
																					 this.fileMenuPrint,
																					 this.fileMenuPrintPreview,
																					 this.fileMenuPrintSetup,
																					 this.menuItem11,
																					 this.fileMenuClose,
																					 this.menuItem1,
																					 this.fileMenuRecentFiles});
			this.fileMenu.Text = "File";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.fileMenu, "LKEY_1");
			// 
			// fileMenuNew
			// 
			this.idProvider.SetId(this.fileMenuNew, "File.New");
			this.fileMenuNew.Index = 0;
			this.fileMenuNew.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this.fileMenuNew.Text = "New";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.fileMenuNew, "LKEY_2");
			// 
			// fileMenuOpen
			// 
			this.idProvider.SetId(this.fileMenuOpen, "File.Open");
			this.fileMenuOpen.Index = 1;
			this.fileMenuOpen.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.fileMenuOpen.Text = "Open";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.fileMenuOpen, "LKEY_3");
			// 
			// fileMenuSave
			// 
			this.idProvider.SetId(this.fileMenuSave, "File.Save");
			this.fileMenuSave.Index = 2;
			this.fileMenuSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.fileMenuSave.Text = "Save";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.fileMenuSave, "LKEY_4");
			// 
			// fileMenuSaveAs
			// 
			this.idProvider.SetId(this.fileMenuSaveAs, "File.SaveAs");
			this.fileMenuSaveAs.Index = 3;
			this.fileMenuSaveAs.Text = "Save As";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.fileMenuSaveAs, "LKEY_5");
			// 
			// fileMenuExport
			// 
			this.idProvider.SetId(this.fileMenuExport, "File.Export");
			this.fileMenuExport.Index = 4;
			this.fileMenuExport.Text = "Export";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.fileMenuExport, "LKEY_57");
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 5;
			this.menuItem10.Text = "-";
			// 
			// fileMenuPrint
			// 
			this.idProvider.SetId(this.fileMenuPrint, "File.Print");
			this.fileMenuPrint.Index = 6;
			this.fileMenuPrint.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
			this.fileMenuPrint.Text = "Print";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.fileMenuPrint, "LKEY_6");
			// 
			// fileMenuPrintPreview
			// 
			this.idProvider.SetId(this.fileMenuPrintPreview, "File.PrintPreview");
			this.fileMenuPrintPreview.Index = 7;
			this.fileMenuPrintPreview.Text = "Print Preview";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.fileMenuPrintPreview, "LKEY_7");
			// 
			// fileMenuPrintSetup
			// 
			this.idProvider.SetId(this.fileMenuPrintSetup, "File.PrintSetup");
			this.fileMenuPrintSetup.Index = 8;
			this.fileMenuPrintSetup.Text = "Print Setup";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.fileMenuPrintSetup, "LKEY_8");
			// 
			// menuItem11
			// 
			this.menuItem11.Index = 9;
			this.menuItem11.Text = "-";
			// 
			// fileMenuClose
			// 
			this.idProvider.SetId(this.fileMenuClose, "File.Close");
			this.fileMenuClose.Index = 10;
			this.fileMenuClose.Text = "Close";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.fileMenuClose, "LKEY_9");
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 11;
			this.menuItem1.Text = "-";
			// 
			// fileMenuRecentFiles
			// 
			this.idProvider.SetId(this.fileMenuRecentFiles, "File.RecentFiles");
			this.fileMenuRecentFiles.Index = 12;
			this.fileMenuRecentFiles.Text = "Recent Files";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.fileMenuRecentFiles, "LKEY_10");
			// 
			// editMenu
			// 
			this.idProvider.SetId(this.editMenu, "Edit");
			this.editMenu.Index = 1;
			this.editMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.editMenuRecordData,
																					 this.menuItem2,
																					 this.editMenuCut,
																					 this.editMenuCopy,
																					 this.editMenuPaste,
																					 this.menuItem16,
																					 this.editMenuInsert,
																					 this.editMenuDelete,
																					 this.menuItem23,
																					 this.editMenuHideCol,
																					 this.editMenuUnhideCol,
																					 this.editMenuSetColWidth,
																					 this.menuItem30,
																					 this.editMenuClearTable,
																					 this.menuItem28,
																					 this.editMenuProperties});
			this.editMenu.Text = "Edit";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.editMenu, "LKEY_11");
			// 
			// editMenuRecordData
			// 
			this.idProvider.SetId(this.editMenuRecordData, "Edit.RecordData");
			this.editMenuRecordData.Index = 0;
			this.editMenuRecordData.Text = "Record Data";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.editMenuRecordData, "LKEY_12");
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 1;
			this.menuItem2.Text = "-";
			// 
			// editMenuCut
			// 
			this.idProvider.SetId(this.editMenuCut, "Edit.Cut");
			this.editMenuCut.Index = 2;
			this.editMenuCut.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
			this.editMenuCut.Text = "Cut";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.editMenuCut, "LKEY_13");
			// 
			// editMenuCopy
			// 
			this.idProvider.SetId(this.editMenuCopy, "Edit.Copy");
			this.editMenuCopy.Index = 3;
			this.editMenuCopy.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.editMenuCopy.Text = "Copy";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.editMenuCopy, "LKEY_14");
			// 
			// editMenuPaste
			// 
			this.idProvider.SetId(this.editMenuPaste, "Edit.Paste");
			this.editMenuPaste.Index = 4;
			this.editMenuPaste.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
			this.editMenuPaste.Text = "Paste";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.editMenuPaste, "LKEY_15");
			// 
			// menuItem16
			// 
			this.menuItem16.Index = 5;
			this.menuItem16.Text = "-";
			// 
			// editMenuInsert
			// 
			this.idProvider.SetId(this.editMenuInsert, "Edit.Insert");
			this.editMenuInsert.Index = 6;
			this.editMenuInsert.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						   this.editMenuInsertCol,
																						   this.editMenuInsertRow});
			this.editMenuInsert.Text = "Insert";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.editMenuInsert, "LKEY_16");
			// 
			// editMenuInsertCol
			// 
			this.idProvider.SetId(this.editMenuInsertCol, "Edit.Insert.Column");
			this.editMenuInsertCol.Index = 0;
			this.editMenuInsertCol.Text = "Column";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.editMenuInsertCol, "LKEY_17");
			// 
			// editMenuInsertRow
			// 
			this.idProvider.SetId(this.editMenuInsertRow, "Edit.Insert.Row");
			this.editMenuInsertRow.Index = 1;
			this.editMenuInsertRow.Text = "Row";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.editMenuInsertRow, "LKEY_18");
			// 
			// editMenuDelete
			// 
			this.idProvider.SetId(this.editMenuDelete, "Edit.Delete");
			this.editMenuDelete.Index = 7;
			this.editMenuDelete.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						   this.editMenuDeleteCol,
																						   this.editMenuDeleteRow,
																						   this.editMenuDeleteCell});
			this.editMenuDelete.Text = "Delete";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.editMenuDelete, "LKEY_19");
			// 
			// editMenuDeleteCol
			// 
			this.idProvider.SetId(this.editMenuDeleteCol, "Edit.Delete.Column");
			this.editMenuDeleteCol.Index = 0;
			this.editMenuDeleteCol.Text = "Column";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.editMenuDeleteCol, "LKEY_20");
			// 
			// editMenuDeleteRow
			// 
			this.idProvider.SetId(this.editMenuDeleteRow, "Edit.Delete.Row");
			this.editMenuDeleteRow.Index = 1;
			this.editMenuDeleteRow.Text = "Row";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.editMenuDeleteRow, "LKEY_21");
			// 
			// editMenuDeleteCell
			// 
			this.idProvider.SetId(this.editMenuDeleteCell, "Edit.Delete.Cell");
			this.editMenuDeleteCell.Index = 2;
			this.editMenuDeleteCell.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.editMenuDeleteCell.ShowShortcut = false;
			this.editMenuDeleteCell.Text = "Cell";
			this.editMenuDeleteCell.Visible = false;
			// 
			// menuItem23
			// 
			this.menuItem23.Index = 8;
			this.menuItem23.Text = "-";
			// 
			// editMenuHideCol
			// 
			this.idProvider.SetId(this.editMenuHideCol, "Edit.HideColumn");
			this.editMenuHideCol.Index = 9;
			this.editMenuHideCol.Text = "Hide Column";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.editMenuHideCol, "LKEY_22");
			// 
			// editMenuUnhideCol
			// 
			this.idProvider.SetId(this.editMenuUnhideCol, "Edit.UnhideColumn");
			this.editMenuUnhideCol.Index = 10;
			this.editMenuUnhideCol.Text = "Unhide Column";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.editMenuUnhideCol, "LKEY_23");
			// 
			// editMenuSetColWidth
			// 
			this.idProvider.SetId(this.editMenuSetColWidth, "Edit.SetColumnWidth");
			this.editMenuSetColWidth.Index = 11;
			this.editMenuSetColWidth.Text = "Set Column Width";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.editMenuSetColWidth, "LKEY_24");
			// 
			// menuItem30
			// 
			this.menuItem30.Index = 12;
			this.menuItem30.Text = "-";
			// 
			// editMenuClearTable
			// 
			this.idProvider.SetId(this.editMenuClearTable, "Edit.ClearDataTable");
			this.editMenuClearTable.Index = 13;
			this.editMenuClearTable.Text = "Clear Data Table";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.editMenuClearTable, "LKEY_25");
			// 
			// menuItem28
			// 
			this.menuItem28.Index = 14;
			this.menuItem28.Text = "-";
			// 
			// editMenuProperties
			// 
			this.idProvider.SetId(this.editMenuProperties, "Edit.Properties");
			this.editMenuProperties.Index = 15;
			this.editMenuProperties.Text = "Properties";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.editMenuProperties, "LKEY_26");
			// 
			// viewMenu
			// 
			this.idProvider.SetId(this.viewMenu, "View");
			this.viewMenu.Index = 2;
			this.viewMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.viewMenuToolbar,
																					 this.viewMenuStatusBar,
																					 this.menuItem3,
																					 this.viewMenuGraph});
			this.viewMenu.Text = "View";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.viewMenu, "LKEY_27");
			// 
			// viewMenuToolbar
			// 
			this.idProvider.SetId(this.viewMenuToolbar, "View.Toolbar");
			this.viewMenuToolbar.Index = 0;
			this.viewMenuToolbar.Text = "Toolbar";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.viewMenuToolbar, "LKEY_28");
			// 
			// viewMenuStatusBar
			// 
			this.idProvider.SetId(this.viewMenuStatusBar, "View.StatusBar");
			this.viewMenuStatusBar.Index = 1;
			this.viewMenuStatusBar.Text = "Status Bar";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.viewMenuStatusBar, "LKEY_29");
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 2;
			this.menuItem3.Text = "-";
			// 
			// viewMenuGraph
			// 
			this.idProvider.SetId(this.viewMenuGraph, "View.Graph");
			this.viewMenuGraph.Index = 3;
			this.viewMenuGraph.Text = "Graph";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.viewMenuGraph, "LKEY_30");
			// 
			// optionsMenu
			// 
			this.idProvider.SetId(this.optionsMenu, "Options");
			this.optionsMenu.Index = 3;
			this.optionsMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.optionsMenuRecord,
																						this.optionsMenuTimerSettings,
																						this.optionsMenuTimerStart,
																						this.optionsMenuTimerStop});
			this.optionsMenu.Text = "Options";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.optionsMenu, "LKEY_31");
			// 
			// optionsMenuRecord
			// 
			this.idProvider.SetId(this.optionsMenuRecord, "Options.RecordSettings");
			this.optionsMenuRecord.Index = 0;
			this.optionsMenuRecord.Text = "Record Settings";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.optionsMenuRecord, "LKEY_32");
			// 
			// optionsMenuTimerSettings
			// 
			this.idProvider.SetId(this.optionsMenuTimerSettings, "Options.TimerSettings");
			this.optionsMenuTimerSettings.Index = 1;
			this.optionsMenuTimerSettings.Text = "Timer Settings";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.optionsMenuTimerSettings, "LKEY_90");
			// 
			// optionsMenuTimerStart
			// 
			this.idProvider.SetId(this.optionsMenuTimerStart, "Options.TimerStart");
			this.optionsMenuTimerStart.Index = 2;
			this.optionsMenuTimerStart.Text = "Start Timer";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.optionsMenuTimerStart, "LKEY_72");
			// 
			// optionsMenuTimerStop
			// 
			this.optionsMenuTimerStop.Enabled = false;
			this.idProvider.SetId(this.optionsMenuTimerStop, "Options.TimerStop");
			this.optionsMenuTimerStop.Index = 3;
			this.optionsMenuTimerStop.Text = "Stop Timer";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.optionsMenuTimerStop, "LKEY_75");
			// 
			// helpMenu
			// 
			this.idProvider.SetId(this.helpMenu, "Help");
			this.helpMenu.Index = 4;
			this.helpMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.helpMenucontentandIndex,
																					 this.menuItem39,
																					 this.helpMenuAbout});
			this.helpMenu.Text = "Help";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.helpMenu, "LKEY_33");
			// 
			// helpMenucontentandIndex
			// 
			this.idProvider.SetId(this.helpMenucontentandIndex, "Help.Contents");
			this.helpMenucontentandIndex.Index = 0;
			this.helpMenucontentandIndex.Text = "Content and Index";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.helpMenucontentandIndex, "LKEY_34");
			// 
			// menuItem39
			// 
			this.menuItem39.Index = 1;
			this.menuItem39.Text = "-";
			// 
			// helpMenuAbout
			// 
			this.idProvider.SetId(this.helpMenuAbout, "Help.About");
			this.helpMenuAbout.Index = 2;
			this.helpMenuAbout.Text = "About Data table";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.helpMenuAbout, "LKEY_35");
			// 
			// raltaliaMenu
			// 
			this.idProvider.SetId(this.raltaliaMenu, "RaltaLia");
			this.raltaliaMenu.Index = 5;
			this.raltaliaMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.raltaliaMenuWeb});
			this.raltaliaMenu.OwnerDraw = true;
			this.raltaliaMenu.Text = "A";
			// 
			// raltaliaMenuWeb
			// 
			this.raltaliaMenuWeb.Index = 0;
			this.raltaliaMenuWeb.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						   this.raltaLiaMenuWebHome,
																						   this.raltaLiaMenuWebSupport});
			this.raltaliaMenuWeb.Text = "&RaltaLia on the Web";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.raltaliaMenuWeb, "LKEY_36");
			// 
			// raltaLiaMenuWebHome
			// 
			this.idProvider.SetId(this.raltaLiaMenuWebHome, "RaltaLia.HomePage");
			this.raltaLiaMenuWebHome.Index = 0;
			this.raltaLiaMenuWebHome.Text = "&RaltaLia Home Page";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.raltaLiaMenuWebHome, "LKEY_37");
			// 
			// raltaLiaMenuWebSupport
			// 
			this.idProvider.SetId(this.raltaLiaMenuWebSupport, "RaltaLia.TechSupport");
			this.raltaLiaMenuWebSupport.Index = 1;
			this.raltaLiaMenuWebSupport.Text = "&Contact Technical Support";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.raltaLiaMenuWebSupport, "LKEY_38");
			// 
			// menuContextCut
			// 
			this.idProvider.SetId(this.menuContextCut, "Edit.Cut");
			this.menuContextCut.Index = 0;
			this.menuContextCut.Text = "Cut";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.menuContextCut, "LKEY_13");
			// 
			// menuContextCopy
			// 
			this.idProvider.SetId(this.menuContextCopy, "Edit.Copy");
			this.menuContextCopy.Index = 1;
			this.menuContextCopy.Text = "Copy";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.menuContextCopy, "LKEY_14");
			// 
			// menuContextPaste
			// 
			this.idProvider.SetId(this.menuContextPaste, "Edit.Paste");
			this.menuContextPaste.Index = 2;
			this.menuContextPaste.Text = "Paste";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.menuContextPaste, "LKEY_15");
			// 
			// menuContextInsCol
			// 
			this.idProvider.SetId(this.menuContextInsCol, "Edit.Insert.Column");
			this.menuContextInsCol.Index = 0;
			this.menuContextInsCol.Text = "Column";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.menuContextInsCol, "LKEY_17");
			// 
			// menuContextInsRow
			// 
			this.idProvider.SetId(this.menuContextInsRow, "Edit.Insert.Row");
			this.menuContextInsRow.Index = 1;
			this.menuContextInsRow.Text = "Row";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.menuContextInsRow, "LKEY_18");
			// 
			// menuContextDelCol
			// 
			this.idProvider.SetId(this.menuContextDelCol, "Edit.Delete.Column");
			this.menuContextDelCol.Index = 0;
			this.menuContextDelCol.Text = "Column";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.menuContextDelCol, "LKEY_20");
			// 
			// menuContextDelRow
			// 
			this.idProvider.SetId(this.menuContextDelRow, "Edit.Delete.Row");
			this.menuContextDelRow.Index = 1;
			this.menuContextDelRow.Text = "Row";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.menuContextDelRow, "LKEY_21");
			// 
			// menuContextInsertColumn
			// 
			this.idProvider.SetId(this.menuContextInsertColumn, "Edit.Insert.Column");
			this.menuContextInsertColumn.Index = 5;
			this.menuContextInsertColumn.Text = "Insert Column";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.menuContextInsertColumn, "LKEY_42");
			// 
			// menuContextDeleteColumn
			// 
			this.idProvider.SetId(this.menuContextDeleteColumn, "Edit.Delete.Column");
			this.menuContextDeleteColumn.Index = 6;
			this.menuContextDeleteColumn.Text = "Delete Column";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.menuContextDeleteColumn, "LKEY_43");
			// 
			// menuContextHideColumn
			// 
			this.idProvider.SetId(this.menuContextHideColumn, "Edit.HideColumn");
			this.menuContextHideColumn.Index = 7;
			this.menuContextHideColumn.Text = "Hide Column";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.menuContextHideColumn, "LKEY_22");
			// 
			// menuContextUnhideColumn
			// 
			this.idProvider.SetId(this.menuContextUnhideColumn, "Edit.UnhideColumn");
			this.menuContextUnhideColumn.Index = 8;
			this.menuContextUnhideColumn.Text = "Unhide Column";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.menuContextUnhideColumn, "LKEY_23");
			// 
			// menuContextColumnWidth
			// 
			this.idProvider.SetId(this.menuContextColumnWidth, "Edit.SetColumnWidth");
			this.menuContextColumnWidth.Index = 9;
			this.menuContextColumnWidth.Text = "Column Width";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.menuContextColumnWidth, "LKEY_24");
			// 
			// menuContextProperties
			// 
			this.idProvider.SetId(this.menuContextProperties, "Edit.Properties");
			this.menuContextProperties.Index = 10;
			this.menuContextProperties.Text = "Properties";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.menuContextProperties, "LKEY_26");
			// 
			// menuContextInsertRow
			// 
			this.idProvider.SetId(this.menuContextInsertRow, "Edit.Insert.Row");
			this.menuContextInsertRow.Index = 11;
			this.menuContextInsertRow.Text = "Insert Row";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.menuContextInsertRow, "LKEY_44");
			// 
			// menuContextDeleteRow
			// 
			this.idProvider.SetId(this.menuContextDeleteRow, "Edit.Delete.Row");
			this.menuContextDeleteRow.Index = 12;
			this.menuContextDeleteRow.Text = "Delete Row";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.menuContextDeleteRow, "LKEY_45");
			// 
			// menuContextInsert
			// 
			this.menuContextInsert.Index = 3;
			this.menuContextInsert.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							  this.menuContextInsCol,
																							  this.menuContextInsRow});
			this.menuContextInsert.Text = "Insert";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.menuContextInsert, "LKEY_16");
			// 
			// menuContextDelete
			// 
			this.menuContextDelete.Index = 4;
			this.menuContextDelete.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							  this.menuContextDelCol,
																							  this.menuContextDelRow});
			this.menuContextDelete.Text = "Delete";
			// 
			// languageProvider
			// 
			this.languageProvider.SetTranslationID(this.menuContextDelete, "LKEY_19");
			// 
			// tbBtnImageList
			// 
			this.tbBtnImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("tbBtnImageList.ImageStream")));
			this.tbBtnImageList.TransparentColor = System.Drawing.Color.Magenta;
			this.tbBtnImageList.Images.SetKeyName(0, "New.bmp");
			this.tbBtnImageList.Images.SetKeyName(1, "Open.bmp");
			this.tbBtnImageList.Images.SetKeyName(2, "Save.bmp");
			this.tbBtnImageList.Images.SetKeyName(3, "Print.bmp");
			this.tbBtnImageList.Images.SetKeyName(4, "record.bmp");
			this.tbBtnImageList.Images.SetKeyName(5, "insert.bmp");
			this.tbBtnImageList.Images.SetKeyName(6, "delete.bmp");
			this.tbBtnImageList.Images.SetKeyName(7, "clear.bmp");
			this.tbBtnImageList.Images.SetKeyName(8, "graph.bmp");
			// 
			// dockPanel
			// 
			this.dockPanel.ActiveAutoHideContent = null;
			this.dockPanel.AutoSize = true;
			this.dockPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.dockPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dockPanel.DockBackColor = System.Drawing.SystemColors.Control;
			this.dockPanel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.dockPanel.Location = new System.Drawing.Point(0, 0);
			this.dockPanel.Name = "dockPanel";
			this.dockPanel.Size = new System.Drawing.Size(745, 462);
			dockPanelGradient1.EndColor = System.Drawing.SystemColors.ControlLight;
			dockPanelGradient1.StartColor = System.Drawing.SystemColors.ControlLight;
			autoHideStripSkin1.DockStripGradient = dockPanelGradient1;
			tabGradient1.EndColor = System.Drawing.SystemColors.Control;
			tabGradient1.StartColor = System.Drawing.SystemColors.Control;
			tabGradient1.TextColor = System.Drawing.SystemColors.ControlDarkDark;
			autoHideStripSkin1.TabGradient = tabGradient1;
			dockPanelSkin1.AutoHideStripSkin = autoHideStripSkin1;
			tabGradient2.EndColor = System.Drawing.SystemColors.ControlLightLight;
			tabGradient2.StartColor = System.Drawing.SystemColors.ControlLightLight;
			tabGradient2.TextColor = System.Drawing.SystemColors.ControlText;
			dockPaneStripGradient1.ActiveTabGradient = tabGradient2;
			dockPanelGradient2.EndColor = System.Drawing.SystemColors.Control;
			dockPanelGradient2.StartColor = System.Drawing.SystemColors.Control;
			dockPaneStripGradient1.DockStripGradient = dockPanelGradient2;
			tabGradient3.EndColor = System.Drawing.SystemColors.ControlLight;
			tabGradient3.StartColor = System.Drawing.SystemColors.ControlLight;
			tabGradient3.TextColor = System.Drawing.SystemColors.ControlText;
			dockPaneStripGradient1.InactiveTabGradient = tabGradient3;
			dockPaneStripSkin1.DocumentGradient = dockPaneStripGradient1;
			tabGradient4.EndColor = System.Drawing.SystemColors.ActiveCaption;
			tabGradient4.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			tabGradient4.StartColor = System.Drawing.SystemColors.GradientActiveCaption;
			tabGradient4.TextColor = System.Drawing.SystemColors.ActiveCaptionText;
			dockPaneStripToolWindowGradient1.ActiveCaptionGradient = tabGradient4;
			tabGradient5.EndColor = System.Drawing.SystemColors.Control;
			tabGradient5.StartColor = System.Drawing.SystemColors.Control;
			tabGradient5.TextColor = System.Drawing.SystemColors.ControlText;
			dockPaneStripToolWindowGradient1.ActiveTabGradient = tabGradient5;
			dockPanelGradient3.EndColor = System.Drawing.SystemColors.ControlLight;
			dockPanelGradient3.StartColor = System.Drawing.SystemColors.ControlLight;
			dockPaneStripToolWindowGradient1.DockStripGradient = dockPanelGradient3;
			tabGradient6.EndColor = System.Drawing.SystemColors.GradientInactiveCaption;
			tabGradient6.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			tabGradient6.StartColor = System.Drawing.SystemColors.GradientInactiveCaption;
			tabGradient6.TextColor = System.Drawing.SystemColors.ControlText;
			dockPaneStripToolWindowGradient1.InactiveCaptionGradient = tabGradient6;
			tabGradient7.EndColor = System.Drawing.Color.Transparent;
			tabGradient7.StartColor = System.Drawing.Color.Transparent;
			tabGradient7.TextColor = System.Drawing.SystemColors.ControlDarkDark;
			dockPaneStripToolWindowGradient1.InactiveTabGradient = tabGradient7;
			dockPaneStripSkin1.ToolWindowGradient = dockPaneStripToolWindowGradient1;
			dockPanelSkin1.DockPaneStripSkin = dockPaneStripSkin1;
			// DockPanelSuite 3.1.1 has no DockTabStatusDocument or DockTabStatusToolWindow, and its Skin is read-only.
			this.dockPanel.TabIndex = 3;
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 462);
			this.statusBar.Name = "statusBar";
			this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						 this.statusBarPanelIndex,
																						 this.statusBarPanelSetting,
																						 this.statusBarPanelUnit,
																						 this.statusBarPanelDescription});
			this.statusBar.ShowPanels = true;
			this.statusBar.Size = new System.Drawing.Size(745, 22);
			this.statusBar.TabIndex = 7;
			this.statusBar.Text = "lvStatusBar1";
			// 
			// statusBarPanelIndex
			// 
			this.statusBarPanelIndex.Name = "statusBarPanelIndex";
			this.statusBarPanelIndex.Text = "statusBarPanel1";
			// 
			// statusBarPanelSetting
			// 
			this.statusBarPanelSetting.Name = "statusBarPanelSetting";
			this.statusBarPanelSetting.Text = "statusBarPanel2";
			// 
			// statusBarPanelUnit
			// 
			this.statusBarPanelUnit.Name = "statusBarPanelUnit";
			this.statusBarPanelUnit.Text = "statusBarPanel1";
			this.statusBarPanelUnit.Width = 50;
			// 
			// statusBarPanelDescription
			// 
			this.statusBarPanelDescription.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.statusBarPanelDescription.Name = "statusBarPanelDescription";
			this.statusBarPanelDescription.Text = "statusBarPanel1";
			this.statusBarPanelDescription.Width = 478;
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.menuContextCut,
																						this.menuContextCopy,
																						this.menuContextPaste,
																						this.menuContextInsert,
																						this.menuContextDelete,
																						this.menuContextInsertColumn,
																						this.menuContextDeleteColumn,
																						this.menuContextHideColumn,
																						this.menuContextUnhideColumn,
																						this.menuContextColumnWidth,
																						this.menuContextProperties,
																						this.menuContextInsertRow,
																						this.menuContextDeleteRow});
			this.contextMenu.ParentForm = this;
			// 
			// lvToolStrip
			// 
			this.lvToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.lvToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
																						 this.tsBtnNew,
																						 this.tsBtnOpen,
																						 this.tsBtnSave,
																						 this.tsBtnPrint,
																						 this.toolStripSeparator1,
																						 this.tsBtnRecordData,
																						 this.tsBtnRecordSettings,
																						 this.tsBtnInsertRow,
																						 this.tsBtnDeleteRow,
																						 this.tsBtnClearTable,
																						 this.toolStripSeparator2,
																						 this.tsBtnGraph,
																						 this.tsBtnTimerSettings,
																						 this.tsBtnTimerStart,
																						 this.tsBtnTimerStop});
			this.lvToolStrip.Location = new System.Drawing.Point(0, 0);
			this.lvToolStrip.Name = "lvToolStrip";
			this.lvToolStrip.Size = new System.Drawing.Size(745, 25);
			this.lvToolStrip.TabIndex = 9;
			this.lvToolStrip.Text = "lvToolStrip1";
			// 
			// tsBtnNew
			// 
			this.tsBtnNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsBtnNew.Image = Properties.Resources.New;
			this.tsBtnNew.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsBtnNew.Name = "tsBtnNew";
			this.tsBtnNew.Size = new System.Drawing.Size(23, 22);
			this.tsBtnNew.Tag = "File.New";
			this.tsBtnNew.Text = "toolStripButton1";
			this.tsBtnNew.Click += new System.EventHandler(this.OnToolstripButtonClick);
			// 
			// tsBtnOpen
			// 
			this.tsBtnOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsBtnOpen.Image = Properties.Resources.Open;
			this.tsBtnOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsBtnOpen.Name = "tsBtnOpen";
			this.tsBtnOpen.Size = new System.Drawing.Size(23, 22);
			this.tsBtnOpen.Tag = "File.Open";
			this.tsBtnOpen.Text = "toolStripButton1";
			this.tsBtnOpen.Click += new System.EventHandler(this.OnToolstripButtonClick);
			// 
			// tsBtnSave
			// 
			this.tsBtnSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsBtnSave.Image = Properties.Resources.Save;
			this.tsBtnSave.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsBtnSave.Name = "tsBtnSave";
			this.tsBtnSave.Size = new System.Drawing.Size(23, 22);
			this.tsBtnSave.Tag = "File.Save";
			this.tsBtnSave.Text = "toolStripButton1";
			this.tsBtnSave.Click += new System.EventHandler(this.OnToolstripButtonClick);
			// 
			// tsBtnPrint
			// 
			this.tsBtnPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsBtnPrint.Image = Properties.Resources.Print;
			this.tsBtnPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsBtnPrint.Name = "tsBtnPrint";
			this.tsBtnPrint.Size = new System.Drawing.Size(23, 22);
			this.tsBtnPrint.Tag = "File.Print";
			this.tsBtnPrint.Text = "toolStripButton1";
			this.tsBtnPrint.Click += new System.EventHandler(this.OnToolstripButtonClick);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// tsBtnRecordData
			// 
			this.tsBtnRecordData.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsBtnRecordData.Image = Properties.Resources.record;
			this.tsBtnRecordData.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsBtnRecordData.Name = "tsBtnRecordData";
			this.tsBtnRecordData.Size = new System.Drawing.Size(23, 22);
			this.tsBtnRecordData.Tag = "Edit.RecordData";
			this.tsBtnRecordData.Text = "toolStripButton1";
			this.tsBtnRecordData.Click += new System.EventHandler(this.OnToolstripButtonClick);
			// 
			// tsBtnRecordSettings
			// 
			this.tsBtnRecordSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsBtnRecordSettings.Image = Properties.Resources.recordSettings;
			this.tsBtnRecordSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsBtnRecordSettings.Name = "tsBtnRecordSettings";
			this.tsBtnRecordSettings.Size = new System.Drawing.Size(23, 22);
			this.tsBtnRecordSettings.Tag = "Options.RecordSettings";
			this.tsBtnRecordSettings.Text = "toolStripButton1";
			this.tsBtnRecordSettings.Click += new System.EventHandler(this.OnToolstripButtonClick);
			// 
			// tsBtnInsertRow
			// 
			this.tsBtnInsertRow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsBtnInsertRow.Image = Properties.Resources.insert;
			this.tsBtnInsertRow.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsBtnInsertRow.Name = "tsBtnInsertRow";
			this.tsBtnInsertRow.Size = new System.Drawing.Size(23, 22);
			this.tsBtnInsertRow.Tag = "Edit.Insert.Row";
			this.tsBtnInsertRow.Text = "toolStripButton1";
			this.tsBtnInsertRow.Click += new System.EventHandler(this.OnToolstripButtonClick);
			// 
			// tsBtnDeleteRow
			// 
			this.tsBtnDeleteRow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsBtnDeleteRow.Image = Properties.Resources.delete;
			this.tsBtnDeleteRow.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsBtnDeleteRow.Name = "tsBtnDeleteRow";
			this.tsBtnDeleteRow.Size = new System.Drawing.Size(23, 22);
			this.tsBtnDeleteRow.Tag = "Edit.Delete.Row";
			this.tsBtnDeleteRow.Text = "toolStripButton1";
			this.tsBtnDeleteRow.Click += new System.EventHandler(this.OnToolstripButtonClick);
			// 
			// tsBtnClearTable
			// 
			this.tsBtnClearTable.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsBtnClearTable.Image = Properties.Resources.clear1;
			this.tsBtnClearTable.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsBtnClearTable.Name = "tsBtnClearTable";
			this.tsBtnClearTable.Size = new System.Drawing.Size(23, 22);
			this.tsBtnClearTable.Tag = "Edit.ClearDataTable";
			this.tsBtnClearTable.Text = "toolStripButton1";
			this.tsBtnClearTable.Click += new System.EventHandler(this.OnToolstripButtonClick);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// tsBtnGraph
			// 
			this.tsBtnGraph.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsBtnGraph.Image = Properties.Resources.graph1;
			this.tsBtnGraph.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsBtnGraph.Name = "tsBtnGraph";
			this.tsBtnGraph.Size = new System.Drawing.Size(23, 22);
			this.tsBtnGraph.Tag = "View.Graph";
			this.tsBtnGraph.Text = "toolStripButton1";
			this.tsBtnGraph.Click += new System.EventHandler(this.OnToolstripButtonClick);
			// 
			// tsBtnTimerSettings
			// 
			this.tsBtnTimerSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsBtnTimerSettings.Image = Properties.Resources.timerSettings;
			this.tsBtnTimerSettings.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tsBtnTimerSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsBtnTimerSettings.Name = "tsBtnTimerSettings";
			this.tsBtnTimerSettings.Size = new System.Drawing.Size(23, 22);
			this.tsBtnTimerSettings.Tag = "Options.TimerSettings";
			this.tsBtnTimerSettings.Text = "toolStripButton1";
			this.tsBtnTimerSettings.Click += new System.EventHandler(this.OnToolstripButtonClick);
			// 
			// tsBtnTimerStart
			// 
			this.tsBtnTimerStart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsBtnTimerStart.Image = Properties.Resources.timerStart;
			this.tsBtnTimerStart.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tsBtnTimerStart.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsBtnTimerStart.Name = "tsBtnTimerStart";
			this.tsBtnTimerStart.Size = new System.Drawing.Size(23, 22);
			this.tsBtnTimerStart.Tag = "Options.TimerStart";
			this.tsBtnTimerStart.Text = "toolStripButton1";
			this.tsBtnTimerStart.Click += new System.EventHandler(this.OnToolstripButtonClick);
			// 
			// tsBtnTimerStop
			// 
			this.tsBtnTimerStop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsBtnTimerStop.Enabled = false;
			this.tsBtnTimerStop.Image = Properties.Resources.timerStop;
			this.tsBtnTimerStop.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tsBtnTimerStop.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsBtnTimerStop.Name = "tsBtnTimerStop";
			this.tsBtnTimerStop.Size = new System.Drawing.Size(23, 22);
			this.tsBtnTimerStop.Tag = "Options.TimerStop";
			this.tsBtnTimerStop.Text = "toolStripButton1";
			this.tsBtnTimerStop.Click += new System.EventHandler(this.OnToolstripButtonClick);
			// 
			// dataGridView
			// 
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
																								 this.Column1,
																								 this.Column2,
																								 this.Column3});
			this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGridView.IsClickable = true;
			this.dataGridView.Location = new System.Drawing.Point(0, 25);
			this.dataGridView.Name = "dataGridView";
			this.dataGridView.Size = new System.Drawing.Size(745, 437);
			this.dataGridView.TabIndex = 11;
			this.dataGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnCellClick);
			this.dataGridView.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.OnCellMouseClick);
			this.dataGridView.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnCellValidated);
			this.dataGridView.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.OnCellValidating);
			this.dataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnCellValueChanged);
			this.dataGridView.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.OnColumnWidthChanged);
			this.dataGridView.SelectionChanged += new System.EventHandler(this.OnSelectionChanged);
			// 
			// Column1
			// 
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.Column1.DefaultCellStyle = dataGridViewCellStyle2;
			this.Column1.HeaderText = "Column1";
			this.Column1.Name = "Column1";
			// 
			// Column2
			// 
			this.Column2.HeaderText = "Column2";
			this.Column2.Name = "Column2";
			// 
			// Column3
			// 
			this.Column3.HeaderText = "Column3";
			this.Column3.Name = "Column3";
			// 
			// PelneTraModuleForm
			// 
			this.ClientSize = new System.Drawing.Size(745, 484);
			this.Controls.Add(this.dataGridView);
			this.Controls.Add(this.lvToolStrip);
			this.Controls.Add(this.dockPanel);
			this.Controls.Add(this.statusBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.HelpFileName = "DataTableNET0.chm";
			this.HelpNamespace = "C:\\Program Files\\RaltaLia\\Helps\\DataTableNET0.chm";
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.IsMdiContainer = true;
			this.Menu = this.mainMenu;
			this.Name = "PelneTraModuleForm";
			this.mHelpProvider.SetShowHelp(this, true);
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "Data Table";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosing);
			this.Load += new System.EventHandler(this.OnLoad);
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelIndex)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelSetting)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelUnit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelDescription)).EndInit();
			this.lvToolStrip.ResumeLayout(false);
			this.lvToolStrip.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		/// Invoked when the windows form has been loaded.
		/// </summary>
		/// <param name="sender">Object that raised the loaded event of this form.</param>
		/// <param name="e">EventArgs raised by the event.</param>
		private void OnLoad(object sender, System.EventArgs e)
		{
			// Initialize runs at load time, after the constructor has linked the form to its
			// parent window.
			this.Initialize();

			this.TranslateAboutDialog();

			// Update the windows title bar
			UpdateTitleText();
		}

		/// <summary>
		/// Runs the save prompt before the window closes. The request thread and the timer are
		/// stopped only when closing goes ahead, and focus is then handed back to the parent
		/// window.
		/// </summary>
		private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(((PelneTraFile)fileMgr.CurrentFile).Modified)
			{
				DialogResult result = DialogResult.None;
				
				if (fileMgr != null)
				{
					// The grid is copied into the file first, so a save chosen in the prompt
					// writes what is on screen.
					MakeFile();
					PelneTra.GetApp().ModifyData();

					// Cancel from the close prompt keeps the window open and everything running.
					result = CloseFileWithResult(fileMgr, fileMgr.CurrentID);
				}

				if(result == DialogResult.Cancel)
				{
					e.Cancel = true;
					return;
				}
			}
			
			// kill request manager thread
			requestManager.Abort();
			// Stopping the timer keeps Elapsed from queuing requests while the form goes away.
			timer.Stop();

			// give back the focus to the parent
			IntPtr parentHwnd = PelneTra.GetApp().GetWndParent();
			// The parent handle comes from the application object and is passed as a 32-bit int to
			// the Win32 helpers.
			Win32.SetActiveWindow(parentHwnd.ToInt32());
			Win32.SetFocus(parentHwnd.ToInt32());
		}

		/// <summary>
		/// Rebuilds the whole grid with new dimensions, dropping all data and column mappings.
		/// Callers that load or map settings must refill columnsInfo afterwards.
		/// </summary>
		private void InitGrid( int nbrRow, int nbrCol )
		{			
			// Ends any cell edit by restoring the cell's stored value, so a half-typed value is
			// not committed into a column being removed.
			dataGridView.RefreshEdit();

			dataGridView.ClearSelection();	// Mono's grid fails when its columns are removed under a column selection
            dataGridView.Columns.Clear();

            // Back to cell selection, since header clicks switch the grid to row or column
            // selection.
            dataGridView.SelectionMode = DataGridViewSelectionMode.CellSelect;

            columnsInfo = new ArrayList(nbrCol);

            // create column headers
            for (int i = 0; i < nbrCol; ++i)
            {
                // Column names are "C" plus the index and headers are letters counted from 'A', so
                // column 2 is named "C2" with header "C".
                dataGridView.Columns.Add("C" + i, "");

                // manage display
                dataGridView.Columns[i].HeaderText = Convert.ToChar('A' + i).ToString();
                // Hide Column shrinks a column to this width, and Unhide Column treats a width
                // exactly equal to it as hidden.
                dataGridView.Columns[i].MinimumWidth = 2;
                dataGridView.Columns[i].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                dataGridView.Columns[i].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

                // Disable Sorting to avoid the sort glyph being rendered in the column header.
                dataGridView.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;

                // Each column info starts with its index and the header letter as label, which
                // GetGraphSetting and the status bar display.
                columnsInfo.Add(new LVColumnInfo(i));
                ((LVColumnInfo)columnsInfo[i]).Label = dataGridView.Columns[i].HeaderText;
            }

            InitRows(nbrRow);

			statusBar.Panels["statusBarPanelIndex"].Text		= "";
			statusBar.Panels["statusBarPanelSetting"].Text		= "";
			statusBar.Panels["statusBarPanelUnit"].Text			= "";
			statusBar.Panels["statusBarPanelDescription"].Text	= "";

			// Clears the settings-to-column numbers that ChangeRecordSettings fills again through
			// SetColNumber.
			recordSettingsForm.ResetAllColNumber();

			// The table now has no mapped settings, so the next Record Data or Start Timer asks
			// for them first.
			newTable = true;
		}

		/// <summary>
		/// Replaces all rows but keeps the columns and their settings. Used for Clear Data Table
		/// and when timer settings replace time data.
		/// </summary>
		private void InitRows(int nbrRow)
		{			
			dataGridView.ClearSelection();	// Mono's grid fails when its rows are removed under a column selection
			dataGridView.Rows.Clear();
			
			// Rows.Clear leaves the new-row placeholder in place, and the added rows go before it,
			// so the grid ends with nbrRow data rows plus the placeholder.
			dataGridView.Rows.Add(nbrRow);

			this.NumberRows();

			// Widens the row header to fit the longest number, such as "100".
			dataGridView.AutoResizeRowHeadersWidth(DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders);
		}

		/// <summary>
		/// Update the grid row header text.
		/// </summary>
		private void NumberRows() 
		{
			// Renumbers from 1 after rows are inserted or deleted, skipping the placeholder so it
			// keeps its own marker.
			int counter = 1;
			foreach (DataGridViewRow row in dataGridView.Rows)
			{
				if (!row.IsNewRow)
				{
					row.HeaderCell.Value = counter.ToString();
					counter++;
				}
			}
		}

		/// <summary>
		/// Returns true unless the dialog was cancelled. Only OK rebuilds the grid, which drops
		/// existing data, with max(25, enabled settings) columns, then maps the settings to
		/// columns.
		/// </summary>
		private bool AskSettingsToRecord()
		{
			//ask user to select settings and instruments
			recordSettingsForm.ShowDialog();

			//if settings are accepted
			if(recordSettingsForm.DialogResult == DialogResult.OK)
			{
				//if the number of settings fits in the default number of columns
				if(GetNumberSettingsToRecord() <= DEFAULT_NBR_COL)
				{
					//init new grid
					InitGrid(DEFAULT_NBR_ROW, DEFAULT_NBR_COL);

					//resize number of columns in data file
					((PelneTraFile)fileMgr.CurrentFile).NbrCol = DEFAULT_NBR_COL;
				}
				else
				{
					//if number of settings selected is bigger than the default number of columns
					InitGrid(DEFAULT_NBR_ROW, GetNumberSettingsToRecord());
					
					//resize number of columns in data file
					((PelneTraFile)fileMgr.CurrentFile).NbrCol = GetNumberSettingsToRecord();
				}

				ChangeRecordSettings();
			}

			// Callers test this to decide whether to go on recording.
			return recordSettingsForm.DialogResult != DialogResult.Cancel;
		}

		/// <summary>
		/// Assigns the enabled settings to consecutive columns starting at 0. Callers must size the
		/// grid first with GetNumberSettingsToRecord, because each enabled setting needs a column.
		/// </summary>
		private void ChangeRecordSettings()
		{
			ArrayList setting;
			string instrument					= "";
			string item							= "";
			string mode							= "";
			string unit							= "";
			string input						= "";	
			bool isSelected						= false;
			int colCnt							= 0;

			newTable = false;

			setting = recordSettingsForm.GetSettingsToRecord();

			// setting is a list of lists of LVRecordSetting. With [[a on, b off], [c on]], a goes
			// to column 0 and c to column 1.
			for(int i = 0; i < setting.Count; i++)
			{
				for(int j = 0; j < ((ArrayList)setting[i]).Count; j++)
				{
					instrument			= ((LVRecordSetting)((ArrayList)setting[i])[j]).Instrument;
					item				= ((LVRecordSetting)((ArrayList)setting[i])[j]).Item;
					mode				= ((LVRecordSetting)((ArrayList)setting[i])[j]).Mode;
					unit				= ((LVRecordSetting)((ArrayList)setting[i])[j]).Unit;
					input				= ((LVRecordSetting)((ArrayList)setting[i])[j]).Input;
					isSelected			= ((LVRecordSetting)((ArrayList)setting[i])[j]).Enabled;

					// The column takes the item as both label and grid column Name, so
					// AddTableData can match readings by instrument and item.
					if(isSelected)
					{
						((LVColumnInfo)columnsInfo[colCnt]).Instrument		= instrument;
						((LVColumnInfo)columnsInfo[colCnt]).Item			= item;
						((LVColumnInfo)columnsInfo[colCnt]).Mode			= mode;
						((LVColumnInfo)columnsInfo[colCnt]).Label			= item;
						((LVColumnInfo)columnsInfo[colCnt]).Unit			= unit;
						((LVColumnInfo)columnsInfo[colCnt]).Input			= input;
						
						dataGridView.Columns[colCnt].Name					= item;

						MakeHeaderText(colCnt);
						// Stores the column back in the form at the setting's (i, j) position, so
						// the form knows where each setting landed.
						recordSettingsForm.SetColNumber(i, j, colCnt);

						colCnt++;
					}
				}
			}
		}
			
		/// <summary>
		/// Determin the total number of settings to record inorder to
		/// determin how many columns will be needed in the datatable.
		/// </summary>
		/// <returns>Number of settings to record.</returns>
		private int GetNumberSettingsToRecord()
		{
			// Counts the Enabled entries across every inner list, the same rule
			// ChangeRecordSettings uses to assign columns.
			ArrayList setting;
			int totalSettingsToRecord	= 0;

			setting	= recordSettingsForm.GetSettingsToRecord();

			for(int i = 0; i < setting.Count; i++)
			{
				for(int j = 0; j < ((ArrayList)setting[i]).Count; j++)
				{
					if( ((LVRecordSetting)((ArrayList)setting[i])[j]).Enabled )
					{
						totalSettingsToRecord++;
					}
				}
			}

			return totalSettingsToRecord;
		}

		/// <summary>
		/// Row index -1 means a column header was clicked and column index -1 a row header; the
		/// grid switches to whole-column or whole-row selection to match.
		/// </summary>
		private void OnCellClick(object sender, DataGridViewCellEventArgs e)
		{
			if(e.RowIndex == -1)
			{
				this.dataGridView.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
			}

			if(e.ColumnIndex == -1)
			{
				this.dataGridView.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
			}

			//context menu operations
			menuContextCut.Visible				= (e.RowIndex > -1 && e.ColumnIndex > -1);
			editMenuCut.Enabled					= (e.RowIndex > -1 && e.ColumnIndex > -1);

			menuContextCopy.Visible				= (e.RowIndex > -1 && e.ColumnIndex > -1);
			editMenuCopy.Enabled				= (e.RowIndex > -1 && e.ColumnIndex > -1);

			menuContextPaste.Visible			= (e.RowIndex > -1 && e.ColumnIndex > -1);
			editMenuPaste.Enabled				= (e.RowIndex > -1 && e.ColumnIndex > -1);

			// The Insert and Delete parents stay hidden in the context menu. On the main menu they
			// are enabled for any header click, including the top-left corner, where none of their
			// column or row children are enabled.
			menuContextInsert.Visible			= false;
			editMenuInsert.Enabled				= (e.RowIndex == -1 || e.ColumnIndex == -1);
			
			menuContextDelete.Visible			= false;
			editMenuDelete.Enabled				= (e.RowIndex == -1 || e.ColumnIndex == -1);
			
			menuContextInsertColumn.Visible		= (e.RowIndex == -1 && e.ColumnIndex > -1);
			editMenuInsertCol.Enabled			= (e.RowIndex == -1 && e.ColumnIndex > -1);

			menuContextDeleteColumn.Visible		= (e.RowIndex == -1 && e.ColumnIndex > -1);
			editMenuDeleteCol.Enabled			= (e.RowIndex == -1 && e.ColumnIndex > -1);

			menuContextHideColumn.Visible		= (e.RowIndex == -1 && e.ColumnIndex > -1);
			editMenuHideCol.Enabled				= (e.RowIndex == -1 && e.ColumnIndex > -1);

			menuContextUnhideColumn.Visible		= (e.RowIndex == -1 && e.ColumnIndex > -1);
			editMenuUnhideCol.Enabled			= (e.RowIndex == -1 && e.ColumnIndex > -1);

			menuContextColumnWidth.Visible		= (e.RowIndex == -1 && e.ColumnIndex > -1);
			editMenuSetColWidth.Enabled			= (e.RowIndex == -1 && e.ColumnIndex > -1);

			menuContextProperties.Visible		= (e.RowIndex == -1 && e.ColumnIndex > -1);
			editMenuProperties.Enabled			= (e.RowIndex == -1 && e.ColumnIndex > -1);

			menuContextInsertRow.Visible		= (e.RowIndex > -1 && e.ColumnIndex == -1);
			editMenuInsertRow.Enabled			= (e.RowIndex > -1 && e.ColumnIndex == -1);

			menuContextDeleteRow.Visible		= (e.RowIndex > -1 && e.ColumnIndex == -1);
			editMenuDeleteRow.Enabled			= (e.RowIndex > -1 && e.ColumnIndex == -1);

			// Shows the clicked position; header clicks give a -1 index, which the status bar
			// turns into 0.
			UpdateStatusBar(e.RowIndex, e.ColumnIndex);
		}

		/// <summary>
		/// Handles right clicks only. It adjusts the selection to the click, sets context item
		/// visibility by the same rules as OnCellClick, and opens the menu at the cursor.
		/// </summary>
		private void OnCellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			if(e.Button == MouseButtons.Right)
			{
				//clear selection if user is clicking outside selected cells
				if(!IsClickedCellInsideSelectedCells(e.ColumnIndex, e.RowIndex))
				{
					dataGridView.ClearSelection();
				}

				if(e.ColumnIndex == -1) 
				{
					//row header cell clicked
					if(e.RowIndex != -1)
					{
						dataGridView.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
						
						dataGridView.Rows[e.RowIndex].Selected = true;
					}
				}
				else if(e.RowIndex == -1) 
				{
					//column header cell clicked
					dataGridView.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;

					dataGridView.Columns[e.ColumnIndex].Selected = true;
				}
				else 
				{
					// A multi-cell selection that contains the click is kept, so Copy or Cut from
					// the context menu acts on all of it.
					if(dataGridView.SelectedCells.Count <= 1)
					{
						//clear selection and select the clicked cell
						dataGridView.ClearSelection();
						dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Selected = true;
					}
				}

				//context menu operations
				menuContextCut.Visible				= (e.RowIndex > -1 && e.ColumnIndex > -1);
				menuContextCopy.Visible				= (e.RowIndex > -1 && e.ColumnIndex > -1);
				menuContextPaste.Visible			= (e.RowIndex > -1 && e.ColumnIndex > -1);						
				menuContextInsert.Visible			= false;
				menuContextDelete.Visible			= false;
				menuContextInsertColumn.Visible		= (e.RowIndex == -1 && e.ColumnIndex > -1);						
				menuContextDeleteColumn.Visible		= (e.RowIndex == -1 && e.ColumnIndex > -1);				
				menuContextHideColumn.Visible		= (e.RowIndex == -1 && e.ColumnIndex > -1);
				menuContextUnhideColumn.Visible		= (e.RowIndex == -1 && e.ColumnIndex > -1);
				menuContextColumnWidth.Visible		= (e.RowIndex == -1 && e.ColumnIndex > -1);
				menuContextProperties.Visible		= (e.RowIndex == -1 && e.ColumnIndex > -1);
				menuContextInsertRow.Visible		= (e.RowIndex > -1 && e.ColumnIndex == -1);						
				menuContextDeleteRow.Visible		= (e.RowIndex > -1 && e.ColumnIndex == -1);
				
				// Turns screen coordinates into coordinates relative to the form's client area for
				// the context menu.
				Point clickedCell			= this.PointToClient(Cursor.Position);

				// Cursor.Position is in screen coordinates; PointToClient converts it so the menu
				// opens at the pointer.
				this.contextMenu.Show(this, clickedCell);
			}
		}

		private void OnContextMenuItemClick(object sender, EventArgs e)
		{
			// Context items share ids with main menu items, for example Edit.Cut, so both run the
			// same ProcessCommand case.
			ProcessCommand(idProvider.GetId((MenuItem)sender));
		}
		
		private void OnSelectionChanged(object sender, EventArgs e)
		{ 
			UpdateStatusBar(dataGridView.CurrentCell.RowIndex, dataGridView.CurrentCell.ColumnIndex);
		}

		/// <summary>
		/// Estimates the selection rectangle from the first and last entries of SelectedCells,
		/// taking them as opposite corners. Returns false when nothing is selected.
		/// </summary>
		private bool IsClickedCellInsideSelectedCells(int clickedCellColumnIndex, int clickedCellRowIndex)
		{
			if(dataGridView.SelectedCells.Count == 0)
			{
				return false;
			}

			int selectedCellCtn		= dataGridView.SelectedCells.Count;

			//determine first and last column selected
			int firstSelectedCellHorizontalColumnIndex	= dataGridView.SelectedCells[0].ColumnIndex;
			int lastSelectedCellHorizontalColumnIndex	= dataGridView.SelectedCells[selectedCellCtn - 1].ColumnIndex;

			//determine first and last row selected
			int firstSelectedCellHorizontalRowIndex		= dataGridView.SelectedCells[0].RowIndex;
			int lastSelectedCellHorizontalRowIndex		= dataGridView.SelectedCells[selectedCellCtn - 1].RowIndex;

			//select rows or columns
			if(firstSelectedCellHorizontalColumnIndex != lastSelectedCellHorizontalColumnIndex && 
				firstSelectedCellHorizontalRowIndex == lastSelectedCellHorizontalRowIndex)
			{
				// When both corners share a row, the row span comes from the cell count. Six cells
				// over columns 1 to 3 on row 5 give 2 rows, so the rectangle covers rows 4 to 5.
				int selectedColumnCount			= Math.Abs(lastSelectedCellHorizontalColumnIndex - firstSelectedCellHorizontalColumnIndex) + 1;
				int selectedRowCount			= selectedCellCtn / selectedColumnCount;

				firstSelectedCellHorizontalRowIndex			= lastSelectedCellHorizontalRowIndex - selectedRowCount + 1;
			}
			else if(firstSelectedCellHorizontalColumnIndex == lastSelectedCellHorizontalColumnIndex&& 
					firstSelectedCellHorizontalRowIndex != lastSelectedCellHorizontalRowIndex)
			{
				// Same derivation with rows and columns swapped, for corners sharing a column.
				int selectedRowCount			= Math.Abs(lastSelectedCellHorizontalRowIndex - firstSelectedCellHorizontalRowIndex) + 1;
				int selectedColumnCount			= selectedCellCtn / selectedRowCount;

				firstSelectedCellHorizontalColumnIndex		= lastSelectedCellHorizontalColumnIndex - selectedColumnCount + 1;
			}

			//switch indexes if needed
			if(firstSelectedCellHorizontalColumnIndex > lastSelectedCellHorizontalColumnIndex)
			{
				int temp									= firstSelectedCellHorizontalColumnIndex;
				firstSelectedCellHorizontalColumnIndex		= lastSelectedCellHorizontalColumnIndex;
				lastSelectedCellHorizontalColumnIndex		= temp;
			}

			if(firstSelectedCellHorizontalRowIndex > lastSelectedCellHorizontalRowIndex)
			{
				int temp									= firstSelectedCellHorizontalRowIndex;
				firstSelectedCellHorizontalRowIndex			= lastSelectedCellHorizontalRowIndex;
				lastSelectedCellHorizontalRowIndex			= temp;
			}

			// A header click counts as a click in row 0 or column 0 of its line.
			if(clickedCellColumnIndex == -1)
			{
				//row header clicked
				clickedCellColumnIndex					= 0;
			}

			if(clickedCellRowIndex == -1)
			{
				//column header clicked
				clickedCellRowIndex						= 0;
			}

			//if clicked cell is inside selection area
			if(clickedCellColumnIndex >= firstSelectedCellHorizontalColumnIndex && 
				clickedCellColumnIndex <= lastSelectedCellHorizontalColumnIndex && 
				clickedCellRowIndex >= firstSelectedCellHorizontalRowIndex && 
				clickedCellRowIndex <= lastSelectedCellHorizontalRowIndex)
			{
				return true;
			}

			return false;
		}
		
		/// <summary>
		/// May be reached from other threads through DataAdded or AddTableData paths, so it
		/// re-posts itself to the UI thread without waiting.
		/// </summary>
		private void UpdateStatusBar(int rowIndex, int colIndex)
		{
			if(statusBar.InvokeRequired)
			{
				statusBar.BeginInvoke(new UpdateStatusBarDelegate(UpdateStatusBar), new object[] { rowIndex, colIndex });
				return;
			}

			// Indexes are shown 1-based: row 0, column 2 shows "Row: 1 Col: 3", and a row header
			// click shows "Col: 0".
			statusBar.Panels["statusBarPanelIndex"].Text	= " Row: "+ (rowIndex + 1)+ " Col: "+ (colIndex + 1);

			// Details come from columnsInfo for real columns; a row header click, colIndex -1,
			// clears them.
			if(recordSettingsForm != null && colIndex >= 0)
			{
				statusBar.Panels["statusBarPanelSetting"].Text		= " "+ ((LVColumnInfo)columnsInfo[colIndex]).Label;
				statusBar.Panels["statusBarPanelUnit"].Text			= " "+ ((LVColumnInfo)columnsInfo[colIndex]).Unit;
				statusBar.Panels["statusBarPanelDescription"].Text	= " "+ ((LVColumnInfo)columnsInfo[colIndex]).Description;
			}
			else
			{
				statusBar.Panels["statusBarPanelSetting"].Text		= "";
				statusBar.Panels["statusBarPanelUnit"].Text			= "";
				statusBar.Panels["statusBarPanelDescription"].Text	= "";
			}
		}
		
		/// <summary>
		/// Builds a multi-line header from label, input, mode and unit. Label "V1", input "In1",
		/// mode "DC", unit "V" give "V1", "In1", "DC (V)" on three lines. Without a unit and an
		/// input, the mode is not shown. The column info is then saved into the current file.
		/// </summary>
		private void MakeHeaderText(int colNo)
		{
			string label			= ((LVColumnInfo)columnsInfo[colNo]).Label;
			string mode				= ((LVColumnInfo)columnsInfo[colNo]).Mode;
			string unit				= ((LVColumnInfo)columnsInfo[colNo]).Unit;
			string input			= ((LVColumnInfo)columnsInfo[colNo]).Input;
			
			//make display
			if( unit != "" && input != "" ) 
				dataGridView.Columns[colNo].HeaderText= label +"\n"+
															input +"\n"+
															mode +" ("+ unit +")";
			else if( unit != "" && input == "" ) 
				dataGridView.Columns[colNo].HeaderText= label +"\n"+
															mode +" ("+ unit +")";
			else if( unit == "" && input != "" && mode != "")
				dataGridView.Columns[colNo].HeaderText= label +"\n"+
															input +"\n"+
															mode;
			else if( unit == "" && input != "" && mode == "")
				dataGridView.Columns[colNo].HeaderText= label +"\n"+
															input;
			else
				dataGridView.Columns[colNo].HeaderText= label;

			((PelneTraFile)fileMgr.CurrentFile).SetColInfo(colNo, (LVColumnInfo)columnsInfo[colNo]);
		}

		/// <summary>
		/// Keeps the new width in columnsInfo and the file, so LoadFile restores it.
		/// </summary>
		private void OnColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
		{
			((LVColumnInfo)columnsInfo[e.Column.Index]).Width = e.Column.Width;
			((PelneTraFile)fileMgr.CurrentFile).SetColInfo(e.Column.Index, (LVColumnInfo)columnsInfo[e.Column.Index]);
		}

		private void OnToolstripButtonClick(object sender, EventArgs e)
		{
			// Each button's Tag holds the same command id as its menu item.
			string commandId	= (string)((ToolStripButton)sender).Tag;

			ProcessCommand(commandId);
		}

		/// <summary>
		/// Copies the current file into the grid. The grid is rebuilt to the file's size, so
		/// GetData must return at least NbrRow entries per column, which MakeFile always writes.
		/// </summary>
		private void LoadFile()
		{
			ArrayList data;
			int colNb			= ((PelneTraFile)fileMgr.CurrentFile).NbrCol; 
			int nbrRow			= ((PelneTraFile)fileMgr.CurrentFile).NbrRow;
		
			//set fileOpening boolean to true so that updates to the grid 
			//will not make them permanent in the file when
			//saving
			fileOpening			= true;

			//clear the main data grid
			this.InitGrid(nbrRow, colNb);

			// Column info, width, header and cell text come from the file, one column at a time;
			// null entries leave the cell empty.
			for ( int i = 0 ; i < dataGridView.Columns.Count ; i++ )
			{
				columnsInfo[i]					= ((PelneTraFile)fileMgr.CurrentFile).GetColInfo(i);
				dataGridView.Columns[i].Width	= ((LVColumnInfo)columnsInfo[i]).Width;

				//fill info array & datagrid
				MakeHeaderText(i);
				data							= ((PelneTraFile)fileMgr.CurrentFile).GetData(i);
			
				//set all the data of the file into the grid
				for(int j = 0; j < dataGridView.Rows.Count - 1; j++)
				{
					if(data[j] != null)
					{
						dataGridView.Rows[j].Cells[i].Value			= data[j].ToString();
					}
				}
			}

			//fileOpening can now be set to false so that every modification to the grid
			//will be make permanent when saving
			fileOpening						= false;

			// The file is marked unmodified last, after the writes made by loading itself.
			UpdateStatusBar(dataGridView.CurrentCell.RowIndex, dataGridView.CurrentCell.ColumnIndex);

			((PelneTraFile)fileMgr.CurrentFile).Modified = false;
		}

		/// <summary>
		/// Copies the whole grid and columnsInfo into the current file as strings, with null for
		/// empty cells. NbrRow leaves out the placeholder, so 100 data rows give NbrRow 100.
		/// </summary>
		private void MakeFile()
		{
			if(!fileOpening)
			{				
				((PelneTraFile)fileMgr.CurrentFile).NbrCol		= columnsInfo.Count;
				((PelneTraFile)fileMgr.CurrentFile).NbrRow		= dataGridView.Rows.Count - 1;

				for ( int col = 0 ; col < columnsInfo.Count ; col++ )
				{
					((PelneTraFile)fileMgr.CurrentFile).SetColInfo(col, (LVColumnInfo)columnsInfo[col]);

					ArrayList data				= new ArrayList();

					// Count - 1 leaves out the new-row placeholder.
					for(int row = 0; row < dataGridView.Rows.Count - 1; row++)
					{
						if(dataGridView.Rows[row].Cells[col].Value != null)
						{
							data.Add(dataGridView.Rows[row].Cells[col].Value.ToString());
						}
						else
						{
							data.Add(null);
						}
					}

					((PelneTraFile)fileMgr.CurrentFile).SetData(col, data);
				}
			}
		}

		/// <summary>
		/// Builds the export rows: labels with spaces turned into dashes ("Time s" becomes
		/// "Time-s"), then modes, then units, then every data row as strings with null for empty
		/// cells.
		/// </summary>
		private void MakeExportFile()
		{

			ArrayList data			= new ArrayList();
			ArrayList arrayElement	= new ArrayList();
			
			for(int i = 0; i < columnsInfo.Count; i++ )
			{
				arrayElement.Add(((LVColumnInfo)columnsInfo[i]).Label.Replace(' ', '-'));
			}
			data.Add(arrayElement);

			arrayElement			= new ArrayList();
			
			for(int i = 0; i < columnsInfo.Count; i++ )
			{
				arrayElement.Add(((LVColumnInfo)columnsInfo[i]).Mode);
			}
			data.Add(arrayElement);

			arrayElement			= new ArrayList();
			
			for(int i = 0; i < columnsInfo.Count; i++ )
			{
				arrayElement.Add(((LVColumnInfo)columnsInfo[i]).Unit);
			}
			data.Add(arrayElement);

			for(int i = 0; i < dataGridView.Rows.Count - 1; i++ )
			{
				arrayElement = new ArrayList();

				for(int j = 0; j < columnsInfo.Count; j++)
				{
					if(dataGridView.Rows[i].Cells[j].Value != null)
					{
						arrayElement.Add(dataGridView.Rows[i].Cells[j].Value.ToString());
					}
					else
					{
						arrayElement.Add(null);
					}
				}

				data.Add(arrayElement);
			}

			exportFile.Data					= data;
		}

		/// <summary>
		/// Dispatches every command id from menus, context menu, toolstrip and from itself, as with
		/// Options.TimerStop. Any exception thrown by a case is shown in a message box instead of
		/// propagating.
		/// </summary>
		private void ProcessCommand(string id)
		{
			PelneTra dataTable					= PelneTra.GetApp();

			try
			{
				switch (id)
				{
					case "File.New":
						// MakeFile may change the file's state; the saved flag is put back so the
						// close prompt depends only on what the user had changed.
						bool modified				= ((PelneTraFile)fileMgr.CurrentFile).Modified;
						MakeFile();
						((PelneTraFile)fileMgr.CurrentFile).Modified = modified;
					
						ProcessCommand("Options.TimerStop");

						initialTime					= 0;
						lastStartTime				= 0;
						lastStopDelay				= 0;

						// Cancel keeps the current file and grid; the timer is already stopped and
						// the timing reset either way.
						DialogResult result			= CloseFileWithResult(fileMgr, fileMgr.CurrentID);

						if(result != DialogResult.Cancel)
						{
							this.InitGrid(DEFAULT_NBR_ROW, DEFAULT_NBR_COL);
							
							int newFileId			= NewFile(fileMgr, new PelneTraFile());
							((PelneTraFile)fileMgr[newFileId]).Extension = fileMgr.NewFileDefaultExt;
							((PelneTraFile)fileMgr[newFileId]).NbrCol = columnsInfo.Count;
							((PelneTraFile)fileMgr[newFileId]).Modified = false;

							dataTable.ModifySettings();
							dataTable.ModifyData();
						}

						UpdateTitleText();
						break;

					case "File.Open":
						// The new file is opened before the old one is closed, so a refused close
						// can fall back to the previous file.
						int prevID				= fileMgr.CurrentID;
						int newID				= this.OpenFile(fileMgr);

						if (newID >= 0)
						{
							// Cancel at the previous file's prompt closes the new file again and
							// restores the old id.
							DialogResult openedResult	= CloseFileWithResult(fileMgr, prevID);
							
							if(openedResult != DialogResult.Cancel)
							{
								this.LoadFile();
								
								dataTable.ModifySettings();
								dataTable.ModifyData();

								ProcessCommand("Options.TimerStop");
								
								initialTime				= 0;
								lastStartTime			= 0;
								lastStopDelay			= 0;
							}
							else
							{
								// Restoring CurrentID makes the old file current again, without
								// reloading the grid.
								CloseFile(fileMgr, newID);
								fileMgr.CurrentID		= prevID;
							}
						}
						else if (newID == -1)
						{
							MessageBox.Show(Strings.LKEY_84, Strings.LKEY_56,
								MessageBoxButtons.OK, MessageBoxIcon.Hand);
						}

						UpdateTitleText();
						break;

					case "File.Save":
						// The grid is written into the file model before saving, because the file
						// only holds what MakeFile last copied.
						MakeFile();
						dataTable.ModifyData();
						SaveFile(fileMgr, fileMgr.CurrentID);

						UpdateTitleText();
						break;

					case "File.SaveAs" :
						MakeFile();
						dataTable.ModifyData();
						SaveFileAs(fileMgr, fileMgr.CurrentID);

						UpdateTitleText();
						break;

					case "File.Export" :
						this.MakeExportFile();
						exportFile.Export();
						break;

					case "File.Print":
						// Paging restarts at the first page for every print job.
						dataGridViewPrint.PageNumber	= 0;

						PrintDialog printDialog			= new PrintDialog();
						printDialog.Document			= printDocument;
						printDialog.AllowSomePages		= true;

						DialogResult printResult		= printDialog.ShowDialog();
						printDialog.Dispose();
						if(printResult != DialogResult.OK)
						{
							break;
						}

						// Mono's print and preview dialogs leave their own print controller on the
						// document, which would take the next job: print through the standard one.
						printDocument.PrintController	= new StandardPrintController();
						// Print raises BeginPrint, which arms printMethods, then PrintPage once
						// per page until HasMorePages is false.
						printDocument.Print();
						break;

					case "File.PrintPreview":
						dataGridViewPrint.PageNumber	= 0;

						PrintPreviewDialog printPreview	= new PrintPreviewDialog();

						ComponentResourceManager resources = new ComponentResourceManager(typeof(PelneTraModuleForm));

						printDocument.PrintController	= new StandardPrintController();	// else Mono's preview reuses one left on the document, see File.Print
						printPreview.Document			= printDocument;
						printPreview.Icon				= (System.Drawing.Icon)resources.GetObject("$this.Icon");
						// Two pages side by side in one row.
						printPreview.PrintPreviewControl.Columns = 2;
						printPreview.PrintPreviewControl.Rows = 1;
						printPreview.FormBorderStyle	= FormBorderStyle.Sizable;
						if(this.WindowState == FormWindowState.Maximized)
						{
							printPreview.WindowState	= FormWindowState.Maximized;
						}
						else
						{
							printPreview.SetBounds		(20, 20, this.Width, this.Height);
						}
						printPreview.ShowDialog();
						printPreview.Dispose();
						break;

					case "File.PrintSetup":
						PageSetupDialog printSetup		= new PageSetupDialog();
						
						// Margins are disabled in the dialog; the printout uses the printer's hard
						// margins instead.
						printSetup.MinMargins			= new Margins(0, 0, 0, 0);
						printSetup.AllowMargins			= false;
						printSetup.Document				= printDocument;

						printSetup.ShowDialog();
						printSetup.Dispose();
						break;

					case "File.Close" :
						this.Close();
						break;

					// Takes one reading. On a table with no settings yet, the user picks them
					// first, and a time column is added when time data is selected.
					case "Edit.RecordData":
						if(!isInstrumentsOpened)
						{
							MessageBox.Show(Strings.LKEY_92, "PelneTraEms", 
										MessageBoxButtons.OK, 
										MessageBoxIcon.Warning);

							break;
						}

						// After settings are chosen, the first request is queued and the case
						// ends; a cancelled dialog queues nothing.
						if(newTable)
						{
							if(AskSettingsToRecord())
							{
								timeColumn = -1;

								if(recordSettingsForm.IsTimeDataSelected())
								{
									AddTimeColumn();

									existingTimeData = true;
								}
								else
								{
									existingTimeData = false;
								}

								dataTable.ModifySettings();

								AddAcquisitionRequest();
							}

							break;
						}

						// Only when the timer is idle: if the current row already holds a value in
						// a mapped column, the user must confirm overwriting it.
						if(!tsBtnTimerStop.Enabled)
						{
							for (int col = 0 ; col < columnsInfo.Count ; col++)
							{
								string data = Convert.ToString( this.dataGridView.Rows[this.dataGridView.CurrentCell.RowIndex].Cells[col].Value );

								if (((LVColumnInfo)columnsInfo[col]).Item != "" && data != "" )
								{
									DialogResult unsavedData = MessageBox.Show(Strings.LKEY_80, "PelneTraEms", 
										MessageBoxButtons.YesNo, 
										MessageBoxIcon.Warning);

									// break only leaves the column loop, so Yes goes on to queue
									// the request; No returns without one.
									if (unsavedData == DialogResult.Yes)
										break;
									else
										return;
                                }
							}
							
						}

						AddAcquisitionRequest();
						break;

					case "Edit.Cut" :
						this.CopyCells();
						for(int i =0; i < dataGridView.SelectedCells.Count; i++)
						{
							// Cut empties the cells with "" rather than null, unlike Delete Cell;
							// GetGraphData and Properties treat both as empty.
							dataGridView.SelectedCells[i].Value				= "";
						}

						dataTable.ModifyData();
						break;

					case "Edit.Copy" :
						this.CopyCells();
						break;

					case "Edit.Paste" :
					{
						// Pastes starting at the first selected cell. Tab moves one column right;
						// CR, CR LF or LF moves one row down and back to the starting column.
						string clipboard				= (string)Clipboard.GetData(DataFormats.StringFormat);

						int row							= dataGridView.SelectedCells[0].RowIndex;
						int col							= dataGridView.SelectedCells[0].ColumnIndex;
						string data						= "";
						bool newData					= false;

						if(clipboard != null)
						{
							// With "1\t2\r\n3" pasted at row 1, column 1, cells (1,1)="1",
							// (1,2)="2" and (2,1)="3". The CR in a CR LF pair does nothing; its LF
							// moves the row.
							for (int i = 0; i < clipboard.Length; i++)
							{
								if (clipboard[i] == '\x0009')
								{        
									col++;
									data				= "";
									newData				= false;
								}
								else if(clipboard[i] == '\x000D')
								{
									// Verify if it's for Windows or Mac, because Mac uses only \x000D
									if(i + 1 >= clipboard.Length || clipboard[i+1] != '\x000A')
									{
										col				= dataGridView.SelectedCells[0].ColumnIndex;
										data			= "";
										newData			= false;
										row++;

										// Rows at or beyond 100 are appended one at a time and
										// numbered 1-based.
										if(row >= DEFAULT_NBR_ROW)
										{
											dataGridView.Rows.Add(1);
											dataGridView.Rows[row].HeaderCell.Value = (row + 1).ToString();
										}
									}									
								}
								else if(clipboard[i] == '\x000A')
								{
										col				= dataGridView.SelectedCells[0].ColumnIndex;
										data			= "";
										newData			= false;
										row++;

										if(row >= DEFAULT_NBR_ROW)
										{
											dataGridView.Rows.Add(1);
											dataGridView.Rows[row].HeaderCell.Value = (row + 1).ToString();
										}
								}
								else
								{
									// The cell is rewritten after every character, so it ends with
									// the whole field. An empty field between two tabs leaves its
									// cell unchanged.
									data				= data + clipboard[i];
									newData				= true;
								}

								if(newData)
								{
									dataGridView.Rows[row].Cells[col].Value = data;
								}
							}
						}

						dataTable.ModifyData();
						break;
					}

					case "Edit.Insert.Column" :
						// The selection's column span decides how many blank columns go in and
						// where: a selection over columns 2 to 4 inserts three columns at index 2.
						int colCnt						= dataGridView.SelectedCells.Count;
						DataGridViewCell cell			= new DataGridViewTextBoxCell();	// a blank template: Mono copies a template's value into the new cells
						int firstColIndex				= dataGridView.SelectedCells[0].ColumnIndex;
						int lastColIndex				= dataGridView.SelectedCells[colCnt - 1].ColumnIndex;
						int selectedCol					= Math.Abs(lastColIndex - firstColIndex) + 1;

						// The leftmost selected column is the insertion point, whatever the
						// selection direction.
						int columnToInsert				= (lastColIndex > firstColIndex) ? firstColIndex : lastColIndex;

						// A time column at or right of the insertion point moves right by the
						// inserted count: index 3 becomes 6 in the example above.
						if(columnToInsert <= timeColumn)
						{
							timeColumn += selectedCol;
						}

						// creat new column
						for (int i = 0; i < selectedCol; i++)
						{	
							DataGridViewColumn column			= new DataGridViewColumn( cell );
							column.HeaderCell.Style.Alignment	= DataGridViewContentAlignment.MiddleCenter;
							column.DefaultCellStyle.Alignment	= DataGridViewContentAlignment.MiddleCenter;

							// insert new column within the others
							dataGridView.Columns.Insert(columnToInsert, column);
							columnsInfo.Insert(columnToInsert, new LVColumnInfo( columnToInsert ));

							// verify if header already exist
							string str			  = "";
							char chr			  = 'A';

							// Looks for the first header name not yet used, trying "A" to "Z" and
							// then "AA", "AB" and so on. If A to Y are taken, the new column gets
							// "Z".
							while ((string)dataGridView.Columns[columnToInsert].HeaderCell.Value =="")
							{
								bool newCol			= false;

								for ( int j = 0 ; j < dataGridView.ColumnCount ; ++j )
								{
									if((string)dataGridView.Columns[j].HeaderCell.Value == str + chr)
									{
										newCol		= true;
										break;
									}
								}

								if (!newCol)
								{
									str				+= chr;

									dataGridView.Columns[columnToInsert].HeaderCell.Value	= str;
									((LVColumnInfo)columnsInfo[columnToInsert]).Label		= str;									
								}
								else
									if(chr == 'Z')
									{
										// After "Z" is found taken, the prefix grows by "A" and
										// the letter restarts, so the next candidates are "AA",
										// "AB" and so on.
										str			+= 'A';
										chr			= 'A';
									}
									else
										chr++;																					
							}
						}

						this.UpdateStatusBar(dataGridView.CurrentCell.RowIndex, dataGridView.CurrentCell.ColumnIndex);
						this.MakeFile();
						break;

					case "Edit.Insert.Row" :
						// Same span rule as column insertion, applied to rows.
						int rowCnt					= dataGridView.SelectedCells.Count;	
						int firstRowIndex			= dataGridView.SelectedCells[0].RowIndex;
						int lastRowIndex			= dataGridView.SelectedCells[rowCnt - 1].RowIndex;
						int selectedRow				= Math.Abs(lastRowIndex - firstRowIndex) + 1;

						int rowToInsert				= (lastRowIndex > firstRowIndex) ? firstRowIndex : lastRowIndex;
				
						// Inserted rows push the last rows off the end. The removals keep the grid
						// at its number of rows plus the new-row placeholder.
						dataGridView.Rows.Insert(rowToInsert, selectedRow);
				
						// Removes at Count - 2, the last data row above the placeholder. Inserting
						// 2 rows at row 10 of 100 drops old rows 98 and 99.
						for(int i = 0; i < selectedRow; i++) 
						{								
							//remove last row
							dataGridView.Rows.RemoveAt(dataGridView.Rows.Count - 2);
                        }
						
						this.NumberRows();						
						this.UpdateStatusBar(dataGridView.CurrentCell.RowIndex, dataGridView.CurrentCell.ColumnIndex);
						this.MakeFile();
						dataTable.ModifyData();
						break;

					case "Edit.Delete.Column" :
						// At least one column is always kept.
						if(dataGridView.Columns.Count <= 1)
						{
							break;
						}

						int colCount				= dataGridView.SelectedCells.Count;
						int firstCol				= dataGridView.SelectedCells[0].ColumnIndex;
						int lastCol					= dataGridView.SelectedCells[colCount - 1].ColumnIndex;
						// The span is capped at Count - 1 so a delete never empties the grid.
						int selectedCols			= Math.Min(Math.Abs(lastCol - firstCol) + 1, dataGridView.Columns.Count - 1);

						int columnToDelete;

						if( lastCol > firstCol)
							columnToDelete			= firstCol;
						else
							columnToDelete			= lastCol;

						// A time column right of the deleted range moves left by its width; one
						// inside the range is lost and set to -1. Deleting columns 1 to 2 moves
						// index 4 to 2 and clears index 2.
						if(columnToDelete + selectedCols - 1 < timeColumn)
						{
							timeColumn -= selectedCols;
						}
						else if(columnToDelete <= timeColumn && columnToDelete + selectedCols - 1 >= timeColumn)
						{
							timeColumn = -1;
						}

						dataGridView.CurrentCell	= dataGridView.Rows[dataGridView.CurrentCell.RowIndex].Cells[0];	// scrolls back first: Mono's grid fails to paint when columns it is scrolled past are removed
						for(int i = 0; i < selectedCols; i++)
						{
							// Grid and columnsInfo are trimmed together at the same index to stay
							// aligned.
							dataGridView.Columns.RemoveAt(columnToDelete);
							columnsInfo.RemoveAt(columnToDelete);
						}

						UpdateStatusBar(dataGridView.CurrentCell.RowIndex, dataGridView.CurrentCell.ColumnIndex);

						this.MakeFile();
						dataTable.ModifySettings();
						dataTable.ModifyData();
						break;

					case "Edit.Delete.Row" :
						int rowCount				= dataGridView.SelectedCells.Count;				
						int firstRow				= dataGridView.SelectedCells[0].RowIndex;
						int lastRow					= dataGridView.SelectedCells[rowCount - 1].RowIndex;
						int selectedRows			= Math.Abs(lastRow - firstRow) + 1;

						int rowToDelete;

						if( lastRow > firstRow)
							rowToDelete				= firstRow;
						else
							rowToDelete				= lastRow;

						// Each removed row is replaced by a blank one before the placeholder, so
						// the row count stays the same.
						for(int i = 0; i < selectedRows; i++) 
						{
							//remove selected row
							dataGridView.Rows.RemoveAt(rowToDelete);
							//add a new blank row at the end of the grid
							dataGridView.Rows.Add();
						}

						this.NumberRows();
						this.UpdateStatusBar(dataGridView.CurrentCell.RowIndex, dataGridView.CurrentCell.ColumnIndex);
						
						this.MakeFile();
						dataTable.ModifyData();
						break;

					case "Edit.Delete.Cell" :
						for(int i =0; i < dataGridView.SelectedCells.Count; i++)
						{
							// Reached through the Del shortcut on a hidden menu item; cells become
							// null, not "".
							dataGridView.SelectedCells[i].Value				= null;
						}

						dataTable.ModifyData();
						break;

					case "Edit.HideColumn" :
						// Hiding is shrinking to the 2-pixel minimum width, not setting Visible.
						dataGridView.Columns[dataGridView.CurrentCell.ColumnIndex].Width =	dataGridView.Columns[dataGridView.CurrentCell.ColumnIndex].MinimumWidth;
						break;

					case "Edit.UnhideColumn":
						for(int i = 0; i < dataGridView.SelectedCells.Count; i++ )
						{
							DataGridViewCell tempCell = dataGridView.SelectedCells[i];

							// Any column exactly at minimum width counts as hidden, even one
							// dragged there by hand, and comes back at 75 pixels.
							if(dataGridView.Columns[tempCell.ColumnIndex].Width == dataGridView.Columns[tempCell.ColumnIndex].MinimumWidth )
							{
								dataGridView.Columns[tempCell.ColumnIndex].Width = 75;
							}
						}
						break;

					case "Edit.SetColumnWidth":
						// The dialog starts from the current column's width, and the result
						// applies to every column that has a selected cell.
						columnWidthForm.Init(dataGridView.Columns[dataGridView.CurrentCell.ColumnIndex].Width);
						columnWidthForm.ShowDialog();
						if(columnWidthForm.DialogResult == DialogResult.OK)
						{
							for(int i = 0; i < dataGridView.SelectedCells.Count; i++ )
							{
								DataGridViewCell tempCell = dataGridView.SelectedCells[i];
								dataGridView.Columns[tempCell.ColumnIndex].Width = columnWidthForm.GetWidth();
							}
						}
						break;

					case "Edit.ClearDataTable":
					{
						string text						= Strings.LKEY_39;
						string caption					= Strings.LKEY_40;

						DialogResult yesNo				= MessageBox.Show(text, caption, 
							MessageBoxButtons.YesNo, MessageBoxIcon.Question, 
							MessageBoxDefaultButton.Button2, 
							MessageBoxOptions.ServiceNotification);
						// The confirmation defaults to No; only Yes clears the rows, keeping
						// columns and their settings.
						if(yesNo != DialogResult.Yes)
							break;

						ProcessCommand("Options.TimerStop");

						initialTime					= 0;
						lastStartTime				= 0;
						lastStopDelay				= 0;

						// Rows are rebuilt with the default count, whatever the grid had grown to.
						this.InitRows(DEFAULT_NBR_ROW);
						this.MakeFile();
						dataTable.ModifyData();
						break;
					}

					case "Edit.Properties":
					{
						float prevMultiplier = 1;
						float multiplier = 1;

						int col;

						// In column-select mode the first selected column is edited; otherwise the
						// current cell's column.
						if(dataGridView.SelectionMode == DataGridViewSelectionMode.ColumnHeaderSelect)
						{
							if(dataGridView.SelectedColumns.Count > 0)
							{
								col = dataGridView.SelectedColumns[0].Index;
							}
							else
							{
								col = dataGridView.CurrentCell.ColumnIndex;
							}
						}
						else
						{
							col = dataGridView.CurrentCell.ColumnIndex;
						}

						string prevSiPrefix		= ((LVColumnInfo)columnsInfo[col]).Unit;
						

						propertiesForm.Init(((LVColumnInfo)columnsInfo[col]).Label, 
							((LVColumnInfo)columnsInfo[col]).Unit, 
							((LVColumnInfo)columnsInfo[col]).Description);
						propertiesForm.ShowDialog();

						if(propertiesForm.DialogResult == DialogResult.OK)
						{
							((LVColumnInfo)columnsInfo[col]).Label = propertiesForm.GetLabel();
							((LVColumnInfo)columnsInfo[col]).Unit = propertiesForm.GetUnit();
							((LVColumnInfo)columnsInfo[col]).Description = propertiesForm.GetDescription();

							MakeHeaderText(col);

							// When both the old and the new unit are set, existing values are
							// rescaled by their first letters, read as n, u, m, k or M prefixes;
							// any other first letter counts as 1.
							if(prevSiPrefix.Length > 0 && ((LVColumnInfo)columnsInfo[col]).Unit.Length > 0)
							{
								//
								//convert previous setting values to new one
								//

								switch(prevSiPrefix[0])
								{
									case 'n':
										prevMultiplier = 0.000000001f;
										break;
									case 'u':
										prevMultiplier = 0.000001f;
										break;
									case 'm':
										prevMultiplier = 0.001f;
										break;
									case 'k':
										prevMultiplier = 1000;
										break;
									case 'M':
										prevMultiplier = 1000000;
										break;
									default:
										prevMultiplier = 1;
										break;
								}

								// The factor is the old prefix over the new one. From "mV" to "V"
								// it is 0.001, so "1500" becomes 1.5; from "V" to "kV" it is 0.001
								// as well.
								switch(((LVColumnInfo)columnsInfo[col]).Unit[0])
								{
									case 'n':
										multiplier = 1000000000 * prevMultiplier;
										break;
									case 'u':
										multiplier = 1000000 * prevMultiplier;
										break;
									case 'm':
										multiplier = 1000 * prevMultiplier;
										break;
									case 'k':
										multiplier = 0.001f * prevMultiplier;
										break;
									case 'M':
										multiplier = 0.000001f * prevMultiplier;
										break;
									default:
										multiplier = prevMultiplier;
										break;
								}

								// Rescaled cells hold float values, not strings, so the grid's
								// "0.0###" format applies to them.
								for(int i = 0; i < dataGridView.Rows.Count; i++)
								{
									if(dataGridView.Rows[i].Cells[col].Value != null && dataGridView.Rows[i].Cells[col].Value.ToString() != "")
									{
										// Cells are parsed with Convert.ToSingle, so text that is
										// not a number throws and goes to the catch below. An
										// empty cell, as Cut leaves it, is skipped.
										dataGridView.Rows[i].Cells[col].Value		= Convert.ToSingle(dataGridView.Rows[i].Cells[col].Value) * multiplier;
									}
								}
							}

							dataTable.ModifySettings();
							dataTable.ModifyData();
						}

						break;
					}

					case "View.Toolbar" :
						this.lvToolStrip.Visible		=!this.lvToolStrip.Visible;
						viewMenuToolbar.Checked			= this.lvToolStrip.Visible;
						break;

					case "View.StatusBar" :
						this.statusBar.Visible			=!this.statusBar.Visible;
						viewMenuStatusBar.Checked		= this.statusBar.Visible;
						break;

					case "View.Graph" :
						dataTable.OpenGraph();
						break;

					case "Options.TimerSettings":
						// Previous values are kept so a refusal to replace time data can undo the
						// dialog's changes.
						LVTimerForm.TimeUnitsEnum prevTimeUnits	= timerSetting.TimeUnits;
						string prevNumber			= timerSetting.Number;
						string prevInterval			= timerSetting.Interval;
						bool prevStopTime			= timerSetting.StopTime;

						timerSetting.ShowDialog();

						if(timerSetting.DialogResult != DialogResult.OK)
						{
							break;
						}

						// With time data present, new settings wipe all rows so stamps in
						// different units are not mixed; the time column's unit and header are
						// updated.
						if(existingTimeData)
						{
							string timerText			= Strings.LKEY_89;
							string timerCaption			= Strings.LKEY_72;

							DialogResult replaceResult	= MessageBox.Show(timerText, timerCaption, 
								MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

							if( replaceResult != DialogResult.Yes )
							{
								timerSetting.TimeUnits	= prevTimeUnits;
								timerSetting.Number		= prevNumber;
								timerSetting.Interval	= prevInterval;
								timerSetting.StopTime	= prevStopTime;

								break;
							}

							// timeColumn must still point at the time column here, since its unit
							// and header are rewritten below.
							this.InitRows(DEFAULT_NBR_ROW);

							this.MakeFile();
							dataTable.ModifyData();
							dataGridView.CurrentCell						= dataGridView.Rows[0].Cells[0];
							((LVColumnInfo)columnsInfo[timeColumn]).Unit	= timerSetting.Units;
							currentTimeUnits								= timerSetting.TimeUnits;
							MakeHeaderText(timeColumn);
							dataTable.ModifySettings();

							initialTime					= 0;
							lastStartTime				= 0;
							lastStopDelay				= 0;
						}

						// Number and Interval are applied even when there was no time data to
						// replace.
						recordNumber					= Convert.ToInt32(timerSetting.Number);
						SetTimerInterval();

						break;

					case "Options.TimerStart":
						if(!isInstrumentsOpened)
						{
							MessageBox.Show(Strings.LKEY_93, "PelneTraEms", 
								MessageBoxButtons.OK, 
								MessageBoxIcon.Warning);

							break;
						}

						if(newTable)
						{
							if(AskSettingsToRecord())
							{
								timeColumn = -1;

								if(recordSettingsForm.IsTimeDataSelected())
								{
									AddTimeColumn();

									existingTimeData = true;
								}
								else
								{
									existingTimeData = false;
								}

								PelneTra.GetApp().ModifySettings();
							}
							else
							{
								break;
							}
						}

						// With StopTime, time counted since this start is added to the time
						// counted before the last stop.
						if(timerSetting.StopTime)
							lastStartTime			= DateTime.Now.Ticks;

						// The first record is taken at once, without waiting one interval and
						// without lowering recordNumber.
						this.AddTimedRecord();

						// Stop removes an equal delegate with -=, so start and stop pairs never
						// stack handlers.
						timer.Elapsed += new System.Timers.ElapsedEventHandler(this.AddTimedRecord);
						timer.Start();

						this.tsBtnTimerStart.Enabled		= false;
						this.tsBtnTimerStop.Enabled			= true;
						this.tsBtnTimerSettings.Enabled		= false;
						this.optionsMenuTimerStart.Enabled	= false;
						this.optionsMenuTimerStop.Enabled	= true;
						this.optionsMenuTimerSettings.Enabled	= false;

						// The grid stops reacting to clicks while records are being taken.
						dataGridView.IsClickable			= false;
						break;

					case "Options.TimerStop":
						timer.Stop();
						// Also reached from File.New, File.Open, Clear Data Table, Record Settings
						// and instrument removal, so it must work when the timer is idle too.
						timer.Elapsed -= new System.Timers.ElapsedEventHandler(this.AddTimedRecord);

						this.tsBtnTimerStart.Enabled		= true;
						this.tsBtnTimerStop.Enabled			= false;
						this.tsBtnTimerSettings.Enabled		= true;
						this.optionsMenuTimerStart.Enabled	= true;
						this.optionsMenuTimerStop.Enabled	= false;
						this.optionsMenuTimerSettings.Enabled	= true;

						// Reloading the count makes the next start take the full number of records
						// again.
						recordNumber = Convert.ToInt32(timerSetting.Number);

						dataGridView.IsClickable			= true;

						// With StopTime, the elapsed time so far is kept. Stopped after 30 s,
						// restarted later, a stamp 5 s after restart reads 35 s.
						if(timerSetting.StopTime)
							lastStopDelay = GetTotalTimeSinceFirstRecording();

						break;

					case "Options.RecordSettings":

						if(!isInstrumentsOpened)
						{
							MessageBox.Show(Strings.LKEY_92, "PelneTraEms", 
										MessageBoxButtons.OK, 
										MessageBoxIcon.Warning);

							break;
						}

							// Settings are chosen before any confirmation; Cancel leaves the table
							// untouched.
							recordSettingsForm.ShowDialog();

							if(recordSettingsForm.DialogResult != DialogResult.OK)
							{
								break;
							}

						DialogResult yesno					= System.Windows.Forms.DialogResult.Yes;

						// Only a table that already has mapped settings asks before rebuilding,
						// with No as default.
						if(!newTable)
						{
							string text						= Strings.LKEY_41;
							string caption					= Strings.LKEY_40;
							
							yesno							= MessageBox.Show(text, caption, 
								MessageBoxButtons.YesNo, MessageBoxIcon.Question, 
								MessageBoxDefaultButton.Button2, 
								MessageBoxOptions.ServiceNotification);
						}

						if(yesno != DialogResult.Yes)
							break;

						this.ProcessCommand("Options.TimerStop");

						initialTime					= 0;
						lastStartTime				= 0;
						lastStopDelay				= 0;

						// Same sizing rule as AskSettingsToRecord: at least 25 columns, more if
						// more settings are enabled.
						if(GetNumberSettingsToRecord() <= DEFAULT_NBR_COL)
						{
							this.InitGrid(DEFAULT_NBR_ROW, DEFAULT_NBR_COL);

							((PelneTraFile)fileMgr.CurrentFile).NbrCol = DEFAULT_NBR_COL;
						}
						else
						{
							this.InitGrid(DEFAULT_NBR_ROW, GetNumberSettingsToRecord());
						
							((PelneTraFile)fileMgr.CurrentFile).NbrCol = GetNumberSettingsToRecord();
						}

						// ChangeRecordSettings maps columns from 0 and AddTimeColumn then inserts
						// the time column at 0, shifting the mapped columns right.
						this.ChangeRecordSettings();
						
						if(recordSettingsForm.IsTimeDataSelected())
						{
							AddTimeColumn();

							existingTimeData = true;
						}
						else
						{
							existingTimeData = false;
						}

						dataTable.ModifySettings();
						dataTable.ModifyData();

						// The time column is 0 after the grid is rebuilt only when AddTimeColumn
						// added one.
						timeColumn = existingTimeData ? 0 : -1;

						break;

					case "Help.Contents":
							System.Windows.Forms.Help.ShowHelp( this, mHelpProvider.HelpNamespace );
						break;

					case "Help.About":
						aboutForm.ShowDialog();
						break;

					case "RaltaLia.HomePage":
						PelneTra.GetApp().OpenBrowser("http://www.raltalia.example");
						break;

					case "RaltaLia.TechSupport":
						PelneTra.GetApp().OpenEmailClient("services@raltalia.example", null, null, "", "");
						break;

					// Ids without a case are only written to the trace output.
					default:
						System.Diagnostics.Trace.WriteLine("OnMenuItemClick - Id de menu invalide : " + id);
						break;
				}
			}
			catch (Exception e)
			{
				// The exception text is shown with a translated caption.
				MessageBox.Show(e.Message, Strings.LKEY_40);
			}
		}

		/// <summary>
		/// Copies the bounding rectangle of the selection, including unselected cells inside it.
		/// Columns are separated by tab and rows by CR LF, the format Paste reads back.
		/// </summary>
		private void CopyCells()
		{
			string cell					= "";
			int firstRow				= dataGridView.SelectedCells[0].RowIndex;
			int lastRow					= dataGridView.SelectedCells[0].RowIndex;
			int firstCol				= dataGridView.SelectedCells[0].ColumnIndex;
			int lastCol					= dataGridView.SelectedCells[0].ColumnIndex;

			for (int i = 0; i < dataGridView.SelectedCells.Count; i++)
			{
				//find first and last rows
				if (dataGridView.SelectedCells[i].RowIndex < firstRow)
				{
					firstRow = dataGridView.SelectedCells[i].RowIndex;
				}
				if (dataGridView.SelectedCells[i].RowIndex > lastRow)
				{
					lastRow = dataGridView.SelectedCells[i].RowIndex;
				}

				//find first and last columns
				if (dataGridView.SelectedCells[i].ColumnIndex < firstCol)
				{
					firstCol = dataGridView.SelectedCells[i].ColumnIndex;
				}
				
				if (dataGridView.SelectedCells[i].ColumnIndex > lastCol)
				{
					lastCol = dataGridView.SelectedCells[i].ColumnIndex;
				}
			}

			// Rows and columns are walked from the smallest to the largest selected index found
			// above.
			for (int i = firstRow; i <= lastRow; i++)
			{
				for (int j = firstCol; j <= lastCol; j++)
				{
					if(dataGridView.Rows[i].Cells[j].Value != null)
					{
						cell = cell + dataGridView.Rows[i].Cells[j].Value.ToString();
					}else
					{
						// A null cell is written as a single space, so the column count per line
						// is kept: B2:C3 with C3 empty gives "b2", tab, "c2", CR LF, "b3", tab,
						// space.
						cell = cell + " ";
					}
					
					if (j != lastCol)
						cell = cell + '\t';
				}
				if (i != lastRow)
					cell = cell + '\x000D'+'\x000A';
			}

			// Replaces the clipboard contents with the tab-separated text.
			Clipboard.SetData ( DataFormats.StringFormat , cell );
		}

		private void OnBeginPrint(object sender, PrintEventArgs e)
		{
			// A non-null printMethods tells OnPrintPage that a job is running; it is cleared after
			// the last page.
			printMethods = new PrintInvoker(PrintTable);

			// Processes pending window messages before the first page is rendered.
			Application.DoEvents();
		}
		
		/// <summary>
		/// Draws the page header, clips the area below it and lets PrintTable draw one page of the
		/// grid on the UI thread. Pages continue while printMethods stays set.
		/// </summary>
		private void OnPrintPage(object sender, PrintPageEventArgs e)
		{
			//name of the current data table file
			string dataTableName = fileMgr.CurrentFile.Name;

			//define text font
			Font font = new Font("Arial", 12, FontStyle.Bold);

			//define text brush color
			SolidBrush brush = new SolidBrush(System.Drawing.Color.Black);

			// Supplies the printer's hard margins that offset the print area.
			PrinterBounds bounds = new PrinterBounds(e);

			// Falls back to the margin bounds when the visible clip is larger than the page or
			// empty.
			RectangleF printBounds;

			//Check if lower than the printable region of the page (Mono's printer graphics give an empty region)
			if((e.Graphics.VisibleClipBounds.Width > e.PageBounds.Width) || (e.Graphics.VisibleClipBounds.Height > e.PageBounds.Height) || e.Graphics.VisibleClipBounds.IsEmpty)
			{
				//Clip the width and the height
				printBounds				 = new RectangleF(  e.MarginBounds.Left + bounds.HardMarginLeft, 
									 									e.MarginBounds.Top + bounds.HardMarginTop,
																		e.MarginBounds.Width - 2 * bounds.HardMarginLeft, 
																		e.MarginBounds.Height - bounds.HardMarginTop);
			}
			else
			{
				//print the actual size of the data grid view
				printBounds				= new RectangleF(  e.MarginBounds.Left + bounds.HardMarginLeft, 
					e.MarginBounds.Top + bounds.HardMarginTop,
					e.Graphics.VisibleClipBounds.Width - 2 * bounds.HardMarginLeft, 
					e.Graphics.VisibleClipBounds.Height - bounds.HardMarginTop);
			}

			//define the strings used

			string raltalia			= "A";
			// The single-character mark is drawn only when the LVSoft font is installed. Otherwise
			// Font falls back to another family, its Name no longer matches, and a plain word is
			// drawn instead.
			Font fontLVSOFT			= new Font("LVSoft", 30, FontStyle.Regular);
			if(fontLVSOFT.Name.ToLower() != "lvsoft")
			{
				raltalia					= "RaltaLia";
			}

			// The header height is reserved so the table starts below it: the clip region begins
			// at Top + header height + 20.
			int raltaliaSize				= (int)e.Graphics.MeasureString( raltalia, fontLVSOFT).Height;

			// Mono's printer graphics (empty clip bounds) draw text 100/72 too big and too far from
			// the origin: the header is scaled back so it lands where the preview shows it.
			if(e.Graphics.VisibleClipBounds.IsEmpty)
				e.Graphics.ScaleTransform(0.72f, 0.72f);

			//create top right of the page raltalia text
			e.Graphics.DrawString( raltalia, 
									fontLVSOFT, 
									brush,
									(printBounds.Width - (e.Graphics.MeasureString(raltalia, fontLVSOFT).Width)), 
									25 );

			//create also the header of the page datatablename
			if(dataTableName.Length > 0)
			{
				e.Graphics.DrawString( dataTableName, 
								font, 
								brush,
								printBounds.Left + ( ( printBounds.Width - e.Graphics.MeasureString( dataTableName, font).Width ) / 2 ),
								printBounds.Top + 25 );
			}
			e.Graphics.ResetTransform();

			// Table height left after the header; the width is the full print width.
			int height						= (int)printBounds.Height - raltaliaSize;
			int width						= (int)printBounds.Width;

			// The container keeps the clip and transform changes made while drawing the table from
			// leaking into later drawing.
			System.Drawing.Drawing2D.GraphicsContainer container	= e.Graphics.BeginContainer();
			e.Graphics.Clip											= new Region(new RectangleF((int)printBounds.Left, 
																							(int)(printBounds.Top + raltaliaSize + 20),
																							width, 
																						    height));

			// Invoke runs PrintTable on the UI thread because it changes the grid's columns, font
			// and current cell.
			if(printMethods != null)
			{
				this.Invoke(printMethods, new object[] { e });

				//check to see if printing is complete
				if(!e.HasMorePages)
				{
					//end printing
					printMethods			= null;
				}
				if(printMethods != null)
					e.HasMorePages			= true;
			}

			e.Graphics.ResetTransform();
			e.Graphics.EndContainer(container);
			e.Graphics.ResetClip();

			font.Dispose();
			fontLVSOFT.Dispose();
			brush.Dispose();
		}

		/// <summary>
		/// Draws one page of the grid, temporarily changed for printing: a column of row numbers is
		/// inserted at the left, trailing empty columns are hidden and a larger font is set. Every
		/// change is undone after drawing.
		/// </summary>
		private void PrintTable(System.Drawing.Printing.PrintPageEventArgs e)
		{
			int nbrRow				= 0;
			// The current cell moves to the top-left before the inserted column's position and
			// count are taken from the selection.
			dataGridView.CurrentCell = dataGridView.Rows[0].Cells[0];

			// add a new column to display row index
			int colCnt								= dataGridView.SelectedCells.Count;
			DataGridViewCell cell					= new DataGridViewTextBoxCell();	// a blank template: Mono copies a template's value into the new cells
			int firstColIndex						= dataGridView.SelectedCells[0].ColumnIndex;
			int lastColIndex						= dataGridView.SelectedCells[colCnt - 1].ColumnIndex;
			int selectedCol							= Math.Abs(lastColIndex - firstColIndex) + 1;

			int columnToInsert						= (lastColIndex > firstColIndex) ? firstColIndex : lastColIndex;

			// creat new column
			for (int i = 0; i < selectedCol; i++)
			{	
				DataGridViewColumn column			= new DataGridViewColumn( cell );
				column.HeaderCell.Style.Alignment	= DataGridViewContentAlignment.MiddleCenter;
				column.DefaultCellStyle.Alignment	= DataGridViewContentAlignment.MiddleCenter;

				// insert new column within the others
				dataGridView.Columns.Insert(columnToInsert, column);
				columnsInfo.Insert(columnToInsert, new LVColumnInfo( columnToInsert ));

				// The number column's header comes from a translated string.
				dataGridView.Columns[columnToInsert].HeaderText	= Strings.LKEY_91;
			}	
			this.UpdateStatusBar( dataGridView.CurrentCell.RowIndex, dataGridView.CurrentCell.ColumnIndex );

			e.Graphics.ResetTransform();
			// Moves the origin into the clip region set by OnPrintPage, one unit in from its
			// corner.
			e.Graphics.TranslateTransform(e.Graphics.ClipBounds.Left + 1, e.Graphics.ClipBounds.Top + 1);
			dataGridViewPrint.MinimumColumnWidth			= 50;

			//set the grid's font
			Font fPrev = dataGridView.Font;
			dataGridView.Font								= new Font("Arial", 12, FontStyle.Regular, GraphicsUnit.Point);

			// Hides empty columns from the right until a column with data is found.
			for( int i = dataGridView.Columns.Count - 1 ; i >= 1; i-- )
			{
				// From the right, empty columns are hidden until one with data is found. Column 0,
				// the number column, is never hidden.
				bool colVisible								= false;

				for(int j = 0; j < dataGridView.Rows.Count; j++)
				{
					if(dataGridView.Rows[j].Cells[i].Value != null)
					{
						colVisible							= true;
						nbrRow								= j;
					}
				}
				
				// The current cell is moved to the number column before column 1 can be hidden.
				if( i == 1 )
				{
					dataGridView.CurrentCell					= dataGridView.Rows[0].Cells[0];
				}

				dataGridView.Columns[i].Visible				= colVisible;

				if(colVisible)
					break;
			}

			// Row numbers are written down to the last row that holds a value in any column.
			for(int i = 1; i < dataGridView.Columns.Count; i++)
				for(int j = nbrRow + 1; j < dataGridView.Rows.Count; j++)
					if(dataGridView.Rows[j].Cells[i].Value != null)
						nbrRow								= j;

			// Numbers go down to the last row with a value in any column. Values down to row 9 in
			// one column and row 14 in another give numbers 1 to 15.
			for(int j= 0; j <= nbrRow; j++)
			{
				dataGridView.Rows[j].Cells[0].Value				= (j+1).ToString();
			}
			
			// True while rows or columns remain for another page; OnPrintPage reads it.
			e.HasMorePages									= dataGridViewPrint.DrawDataGridView( e.Graphics );

			//set back font
			dataGridView.Font								= fPrev;

			for(int i = 0; i < dataGridView.Columns.Count; i++)
			{
				dataGridView.Columns[i].Visible				= true;
			}

			// Falls back to the top-left cell when no cell is displayed.
			dataGridView.CurrentCell						= dataGridView.FirstDisplayedCell ?? dataGridView.Rows[0].Cells[0];

			// delete previously added column
			colCnt											= dataGridView.SelectedCells.Count;
			// The removal repeats the insertion's span rule on the current selection, removing the
			// added column at the same place.
			firstColIndex									= dataGridView.SelectedCells[0].ColumnIndex;
			lastColIndex									= dataGridView.SelectedCells[colCnt - 1].ColumnIndex;
			selectedCol										= Math.Abs(lastColIndex - firstColIndex) + 1;

			columnToInsert									= (lastColIndex > firstColIndex) ? firstColIndex : lastColIndex;

			for (int i = 0; i < selectedCol; i++)
			{
				dataGridView.Columns.RemoveAt(columnToInsert);
				columnsInfo.RemoveAt(columnToInsert);
			}		

			this.UpdateStatusBar( dataGridView.CurrentCell.RowIndex, dataGridView.CurrentCell.ColumnIndex );
		}

		/// <summary>
		/// Every committed cell edit copies the grid into the file and marks the data as changed;
		/// header cells are ignored.
		/// </summary>
		private void OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			PelneTra dataTable			= PelneTra.GetApp();

			if(fileMgr != null)
			{
				// MakeFile itself does nothing while LoadFile is filling the grid.
				if(e.ColumnIndex > -1 && e.RowIndex > -1)
				{
					//make the data file modified if the user modify the grid
					this.MakeFile();
					dataTable.ModifyData();
				}
			}
		}

		/// <summary>
		/// Sets the title to the translated application name followed by " - " and the file name,
		/// through a helper that handles calls from other threads.
		/// </summary>
		private void UpdateTitleText()
		{
			if (fileMgr != null && fileMgr.CurrentFile != null)
			{
				Type descriptionType				= typeof(Strings);
				string [] keys						= {"LKEY_56"};
				string caption						= " - "+ fileMgr.CurrentFile.Name;
				string [] suffixes					= {"", caption};

				// Each key is paired with the suffix at the same position in the suffixes array.
				LVThreadSafe.SetPropertyFromResKey(this, descriptionType, keys, suffixes, "Text", null);
			}
		}

		/// <summary>
		/// Timer callback. It runs on the UI thread, the timer's SynchronizingObject.
		/// </summary>
		private void AddTimedRecord(Object source, ElapsedEventArgs e)
		{
			//Invoke the Get data request when the timer elapse
			lock( this.requests )
			{
				// Timer ticks always request a time stamp; ManageRequests still skips it when
				// there is no time column.
				this.requests.Add( true );
				this.waitRequests.Set();
			}

			//If recording number is up stop timer
			recordNumber--;
			// With Number 10, the immediate first record plus ten ticks make 11 requests before
			// the timer stops. A Number of 0 goes below zero here and never stops the timer by
			// count.
			if(recordNumber == 0)
				ProcessCommand("Options.TimerStop");
		}
		
		/// <summary>
		/// Used once by Start Timer for the immediate first record; unlike the Elapsed handler, it
		/// does not lower recordNumber.
		/// </summary>
		private void AddTimedRecord()
		{
			//Invoke the Get data request when the timer elapse
			lock( this.requests )
			{
				this.requests.Add( true );
				this.waitRequests.Set();
			}
		}
		
		/// <summary>
		/// Returns the stamp value in the current time units. The first call sets initialTime to
		/// now, so the first stamp is 0.
		/// </summary>
		private UInt32 GetTotalTimeSinceFirstRecording()
		{
			UInt32 totalTimeSinceFirstRecording		= 0;
			long currentTime;

			// Once initialTime is set, only the current time is read; the start values stay.
			if(initialTime != 0)
			{
				currentTime							= DateTime.Now.Ticks;
			}
			else
			{
				initialTime							= DateTime.Now.Ticks;
				lastStartTime						= initialTime;
				lastStopDelay						= 0;
				currentTime							= initialTime;
			}

			float factor;

			// currentTimeUnits is set by AddTimeColumn and TimerSettings; any other value counts
			// seconds.
			switch(currentTimeUnits)
			{
				case LVTimerForm.TimeUnitsEnum.Sec:
					//Convert ticks to s
					factor							= TimeSpan.TicksPerSecond;
					break;

				case LVTimerForm.TimeUnitsEnum.Min:
					//Convert ticks to min
					factor							= TimeSpan.TicksPerMinute;
					break;

				case LVTimerForm.TimeUnitsEnum.Hr:
					//Convert ticks to h
					factor							= TimeSpan.TicksPerHour;
					break;

				default:
					//Convert ticks to s
					factor							= TimeSpan.TicksPerSecond;
					break;
			}
		

			// lastStartTime moves on each start and lastStopDelay holds what was counted before,
			// so stopped time is left out.
			if(timerSetting.StopTime)
			{
				// Convert.ToUInt32 rounds to the nearest whole unit. For example, 1.5 min rounds
				// to 2.
				totalTimeSinceFirstRecording		= Convert.ToUInt32( ( currentTime - lastStartTime ) / factor + lastStopDelay);
			}
			else
			{
				// Without StopTime the stamp counts from the first stamp, pauses included.
				// Convert.ToUInt32 rounds ties to even, so 2.5 becomes 2.
				totalTimeSinceFirstRecording		= Convert.ToUInt32( ( currentTime - initialTime ) / factor);
			}
			
			return totalTimeSinceFirstRecording;
		}
		
		/// <summary>
		/// Sets the timer period in milliseconds from the dialog's integer text: "5" minutes gives
		/// 300000 ms. Units other than the three listed leave the interval unchanged.
		/// </summary>
		private void SetTimerInterval()
		{
			if (timerSetting.TimeUnits == LVTimerForm.TimeUnitsEnum.Sec) 
			{
				// int.Parse throws on text that is not a whole number; ProcessCommand's catch
				// shows it when called from a command.
				timer.Interval = int.Parse(timerSetting.Interval) * 1000;
            }
			else if (timerSetting.TimeUnits == LVTimerForm.TimeUnitsEnum.Min)
			{
				timer.Interval = int.Parse(timerSetting.Interval) * 60000;
			}
			else if (timerSetting.TimeUnits == LVTimerForm.TimeUnitsEnum.Hr) 
			{
				timer.Interval = int.Parse(timerSetting.Interval) * 3600000;
			}
		}
		
		/// <summary>
		/// Inserts the time column at index 0, sets timeColumn to 0, labels it with the timer's
		/// units, and restores the row that was current.
		/// </summary>
		private void AddTimeColumn()
		{
			// The current row is kept so the cursor returns to it after the current cell is moved
			// to the top-left.
			int row									= dataGridView.CurrentCell.RowIndex;
			this.dataGridView.CurrentCell							= this.dataGridView.Rows[0].Cells[0];

			// add a new column to display the time
			timeColumn								= 0;
			// The inserted column's position comes from the selection, taken after the current
			// cell moved to (0, 0), which puts it at index 0 as timeColumn assumes.
			int colCnt								= dataGridView.SelectedCells.Count;
			DataGridViewCell cell					= new DataGridViewTextBoxCell();	// a blank template: Mono copies a template's value into the new cells
			int firstColIndex						= dataGridView.SelectedCells[0].ColumnIndex;
			int lastColIndex						= dataGridView.SelectedCells[colCnt - 1].ColumnIndex;
			int selectedCol							= Math.Abs(lastColIndex - firstColIndex) + 1;

			int columnToInsert						= (lastColIndex > firstColIndex) ? firstColIndex : lastColIndex;

			// creat new column
			for (int i = 0; i < selectedCol; i++)
			{	
				DataGridViewColumn column			= new DataGridViewColumn( cell );
				column.HeaderCell.Style.Alignment	= DataGridViewContentAlignment.MiddleCenter;
				column.DefaultCellStyle.Alignment	= DataGridViewContentAlignment.MiddleCenter;

				// insert new column within the others
				dataGridView.Columns.Insert(columnToInsert, column);
				columnsInfo.Insert(columnToInsert, new LVColumnInfo( columnToInsert ));
			}
			
			this.UpdateStatusBar( dataGridView.CurrentCell.RowIndex, dataGridView.CurrentCell.ColumnIndex );
			this.MakeFile();

			((LVColumnInfo)columnsInfo[0]).Label			= Strings.LKEY_85;
			((LVColumnInfo)columnsInfo[0]).Unit				= timerSetting.Units;
			// Later stamps are converted with these units, matching the unit shown in the header.
			currentTimeUnits								= timerSetting.TimeUnits;
			MakeHeaderText(0);

			this.dataGridView.CurrentCell							= this.dataGridView.Rows[row].Cells[0];
		}
		
		/// <summary>
		/// Worker loop. It waits for a queued request and for the previous one's data, optionally
		/// posts a time stamp, asks the application for readings through the RecordMode setting,
		/// then removes the request.
		/// </summary>
		private void ManageRequests()
		{
			LVCommonSettings commonSettings				= PelneTra.GetApp().Module.Settings;
			
			for(;;)
			{
				// Blocks until a request is queued or the loop re-signals remaining ones.
				this.waitRequests.WaitOne();
				// Blocks until DataAdded reports that the previous request's row is complete; the
				// initial signalled state lets the first request through.
				this.waitDataAdded.WaitOne();
				
				lock( this.requests )
				{			
					// Only the head of the queue is handled; it is removed at the end of this
					// block.
					if( (bool)this.requests[0] && timeColumn != -1) 
					{
						// The grid and the timing fields belong to the UI thread, so the stamp is
						// written there, before the readings that this request asks for.
						this.BeginInvoke((MethodInvoker)delegate
						{
							// CurrentCell gives the row where the next reading will be written.
							DataGridViewCell cell	= this.dataGridView.Rows[this.dataGridView.CurrentCell.RowIndex].Cells[timeColumn];
							uint time				= this.GetTotalTimeSinceFirstRecording();
							cell.Value				= time.ToString();
						});
					}
					
					// The settings object is locked while RecordMode is set to AskData and the
					// change is reported, which is how each request asks the application for
					// readings.
					lock( commonSettings ) 
					{
						commonSettings[(int)PelneTraSettings.Setting.RecordMode].Value = PelneTraSettings.RecordMode.AskData;
						PelneTra.GetApp().ModifyData();
					}
					
					// The head is removed only after the request was sent.
					this.requests.RemoveAt(0);
				
					// One Set may cover several queued requests, so the signal is renewed while
					// entries remain.
					if(this.requests.Count > 0)
						this.waitRequests.Set();
				}
			}            
		}

		/// <summary>
		/// Runs before a cell value is committed. It flags a value typed into an empty column, or
		/// notes that the column already had values.
		/// </summary>
		private void OnCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			// IsColEmpty here sees the column before the new value is stored.
			if(dataGridView.IsColEmpty(e.ColumnIndex))
			{
				if(e.FormattedValue.ToString() != "")
				{
					this.insertColumnInGraph = true;
				}
			}
			else
			{
				this.columnEmpty = false;
			}
		}

		/// <summary>
		/// Refreshes the graph's settings when a column gains its first value or loses its last
		/// one.
		/// </summary>
		private void OnCellValidated(object sender, DataGridViewCellEventArgs e)
		{
			PelneTraModule module	= PelneTra.GetApp().Module;
			
			if(this.insertColumnInGraph)
			{
				BeginInvoke(new MethodInvoker(module.AddRecordSettingsToGraph));	// after the commit: Mono raises CellValidated before it commits the value
				this.insertColumnInGraph = false;

				return;
			}

			// A column that had values before this edit and is empty now is removed from the graph
			// settings, and the tracking flag is reset.
			if(dataGridView.IsColEmpty(e.ColumnIndex) && !this.columnEmpty)
			{
				module.AddRecordSettingsToGraph();
				this.columnEmpty = true;	
			}
		}

		/// <summary>
		/// Signatures for the self-calls made through Invoke and BeginInvoke when a method is
		/// entered from a non-UI thread, and for the print callback.
		/// </summary>
		delegate void UpdateStatusBarDelegate(int rowIndex, int colIndex);
		delegate void MethodInvoker_AddTableData(ArrayList data);
		delegate void RemoveTableSettingsDelegate(string instrument);
		delegate void DataAddedDelegate();
		delegate void PrintInvoker(System.Drawing.Printing.PrintPageEventArgs e);

		#endregion
	}
}
