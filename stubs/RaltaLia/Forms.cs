// Stand-in for the RaltaLia framework (the maker's shared library, not available): the base forms,
// the LV controls, the module menu and the translation of form texts.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

using RaltaLia.Localization;

namespace RaltaLia.Windows.Forms
{
	/// <summary>
	/// Base form: applies its translation keys again whenever LVLanguage.Translate is raised.
	/// </summary>
	public class LVForm : Form
	{
		public HelpProvider mHelpProvider = new HelpProvider();

		public LVForm()
		{
			LVLanguage.Translate += new EventHandler(this.OnTranslate);
		}

		public string HelpFileName { get; set; }
		public string HelpKeyword { get; set; }
		public string HelpNamespace { get; set; }
		public HelpNavigator HelpNavigator { get; set; }

		public void SetLanguage(string language)
		{
			LVLanguage.SetLanguage(language);
		}

		/// <summary>
		/// Gives each component registered for this form in
		/// LVLanguage.LanguagePropertyProviderHashtable the text of its key.
		/// </summary>
		public virtual void OnTranslate(object sender, EventArgs e)
		{
			LVLanguagePropertyProvider provider = (LVLanguagePropertyProvider)LVLanguage.LanguagePropertyProviderHashtable[this];
			ResourceManager resMgr = LVLanguage.GetTranslateResManager(GetType().Assembly);
			if (provider == null || resMgr == null)
				return;
			foreach (DictionaryEntry entry in provider.TranslationIds)
			{
				string text = resMgr.GetString((string)entry.Value);
				if (text != null)
					LVThreadSafe.SetProperty(entry.Key, "Text", text);
			}
		}

		protected override void Dispose(bool disposing)
		{
			LVLanguage.Translate -= new EventHandler(this.OnTranslate);
			LVLanguage.LanguagePropertyProviderHashtable.Remove(this);
			base.Dispose(disposing);
		}
	}

	public class LVModuleMenuEventArgs : EventArgs
	{
		private string mId;

		public LVModuleMenuEventArgs(string id)
		{
			mId = id;
		}

		public string Id
		{
			get { return mId; }
		}
	}

	/// <summary>
	/// Form of a module: its LVModuleMenu items reach OnMenuItemClick and OnMenuPopUp.
	/// </summary>
	public class LVModuleForm : LVForm
	{
		protected internal virtual void OnMenuItemClick(object sender, EventArgs e)
		{
		}

		protected internal virtual void OnMenuPopUp(object sender, EventArgs e)
		{
		}
	}

	/// <summary>
	/// Gives each component an id; menus pass it to the form.
	/// </summary>
	public class LVIdPropertyProvider : Component
	{
		private Hashtable mIds = new Hashtable();

		public LVIdPropertyProvider(IContainer container)
		{
			container.Add(this);
		}

		public void SetId(object component, string id)
		{
			mIds[component] = id;
		}

		public string GetId(object component)
		{
			return (string)mIds[component];
		}
	}

	/// <summary>
	/// Gives each component the key of its text in the translation strings.
	/// </summary>
	public class LVLanguagePropertyProvider : Component
	{
		private Hashtable mTranslationIds = new Hashtable();

		public LVLanguagePropertyProvider(IContainer container)
		{
			container.Add(this);
		}

		public void SetTranslationID(object component, string key)
		{
			mTranslationIds[component] = key;
		}

		internal Hashtable TranslationIds
		{
			get { return mTranslationIds; }
		}
	}

	/// <summary>
	/// Main menu of a module form.
	/// </summary>
	public class LVModuleMenu : MainMenu
	{
		public LVIdPropertyProvider IdProvider { get; set; }

		/// <summary>
		/// Makes a click or popup of any item reach the form's OnMenuItemClick or OnMenuPopUp with
		/// the item's id. Owner-drawn items get their text drawn, so every item shows.
		/// </summary>
		public void EnableItemEvents()
		{
			EnableItemEvents(MenuItems);
		}

		private void EnableItemEvents(Menu.MenuItemCollection items)
		{
			foreach (MenuItem item in items)
			{
				item.Click += new EventHandler(OnItemClick);
				item.Popup += new EventHandler(OnItemPopup);
				if (item.OwnerDraw)
				{
					item.MeasureItem += new MeasureItemEventHandler(OnMeasureItem);
					item.DrawItem += new DrawItemEventHandler(OnDrawItem);
				}
				EnableItemEvents(item.MenuItems);
			}
		}

		private void OnItemClick(object sender, EventArgs e)
		{
			((LVModuleForm)GetForm()).OnMenuItemClick(sender, new LVModuleMenuEventArgs(IdProvider.GetId(sender)));
		}

		private void OnItemPopup(object sender, EventArgs e)
		{
			((LVModuleForm)GetForm()).OnMenuPopUp(sender, new LVModuleMenuEventArgs(IdProvider.GetId(sender)));
		}

		private void OnMeasureItem(object sender, MeasureItemEventArgs e)
		{
			Size size = TextRenderer.MeasureText(((MenuItem)sender).Text, SystemFonts.MenuFont);
			e.ItemWidth = size.Width;
			e.ItemHeight = size.Height;
		}

		private void OnDrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			TextRenderer.DrawText(e.Graphics, ((MenuItem)sender).Text, SystemFonts.MenuFont, e.Bounds, SystemColors.MenuText);
		}
	}

	public class LVContextMenu : ContextMenu
	{
		public Form ParentForm { get; set; }
	}

	public class LVButton : Button
	{
	}

	public class LVLabel : Label
	{
	}

	public class LVTextBox : TextBox
	{
	}

	public class LVCheckBox : CheckBox
	{
	}

	public class LVGroupBox : GroupBox
	{
	}

	public class LVComboBox : ComboBox
	{
	}

	public class LVListView : ListView
	{
	}

	public class LVStatusBar : StatusBar
	{
	}

	public class LVToolStrip : ToolStrip
	{
	}

	/// <summary>
	/// Text box that takes only digits, and a sign or a decimal separator where AllowNegative or
	/// AllowFloat allow them.
	/// </summary>
	public class LVNumericTextBox : TextBox
	{
		public bool AllowFloat { get; set; }
		public bool AllowNegative { get; set; }
		public int BaseMode { get; set; }
		public string ValueMask { get; set; }

		/// <summary>
		/// The value of the text; 0 when the text is no number.
		/// </summary>
		public float NumericValue
		{
			get
			{
				float value;
				return float.TryParse(Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value) ? value : 0;
			}
			set { Text = value.ToString(CultureInfo.CurrentCulture); }
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
			e.Handled = !(char.IsDigit(e.KeyChar) || char.IsControl(e.KeyChar)
				|| (AllowNegative && e.KeyChar == '-')
				|| (AllowFloat && separator.IndexOf(e.KeyChar) >= 0));
			base.OnKeyPress(e);
		}
	}

	/// <summary>
	/// Reads and sets control properties on the control's own thread, and texts by translation key.
	/// </summary>
	public static class LVThreadSafe
	{
		/// <summary>
		/// Sets the property of the control to the text of the key in the translation strings type.
		/// </summary>
		public static void SetPropertyFromResKey(this Control control, Type type, string key, string property)
		{
			SetPropertyFromResKey(control, type, key, property, null);
		}

		public static void SetPropertyFromResKey(Control control, Type type, string key, string property, CultureInfo culture)
		{
			SetProperty(control, property, GetResText(type, key, culture));
		}

		/// <summary>
		/// Sets the property to texts[0], then each key's text followed by the next text.
		/// </summary>
		public static void SetPropertyFromResKey(Control control, Type type, string[] keys, string[] texts, string property, CultureInfo culture)
		{
			string text = texts[0];
			for (int i = 0; i < keys.Length; i++)
				text += GetResText(type, keys[i], culture) + texts[i + 1];
			SetProperty(control, property, text);
		}

		public static string GetText(Control control)
		{
			if (control.InvokeRequired)
				return (string)control.Invoke(new Func<Control, string>(GetText), control);
			return control.Text;
		}

		public static void SetText(Control control, string text)
		{
			SetProperty(control, "Text", text);
		}

		internal static void SetProperty(object component, string property, object value)
		{
			Control control = component as Control;
			if (control != null && control.InvokeRequired)
			{
				control.Invoke(new Action<object, string, object>(SetProperty), component, property, value);
				return;
			}
			component.GetType().GetProperty(property).SetValue(component, value, null);
		}

		private static string GetResText(Type type, string key, CultureInfo culture)
		{
			PropertyInfo resMgr = type.GetProperty("ResourceManager", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			return ((ResourceManager)resMgr.GetValue(null, null)).GetString(key, culture);
		}
	}

	/// <summary>
	/// The About dialog: title, program name, version and years.
	/// </summary>
	public class LVAboutForm : Form
	{
		private Label mSoftNameLabel = new Label();
		private Label mVersionLabel = new Label();
		private Label mYearLabel = new Label();
		private Button mOkButton = new Button();

		public LVAboutForm()
		{
			mSoftNameLabel.SetBounds(12, 12, 260, 20);
			mSoftNameLabel.Font = new Font(Font, FontStyle.Bold);
			mVersionLabel.SetBounds(12, 36, 260, 20);
			mYearLabel.SetBounds(12, 60, 260, 20);
			mOkButton.SetBounds(197, 88, 75, 23);
			mOkButton.Text = "OK";
			mOkButton.DialogResult = DialogResult.OK;
			AcceptButton = mOkButton;
			ClientSize = new Size(284, 123);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			Controls.AddRange(new Control[] { mSoftNameLabel, mVersionLabel, mYearLabel, mOkButton });
		}

		public string Title
		{
			get { return Text; }
			set { Text = value; }
		}

		public string SoftName
		{
			get { return mSoftNameLabel.Text; }
			set { mSoftNameLabel.Text = value; }
		}

		public string Version
		{
			get { return mVersionLabel.Text; }
			set { mVersionLabel.Text = "Version " + value; }
		}

		public string Year
		{
			get { return mYearLabel.Text; }
			set { mYearLabel.Text = "Copyright " + value; }
		}
	}
}
