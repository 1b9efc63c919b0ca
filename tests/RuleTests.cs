/*
 * Checks the rules the editor builds on. These are the table-settings blob format and its
 * trimming, how table and field states combine in simple mode, and the pager, go-to-record and
 * filter. They also cover editor-format file saving and defaults, loading a database that lacks
 * the shown table, state set before the first draw, the bounds popup, the scroll viewport and the
 * start-up check for Resources. Some tests use the settings classes directly without drawing.
 * Others drive the play view through UiTest.
 */
using System;
using System.IO;
using System.Linq;
using BansheeGz.BGDatabase;
using Example;
using UnityEngine;
using Xunit;
using Mode = BansheeGz.BGDatabase.BGRuntimeDatabaseEditor.SettingsMode;
using State = BansheeGz.BGDatabase.BGRuntimeEditorItemStateEnum;

namespace Tests
{
    /// <summary>The rules the editor rests on: settings blobs and modes, pager, filter, load, viewport, start-up.</summary>
    public class RuleTests : UiTest
    {
        private static BGRuntimeEditorFieldSettings FieldState(State state) => new BGRuntimeEditorFieldSettings {State = state};
        /// <summary>
        /// The control drawn right after the "Page:" label, in frame order, holds the current page
        /// number.
        /// </summary>
        private static string PageLabel() => EngineHost.Frame[EngineHost.Frame.IndexOf(EngineHost.Find("Page:")) + 1].Text;

        private static BGRuntimeEditorTableSettings Read(byte[] blob)
        {
            var settings = new BGRuntimeEditorTableSettings();
            settings.From(blob);
            return settings;
        }

        /// <summary>
        /// Only adds rows; a table that already holds total or more rows is left alone.
        /// </summary>
        private static void AddRows(int total)
        {
            while (Meta("Scalars").CountEntities < total) Meta("Scalars").NewEntity();
        }

        /// <summary>
        /// Entries for ids that no longer exist, the meta "Gone" and the field "Scalars.gone", do
        /// not survive the round trip. Two metas remain, and Scalars keeps its two real fields with
        /// their states.
        /// </summary>
        [Fact]
        public void TableSettingsRoundTripAndTrim()
        {
            var settings = new BGRuntimeEditorTableSettings();
            var scalars = settings.Ensure(Id("Scalars"));
            scalars.State = State.Disabled;
            scalars.Set(Id("Scalars", "int"), FieldState(State.Hidden));
            scalars.Set(Id("Scalars", "long"), FieldState(State.Enabled));
            scalars.Set(new BGId("Scalars.gone"), FieldState(State.Hidden));
            settings.Ensure(Id("Unity")).State = State.Hidden;
            settings.Ensure(new BGId("Gone")).State = State.Hidden;
            var read = Read(settings.To());
            Assert.Equal(2, read.CountMetas);
            Assert.Equal(State.Hidden, read.Get(Id("Unity")).State);
            var meta = read.Get(Id("Scalars"));
            Assert.Equal(State.Disabled, meta.State);
            Assert.Equal(2, meta.FieldCount);
            Assert.Equal(State.Hidden, meta.Get(Id("Scalars", "int")).State);
            Assert.Equal(State.Enabled, meta.Get(Id("Scalars", "long")).State);
        }

        /// <summary>
        /// Setting a field to Normal removes it, so the meta ends with no fields. Setting that
        /// empty meta removes it too. An empty settings object writes null, and From(null) reads as
        /// empty.
        /// </summary>
        [Fact]
        public void TableSettingsSetDropsNormal()
        {
            var settings = new BGRuntimeEditorTableSettings();
            var meta = settings.Ensure(Id("Scalars"));
            meta.Set(Id("Scalars", "int"), FieldState(State.Hidden));
            meta.Set(Id("Scalars", "int"), FieldState(State.Normal));
            Assert.Equal(0, meta.FieldCount);
            settings.Set(Id("Scalars"), meta);
            Assert.Equal(0, settings.CountMetas);
            Assert.Null(settings.To());
            Assert.Equal(0, Read(null).CountMetas);
        }

        /// <summary>
        /// A four-byte blob of zeros leaves no metas, so the Hidden state set just before is lost.
        /// A blob whose leading value is 2 throws with the version in the message.
        /// </summary>
        [Fact]
        public void TableSettingsBadBlobs()
        {
            var settings = new BGRuntimeEditorTableSettings();
            settings.Ensure(Id("Unity")).State = State.Hidden;
            settings.From(new byte[4]);
            Assert.Equal(0, settings.CountMetas);
            var e = Assert.Throws<Exception>(() => Read(new byte[] {2, 0, 0, 0, 0, 0, 0, 0}));
            Assert.Contains("unknown version 2", e.Message);
        }

        /// <summary>
        /// In these cases a Disabled table disables a Normal field but not an Enabled one. A
        /// Disabled field is disabled under a Normal table, and an Enabled field under an Enabled
        /// table is hidden only when Hidden. A Hidden table hides the table itself, not its fields.
        /// The untouched long field is disabled exactly when the table is Disabled.
        /// </summary>
        [Theory]
        [InlineData(State.Disabled, State.Normal, true, false)]
        [InlineData(State.Disabled, State.Enabled, false, false)]
        [InlineData(State.Normal, State.Disabled, true, false)]
        [InlineData(State.Enabled, State.Hidden, false, true)]
        [InlineData(State.Hidden, State.Normal, false, false)]
        public void SimpleModeFieldRules(State table, State field, bool disabled, bool hidden)
        {
            Play();
            var editor = BGRuntimeDatabaseEditor.I;
            editor.SetMetaState("Scalars", table);
            editor.SetFieldState("Scalars", "int", field);
            var context = editor.Context.GetFieldContext(Id("Scalars"), Id("Scalars", "int"));
            Assert.Equal(disabled, context.IsDisabled);
            Assert.Equal(hidden, context.IsHidden);
            Assert.Equal(table == State.Hidden, editor.Context.IsMetaHidden(Id("Scalars")));
            Assert.Equal(table == State.Disabled, editor.Context.GetFieldContext(Id("Scalars"), Id("Scalars", "long")).IsDisabled);
        }

        /// <summary>
        /// With 40 rows and 20 per page there are pages 0 and 1. Page 2 is clamped to 1, and Filter
        /// cuts the list in place to indices 20 through 39.
        /// </summary>
        [Fact]
        public void PagerPastTheEndShowsLastFullPage()
        {
            AddRows(40);
            var pager = new BGRuntimePager(() => 40) {SizeGetter = () => 20, Page = 2};
            var rows = Meta("Scalars").FindEntities();
            pager.Filter(rows);
            Assert.Equal(1, pager.Page);
            Assert.Equal(Enumerable.Range(20, 20), rows.Select(e => e.Index));
        }

        /// <summary>
        /// After Go, the page label must read the expected page, and a label at the left edge must
        /// show the record number typed.
        /// </summary>
        [Theory]
        [InlineData("44", "3")]
        public void GoToRecordPage(string record, string page)
        {
            AddRows(45);
            Play();
            Click("Go");
            Click(Popup("textfield")[0]);
            EngineHost.Type(record);
            Click("Go");
            Assert.Equal(page, PageLabel());
            Assert.Contains(EngineHost.Frame, d => d.Kind == "label" && d.Rect.x == 0 && d.Text == record);
        }

        /// <summary>
        /// Matching ignores case and looks at any field, so "-7.1" finds gamma through a numeric
        /// value. With no match the table shows "No data".
        /// </summary>
        [Theory]
        [InlineData("GAMMA", "gamma")]
        [InlineData("-7.1", "gamma")]
        [InlineData("zzz", "")]
        public void FilterMatchesAnyFieldIgnoringCase(string filter, string rows)
        {
            Play();
            Click(EngineHost.Frame.First(d => d.Kind == "textfield"));
            EngineHost.Type(filter);
            Assert.Equal(rows, string.Join(",", Rows()));
            Assert.Equal(rows == "", Shown("No data"));
        }

        /// <summary>
        /// Init still loads the Gone table's filter, so the pruning is shown to happen in Save. The
        /// other key's "kept" value survives the save, and Scalars' filter is kept.
        /// </summary>
        [Fact]
        public void EditorFormatSaveKeepsOtherKeysAndPrunesGoneTables()
        {
            var file = Path.Combine(Dir, "s.json");
            File.WriteAllText(file, ApiSettingsTests.SettingsJson(
                "{\"Id2MetaTableConfig\":{\"keys\":[{\"id\":\"Gone\"},{\"id\":\"Scalars\"}],\"values\":[{\"Filter\":\"x\"},{\"Filter\":\"y\"}]}}"));
            BGRuntimeEFSettings.Init(file, null);
            Assert.Equal("x", BGRuntimeEFSettings.Model.GetFilterValue(new BGId("Gone")));
            BGRuntimeEFSettings.Save(file);
            Assert.Contains("\"kept\"", File.ReadAllText(file));
            BGRuntimeEFSettings.Init(file, null);
            Assert.Null(BGRuntimeEFSettings.Model.GetFilterValue(new BGId("Gone")));
            Assert.Equal("y", BGRuntimeEFSettings.Model.GetFilterValue(Id("Scalars")));
        }

        /// <summary>
        /// A missing file gives the defaults: a page size of 40, a column width of 100 and all
        /// three rows on one page.
        /// </summary>
        [Fact]
        public void EditorFormatMissingFileGivesDefaults()
        {
            Set("settingMode", Mode.EditorFormat);
            Set("settingsFilePath", Path.Combine(Dir, "missing.json"));
            Play();
            Assert.NotNull(EngineHost.Find("40"));
            Assert.Equal(100, EngineHost.Find("int").Rect.width);
            Assert.Equal(3, Rows().Length);
        }

        /// <summary>
        /// The saved database holds only the table Other, while Unity is the shown table. Loading
        /// it must raise no exception, fall back to the first table, and report the load in a popup
        /// text area.
        /// </summary>
        [Fact]
        public void LoadWithoutShownTableFallsBackToFirst()
        {
            BGRepo.I.Clear();
            new BGMetaEntity(BGRepo.I, "Other").NewEntity();
            File.WriteAllBytes(Path.Combine(Dir, "database.bin"), BGRepo.I.Save());
            SampleDatabase.Build();
            Play("Unity");
            var errors = EngineHost.ExceptionCount;
            Click("Tools");
            Click("Load");
            Click("Load");
            Assert.Equal(errors, EngineHost.ExceptionCount);
            Assert.Equal("Other", EngineHost.Frame.First(d => !d.InWindow && d.Kind == "label").Text);
            Assert.Equal("File is loaded", Popup("textarea").Single().Text);
        }

        [Fact]
        public void SetMetaStateBeforeFirstDraw()
        {
            // Activating the objects starts the editor without the Refresh inside Play. That way
            // SetMetaState runs before anything is drawn.
            foreach (var o in Scene.Objects) o.SetActive(true);
            var errors = EngineHost.ExceptionCount;
            BGRuntimeDatabaseEditor.I.SetMetaState("Scalars", State.Hidden);
            EngineHost.Refresh();
            Assert.Equal(errors, EngineHost.ExceptionCount);
            // With Scalars hidden, the first thing drawn is the next table's button.
            Assert.Equal("Unity", EngineHost.Frame[0].Text);
        }

        [Fact]
        public void BoundsPopupPrefillsSize()
        {
            // Beta's bounds has center 0 and size (4, 6, 8), and the popup prefills the size, not
            // the extents. Three Tabs reach the size's x, and typing 6 there gives a size of (6,
            // 6, 8).
            Play("Unity");
            Click(Cell("bounds", "beta"));
            Assert.Equal(new[] {"0", "0", "0", "4", "6", "8"}, Popup("textfield").Select(d => d.Text));
            Click(Popup("textfield")[0]);
            for (var i = 0; i < 3; i++) EngineHost.Key(KeyCode.Tab);
            EngineHost.Type("6");
            ClickOutside();
            Assert.Equal(new Vector3(6, 6, 8), ((Bounds) Value("Unity", "bounds", 1)).size);
        }

        /// <summary>
        /// The filter "x" matches alpha only through its listString. Once that list item is deleted
        /// in the popup, the filter drops alpha at once.
        /// </summary>
        [Fact]
        public void ListPopupDeleteIsSeenByFilter()
        {
            Play("Lists");
            Click(EngineHost.Frame.First(d => d.Kind == "textfield"));
            EngineHost.Type("x");
            Assert.Equal(new[] {"alpha"}, Rows());
            Click(Cell("listString", "alpha"));
            Click("BGButtonDelete");
            Assert.Empty(Rows());
            Assert.True(Shown("No data"));
        }

        /// <summary>
        /// The view is 150 pixels tall. After scrolling, the lowest row label must start inside the
        /// area and end past its bottom, so a row cut off by the edge is still drawn.
        /// </summary>
        [Fact]
        public void ViewportDrawsPartlyVisibleLastRow()
        {
            Scene.Editor.windowParameters.area = new Rect(0, 0, 1200, 150);
            AddRows(10);
            Play();
            EngineHost.Scroll(new Vector2(300, 100), 11);
            var last = EngineHost.Frame.Where(d => d.Kind == "label" && d.Rect.x == 0 && d.Rect.y > 44 && d.Rect.y < 600).OrderBy(d => d.Rect.y).Last();
            Assert.True(last.Rect.y < 150 && last.Rect.yMax > 150, EngineHost.ScreenText());
        }

        [Fact]
        public void AwakeWithoutResourcesLogs()
        {
            Scene.Editor.Resources = null;
            Scene.Play();
            Assert.Contains(EngineHost.Console, l => l.Contains("Required field 'Resources' is not set!"));
        }
    }
}
