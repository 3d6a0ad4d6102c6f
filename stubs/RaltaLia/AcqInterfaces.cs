// Stand-in for the RaltaLia framework (the maker's shared library, not available): the interfaces
// and data types that instruments exchange over .NET Remoting.
using System;
using System.Collections;

namespace RaltaLia.AcqInterfaces
{
	public delegate void InstrumentClosingHandler(LVInstrumentEventArgs e);
	public delegate void InstrumentLoadedHandler(LVInstrumentEventArgs e);
	public delegate void InstrumentAskingHandler(LVInstrumentEventArgs e);
	public delegate void InstrumentModifyingSettingsHandler(LVInstrumentEventArgs e);
	public delegate void InstrumentModifyingHandler(LVInstrumentEventArgs e);

	/// <summary>
	/// Served by each instrument program as a well-known singleton; hands out its remote objects.
	/// </summary>
	public interface IFactory
	{
		object CreateInstance(Type interfaceType, object[] args);
		object GetInstanceOf(Type type);
		object CreateMultiInstance(Type type, int index, object[] args);
		object GetMultiInstanceOf(Type type, int index);
		int GetNbInstance(Type type);
	}

	public interface IInstrument
	{
		event InstrumentClosingHandler Closing;
		event InstrumentLoadedHandler Loaded;
	}

	public interface IDataTable : IInstrument
	{
		event InstrumentAskingHandler AskingData;
		event InstrumentModifyingSettingsHandler ModifyingSettings;
		event InstrumentModifyingHandler ModifyingData;
	}

	public interface IGraphProxy
	{
		void AddGraphSetting(ArrayList setting, ArrayList units);
		void AddGraphData(ArrayList data);
	}

	public interface IInitializable
	{
	}
}

namespace RaltaLia
{
	public interface IEmsSerializable
	{
	}

	public interface IWindowsFormProxy
	{
		void Close();
		void SetLanguage(string language);
		void Show();
		void Activate();
	}

	public interface IDataTableProxy
	{
		void AddTableSetting(string instrument, string instrumentName, ArrayList setting);
		void RemoveTableSettings(string instrument);
		void AddTableData(ArrayList data);
		void DataAdded();
		void RecordData();
	}

	public interface ISerializableProxy
	{
		IEmsSerializable GetSettings();
		void SetSettings(IEmsSerializable settings);
	}

	/// <summary>
	/// Carries the type of the instrument that raised the event; the receiving side loads that type.
	/// </summary>
	[Serializable]
	public class LVInstrumentEventArgs : EventArgs
	{
		private Type mInstrumentType;

		public LVInstrumentEventArgs(object instrument)
		{
			mInstrumentType = instrument.GetType();
		}

		public Type InstrumentType
		{
			get { return mInstrumentType; }
		}
	}

	/// <summary>
	/// One item an instrument can record: which table column it feeds and whether it is chosen.
	/// </summary>
	[Serializable]
	public class LVRecordSetting
	{
		public string Instrument = "";
		public string Item = "";
		public string Mode = "";
		public string Unit = "";
		public string Description = "";
		public string Input = "";
		public int ColNumber = -1;
		public bool Enabled;

		public LVRecordSetting()
		{
		}

		public LVRecordSetting(string instrument, string item, string mode, string unit)
		{
			Instrument = instrument;
			Item = item;
			Mode = mode;
			Unit = unit;
		}
	}

	/// <summary>
	/// One reading of an instrument's item.
	/// </summary>
	[Serializable]
	public class LVRecordData
	{
		public string Instrument;
		public string Item;
		public object Data;

		public LVRecordData(string instrument, string item, object data)
		{
			Instrument = instrument;
			Item = item;
			Data = data;
		}
	}
}
