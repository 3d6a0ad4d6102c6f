// Stand-in for the RaltaLia framework (the maker's shared library, not available): documents, their
// manager, and the File commands of a module form (open, save, close, recent files).
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;

using RaltaLia.Localization;

namespace RaltaLia
{
	public enum ParamId
	{
		ParamFileChanged
	}

	public class FileEventArgs : EventArgs
	{
		public int FileId;
		public ParamId Param;

		public FileEventArgs(int fileId, ParamId param)
		{
			FileId = fileId;
			Param = param;
		}
	}

	/// <summary>
	/// A document. A saved file is the document serialized through its GetObjectData.
	/// </summary>
	[Serializable]
	public class LVFile : ISerializable
	{
		protected internal int id = -1;
		private string mName = "Untitled";
		private string mExtension = "";
		private bool mModified;
		internal bool mSaved;

		public LVFile()
		{
		}

		protected LVFile(SerializationInfo info, StreamingContext ctxt)
		{
			mExtension = info.GetString("extension");
		}

		public virtual void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			info.AddValue("extension", mExtension);
		}

		public int Id
		{
			get { return id; }
		}

		/// <summary>
		/// The file's path once it is saved or opened; "Untitled" before.
		/// </summary>
		public string Name
		{
			get { return mName; }
			set { mName = value; }
		}

		public string Extension
		{
			get { return mExtension; }
			set { mExtension = value; }
		}

		public bool Modified
		{
			get { return mModified; }
			set { mModified = value; }
		}

		/// <summary>
		/// Marks the document modified.
		/// </summary>
		protected void SendFileChanged(object sender, FileEventArgs e)
		{
			mModified = true;
		}

		internal void Write(string fileName)
		{
			using (FileStream stream = new FileStream(fileName, FileMode.Create))
				new BinaryFormatter().Serialize(stream, this);
			mName = fileName;
			mModified = false;
			mSaved = true;
		}

		/// <summary>
		/// Reads a saved document; a file that is not one goes to the static OpenOldFile of
		/// oldFileType. Null when neither can read it.
		/// </summary>
		internal static LVFile Read(string fileName, Type oldFileType)
		{
			LVFile file = null;
			try
			{
				using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
					file = new BinaryFormatter().Deserialize(stream) as LVFile;
			}
			catch (Exception)
			{
			}
			try
			{
				if (file == null)
					file = (LVFile)oldFileType.GetMethod("OpenOldFile").Invoke(null, new object[] { fileName });
			}
			catch (Exception)
			{
			}
			if (file != null)
			{
				file.mName = fileName;
				file.mModified = false;
				file.mSaved = true;
			}
			return file;
		}
	}

	/// <summary>
	/// Reads strings written by an MFC CArchive.
	/// </summary>
	public class LVMFCStringReader
	{
		/// <summary>
		/// A CString: its length (a byte, or 0xFF then a ushort, or 0xFFFF then a uint; a 0xFFFE
		/// ushort first marks UTF-16 text), then its characters.
		/// </summary>
		public static string ReadCString(BinaryReader reader)
		{
			bool unicode = false;
			long length = reader.ReadByte();
			if (length == 0xFF)
			{
				length = reader.ReadUInt16();
				if (length == 0xFFFE)
				{
					unicode = true;
					length = reader.ReadByte();
					if (length == 0xFF)
						length = reader.ReadUInt16();
				}
				if (length == 0xFFFF)
					length = reader.ReadUInt32();
			}
			if (unicode)
				return Encoding.Unicode.GetString(reader.ReadBytes((int)length * 2));
			return Encoding.GetEncoding(1252).GetString(reader.ReadBytes((int)length));
		}
	}

	/// <summary>
	/// The open documents by id, and the current one.
	/// </summary>
	public class LVFileManager
	{
		private Hashtable mFiles = new Hashtable();
		private int mNextId;
		private int mCurrentId = -1;

		public string NewFileDefaultExt { get; set; }

		public LVFile this[int id]
		{
			get { return (LVFile)mFiles[id]; }
		}

		public int CurrentID
		{
			get { return mCurrentId; }
			set { mCurrentId = value; }
		}

		public LVFile CurrentFile
		{
			get { return this[mCurrentId]; }
		}

		internal int Add(LVFile file)
		{
			file.id = mNextId++;
			mFiles[file.id] = file;
			mCurrentId = file.id;
			return file.id;
		}

		internal void Remove(int id)
		{
			mFiles.Remove(id);
			if (mCurrentId == id)
				mCurrentId = -1;
		}

		public void CloseAll()
		{
			mFiles.Clear();
			mCurrentId = -1;
		}
	}
}

namespace RaltaLia.Windows.Forms
{
	/// <summary>
	/// Module form with documents: New, Open, Save, Save As, Close and the recent files.
	/// </summary>
	public class LVFileModuleForm : LVModuleForm
	{
		private MenuItem mMRUMenuItem;
		protected Type defaultFileType;

		public string BrowserFilter { get; set; }
		public string BrowserDefaultExt { get; set; }

		/// <summary>
		/// The menu item under which the files opened or saved are kept, newest first, also
		/// between runs.
		/// </summary>
		public MenuItem MRUMenuItem
		{
			get { return mMRUMenuItem; }
			set { mMRUMenuItem = value; }
		}

		protected virtual void Initialize()
		{
		}

		/// <summary>
		/// Makes the file the current document. An empty list of recent files (a new run) first
		/// gets back the one kept beside the module's settings.
		/// </summary>
		protected int NewFile(LVFileManager fileMgr, LVFile file)
		{
			if (mMRUMenuItem.MenuItems.Count == 0)
			{
				Hashtable files = RecentFiles.Read();
				for (int i = files.Count - 1; i >= 0; i--)
					AddRecentFile(fileMgr, (string)files[i], false);
			}
			return fileMgr.Add(file);
		}

		/// <summary>
		/// Asks for a file and makes it the current document. Returns its id, -1 when the file
		/// can't be read, -2 when cancelled.
		/// </summary>
		protected int OpenFile(LVFileManager fileMgr)
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Filter = BrowserFilter;
			dialog.DefaultExt = BrowserDefaultExt;
			if (dialog.ShowDialog(this) != DialogResult.OK)
				return -2;
			return OpenFile(fileMgr, dialog.FileName);
		}

		private int OpenFile(LVFileManager fileMgr, string fileName)
		{
			LVFile file = LVFile.Read(fileName, defaultFileType);
			if (file == null)
				return -1;
			AddRecentFile(fileMgr, fileName);
			return fileMgr.Add(file);
		}

		/// <summary>
		/// Opens a recent file in place of the current document, which is offered for saving
		/// first. Returns its id, -1 when it can't be read (shown with the message of File > Open),
		/// -2 when cancelled.
		/// </summary>
		protected virtual int OpenRecentFile(LVFileManager fileMgr, string fileName)
		{
			int prevId = fileMgr.CurrentID;
			int id = OpenFile(fileMgr, fileName);
			if (id == -1)
				MessageBox.Show(LVLanguage.GetText("LKEY_84", GetType().Assembly), LVLanguage.GetText("LKEY_56", GetType().Assembly),
					MessageBoxButtons.OK, MessageBoxIcon.Hand);
			if (id >= 0 && CloseFileWithResult(fileMgr, prevId) == DialogResult.Cancel)
			{
				CloseFile(fileMgr, id);
				fileMgr.CurrentID = prevId;
				return -2;
			}
			return id;
		}

		/// <summary>
		/// Saves the document; one never saved goes to SaveFileAs. False when not saved.
		/// </summary>
		protected bool SaveFile(LVFileManager fileMgr, int id)
		{
			if (!fileMgr[id].mSaved)
				return SaveFileAs(fileMgr, id);
			fileMgr[id].Write(fileMgr[id].Name);
			AddRecentFile(fileMgr, fileMgr[id].Name);
			return true;
		}

		protected bool SaveFileAs(LVFileManager fileMgr, int id)
		{
			SaveFileDialog dialog = new SaveFileDialog();
			dialog.Filter = BrowserFilter;
			dialog.DefaultExt = BrowserDefaultExt;
			dialog.FileName = fileMgr[id].Name;
			if (dialog.ShowDialog(this) != DialogResult.OK)
				return false;
			fileMgr[id].Write(dialog.FileName);
			AddRecentFile(fileMgr, dialog.FileName);
			return true;
		}

		protected void CloseFile(LVFileManager fileMgr, int id)
		{
			fileMgr.Remove(id);
		}

		/// <summary>
		/// Closes the document; a modified one is first offered for saving (Yes, No, Cancel).
		/// Cancel, or a save that did not happen, keeps it open.
		/// </summary>
		protected DialogResult CloseFileWithResult(LVFileManager fileMgr, int id)
		{
			DialogResult result = DialogResult.No;
			if (fileMgr[id] != null && fileMgr[id].Modified)
			{
				result = MessageBox.Show(this, "Save the changes to " + fileMgr[id].Name + "?", Text,
					MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if (result == DialogResult.Yes && !SaveFile(fileMgr, id))
					result = DialogResult.Cancel;
				if (result == DialogResult.Cancel)
					return result;
			}
			CloseFile(fileMgr, id);
			return result;
		}

		/// <summary>
		/// Puts the file at the top of the recent files and, unless they are being read back, keeps
		/// the list beside the module's settings.
		/// </summary>
		private void AddRecentFile(LVFileManager fileMgr, string fileName, bool keep = true)
		{
			if (mMRUMenuItem == null)
				return;
			foreach (MenuItem item in mMRUMenuItem.MenuItems)
			{
				if (item.Text == fileName)
				{
					mMRUMenuItem.MenuItems.Remove(item);
					break;
				}
			}
			MenuItem recent = new MenuItem(fileName);
			recent.Click += delegate { OpenRecentFile(fileMgr, fileName); };
			mMRUMenuItem.MenuItems.Add(0, recent);
			if (!keep)
				return;
			Hashtable files = new Hashtable();
			for (int i = 0; i < mMRUMenuItem.MenuItems.Count; i++)
				files[i] = mMRUMenuItem.MenuItems[i].Text;
			RecentFiles.Write(files);
		}

		private LVXmlSettingsPersistor RecentFiles
		{
			get { return new LVXmlSettingsPersistor(GetType().Assembly.GetName().Name + ".RecentFiles"); }
		}
	}
}
