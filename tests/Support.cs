/*
 * Base class for the UI tests. Each test gets the invariant culture, a reset EngineHost, a fresh
 * temp working folder, the sample database and a new scene, and Dispose undoes the folder change
 * and resets the host. Tests share static state, such as EngineHost, BGRepo.I and the current
 * directory, so the assembly attribute turns off parallel runs. The helpers read only the last
 * drawn frame. They find controls by text, kind, position and whether they lie inside a popup
 * window, so a Refresh or an input must come before any lookup.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using BansheeGz.BGDatabase;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>A fresh sample database and scene in a fresh working folder for each test.</summary>
    public abstract class UiTest : IDisposable
    {
        protected readonly string Dir;
        protected readonly Scene Scene;
        private readonly string oldDir = Directory.GetCurrentDirectory();

        protected UiTest()
        {
            // Invariant culture keeps expected strings such as "0.5", "1e3" and "(7.00, 8.00)" the
            // same on every machine.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            EngineHost.Reset();
            Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "bgtests", Guid.NewGuid().ToString("N"))).FullName;
            Directory.SetCurrentDirectory(Dir);
            SampleDatabase.Build();
            Scene = Scene.Create(Dir);
        }

        public void Dispose()
        {
            EngineHost.Reset();
            Directory.SetCurrentDirectory(oldDir);
            // The delete is best effort; an IOException leaves the folder behind without failing
            // the test.
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }

        protected static BGMetaEntity Meta(string name) => BGRepo.I[name];
        /// <summary>
        /// With no field name, the table's own id is returned.
        /// </summary>
        protected static BGId Id(string table, string field = null) => field == null ? Meta(table).Id : Meta(table).GetField(field).Id;
        protected static object Value(string table, string field, int row) => BGRepo.I[table].GetField(field).GetValue(row);

        /// <summary>
        /// Sets an instance field of the scene's editor by reflection, whether private or public.
        /// Start-up settings must be set this way before Play.
        /// </summary>
        protected void Set(string field, object value) =>
            typeof(BGRuntimeDatabaseEditor).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(Scene.Editor, value);

        protected void Play(string table = null)
        {
            Scene.Play();
            Scene.NameIcons();
            EngineHost.Refresh();
            // Scalars is the table shown after start. Any other table is reached by clicking the
            // Scalars table button and then the table's name.
            if (table != null && table != "Scalars") { Click("Scalars"); Click(table); }
        }

        /// <summary>
        /// n picks the nth control with that text. On failure, the message dumps the screen text.
        /// </summary>
        protected static void Click(string text, int n = 1) => Assert.True(EngineHost.Click(text, n), "no control \"" + text + "\" on screen:\n" + EngineHost.ScreenText());
        protected static void Click(EngineHost.Drawn d) => EngineHost.Click(d.Center);
        protected static void ClickOutside() => EngineHost.Click(new Vector2(1000, 800));
        protected static bool Shown(string text) => EngineHost.Frame.Any(d => d.Text == text);
        /// <summary>
        /// Kind "window" matches popup windows whether or not they count as drawn inside a window;
        /// other kinds must lie inside one.
        /// </summary>
        protected static EngineHost.Drawn[] Popup(string kind) => EngineHost.Frame.Where(d => (d.InWindow || kind == "window") && d.Kind == kind).ToArray();

        /// <summary>The control drawn in a table cell: under the column's header, on the row whose name button has that text.</summary>
        protected static EngineHost.Drawn Cell(string column, string row)
        {
            var frame = EngineHost.Frame.Where(d => !d.InWindow).ToList();
            var x = frame.First(d => d.Kind == "label" && d.Text == column).Rect.x;
            var y = frame.First(d => d.Kind == "button" && d.Text == row).Rect.y;
            // The column is found by the header label's x and the row by its name button's y.
            // Sorting puts labels and images last, so an editable control at that spot wins.
            return frame.Where(d => d.Rect.x == x && d.Rect.y == y).OrderBy(d => d.Kind == "label" || d.Kind == "image").First();
        }

        /// <summary>
        /// Row name buttons sit at x = 20, below y = 60, outside any popup.
        /// </summary>
        protected static string[] Rows() => EngineHost.Frame.Where(d => !d.InWindow && d.Kind == "button" && d.Rect.x == 20 && d.Rect.y > 60).Select(d => d.Text).ToArray();

        /// <summary>Opens a cell's popup, types into its focused field and closes it by a click outside.</summary>
        protected static void EditText(string column, string row, string text)
        {
            // The typing relies on the opened popup focusing its field by itself.
            Click(Cell(column, row));
            EngineHost.Type(text);
            ClickOutside();
        }
    }
}
