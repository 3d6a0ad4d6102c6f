// Stand-in for the RaltaLia framework (the maker's shared library, not available): the application,
// the instrument, the module and how a module starts and links to another instrument over .NET
// Remoting.
using System;
using System.Collections;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Threading;
using System.Windows.Forms;

using RaltaLia.AcqInterfaces;

namespace RaltaLia
{
	/// <summary>
	/// An application: one instance for each type, found again through GetApp.
	/// </summary>
	public class LVApp : MarshalByRefObject
	{
		private static Hashtable mApps = new Hashtable();
		protected Form mMainForm;
		protected LVCommonSettings mSettings;
		private IntPtr mWndParent;

		public LVApp(string ahMainWnd)
		{
			long handle;
			long.TryParse(ahMainWnd, out handle);
			mWndParent = (IntPtr)handle;
			lock (mApps)
				mApps[GetType()] = this;
		}

		/// <summary>
		/// The instance made for the type; null when there is none.
		/// </summary>
		public static LVApp GetApp(Type type)
		{
			lock (mApps)
				return type == null ? null : (LVApp)mApps[type];
		}

		public Form MainForm
		{
			get { return mMainForm; }
		}

		public LVCommonSettings Settings
		{
			get { return mSettings; }
		}

		/// <summary>
		/// The window handle the application was started with.
		/// </summary>
		public IntPtr GetWndParent()
		{
			return mWndParent;
		}

		/// <summary>
		/// Hands the address over to the user's browser.
		/// </summary>
		public void OpenBrowser(string url)
		{
			Process.Start(url);
		}

		/// <summary>
		/// Hands a new message over to the user's mail client.
		/// </summary>
		public void OpenEmailClient(string to, string cc, string bcc, string subject, string body)
		{
			Process.Start("mailto:" + to + "?cc=" + Uri.EscapeDataString(cc ?? "") + "&bcc=" + Uri.EscapeDataString(bcc ?? "")
				+ "&subject=" + Uri.EscapeDataString(subject) + "&body=" + Uri.EscapeDataString(body));
		}

		/// <summary>
		/// Remote references to the application never expire.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}
	}

	/// <summary>
	/// An instrument program, started by a host whose factory it is given.
	/// </summary>
	public class LVInstrument : LVApp
	{
		protected IFactory mAcqFactory;

		public LVInstrument(IFactory acqFactory, string ahMainWnd)
			: base(ahMainWnd)
		{
			mAcqFactory = acqFactory;
		}

		/// <summary>
		/// Stops serving this instrument to other programs.
		/// </summary>
		public virtual void Dispose()
		{
			RemotingServices.Disconnect(this);
		}
	}

	/// <summary>
	/// An instrument type a module can start and link to, with the remote objects it got from it.
	/// </summary>
	public class KnownInstrumentType
	{
		public Type Type;
		public string Name;
		public ArrayList RemoteObjects = new ArrayList();

		/// <summary>
		/// The interfaces created in the instrument's program, in this order.
		/// </summary>
		public Type[] Interfaces = { typeof(IWindowsFormProxy), typeof(IInstrument) };

		public KnownInstrumentType(Type type)
		{
			Type = type;
			Name = type.Name;
		}
	}

	public class KnownInstrumentTypeList : ArrayList
	{
		public KnownInstrumentType this[string name]
		{
			get
			{
				foreach (KnownInstrumentType type in this)
				{
					if (type.Name == name)
						return type;
				}
				return null;
			}
		}
	}

	/// <summary>
	/// Receives the events of linked instruments and passes them to its module.
	/// </summary>
	public class LVInstrumentEventSink : MarshalByRefObject
	{
		private LVModule mModule;

		public LVInstrumentEventSink(LVModule module)
		{
			mModule = module;
		}

		public void OnInstrumentClosing(LVInstrumentEventArgs e)
		{
			mModule.OnInstrumentClosing(e);
		}

		public void OnInstrumentLoaded(LVInstrumentEventArgs e)
		{
			mModule.OnInstrumentLoaded(e);
		}

		public void OnDataTableModifyingSettings(LVInstrumentEventArgs e)
		{
			mModule.OnDataTableModifyingSettings(e);
		}

		public void OnDataTableModifyingData(LVInstrumentEventArgs e)
		{
			mModule.OnDataTableModifyingData(e);
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}
	}

	/// <summary>
	/// A module: its form, its settings, and the other instruments it starts and links to.
	/// </summary>
	public abstract class LVModule
	{
		protected LVCommonSettings mSettings;
		protected KnownInstrumentTypeList mKnownInstruments = new KnownInstrumentTypeList();
		protected LVInstrumentEventSink mInstrumentEventSink;
		protected bool mRemotingInitializationInProgress;

		public LVModule()
		{
			mInstrumentEventSink = new LVInstrumentEventSink(this);
		}

		public abstract Form ModuleForm { get; }

		/// <summary>
		/// The port on which this program serves its factory.
		/// </summary>
		public abstract int ClientPort { get; }

		public LVCommonSettings Settings
		{
			get { return mSettings; }
		}

		public virtual void Dispose()
		{
		}

		protected abstract void InitializeAcq();

		protected abstract void InitRemotingRelationship(Type[] types, string knownInstrumentName, string channelUri);

		protected internal abstract void OnInstrumentClosing(LVInstrumentEventArgs e);

		protected internal abstract void OnInstrumentLoaded(LVInstrumentEventArgs e);

		protected internal abstract void OnDataTableModifyingSettings(LVInstrumentEventArgs e);

		protected internal abstract void OnDataTableModifyingData(LVInstrumentEventArgs e);

		private static bool Serves(int port)
		{
			try
			{
				new TcpClient("localhost", port).Close();
				return true;
			}
			catch (SocketException)
			{
				return false;
			}
		}

		/// <summary>
		/// Starts the instrument's program with this program's factory URI, its window handle and
		/// a free local port, then links to it from a worker thread. One already linked is shown
		/// instead.
		/// </summary>
		public void StartInstrument(Type type)
		{
			KnownInstrumentType known = mKnownInstruments[type.Name];
			lock (mKnownInstruments)
			{
				if (known.RemoteObjects.Count > 0)
				{
					foreach (object o in known.RemoteObjects)
					{
						if (o is IWindowsFormProxy)
						{
							((IWindowsFormProxy)o).Show();
							((IWindowsFormProxy)o).Activate();
						}
					}
					return;
				}
				if (mRemotingInitializationInProgress)
					return;
				mRemotingInitializationInProgress = true;
			}

			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();

			string arguments = "tcp://localhost:" + ClientPort + "/" + RemotingConfiguration.GetRegisteredWellKnownServiceTypes()[0].ObjectUri
				+ " " + ModuleForm.Handle + " " + port;
			if (Type.GetType("Mono.Runtime") != null)
				Process.Start("mono", "\"" + type.Assembly.Location + "\" " + arguments);
			else
				Process.Start(type.Assembly.Location, arguments);

			string channelUri = "tcp://localhost:" + port + "/" + type.Name + "Factory.rem";
			Thread thread = new Thread(delegate()
			{
				// A refused connection fails at once here, so wait until the program serves.
				for (int i = 0; i < 300 && !Serves(port); i++)
					Thread.Sleep(100);
				InitRemotingRelationship(known.Interfaces, known.Name, channelUri);
			});
			thread.IsBackground = true;
			thread.Start();
		}
	}

	/// <summary>
	/// A module with documents.
	/// </summary>
	public abstract class LVFileModule : LVModule
	{
		private LVFileManager mFileManager = new LVFileManager();

		public LVFileManager FileManager
		{
			get { return mFileManager; }
		}

		public override void Dispose()
		{
			mFileManager.CloseAll();
			base.Dispose();
		}
	}
}
