/*
 * Copies table settings between a PelneTraSerializable and the main PelneTraModuleForm: the record
 * form handles the table part, and the window's location and size travel alongside. Each direction
 * runs from a constructor, so creating an instance performs the copy.
 */
using System.Windows.Forms;

namespace RaltaLia.Instruments.PelneTra
{
    public class PelneTraHelper
    {

        public PelneTraHelper(ref PelneTraSerializable dataTableEmsSerialize)
        {
            AssignSettingsToValues(ref dataTableEmsSerialize);
        }

        public PelneTraHelper(PelneTraSerializable dataTableEmsDeserialize)
        {
            // To avoid the exception with the calling thread not
            // being the thread where the Windows control was created,
            // the settings are assigned in the control's thread's context
            AssignValuesToSettings(dataTableEmsDeserialize);
        }
        /// <summary>
        /// Lets AssignValuesToSettings queue itself on the main form's thread.
        /// </summary>
        private delegate void MethodInvoker_AssignValuesToSettings(PelneTraSerializable dataTableEmsDeserialize);

        public void AssignValuesToSettings(PelneTraSerializable dataTableDeserialize)
        {
            // BeginInvoke does not wait, so when called from another thread this returns before
            // the settings are applied.
            if (PelneTra.GetApp().MainForm.InvokeRequired)
            {
                MethodInvoker_AssignValuesToSettings mi = new MethodInvoker_AssignValuesToSettings(AssignValuesToSettings);
                PelneTra.GetApp().MainForm.BeginInvoke(mi, dataTableDeserialize);
            }
            else
            {
                PelneTraModuleForm form = (PelneTraModuleForm)PelneTra.GetApp().MainForm;
                PelneTraRecordForm recordForm = form.RecordForm;

                recordForm.AssignValuesToSettings(dataTableDeserialize);
                // Location and size are applied after the record form's values.
                form.Location = dataTableDeserialize.WindowLocation;
                form.Size = dataTableDeserialize.WindowSize;

            }
        }

        /// <summary>
        /// Fills the object the caller passed by ref; unlike the other direction it runs on the
        /// calling thread.
        /// </summary>
        public void AssignSettingsToValues(ref PelneTraSerializable dataTableSerialize)
        {
            PelneTraModuleForm form = (PelneTraModuleForm)PelneTra.GetApp().MainForm;
            PelneTraRecordForm recordForm = form.RecordForm;
            
            recordForm.AssignSettingsToValues(ref dataTableSerialize);
            dataTableSerialize.WindowLocation = form.Location;
            dataTableSerialize.WindowSize = form.Size;
        }  
    }
}
