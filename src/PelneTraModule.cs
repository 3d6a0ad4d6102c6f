/*
 * Ties the data table to the graph instrument. At construction it registers LVGraph as a known
 * instrument type and loads its settings; InitRemotingRelationship then creates remote instances
 * through a factory and hooks their Loaded and Closing events. When a graph loads, and whenever
 * the table raises ModifyingSettings or ModifyingData, the table's graph settings and data are
 * pushed to the graph proxy. Every access here to mKnownInstruments happens under a lock on it.
 * Three ManualResetEvents, all starting signalled, let Dispose and OnInstrumentClosing order the
 * closing of the remote window.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Runtime.Remoting;
using System.Threading;

using RaltaLia;
using RaltaLia.AcqInterfaces;
using RaltaLia.Localization;
using RaltaLia.Windows.GuiComponents;


namespace RaltaLia.Instruments.PelneTra
{


    /// <summary>
    /// Module of the data table: links the table with the graph instrument.
    /// </summary>
    public abstract class PelneTraModule : LVFileModule, IInitializable
    {
        /// <summary>
        /// Public and signalled at first; set after a remote instrument loads or closes, or when a
        /// remote creation attempt throws.
        /// </summary>
        public ManualResetEvent waitForLoadedEvent = new ManualResetEvent(true);
        /// <summary>
        /// Reset by Dispose before it closes a remote window and set again by OnInstrumentClosing.
        /// </summary>
        public ManualResetEvent waitForClosingEvent = new ManualResetEvent(true);
        /// <summary>
        /// OnInstrumentClosing waits on this before it touches the remote object list.
        /// </summary>
        public ManualResetEvent waitForClose = new ManualResetEvent(true);

        public PelneTraModule(IntPtr hParent, PelneTraModuleSettings settings)  
        {
            lock(mKnownInstruments)
            {
                // The graph type is named by its assembly-qualified name, so it is resolved by
                // loading the LVGraph assembly at run time.
                mKnownInstruments.Add( new KnownInstrumentType(Type.GetType("RaltaLia.Instruments.LVGraph.LVGraph, LVGraph")));
            }
            mParentWindow = hParent;         
            mSettings = settings;
            // Settings are loaded here and saved in Dispose under the same persistor key.
            mSettings.Load(new LVXmlSettingsPersistor("PelneTra"));
            // Unsubscribed in Dispose; removal with a new delegate works because delegates compare
            // equal by target and method.
            LVLanguage.Translate += new EventHandler(OnTranslate);
        }

        public override void Dispose()
        {

            mSettings.Save(new LVXmlSettingsPersistor("PelneTra"));

            LVLanguage.Translate -= new EventHandler(OnTranslate);

            lock(mKnownInstruments)
            {
                foreach(KnownInstrumentType type in this.mKnownInstruments)
                {
                    // Only the first form proxy in each type's list is closed; break leaves the
                    // inner loop whether Close succeeded or threw.
                    foreach(object o in type.RemoteObjects)
                    {
                        if( o is IWindowsFormProxy )
                        {
                            try
                            {
                                // waitForClose stays reset while Close runs, so
                                // OnInstrumentClosing blocks until it is set again, also when
                                // Close throws.
                                this.waitForClosingEvent.Reset();
                                this.waitForClose.Reset();
                                ((IWindowsFormProxy)o).Close();
                                this.waitForClose.Set();
                                break;
                            }
                            catch(Exception e)
                            {
                                this.waitForClose.Set();
                                Trace.WriteLine("LVDacEmsModuleFrm : " + e.Message);
                                break;
                            }
                        }
                    }
                }
            }

            // Runs after the remote windows have been asked to close.
            base.Dispose();
            

            
        }

        /// <summary>
        /// Empty hook for derived modules; the base does nothing on a settings change.
        /// </summary>
        public virtual void OnSettingsChanged(Object sender, EventArgs args)
        {

        }

        public void GetSettings(ref PelneTraSerializable dataTableSerialize)
        {
            // The helper is created only for its constructor's side effect: it fills the caller's
            // object from the record form and window geometry.
            new PelneTraHelper(ref dataTableSerialize);
        }

        public void SetSettings(PelneTraSerializable dataTableDeserialize)
        {
            // Applying may be queued to the main form's thread, so it can finish after this
            // returns.
            new PelneTraHelper(dataTableDeserialize);
        }

        public PelneTraSettingsPanel SettingsPanel
        {
            get
            { 
                return moduleForm.DataTableSettingsPanel;
            }
        }

        /// <summary>
        /// Sends the table's graph settings, then its data, to each graph proxy; all remote calls
        /// happen while mKnownInstruments is locked.
        /// </summary>
        public void AddRecordSettingsToGraph()
        {
            ArrayList setting = new ArrayList();
            ArrayList units = new ArrayList();
            ArrayList data = new ArrayList();

            lock(mKnownInstruments) 
            {
                // The indexer looks up the known type by its name.
                foreach(object o in this.mKnownInstruments["LVGraph"].RemoteObjects) 
                {
                    if (o is IGraphProxy)
                    {
                        ((PelneTraModuleForm)this.ModuleForm).GetGraphSetting(ref setting, ref units);
                        ((IGraphProxy)o).AddGraphSetting(setting, units);
                        ((PelneTraModuleForm)this.ModuleForm).GetGraphData(ref data);
                        ((IGraphProxy)o).AddGraphData(data);
                    }
                }
            }
        }

        /// <summary>
        /// Nothing to initialize for acquisition in this module.
        /// </summary>
        protected override void InitializeAcq()
        {
            
        }

        protected override void OnInstrumentClosing(LVInstrumentEventArgs e)
        {
            string assemblyName = e.InstrumentType.Name;
            // Waits until Dispose has set waitForClose again after its Close call; in the normal
            // case it is already signalled.
            this.waitForClose.WaitOne();
            lock(this.mKnownInstruments)
            {
                foreach(object o in this.mKnownInstruments[assemblyName].RemoteObjects)
                {
                    if( o is IInstrument )
                    {
                        try
                        {
                            IInstrument instrument = (IInstrument) o;
                            // The whole list for this type is cleared, and the break right after
                            // ends the enumeration of the now emptied list.
                            this.mKnownInstruments[assemblyName].RemoteObjects.Clear();
                            instrument.Closing -= new InstrumentClosingHandler(mInstrumentEventSink.OnInstrumentClosing);
                            break;
                        }
                        catch(Exception exc)
                        {
                            Trace.WriteLine("PelneTraModule : " + exc.Message);
                            break;
                        }
                    }
                }
            }
            // Both events are set even when no IInstrument was found or unhooking threw, releasing
            // any thread waiting on them.
            this.waitForLoadedEvent.Set();
            this.waitForClosingEvent.Set();
        }

        /// <summary>
        /// Loaded is handled once per instrument: each object of the type is unhooked, then given
        /// the current language, and graph proxies receive settings and then data.
        /// </summary>
        protected override void OnInstrumentLoaded(LVInstrumentEventArgs e)
        {
            string assemblyName = e.InstrumentType.Name;
            ArrayList setting =new ArrayList();  
            ArrayList units = new ArrayList();
            ArrayList data = new ArrayList();

            lock(this.mKnownInstruments)
            {
                foreach(object o in this.mKnownInstruments[assemblyName].RemoteObjects)
                {
                    if( o is IInstrument )
                    {
                        IInstrument instrument = (IInstrument) o;
                        instrument.Loaded -= new InstrumentLoadedHandler(mInstrumentEventSink.OnInstrumentLoaded);
                    }

                    if (o is IWindowsFormProxy)
                    {
                        string language = LVLanguage.GetLanguage();
                        ((IWindowsFormProxy)o).SetLanguage(language);
                    }

                    if (o is IGraphProxy)
                    {
                        ((PelneTraModuleForm)this.ModuleForm).GetGraphSetting(ref setting, ref units);
                        ((IGraphProxy)o).AddGraphSetting(setting, units);
                        ((PelneTraModuleForm)this.ModuleForm).GetGraphData(ref data);
                        ((IGraphProxy)o).AddGraphData(data);
                    }
                }
            }
            
            this.waitForLoadedEvent.Set();
        }

        /// <summary>
        /// Finds the first graph proxy under the lock and makes the remote call after the lock is
        /// released; only settings are sent.
        /// </summary>
        protected override void OnDataTableModifyingSettings(LVInstrumentEventArgs e)
        {
            ArrayList setting =new ArrayList();  
            ArrayList units = new ArrayList();
            object graphProxy = null;

            lock(this.mKnownInstruments)
            {
                foreach(KnownInstrumentType type in this.mKnownInstruments)
                {
                    if (type.Name == "LVGraph")
                    {
                        foreach(object o in type.RemoteObjects)
                        {
                            if( o is IGraphProxy )
                            {
                                graphProxy = o;
                                break;
                            }
                        }
                    }
                }
            }
            if (graphProxy != null)
            {
                ((PelneTraModuleForm)this.ModuleForm).GetGraphSetting(ref setting, ref units);
                ((IGraphProxy)graphProxy).AddGraphSetting(setting, units);
            }
        }

        /// <summary>
        /// Same search as for settings; only the table data is sent.
        /// </summary>
        protected override void OnDataTableModifyingData(LVInstrumentEventArgs e)
        {
            ArrayList data = new ArrayList();
            object graphProxy = null;

            lock(this.mKnownInstruments)
            {
                foreach(KnownInstrumentType type in this.mKnownInstruments)
                {
                    if (type.Name == "LVGraph")
                    {
                        foreach(object o in type.RemoteObjects)
                        {
                            if( o is IGraphProxy )
                            {
                                graphProxy = o;
                                break;
                            }
                        }
                    }
                }
            }

            if (graphProxy != null)
            {
                ((PelneTraModuleForm)this.ModuleForm).GetGraphData(ref data);
                ((IGraphProxy)graphProxy).AddGraphData(data);
            }
        }

        /// <summary>
        /// Creates each requested type in order through the remote factory, retrying until it
        /// returns an object. nbrFails counts tries for the current type and resets on success; the
        /// first 17 null results wait 20 ms, the next 12 wait 2 s, and the 30th try stops the whole
        /// loop, leaving later types uncreated. With only null results that is 29 calls and about
        /// 0.34 + 24 = 24.3 s of waiting.
        /// </summary>
        protected override void InitRemotingRelationship(Type[] types,string knownInstrumentName,string channelUri)
        {
            int nbrFails = 0;
            int i = 0;

            IFactory remoteFactory = (IFactory)RemotingServices.Connect(typeof(IFactory),channelUri);
            while (i < types.Length) 
            {
                try 
                {
                    // Counted before the call, so a thrown exception also uses up a try.
                    nbrFails++;
                    if (nbrFails == 30)
                    {
                        Trace.WriteLine("Impossible d'obtenir une instance du type remote "+types[i].FullName);
                        break;
                    }

                    object instrument = remoteFactory.CreateInstance(types[i],null);
                    if (instrument != null)
                    {
                        if (instrument is IInstrument)
                        {
                            ((IInstrument) instrument).Closing +=new InstrumentClosingHandler(mInstrumentEventSink.OnInstrumentClosing);
                            ((IInstrument) instrument).Loaded +=new InstrumentLoadedHandler(mInstrumentEventSink.OnInstrumentLoaded);
                            // The table's ModifyingSettings and ModifyingData handlers are taken
                            // off before they are added, so they stay added once however many
                            // instruments are created.
                            PelneTra.GetApp().ModifyingSettings -= new InstrumentModifyingSettingsHandler(mInstrumentEventSink.OnDataTableModifyingSettings);
                            PelneTra.GetApp().ModifyingData -= new InstrumentModifyingHandler(mInstrumentEventSink.OnDataTableModifyingData);
                            PelneTra.GetApp().ModifyingSettings += new InstrumentModifyingSettingsHandler(mInstrumentEventSink.OnDataTableModifyingSettings);
                            PelneTra.GetApp().ModifyingData += new InstrumentModifyingHandler(mInstrumentEventSink.OnDataTableModifyingData);
                        }

                        lock(mKnownInstruments)
                        {
                            // Only non-null results are stored, under the name the caller passed.
                            mKnownInstruments[knownInstrumentName].RemoteObjects.Add(instrument);
                        }
                        i++;
                        nbrFails = 0;
                    }
                    else
                    {
                        if( nbrFails < 18 )
                            Thread.Sleep(20);
                        else 
                            Thread.Sleep(2000);
                    }
                } 
                catch(Exception e)
                {
                    // A throw releases waiters on the loaded event, and the loop retries the same
                    // type at once, with no sleep.
                    this.waitForLoadedEvent.Set();

                    Trace.WriteLine(knownInstrumentName+" : échec de la tentative "+nbrFails+
                        " pour la création du type "+types[i].FullName+" : "+e.Message);					

                }
            }
            // Cleared also when the loop stopped after 30 tries.
            mRemotingInitializationInProgress = false;
        }

        private void OnTranslate(object sender, EventArgs e)
        {
            // The language is read once and passed to every proxy that is updated.
            string language = LVLanguage.GetLanguage();
            // Enumerates under the lock used elsewhere. Only the first form proxy of each type is
            // updated.
            lock(mKnownInstruments)
            {
                foreach(KnownInstrumentType type in this.mKnownInstruments)
                {
                    foreach(object o in type.RemoteObjects)
                    {
                        if( o is IWindowsFormProxy )
                        {
                            ((IWindowsFormProxy)o).SetLanguage(language);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Source of the SettingsPanel property.
        /// </summary>
        protected PelneTraModuleForm moduleForm;
        /// <summary>
        /// Parent window handle taken from the constructor.
        /// </summary>
        protected IntPtr mParentWindow;

    }	
}
