// Stand-in for the MatFileIO library (not available): the dialog that asks for the matrix name
// and, for an existing file, whether to overwrite it or append to it.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MatFileIO
{
	/// <summary>
	/// Asks for the variable name of the matrix to save; OK or Cancel as DialogResult.
	/// </summary>
	public class SaveMatrixForm : Form
	{
		private Label varNameLabel;
		private TextBox varNameTextBox;
		private GroupBox optionsGroupBox;
		private RadioButton overwriteRadioButton;
		private RadioButton appendRadioButton;
		private Button btnOk;
		private Button btnCancel;

		public SaveMatrixForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Name of the matrix variable in the file.
		/// </summary>
		public string VarName
		{
			get { return varNameTextBox.Text; }
			set { varNameTextBox.Text = value; }
		}

		/// <summary>
		/// Shows the overwrite/append choice; the dialog shrinks without it.
		/// </summary>
		public bool ShowSaveFileOptions
		{
			get { return optionsGroupBox.Visible; }
			set
			{
				optionsGroupBox.Visible = value;
				this.ClientSize = new Size(this.ClientSize.Width, value ? 150 : 76);
			}
		}

		/// <summary>
		/// True when overwriting was chosen, false when appending.
		/// </summary>
		public bool Overwrite
		{
			get { return overwriteRadioButton.Checked; }
		}

		private void InitializeComponent()
		{
			this.varNameLabel = new Label();
			this.varNameTextBox = new TextBox();
			this.optionsGroupBox = new GroupBox();
			this.overwriteRadioButton = new RadioButton();
			this.appendRadioButton = new RadioButton();
			this.btnOk = new Button();
			this.btnCancel = new Button();
			this.optionsGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// varNameLabel
			// 
			this.varNameLabel.AutoSize = true;
			this.varNameLabel.Location = new Point(12, 15);
			this.varNameLabel.Name = "varNameLabel";
			this.varNameLabel.TabIndex = 0;
			this.varNameLabel.Text = "Variable name:";
			// 
			// varNameTextBox
			// 
			this.varNameTextBox.Location = new Point(100, 12);
			this.varNameTextBox.Name = "varNameTextBox";
			this.varNameTextBox.Size = new Size(148, 20);
			this.varNameTextBox.TabIndex = 1;
			// 
			// optionsGroupBox
			// 
			this.optionsGroupBox.Controls.Add(this.overwriteRadioButton);
			this.optionsGroupBox.Controls.Add(this.appendRadioButton);
			this.optionsGroupBox.Location = new Point(12, 42);
			this.optionsGroupBox.Name = "optionsGroupBox";
			this.optionsGroupBox.Size = new Size(236, 68);
			this.optionsGroupBox.TabIndex = 2;
			this.optionsGroupBox.TabStop = false;
			this.optionsGroupBox.Text = "The file exists";
			// 
			// overwriteRadioButton
			// 
			this.overwriteRadioButton.Checked = true;
			this.overwriteRadioButton.Location = new Point(10, 18);
			this.overwriteRadioButton.Name = "overwriteRadioButton";
			this.overwriteRadioButton.Size = new Size(200, 20);
			this.overwriteRadioButton.TabIndex = 0;
			this.overwriteRadioButton.TabStop = true;
			this.overwriteRadioButton.Text = "Overwrite the file";
			// 
			// appendRadioButton
			// 
			this.appendRadioButton.Location = new Point(10, 40);
			this.appendRadioButton.Name = "appendRadioButton";
			this.appendRadioButton.Size = new Size(200, 20);
			this.appendRadioButton.TabIndex = 1;
			this.appendRadioButton.Text = "Append the matrix to the file";
			// 
			// btnOk
			// 
			this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnOk.DialogResult = DialogResult.OK;
			this.btnOk.Location = new Point(92, 118);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new Size(75, 23);
			this.btnOk.TabIndex = 3;
			this.btnOk.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(173, 118);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			// 
			// SaveMatrixForm
			// 
			this.AcceptButton = this.btnOk;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(260, 150);
			this.Controls.Add(this.varNameLabel);
			this.Controls.Add(this.varNameTextBox);
			this.Controls.Add(this.optionsGroupBox);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SaveMatrixForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Save Matrix";
			this.optionsGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
