/*
 * Lets other instruments drive the table window across a remoting boundary. It holds one Form,
 * casts it to PelneTraModuleForm for the table and graph calls, and sends settings calls to the
 * application's PelneTraModule instead. A flag set by the form's Closing event makes later
 * language changes do nothing, and the proxy's remoting lease never expires, so remote references
 * to it do not lapse on a lease timeout.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;

using RaltaLia;
using RaltaLia.Localization;

namespace RaltaLia.Instruments.PelneTra
{
	/// <summary>
	/// Remote entry point to the table window for other instruments. Most calls forward to
	/// PelneTraModuleForm, so the form must be of that type.
	/// </summary>
	public class PelneTraFormProxy : MarshalByRefObject,  IWindowsFormProxy, IDataTableProxy, ISerializableProxy
	{
        /// <summary>
        /// Matches SetLanguage's signature so that method can re-enter itself on the form's thread.
        /// </summary>
        public delegate void SetLanguageGoodThread(string language);

        /// <summary>
        /// Set once the form starts closing; SetLanguage checks it and then skips the change.
        /// </summary>
        private bool mInstrumentIsClosing;
        private Form mInstrumentMainForm;
        
		/// <summary>
		/// Write-only; the value is handed straight to the wrapped form.
		/// </summary>
		public Form Owner
		{
			set 
			{
				mInstrumentMainForm.Owner = value; 
			}
		}

        /// <summary>
        /// Hooks the form's Closing event so the closing flag follows the form from the start.
        /// </summary>
        public PelneTraFormProxy(Form f)
		{
			mInstrumentMainForm = f;
			mInstrumentMainForm.Closing += new CancelEventHandler(f_Closing);
            mInstrumentIsClosing = false;
        }

        /// <summary>
        /// releaseParent runs on the form before Close, while the form is still open.
        /// </summary>
        public void Close()
        {
            ((PelneTraModuleForm)mInstrumentMainForm).releaseParent();
            mInstrumentMainForm.Close();
        }


		/// <summary>
		/// Hands out the wrapped form itself rather than the proxy.
		/// </summary>
		public object GetRealObject()
		{
			return mInstrumentMainForm; 
		}

		public void SetLanguage(string language)
		{
			// Off the form's thread the call re-enters itself through Invoke, which waits until
			// the form's thread has run it.
			if(mInstrumentMainForm.InvokeRequired)
			{
				SetLanguageGoodThread del = new SetLanguageGoodThread(this.SetLanguage);
				mInstrumentMainForm.Invoke(del, new object[] { language });
			}
			else
			{
                // Once the form is closing, neither the global language nor the module's stored
                // Language setting is changed.
                if (!mInstrumentIsClosing)
                {
                    LVLanguage.SetLanguage(language);
                    // Change the language for the module as well
                    PelneTra.GetApp().Settings[(int)PelneTraAppSettings.Setting.Language].Value = language;
                }
			}
		}


        public void ResetSettings()
        {
            ((PelneTraModuleForm) mInstrumentMainForm).ResetSettings();
        }

        public void Show()
        {
            mInstrumentMainForm.Show();
        }
        public void Activate()
        {
            mInstrumentMainForm.Activate();
            // Mono's Activate of an MDI container (this form is one) only focuses its active child,
            // where Windows brings the window to the front: Mono's window system is asked for that.
            if (Type.GetType("Mono.Runtime") != null)
                typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI").GetMethod("Activate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                    .Invoke(null, new object[] { mInstrumentMainForm.Handle });
        }

        public void AddTableSetting(string instrument, string instrumentName, ArrayList setting)
        {
            ((PelneTraModuleForm) mInstrumentMainForm).AddTableSetting(instrument, instrumentName, setting);
        }

        public void RemoveTableSettings(string instrument)
        {
            ((PelneTraModuleForm) mInstrumentMainForm).RemoveTableSettings(instrument);
        }

        public void AddTableData(ArrayList data)
        {
            ((PelneTraModuleForm) mInstrumentMainForm).AddTableData(data);
        }

        public void DataAdded()
        {
            ((PelneTraModuleForm) mInstrumentMainForm).DataAdded();
        }

        public void RecordData()
        {
            ((PelneTraModuleForm) mInstrumentMainForm).AddAcquisitionRequest();
        }

        public void GetGraphSetting(ref ArrayList setting, ref ArrayList units)
        {
            ((PelneTraModuleForm) mInstrumentMainForm).GetGraphSetting(ref setting, ref units);
        }

        public void GetGraphData(ref ArrayList data)
        {
            ((PelneTraModuleForm) mInstrumentMainForm).GetGraphData(ref data);
        }

        /// <summary>
        /// Returning null gives the remoting lease no expiry, so clients keep a working reference
        /// to this proxy.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public IEmsSerializable GetSettings() 
        {
            // Builds an empty PelneTraSerializable and lets the module fill it from the record
            // form and the window's location and size.
            PelneTraModule module = PelneTra.GetApp().Module;

            PelneTraSerializable dataTableEmsSerialize = new PelneTraSerializable();
            
            module.GetSettings(ref dataTableEmsSerialize);
            return dataTableEmsSerialize;
        
        }
        public void SetSettings(IEmsSerializable dataTableDeserialize) 
        {
            // The cast throws InvalidCastException if an IEmsSerializable of another type is
            // passed.
            PelneTraModule module = PelneTra.GetApp().Module;
            module.SetSettings((PelneTraSerializable)dataTableDeserialize);
        }
        public void SetSettings(IEmsSerializable dataTableDeserialize, string version) 
        {
            PelneTraModule module = PelneTra.GetApp().Module;
            module.SetSettings((PelneTraSerializable)dataTableDeserialize);
        }
        #region Event handling
		private void f_Closing(object sender, CancelEventArgs e)
		{
			// Flag only; the close itself is not cancelled.
			mInstrumentIsClosing = true;
		}

        internal void KeepInstrumentOnTop(object sender, EventArgs e)
        {
            // Passes the form's current location and size, so this call does not move or resize
            // the window.
            Win32.SetWindowPos(
                (uint)(int)mInstrumentMainForm.Handle,
                -2,
                mInstrumentMainForm.Location.X,
                mInstrumentMainForm.Location.Y,
                mInstrumentMainForm.Width,
                mInstrumentMainForm.Height,
                67u);
        }

		#endregion

    }
}
