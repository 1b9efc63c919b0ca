/*
 * Checks the runtime database editor's settings from three sides: script API calls that set table
 * and field states, the two settings modes, and the Table Settings window opened from the
 * inspector. In simple mode the states live in a base64 blob of BGRuntimeEditorTableSettings. In
 * editor format they come from a JSON file whose model sits as a string under MainKey. Each test
 * starts the scene through UiTest.Play and then reads what EngineHost drew. Any change made
 * through the API, the inspector or a file must show up in the next drawn frame. RuleTests reuses
 * SettingsJson to build its own files.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using BansheeGz.BGDatabase;
using UnityEngine;
using Xunit;
using Mode = BansheeGz.BGDatabase.BGRuntimeDatabaseEditor.SettingsMode;
using State = BansheeGz.BGDatabase.BGRuntimeEditorItemStateEnum;

namespace Tests
{
    /// <summary>The script API, the two settings modes and the inspector's Table Settings window.</summary>
    public class ApiSettingsTests : UiTest
    {
        /// <summary>
        /// SettingsJson puts this key second, after another key whose value is "kept", so a save
        /// can be checked for keeping keys it does not own.
        /// </summary>
        internal const string MainKey = "BansheeGz.BGDatabase.Editor.BGSettingsEditorModel";

        /// <summary>A settings file as the database's editor writes it: the model as a JSON string under its key.</summary>
        internal static string SettingsJson(string model, string otherKey = "Other") =>
            "{\"keys\":[\"" + otherKey + "\",\"" + MainKey + "\"],\"values\":[\"kept\"," + Newtonsoft.Json.JsonConvert.ToString(model) + "]}";

        /// <summary>
        /// For the Scalars table this model sets a page size of 2, hides the text field and gives
        /// the int column a width of 150. With the three sample rows, the first page then holds
        /// only alpha and beta.
        /// </summary>
        internal const string Model = "{\"EntityPagerSize\":2,\"Id2MetaTableConfig\":{\"keys\":[{\"id\":\"Scalars\"}],\"values\":[{\"HiddenFields\":[{\"id\":\"Scalars.text\"}],"
                                      + "\"ColumnWidths\":{\"keys\":[{\"id\":\"Scalars.int\"}],\"values\":[150.0]}}]}}";


        /// <summary>
        /// The inspector is drawn as its own surface starting at x = Screen.width, so it sits
        /// beside the play view. Refresh must come before Click, because Click only finds controls
        /// in the last drawn frame.
        /// </summary>
        private void OpenInspector()
        {
            var inspector = UnityEditor.Editor.CreateEditor(Scene.Editor);
            EngineHost.AddSurface(inspector, inspector.OnInspectorGUI, new Rect(Screen.width, 0, 600, Screen.height));
            EngineHost.Refresh();
            Click("Edit table settings");
        }

        /// <summary>The state button on the Table Settings row whose label is that text.</summary>
        private static EngineHost.Drawn StateButton(string label)
        {
            // The state button is taken to be the last button drawn at the same height as the
            // row's label.
            var y = EngineHost.Find(label).Rect.y;
            return EngineHost.Frame.Last(d => d.Kind == "button" && d.Rect.y == y);
        }

        /// <summary>
        /// API calls do not redraw, so Refresh is needed before the asserts. Disabled keeps the int
        /// cell drawn but inert, while float stays editable. Hidden removes long entirely. Hiding
        /// the Unity table drops it from the table popup opened by the Scalars button, while Enums
        /// stays in it.
        /// </summary>
        [Fact]
        public void SetMetaAndFieldState()
        {
            Play();
            BGRuntimeDatabaseEditor.I.SetMetaState("Unity", State.Hidden);
            BGRuntimeDatabaseEditor.I.SetFieldState("Scalars", "int", State.Disabled);
            BGRuntimeDatabaseEditor.I.SetFieldState("Scalars", "long", State.Hidden);
            EngineHost.Refresh();
            Assert.True(Cell("int", "alpha").Disabled);
            Assert.False(Cell("float", "alpha").Disabled);
            Assert.False(Shown("long"));
            Click("Scalars");
            Assert.DoesNotContain("Unity", Popup("button").Select(d => d.Text));
            Assert.Contains("Enums", Popup("button").Select(d => d.Text));
        }

        /// <summary>
        /// The file is written before SettingsFilePath is set, because setting the path loads the
        /// model at once. The assert on EntityPagerSize shows this. A relative path comes back
        /// resolved under streamingAssetsPath, in both the property and Context.file.
        /// </summary>
        [Fact]
        public void SettingsFilePathResolvesUnderStreamingAssets()
        {
            Set("settingMode", Mode.EditorFormat);
            Play();
            var expected = Path.Combine(Application.streamingAssetsPath, "cfg.json");
            File.WriteAllText(expected, SettingsJson(Model));
            Scene.Editor.SettingsFilePath = "cfg.json";
            Assert.Equal(expected, Scene.Editor.SettingsFilePath);
            Assert.Equal(expected, Scene.Editor.Context.file);
            Assert.Equal(2, BGRuntimeEFSettings.Model.EntityPagerSize);
            // The table shown while playing takes the new file's page size at once.
            EngineHost.Refresh();
            Assert.Equal(new[] {"alpha", "beta"}, Rows());
            Assert.True(Shown("/ 2"));
        }

        /// <summary>
        /// Disabled is static and is cleared again within the test. While it is set, neither the
        /// table button nor any row is drawn.
        /// </summary>
        [Fact]
        public void DisabledDrawsNothing()
        {
            Play();
            BGRuntimeDatabaseEditor.Disabled = true;
            EngineHost.Refresh();
            Assert.False(Shown("Scalars") || Shown("alpha"));
            BGRuntimeDatabaseEditor.Disabled = false;
            EngineHost.Refresh();
            Assert.True(Shown("alpha"));
        }

        /// <summary>
        /// A popup window and a pushed view can be open together. While the pushed view shows, the
        /// table rows are not drawn. Each Pop undoes one of the two, so after two Pops the table is
        /// back and the pushed label is gone.
        /// </summary>
        [Fact]
        public void PopupPushPop()
        {
            Play();
            BGRuntimeDatabaseEditor.Popup(200, 100, "Hello", () =>
            {
                GUILayout.Label("inside");
                return false;
            });
            BGRuntimeDatabaseEditor.Push(() => GUILayout.Label("pushed"));
            EngineHost.Refresh();
            Assert.Equal("Hello", Popup("window").Single().Text);
            Assert.True(Popup("label").Single().Text == "inside" && Shown("pushed") && !Shown("alpha"));
            BGRuntimeDatabaseEditor.Pop();
            BGRuntimeDatabaseEditor.Pop();
            EngineHost.Refresh();
            Assert.True(Shown("alpha") && !Shown("pushed"));
        }

        /// <summary>
        /// Simple mode reads guiSettingsArray as base64 of the blob from To(). It is set before
        /// Play so that start-up picks it up. Only the int column is hidden; long stays.
        /// </summary>
        [Fact]
        public void SimpleModeSettingsArrayHidesColumn()
        {
            var settings = new BGRuntimeEditorTableSettings();
            settings.Ensure(Id("Scalars")).Set(Id("Scalars", "int"), new BGRuntimeEditorFieldSettings {State = State.Hidden});
            Set("guiSettingsArray", Convert.ToBase64String(settings.To()));
            Play();
            Assert.False(Shown("int"));
            Assert.True(Shown("long"));
        }

        /// <summary>
        /// First the file's model must be honoured: int is 150 wide, text is hidden and two rows
        /// fit on a page. Then the page-size control showing 2 is changed to 1. The long header's
        /// right edge is dragged 20 pixels, which takes it from the default width of 100 to 120.
        /// Save settings writes this back to the file. Re-reading the file with Init proves the new
        /// values and the untouched int width and hidden text all persisted.
        /// </summary>
        [Fact]
        public void EditorFormatFileIsHonouredAndWrittenBack()
        {
            var file = Path.Combine(Dir, "settings.json");
            File.WriteAllText(file, SettingsJson(Model));
            Set("settingMode", Mode.EditorFormat);
            Set("settingsFilePath", file);
            Play();
            Assert.Equal(150, EngineHost.Find("int").Rect.width);
            Assert.False(Shown("text"));
            Assert.Equal(new[] {"alpha", "beta"}, Rows());
            Click("2");
            EngineHost.Type("1");
            var header = EngineHost.Find("long");
            EngineHost.Drag(new Vector2(header.Rect.xMax, header.Center.y), new Vector2(header.Rect.xMax + 20, header.Center.y));
            Click("Tools");
            Click("Save settings");
            BGRuntimeEFSettings.Init(file, null);
            var model = BGRuntimeEFSettings.Model;
            Assert.Equal(1, model.EntityPagerSize);
            Assert.Equal(150, model.GetColumnWidth(Id("Scalars"), Id("Scalars", "int")));
            Assert.Equal(120, model.GetColumnWidth(Id("Scalars"), Id("Scalars", "long")));
            Assert.Equal(new[] {Id("Scalars", "text")}, model.GetHiddenFieldsList(Id("Scalars")));
        }

        /// <summary>
        /// When no stored settings exist, every meta and field row in the tree reads Normal. The
        /// only exception is the field hidden through the API just before, which the tree reports
        /// as Hidden.
        /// </summary>
        [Fact]
        public void TableSettingsTreeShowsNormalWithoutSettings()
        {
            Play();
            BGRuntimeDatabaseEditor.I.SetFieldState("Scalars", "int", State.Hidden);
            OpenInspector();
            Click("Expand All");
            foreach (var row in new[] {"Meta [Scalars] Scalars", "Meta [Unity] Unity", "Field: [long] long", "Field: [color] color"})
                Assert.Equal("Normal", StateButton(row).Text);
            Assert.Equal("Hidden", StateButton("Field: [int] int").Text);
        }

        /// <summary>
        /// The tree opens with only meta rows; field rows appear on Expand All and vanish on
        /// Collapse All. Two clicks on a Normal field's state button reach Disabled, and a third
        /// reaches Hidden. Each step shows in the table at once.
        /// </summary>
        [Fact]
        public void InspectorTableSettingsWindow()
        {
            Play();
            OpenInspector();
            Assert.True(Shown("Table settings") && Shown("Meta [Scalars] Scalars"));
            Assert.False(Shown("Field: [int] int"));
            Click("Expand All");
            Assert.True(Shown("Field: [int] int") && Shown("Field: [color] color"));
            Click("Collapse All");
            Assert.False(Shown("Field: [int] int"));
            Click("Expand All");
            Click(StateButton("Field: [int] int"));
            Click(StateButton("Field: [int] int"));
            Assert.Equal("Disabled", StateButton("Field: [int] int").Text);
            Assert.True(Cell("int", "alpha").Disabled);
            Click(StateButton("Field: [int] int"));
            Assert.False(Shown("int"));
            // The window writes the new state into the private guiSettingsArray field. It is read
            // back by reflection and decoded to confirm int is stored as Hidden.
            var stored = (string) typeof(BGRuntimeDatabaseEditor).GetField("guiSettingsArray", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Scene.Editor);
            var settings = new BGRuntimeEditorTableSettings();
            settings.From(Convert.FromBase64String(stored));
            Assert.Equal(State.Hidden, settings.Get(Id("Scalars")).Get(Id("Scalars", "int")).State);
        }
    }
}
