/*
 * Drives the editor window the way a user would, with clicks, typing, drags and key presses,
 * against the Scalars table and its rows alpha, beta and gamma. The tests check what is drawn: the
 * table button, the toolbar labels, row names, cell text and element rectangles. Filtering,
 * paging, adding and deleting rows are checked both in the grid and, where data changes, in the
 * database meta. Hotkey and benchmark tests check which parts of the window are hidden or shown.
 */
using System.Linq;
using BansheeGz.BGDatabase;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The window, the toolbar and the grid, driven as a user would.</summary>
    public class WindowTests : UiTest
    {
        [Fact]
        public void StartShowsFirstTableToolbarAndRows()
        {
            Play();
            Assert.Equal("Scalars", EngineHost.Frame[0].Text);
            Assert.Equal("button", EngineHost.Find("Scalars").Kind);
            Assert.True(Shown("Filter:") && Shown("Page:") && Shown("Tools"));
            // Rows come out in database order, and number cells are formatted as plain invariant
            // text, for example -7.125.
            Assert.Equal(new[] {"alpha", "beta", "gamma"}, Rows());
            Assert.Equal("2", Cell("int", "beta").Text);
            Assert.Equal("-7.125", Cell("double", "gamma").Text);
            Assert.Equal("first", Cell("text", "alpha").Text);
        }

        [Fact]
        public void ChooseTable()
        {
            Play();
            Click("Scalars");
            // Clicking the current table's button opens a list of every table in this order.
            // Picking one switches the grid's columns and closes the list, as checked below.
            Assert.Equal(new[] {"Scalars", "Unity", "Enums", "Lists", "Nullables", "Relations", "Children"}, Popup("button").Select(d => d.Text));
            Click("Unity");
            Assert.Equal("Unity", EngineHost.Frame[0].Text);
            Assert.True(Shown("color") && Shown("bounds") && !Shown("decimal"));
            Assert.Equal("(3.00, 4.00)", Cell("vector2", "beta").Text);
            Assert.Empty(Popup("window"));
        }

        [Fact]
        public void FilterRows()
        {
            Play();
            // The first text field is the filter. Typing "gam" leaves only gamma, and "[1/3]"
            // reports one shown row out of three.
            Click(EngineHost.Frame.First(d => d.Kind == "textfield"));
            EngineHost.Type("gam");
            Assert.Equal(new[] {"gamma"}, Rows());
            Assert.True(Shown("[1/3]"));
        }

        [Fact]
        public void PageThroughRows()
        {
            Play();
            // "20" is the page-size field. At size 2 the three rows span two pages, alpha and beta
            // on the first and gamma on the second, which the navigation buttons then move
            // between.
            Click("20");
            EngineHost.Type("2");
            Assert.Equal(new[] {"alpha", "beta"}, Rows());
            Assert.True(Shown("/ 2"));
            Click("BGNext");
            Assert.Equal(new[] {"gamma"}, Rows());
            Click("BGFirst");
            Assert.Equal(new[] {"alpha", "beta"}, Rows());
            Click("BGLast");
            Assert.Equal(new[] {"gamma"}, Rows());
            Click("BGPrevious");
            Assert.Equal(new[] {"alpha", "beta"}, Rows());
            // Go opens a popup whose first field takes a page number; entering 2 and confirming
            // shows page two.
            Click("Go");
            Click(Popup("textfield")[0]);
            EngineHost.Type("2");
            Click("Go");
            Assert.Equal(new[] {"gamma"}, Rows());
        }

        [Fact]
        public void AddRow()
        {
            Play();
            Click("BGButtonAdd");
            Assert.Equal(4, Meta("Scalars").CountEntities);
            Assert.Equal(4, Rows().Length);
        }

        [Fact]
        public void DeleteRowMovesLaterRowsUp()
        {
            Play();
            // Deleting the first row removes alpha from both the grid and the meta. Beta becomes
            // entity 0, its label is drawn at y 66, and it keeps its own values.
            Click("BGButtonDelete");
            Assert.Equal(new[] {"beta", "gamma"}, Rows());
            Assert.Equal(66, EngineHost.Find("beta").Rect.y);
            Assert.Equal("2", Cell("int", "beta").Text);
            Assert.Equal("beta", Meta("Scalars").GetEntity(0).Name);
        }

        [Fact]
        public void ResizeColumn()
        {
            Play();
            var header = EngineHost.Find("int");
            Assert.Equal(100, header.Rect.width);
            // Dragging the header's right edge 60 px widens it from 100 to 160. The column's cells
            // widen with it, and the next column's cells start at x 280.
            EngineHost.Drag(new Vector2(header.Rect.xMax, header.Center.y), new Vector2(header.Rect.xMax + 60, header.Center.y));
            Assert.Equal(160, EngineHost.Find("int").Rect.width);
            Assert.Equal(160, Cell("int", "alpha").Rect.width);
            Assert.Equal(280, Cell("long", "alpha").Rect.x);
        }

        [Fact]
        public void HotkeysHideShowAndFold()
        {
            Play();
            // F1 toggles the whole window off and on. F2 toggles a folded state where only the
            // table button stays visible.
            EngineHost.Key(KeyCode.F1);
            Assert.False(Shown("Scalars") || Shown("alpha"));
            EngineHost.Key(KeyCode.F1);
            Assert.True(Shown("alpha"));
            EngineHost.Key(KeyCode.F2);
            Assert.True(Shown("Scalars"));
            Assert.False(Shown("Filter:") || Shown("alpha"));
            EngineHost.Key(KeyCode.F2);
            Assert.True(Shown("Filter:") && Shown("alpha"));
        }

        [Fact]
        public void BenchmarksDialog()
        {
            // The benchmark button is un-hidden before Play so the Benchmarks entry appears; Ok
            // closes its dialog.
            Scene.Editor.hideGuiElements.HideBenchmark = false;
            Play();
            Click("Benchmarks");
            Assert.Contains("Last 10 frames (average):", Popup("textarea").Single().Text);
            Click("Ok");
            Assert.Empty(Popup("window"));
        }
    }
}
