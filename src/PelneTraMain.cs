using System;
using System.Windows.Forms;

namespace RaltaLia.Instruments.PelneTra
{
	/// <summary>
	/// The data table module of this program: it creates the main form and serves on ClientPort.
	/// </summary>
	public class PelneTraMainModule : PelneTraModule
	{
		private int mClientPort;

		public PelneTraMainModule(IntPtr hParent, int clientPort)
			: base(hParent, new PelneTraModuleSettings())
		{
			mClientPort = clientPort;
			moduleForm = new PelneTraModuleForm(hParent);
		}

		public override Form ModuleForm
		{
			get { return moduleForm; }
		}

		public override int ClientPort
		{
			get { return mClientPort; }
		}
	}

	public class PelneTraMain
	{
		/// <summary>
		/// Starts the table as a host starts an instrument: PelneTra.exe [host factory URI]
		/// [host window handle] [port to serve PelneTraFactory on]. Each has a default, so the
		/// table also starts alone.
		/// </summary>
		[STAThread]
		public static void Main(string[] args)
		{
			string uri = args.Length > 0 ? args[0] : "tcp://localhost:9099/HostFactory.rem";
			string ahMainWnd = args.Length > 1 ? args[1] : "0";
			int port = args.Length > 2 ? Convert.ToInt32(args[2]) : 9100;

			PelneTraMainModule module = new PelneTraMainModule((IntPtr)Convert.ToInt64(ahMainWnd), port);
			PelneTra dataTable = new PelneTra(module, uri, ahMainWnd);
			dataTable.run();
		}
	}
}
