// Stand-in for the RaltaLia framework (the maker's shared library, not available): settings, their
// XML file and the panel that edits them.
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using RaltaLia.Localization;
using RaltaLia.Windows.Forms;

namespace RaltaLia
{
	/// <summary>
	/// A group of settings, kept in mSettings in the order of their ids.
	/// </summary>
	public class LVCommonSettings
	{
		protected internal ArrayList mSettings = new ArrayList();

		public LVSetting this[int index]
		{
			get { return (LVSetting)mSettings[index]; }
		}

		/// <summary>
		/// Reads each setting's stored value; a value that no longer converts to the setting's
		/// type leaves the default.
		/// </summary>
		public void Load(LVXmlSettingsPersistor persistor)
		{
			Hashtable values = persistor.Read();
			foreach (LVSetting setting in mSettings)
			{
				string text = (string)values[setting.Id];
				if (text == null)
					continue;
				try
				{
					setting.Value = TypeDescriptor.GetConverter(setting.Type).ConvertFromInvariantString(text);
				}
				catch (Exception)
				{
				}
			}
		}

		public void Save(LVXmlSettingsPersistor persistor)
		{
			Hashtable values = new Hashtable();
			foreach (LVSetting setting in mSettings)
				values[setting.Id] = Convert.ToString(setting.Value, CultureInfo.InvariantCulture);
			persistor.Write(values);
		}

		protected virtual void OnSettingsChanged(object sender, EventArgs args)
		{
		}
	}

	public class LVSettingCategory
	{
		private string mName;

		public LVSettingCategory(string name)
		{
			mName = name;
		}

		public string Name
		{
			get { return mName; }
		}
	}

	/// <summary>
	/// One setting: its value raises SettingChanged on every assignment.
	/// </summary>
	public class LVSetting
	{
		private object mValue;
		private int mId;
		private Type mType;
		private string mNameKey;
		private string mDescriptionKey;
		private LVSettingCategory[] mCategories;

		public event EventHandler SettingChanged;

		public LVSetting(object defaultValue, int id, Type type)
			: this(defaultValue, id, type, null)
		{
		}

		public LVSetting(object defaultValue, int id, Type type, object[] validators)
			: this(defaultValue, id, null, null, null, type, new LVSettingCategory[0], validators, null)
		{
		}

		public LVSetting(object defaultValue, int id, string nameKey, string descriptionKey, string unit, Type type,
			LVSettingCategory[] categories, object[] validators, Type editor)
		{
			mValue = defaultValue;
			mId = id;
			mNameKey = nameKey;
			mDescriptionKey = descriptionKey;
			mType = type;
			mCategories = categories;
		}

		public int Id
		{
			get { return mId; }
		}

		public Type Type
		{
			get { return mType; }
		}

		public string NameKey
		{
			get { return mNameKey; }
		}

		public string DescriptionKey
		{
			get { return mDescriptionKey; }
		}

		public LVSettingCategory[] Categories
		{
			get { return mCategories; }
		}

		/// <summary>
		/// Holds whatever is assigned and raises SettingChanged each time, also when the value is
		/// the same.
		/// </summary>
		public object Value
		{
			get { return mValue; }
			set
			{
				mValue = value;
				if (SettingChanged != null)
					SettingChanged(this, EventArgs.Empty);
			}
		}
	}

	/// <summary>
	/// Keeps the settings of one name in one XML file in the user's settings folder.
	/// </summary>
	public class LVXmlSettingsPersistor
	{
		private string mFileName;

		public LVXmlSettingsPersistor(string name)
		{
			mFileName = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RaltaLia"), name + ".xml");
		}

		/// <summary>
		/// The stored texts by setting id; empty when there is no file yet.
		/// </summary>
		internal Hashtable Read()
		{
			Hashtable values = new Hashtable();
			if (!File.Exists(mFileName))
				return values;
			XmlDocument document = new XmlDocument();
			document.Load(mFileName);
			foreach (XmlElement element in document.DocumentElement.ChildNodes)
				values[int.Parse(element.GetAttribute("Id"))] = element.InnerText;
			return values;
		}

		internal void Write(Hashtable values)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(mFileName));
			XmlDocument document = new XmlDocument();
			document.AppendChild(document.CreateElement("Settings"));
			foreach (DictionaryEntry entry in values)
			{
				XmlElement element = document.CreateElement("Setting");
				element.SetAttribute("Id", entry.Key.ToString());
				element.InnerText = (string)entry.Value;
				document.DocumentElement.AppendChild(element);
			}
			document.Save(mFileName);
		}
	}

	/// <summary>
	/// The settings a property grid shows and edits, one property per setting.
	/// </summary>
	public class PropertyBag : ICustomTypeDescriptor
	{
		private PropertyDescriptorCollection mProperties = new PropertyDescriptorCollection(null);

		internal void Add(LVSetting setting, string name, string description, string category)
		{
			mProperties.Add(new LVSettingDescriptor(setting, name, description, category));
		}

		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			return mProperties;
		}

		public PropertyDescriptorCollection GetProperties()
		{
			return mProperties;
		}

		public object GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}

		public AttributeCollection GetAttributes()
		{
			return AttributeCollection.Empty;
		}

		public string GetClassName()
		{
			return null;
		}

		public string GetComponentName()
		{
			return null;
		}

		public TypeConverter GetConverter()
		{
			return null;
		}

		public EventDescriptor GetDefaultEvent()
		{
			return null;
		}

		public PropertyDescriptor GetDefaultProperty()
		{
			return null;
		}

		public object GetEditor(Type editorBaseType)
		{
			return null;
		}

		public EventDescriptorCollection GetEvents(Attribute[] attributes)
		{
			return EventDescriptorCollection.Empty;
		}

		public EventDescriptorCollection GetEvents()
		{
			return EventDescriptorCollection.Empty;
		}

		private class LVSettingDescriptor : PropertyDescriptor
		{
			private LVSetting mSetting;

			public LVSettingDescriptor(LVSetting setting, string name, string description, string category)
				: base(name, new Attribute[] { new DescriptionAttribute(description), new CategoryAttribute(category) })
			{
				mSetting = setting;
			}

			public override Type ComponentType
			{
				get { return typeof(PropertyBag); }
			}

			public override bool IsReadOnly
			{
				get { return false; }
			}

			public override Type PropertyType
			{
				get { return mSetting.Type; }
			}

			public override bool CanResetValue(object component)
			{
				return false;
			}

			public override object GetValue(object component)
			{
				return mSetting.Value;
			}

			public override void ResetValue(object component)
			{
			}

			public override void SetValue(object component, object value)
			{
				mSetting.Value = value;
			}

			public override bool ShouldSerializeValue(object component)
			{
				return false;
			}
		}
	}
}

namespace RaltaLia.Windows.GuiComponents
{
	/// <summary>
	/// Panel whose property grid edits the bag that InitializePropertyGrid returns.
	/// </summary>
	public abstract class LVSettingsPanel : LVForm
	{
		protected PropertyGrid propertyGrid = new PropertyGrid();

		public LVSettingsPanel()
		{
			propertyGrid.Dock = DockStyle.Fill;
			Controls.Add(propertyGrid);
		}

		protected abstract PropertyBag InitializePropertyGrid();

		public void RefreshGrid()
		{
			propertyGrid.SelectedObject = InitializePropertyGrid();
		}

		protected override void OnLoad(EventArgs e)
		{
			RefreshGrid();
			base.OnLoad(e);
		}

		/// <summary>
		/// Adds to the bag each setting of the category, under the texts of its keys.
		/// </summary>
		protected void ActivateSection(LVCommonSettings settings, PropertyBag bag, LVSettingCategory category)
		{
			System.Resources.ResourceManager resMgr = LVLanguage.GetTranslateResManager(GetType().Assembly);
			foreach (LVSetting setting in settings.mSettings)
			{
				if (Array.Exists(setting.Categories, c => c.Name == category.Name))
					bag.Add(setting, resMgr.GetString(setting.NameKey), resMgr.GetString(setting.DescriptionKey), category.Name);
			}
		}
	}
}
