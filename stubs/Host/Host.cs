// Stand-in for the RaltaLia host program (not available here): starts PelneTra.exe as a host starts an
// instrument, links to it over .NET Remoting, feeds it one instrument's readings from a file and
// turns commands read on standard input into the table's proxy calls.
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using RaltaLia;
using RaltaLia.AcqInterfaces;

namespace RaltaLia.Host
{
	/// <summary>
	/// Receives the table's events in the host.
	/// </summary>
	public class HostEventSink : MarshalByRefObject
	{
		/// <summary>
		/// Answered on another thread: the table holds its locks while it raises AskingData.
		/// </summary>
		public void OnAskingData(LVInstrumentEventArgs e)
		{
			new Thread(new ThreadStart(Host.AnswerData)).Start();
		}

		public void OnClosing(LVInstrumentEventArgs e)
		{
			Host.OnTableClosing();
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}
	}

	/// <summary>
	/// Usage: Host.exe READINGS-FILE [TABLE-PORT]
	/// </summary>
	public class Host
	{
		private static HostReadings mReadings;
		private static IDataTable mTable;
		private static IDataTableProxy mProxy;
		private static HostEventSink mSink = new HostEventSink();
		private static Process mTableProcess;
		private static bool mTableClosed;

		static int Main(string[] args)
		{
			if (args.Length < 1)
			{
				Console.WriteLine("usage: mono Host.exe READINGS-FILE [TABLE-PORT]");
				return 2;
			}
			try
			{
				mReadings = new HostReadings(args[0]);
			}
			catch (Exception e)
			{
				Console.WriteLine(args[0] + ": " + e.Message);
				return 1;
			}
			int tablePort = args.Length > 1 ? Convert.ToInt32(args[1]) : 9100;

			// Our own channel, on any free port, receives the table's events.
			IDictionary channelProperty = new Hashtable();
			channelProperty["name"] = "RaltaLia.Host.Channel";
			channelProperty["port"] = 0;
			channelProperty["rejectRemoteRequests"] = true;
			BinaryServerFormatterSinkProvider serverChannelProvider = new BinaryServerFormatterSinkProvider();
			serverChannelProvider.TypeFilterLevel = TypeFilterLevel.Full;
			TcpChannel channel = new TcpChannel(channelProperty, new BinaryClientFormatterSinkProvider(), serverChannelProvider);
			ChannelServices.RegisterChannel(channel, false);
			int hostPort = new Uri(channel.GetUrlsForUri("HostFactory.rem")[0]).Port;

			// Start the table as a host starts an instrument: host factory URI, host window, table port.
			string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PelneTra.exe");
			string arguments = "tcp://localhost:" + hostPort + "/HostFactory.rem 0 " + tablePort;
			ProcessStartInfo info = Type.GetType("Mono.Runtime") != null
				? new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments)
				: new ProcessStartInfo(exe, arguments);
			info.UseShellExecute = false;
			mTableProcess = Process.Start(info);
			Console.WriteLine("host: started " + exe + " " + arguments);

			IFactory factory = (IFactory)Activator.GetObject(typeof(IFactory), "tcp://localhost:" + tablePort + "/PelneTraFactory.rem");
			mTable = (IDataTable)Connect(factory, typeof(IInstrument));
			mProxy = mTable == null ? null : (IDataTableProxy)Connect(factory, typeof(IWindowsFormProxy));
			if (mProxy == null)
			{
				Console.WriteLine("host: the table did not answer on port " + tablePort);
				if (!mTableProcess.HasExited)
					mTableProcess.Kill();
				return 1;
			}
			mTable.AskingData += new InstrumentAskingHandler(mSink.OnAskingData);
			mTable.Closing += new InstrumentClosingHandler(mSink.OnClosing);
			Console.WriteLine("host: linked to the table");
			Run("add");

			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (line.Trim() != "")
					Run(line.Trim());
			}
			// No more commands: serve the table until it closes.
			mTableProcess.WaitForExit();
			return 0;
		}

		/// <summary>
		/// Asks the table's factory for an object until the table answers, up to 30 s.
		/// </summary>
		private static object Connect(IFactory factory, Type type)
		{
			DateTime end = DateTime.Now.AddSeconds(30);
			while (DateTime.Now < end && !mTableProcess.HasExited)
			{
				try
				{
					object instance = factory.CreateInstance(type, null);
					if (instance != null)
						return instance;
				}
				catch (Exception)
				{
				}
				Thread.Sleep(500);
			}
			return null;
		}

		private static void Run(string command)
		{
			string[] words = command.Split(new char[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
			string argument = words.Length > 1 ? words[1].Trim() : "";
			try
			{
				switch (words[0])
				{
					case "record":
						mProxy.RecordData();
						Console.WriteLine("record: asked");
						break;
					case "remove":
						mProxy.RemoveTableSettings(mReadings.Serial);
						Console.WriteLine("remove: " + mReadings.Serial + " removed");
						break;
					case "add":
						mProxy.AddTableSetting(mReadings.Serial, mReadings.Name, mReadings.Settings);
						Console.WriteLine("add: " + mReadings.Serial + " (" + mReadings.Name + ") with " + mReadings.Settings.Count + " items");
						break;
					case "language":
						((IWindowsFormProxy)mProxy).SetLanguage(argument);
						Console.WriteLine("language: " + argument);
						break;
					case "save":
						IEmsSerializable settings = ((ISerializableProxy)mProxy).GetSettings();
						using (FileStream stream = File.Create(argument))
							new BinaryFormatter().Serialize(stream, settings);
						Console.WriteLine("save: settings written to " + argument);
						break;
					case "load":
						object loaded;
						using (FileStream stream = File.OpenRead(argument))
							loaded = new BinaryFormatter().Deserialize(stream);
						// As a host restoring a table: its instrument is taken away, the settings
						// are set, then it is added again and the table matches it to them.
						// Remove and SetSettings are queued on the table's thread; an empty
						// AddTableData runs there after them, so the add comes last.
						mProxy.RemoveTableSettings(mReadings.Serial);
						((ISerializableProxy)mProxy).SetSettings((IEmsSerializable)loaded);
						mProxy.AddTableData(new ArrayList());
						mProxy.AddTableSetting(mReadings.Serial, mReadings.Name, mReadings.Settings);
						Console.WriteLine("load: settings read from " + argument);
						break;
					case "show":
						((IWindowsFormProxy)mProxy).Show();
						Console.WriteLine("show: done");
						break;
					case "activate":
						((IWindowsFormProxy)mProxy).Activate();
						Console.WriteLine("activate: done");
						break;
					case "close":
						((IWindowsFormProxy)mProxy).Close();
						Console.WriteLine("close: asked");
						break;
					case "quit":
						mTable.AskingData -= new InstrumentAskingHandler(mSink.OnAskingData);
						mTable.Closing -= new InstrumentClosingHandler(mSink.OnClosing);
						Console.WriteLine("quit");
						Environment.Exit(0);
						break;
					default:
						Console.WriteLine("unknown command: " + words[0] + " (record, remove, add, language NAME, save FILE, load FILE, show, activate, close, quit)");
						break;
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(words[0] + ": error: " + e.Message);
			}
		}

		/// <summary>
		/// Sends the next row of readings to the table.
		/// </summary>
		internal static void AnswerData()
		{
			int rowNumber;
			ArrayList data = mReadings.NextRow(out rowNumber);
			try
			{
				mProxy.AddTableData(data);
				mProxy.DataAdded();
				string line = "data: row " + rowNumber + ":";
				foreach (LVRecordData reading in data)
					line += " " + reading.Item + "=" + Convert.ToString(reading.Data, System.Globalization.CultureInfo.InvariantCulture);
				Console.WriteLine(line);
			}
			catch (Exception e)
			{
				Console.WriteLine("data: error: " + e.Message);
			}
		}

		/// <summary>
		/// The table raises Closing as it closes: report it once, and leave when its process has
		/// ended (leaving at once would fail the table's call).
		/// </summary>
		internal static void OnTableClosing()
		{
			lock (mSink)
			{
				if (mTableClosed)
					return;
				mTableClosed = true;
			}
			Console.WriteLine("host: the table closed");
			new Thread(delegate()
			{
				mTableProcess.WaitForExit(10000);
				Environment.Exit(0);
			}).Start();
		}
	}
}
