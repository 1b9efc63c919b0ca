/*
 * Drives the runtime database editor's Tools menu end to end. Each test starts play, opens a tool
 * through the menu, and checks the single text area of the resulting popup along with the file or
 * database state that follows. The save/load and Excel tests write a file first, then change a
 * value directly in the database. Reading the file back must restore the original value in both
 * the data and the grid. The settings and file-browser tests check the written file's content, the
 * chosen path and the editor's disabled flag.
 */
using System.IO;
using System.Linq;
using BansheeGz.BGDatabase;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The Tools menu.</summary>
    public class ToolTests : UiTest
    {
        /// <summary>
        /// Opens the menu before clicking the entry, so the entry is only clicked once the menu is
        /// showing.
        /// </summary>
        private static void Tool(string name)
        {
            Click("Tools");
            Click(name);
        }

        /// <summary>
        /// Expects exactly one text area in the open popup; Single throws on none or several, which
        /// fails the test.
        /// </summary>
        private static string Info() => Popup("textarea").Single().Text;

        [Fact]
        public void SaveThenLoadRestoresValue()
        {
            Play();
            Tool("Save");
            Click("Save");
            Assert.Equal("File is saved", Info());
            Assert.True(File.Exists(Path.Combine(Dir, "database.bin")));
            // Row 0's int is changed outside the UI, so Refresh is needed before the grid shows
            // 500.
            Meta("Scalars").GetField("int").SetValue(0, 500);
            EngineHost.Refresh();
            Assert.Equal("500", Cell("int", "alpha").Text);
            Tool("Load");
            Click("Load");
            Assert.Equal("File is loaded", Info());
            // Loading replaces the 500 with 1, the value stored when the file was saved.
            Assert.Equal(1, Value("Scalars", "int", 0));
            Assert.Equal("1", Cell("int", "alpha").Text);
        }

        [Fact]
        public void BindSetsLabel()
        {
            Play();
            Tool("Bind");
            Assert.Equal("a", Scene.Label.text);
            Assert.True(Shown("Bound label: a"));
        }

        [Fact]
        public void ExportEditImportExcel()
        {
            Play();
            Tool("Export to Excel");
            Assert.Equal("Exported", Info());
            Assert.True(File.Exists(Path.Combine(Dir, "database.xlsx")));
            // Row 1 is changed after the export, so the "b" checked below can only come from the
            // imported workbook.
            Meta("Scalars").GetField("string").SetValue(1, "changed");
            Tool("Import from Excel");
            Assert.Equal("Imported", Info());
            Assert.Equal("b", Value("Scalars", "string", 1));
            Assert.Equal("b", Cell("string", "beta").Text);
        }

        [Fact]
        public void SaveSettingsWritesFileInEditorFormat()
        {
            var file = Path.Combine(Dir, "settings.json");
            // Both settings are set before Play so the editor starts with them.
            Set("settingMode", BGRuntimeDatabaseEditor.SettingsMode.EditorFormat);
            Set("settingsFilePath", file);
            Play();
            Tool("Save settings");
            Assert.Equal("Saved.", Info());
            Assert.Contains("BGSettingsEditorModel", File.ReadAllText(file));
        }

        [Fact]
        public void ChooseFileThroughBrowserSetsPath()
        {
            Play();
            Tool("Save");
            Click("Choose a file");
            // While the file browser is open the editor reports itself disabled, and it must show
            // the default directory.
            Assert.True(BGRuntimeDatabaseEditor.Disabled);
            Assert.True(Shown(Dir));
            Click(EngineHost.Frame.Single(d => d.Kind == "textfield"));
            EngineHost.Type("other.bin");
            Click("Save");
            // Confirming with Save closes the browser, clears the flag and puts the joined path
            // into the popup's field.
            Assert.False(BGRuntimeDatabaseEditor.Disabled);
            Assert.Equal(Path.Combine(Dir, "other.bin"), Popup("textfield").Single().Text);
        }
    }
}
