using System;
using System.Collections;
using System.Threading;
using RaltaLia;
using RaltaLia.AcqInterfaces;

namespace PelneTra.Tests
{
	/// <summary>
	/// Links to the table through PelneTraFactory as a host does, and answers each AskingData with
	/// the next row of its readings.
	/// </summary>
	public class TestHost : MarshalByRefObject
	{
		public IDataTable Table;
		public IWindowsFormProxy Proxy;
		public double[][] Rows = { new[] { 1.25, 3.5 }, new[] { 1.3, 3.61 }, new[] { 1.41, 3.72 } };
		public int Asked;

		public TestHost()
		{
			IFactory factory = (IFactory)Activator.GetObject(typeof(IFactory), "tcp://localhost:" + TableFixture.Port + "/PelneTraFactory.rem");
			Table = (IDataTable)factory.CreateInstance(typeof(IInstrument), null);
			Proxy = (IWindowsFormProxy)factory.CreateInstance(typeof(IWindowsFormProxy), null);
			Table.AskingData += new InstrumentAskingHandler(OnAskingData);
		}

		public IDataTableProxy DataTable
		{
			get { return (IDataTableProxy)Proxy; }
		}

		public void AddSettings()
		{
			ArrayList settings = new ArrayList();
			settings.Add(new LVRecordSetting("DMM-1", "V1", "DC", "mV"));
			settings.Add(new LVRecordSetting("DMM-1", "V2", "DC", "V"));
			DataTable.AddTableSetting("DMM-1", "Voltmeter", settings);
		}

		public void OnAskingData(LVInstrumentEventArgs e)
		{
			double[] row = Rows[Asked++ % Rows.Length];
			ThreadPool.QueueUserWorkItem(delegate
			{
				ArrayList data = new ArrayList();
				data.Add(new LVRecordData("DMM-1", "V1", row[0]));
				data.Add(new LVRecordData("DMM-1", "V2", row[1]));
				DataTable.AddTableData(data);
				DataTable.DataAdded();
			});
		}

		public void Detach()
		{
			Table.AskingData -= new InstrumentAskingHandler(OnAskingData);
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}

		/// <summary>
		/// Waits until the condition holds, or fails after 20 seconds.
		/// </summary>
		public static void WaitFor(Func<bool> condition)
		{
			for (int i = 0; i < 200 && !condition(); i++)
				Thread.Sleep(100);
			Xunit.Assert.True(condition(), "timed out");
		}
	}

	/// <summary>
	/// Tests that run with a host linked to a fresh table; the host's instrument is removed after.
	/// </summary>
	public class HostedTests : IDisposable
	{
		protected TableFixture mTable;
		protected TestHost mHost;

		public HostedTests(TableFixture table)
		{
			mTable = table;
			mHost = new TestHost();
			mTable.NewTable();
		}

		public void Dispose()
		{
			mHost.Detach();
			mHost.DataTable.RemoveTableSettings("DMM-1");
			TestHost.WaitFor(() => !(bool)mTable.Get(() => TableFixture.Field(mTable.Form, "isInstrumentsOpened")));
		}
	}
}
