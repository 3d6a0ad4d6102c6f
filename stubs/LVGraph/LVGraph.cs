// Stand-in for the graph instrument (LVGraph, a separate RaltaLia program not available here): serves
// its factory over .NET Remoting, raises Loaded and Closing, and lists what the table sends it.
using System;
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using RaltaLia;
using RaltaLia.AcqInterfaces;

namespace RaltaLia.Instruments.LVGraph
{
	/// <summary>
	/// The graph instrument as the table sees it: raises Loaded once the table has subscribed and
	/// Closing when the window closes.
	/// </summary>
	public class LVGraph : MarshalByRefObject, IInstrument
	{
		internal static LVGraph mInstance;
		internal static LVGraphForm mForm;

		private bool mLoadedRaised;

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
			add
			{
				loadedHandler += value;
				// Raised on another thread, so the table's subscribing call returns first.
				if (!mLoadedRaised)
				{
					mLoadedRaised = true;
					new Thread(new ThreadStart(RaiseLoaded)).Start();
				}
			}
			remove{ loadedHandler -= value;}
		}
		#endregion Events

		/// <summary>
		/// Keeps this remoted object alive for as long as the process runs.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}

		private void RaiseLoaded()
		{
			// The table adds this object to its list right after subscribing: give it that moment.
			Thread.Sleep(200);
			InstrumentLoadedHandler handler = loadedHandler;
			try
			{
				if (handler != null) handler(new LVInstrumentEventArgs(this));
			}
			catch (Exception e)
			{
				Console.WriteLine("Loaded: " + e.Message);
			}
		}

		internal void OnFormClosed(object sender, FormClosedEventArgs e)
		{
			InstrumentClosingHandler handler = closingHandler;
			try
			{
				if (handler != null) handler(new LVInstrumentEventArgs(this));
			}
			catch (Exception exc)
			{
				// The table may be gone already.
				Console.WriteLine("Closing: " + exc.Message);
			}
		}

		/// <summary>
		/// Usage: LVGraph.exe [table factory URI] [table window handle] [port]
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			string tableUri = args.Length > 0 ? args[0] : "";
			int port = args.Length > 2 ? Convert.ToInt32(args[2]) : 9200;

			mInstance = new LVGraph();
			mForm = new LVGraphForm();
			mForm.FormClosed += new FormClosedEventHandler(mInstance.OnFormClosed);
			// The handle must exist before remote calls are marshalled to the form's thread.
			IntPtr handle = mForm.Handle;

			IDictionary channelProperty = new Hashtable();
			channelProperty["name"] = typeof(LVGraph).FullName + ".Channel";
			channelProperty["port"] = port;
			channelProperty["rejectRemoteRequests"] = true;
			BinaryServerFormatterSinkProvider serverChannelProvider = new BinaryServerFormatterSinkProvider();
			serverChannelProvider.TypeFilterLevel = TypeFilterLevel.Full;
			ChannelServices.RegisterChannel(new TcpChannel(channelProperty, new BinaryClientFormatterSinkProvider(), serverChannelProvider), false);
			RemotingConfiguration.RegisterWellKnownServiceType(typeof(LVGraphFactory), "LVGraphFactory.rem", WellKnownObjectMode.Singleton);

			Console.WriteLine("LVGraph: serving tcp://localhost:" + port + "/LVGraphFactory.rem for " + tableUri);
			Application.Run(mForm);
		}
	}

	/// <summary>
	/// Hands out the graph instrument and its form proxy.
	/// </summary>
	public sealed class LVGraphFactory : MarshalByRefObject, IFactory
	{
		public object CreateInstance(Type interfaceType, object[] args)
		{
			switch (interfaceType.Name)
			{
				case "IInstrument":
					return LVGraph.mInstance;

				case "IWindowsFormProxy":
					return new LVGraphFormProxy(LVGraph.mForm);

				default:
					throw new Exception("Unknown type " + interfaceType.FullName);
			}
		}

		public object GetInstanceOf(Type type)
		{
			throw new NotImplementedException();
		}

		public object CreateMultiInstance(Type type, int index, object[] args)
		{
			throw new NotImplementedException();
		}

		public object GetMultiInstanceOf(Type type, int index)
		{
			throw new NotImplementedException();
		}

		public int GetNbInstance(Type type)
		{
			throw new NotImplementedException();
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}
	}
}
