/*
 * Tests the module settings: the settings panel's property grid writes them, and an XML persistor
 * saves and loads them by name. The second test stores a value of the wrong type and checks that
 * loading keeps the default for it.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using RaltaLia;
using RaltaLia.Instruments.PelneTra;
using Xunit;

namespace PelneTra.Tests
{
	[Collection("Table")]
	public class SettingsTests
	{
		private TableFixture mTable;

		public SettingsTests(TableFixture table)
		{
			mTable = table;
		}

		[Fact]
		public void TheSettingsPanelEditsTheDataTableSettingsWhichAreSavedAndReadBack()
		{
			PelneTraModule module = RaltaLia.Instruments.PelneTra.PelneTra.GetApp().Module;
			PelneTraSettingsPanel panel = module.SettingsPanel;
			Assert.NotNull(panel);
			// propertyGrid is private and is read by reflection.
			PropertyGrid grid = (PropertyGrid)TableFixture.Field(panel, "propertyGrid");
			mTable.Run(() => panel.Show());
			PropertyDescriptorCollection properties = mTable.Get(() => TypeDescriptor.GetProperties(grid.SelectedObject));
			Assert.Equal(2, properties.Count);
			// The second property of the selected object is the Susceptance setting.
			mTable.Run(() => properties[1].SetValue(grid.SelectedObject, 2.5f));
			Assert.Equal(2.5f, module.Settings[(int)PelneTraModuleSettings.Setting.Susceptance].Value);

			module.Settings.Save(new LVXmlSettingsPersistor("PelneTra"));
			// A fresh settings object loads the saved values back under the same name.
			PelneTraModuleSettings read = new PelneTraModuleSettings();
			read.Load(new LVXmlSettingsPersistor("PelneTra"));
			Assert.Equal(2.5f, read[PelneTraModuleSettings.Setting.Susceptance].Value);
			mTable.Run(() => panel.Hide());
		}

		[Fact]
		public void AStoredValueThatNoLongerConvertsKeepsTheDefault()
		{
			PelneTraModuleSettings settings = new PelneTraModuleSettings();
			// Conductance is given a RecordMode value; on loading, it no longer converts.
			settings[PelneTraModuleSettings.Setting.Conductance].Value = PelneTraSettings.RecordMode.AskData;
			settings[PelneTraModuleSettings.Setting.Susceptance].Value = 4f;
			// A separate name keeps the saved values apart from those under "PelneTra".
			settings.Save(new LVXmlSettingsPersistor("PelneTraTest"));

			PelneTraModuleSettings read = new PelneTraModuleSettings();
			read.Load(new LVXmlSettingsPersistor("PelneTraTest"));
			// The value that fails to convert keeps its default of 0, while Susceptance still
			// loads.
			Assert.Equal(0, read[PelneTraModuleSettings.Setting.Conductance].Value);
			Assert.Equal(4f, read[PelneTraModuleSettings.Setting.Susceptance].Value);
		}
	}
}
