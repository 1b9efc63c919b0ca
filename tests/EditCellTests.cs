/*
 * Edits a cell of every field kind by simulated clicks and typing on the play view. Most kinds
 * open a popup window from a cell click. The test then checks the value stored in the database,
 * read through BGRepo, and often the redrawn cell as well. An empty Popup("window") after a choice
 * shows that the popup closed by itself. Play(table) first switches the shown table through the
 * Scalars table button, so cells of other tables can be found.
 */
using System.Collections.Generic;
using System.Linq;
using BansheeGz.BGDatabase;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Editing a cell of every field kind through its cell editor.</summary>
    public class EditCellTests : UiTest
    {
        /// <summary>
        /// The expected strings follow the field's own ToString. For example, a vector2 field
        /// holding 7 and 8 reads "(7.00, 8.00)".
        /// </summary>
        private static string Text(string table, string field, int row) => Meta(table).GetField(field).ToString(row);

        /// <summary>
        /// Typing goes into the popup's focused field and a click outside commits it. "4x" does not
        /// parse as an int, so alpha keeps its stored 1. "1e3" becomes 1000 as a double. Renaming
        /// changes the row's name button, so for the name column the cell is looked up under the
        /// new name.
        /// </summary>
        [Theory]
        [InlineData("int", "42", "42")]
        [InlineData("int", "4x", "1")]
        [InlineData("long", "-77", "-77")]
        [InlineData("float", "0.5", "0.5")]
        [InlineData("double", "1e3", "1000")]
        [InlineData("decimal", "7.75", "7.75")]
        [InlineData("string", "zz", "zz")]
        [InlineData("name", "omega", "omega")]
        [InlineData("text", "hello", "hello")]
        public void TextPopup(string column, string typed, string stored)
        {
            Play();
            EditText(column, "alpha", typed);
            Assert.Equal(stored, Text("Scalars", column, 0));
            Assert.Empty(Popup("window"));
            Assert.Equal(stored, Cell(column, column == "name" ? stored : "alpha").Text);
        }

        /// <summary>
        /// A bool cell toggles on one click with no popup. Alpha's bool reads false afterwards, in
        /// the database and on the drawn toggle.
        /// </summary>
        [Fact]
        public void BoolToggle()
        {
            Play();
            Click(Cell("bool", "alpha"));
            Assert.False((bool) Value("Scalars", "bool", 0));
            Assert.False(Cell("bool", "alpha").On);
        }

        /// <summary>
        /// Dragging the popup's second slider from its left edge to its middle moves that colour
        /// channel to 0.5. The drag alone leaves the stored colour red, (1, 0, 0, 1). Only Ok
        /// writes (1, 0.5, 0, 1).
        /// </summary>
        [Fact]
        public void ColourSliderThenOk()
        {
            Play("Unity");
            Click(Cell("color", "alpha"));
            var g = Popup("slider")[1];
            EngineHost.Drag(new Vector2(g.Rect.x, g.Center.y), new Vector2(g.Rect.x + g.Rect.width / 2, g.Center.y));
            Assert.Equal(new Color(1, 0, 0, 1), (Color) Value("Unity", "color", 0));
            Click("Ok");
            Assert.Equal(new Color(1, 0.5f, 0, 1), (Color) Value("Unity", "color", 0));
        }

        /// <summary>
        /// Plain, byte-backed and short-backed enums use the same popup, and picking a name closes
        /// it.
        /// </summary>
        [Theory]
        [InlineData("enum", "Circle")]
        [InlineData("enumByte", "Small")]
        [InlineData("enumShort", "Max")]
        public void EnumPopup(string column, string choice)
        {
            Play("Enums");
            Click(Cell(column, "alpha"));
            Click(choice);
            Assert.Equal(choice, Text("Enums", column, 0));
            Assert.Empty(Popup("window"));
        }

        /// <summary>
        /// Each toggle is matched to its label by equal y, since the toggles carry no text. Alpha
        /// starts with Square, so ticking Star gives both, and the cell joins them with ", ".
        /// </summary>
        [Fact]
        public void EnumListToggle()
        {
            Play("Enums");
            Click(Cell("enumList", "alpha"));
            var star = Popup("label").First(d => d.Text == "Star");
            Click(Popup("toggle").First(d => d.Rect.y == star.Rect.y));
            Assert.Equal(new[] {"Square", "Star"}, ((List<System.Enum>) Value("Enums", "enumList", 0)).Select(e => e.ToString()));
            Assert.Equal("Square, Star", Cell("enumList", "alpha").Text);
        }

        [Fact]
        public void KeyCodePopup()
        {
            Play("Unity");
            Click(Cell("keyCode", "alpha"));
            Click("Tab");
            Assert.Equal(KeyCode.Tab, Value("Unity", "keyCode", 0));
            Assert.Empty(Popup("window"));
        }

        /// <summary>
        /// Alpha's listInt starts as [1, 2]. Typing 42 in the first text field and pressing Add
        /// appends it. The first delete button then removes the first item, leaving [2, 42], and
        /// the popup's labels redraw to match.
        /// </summary>
        [Fact]
        public void IntListAddAndDelete()
        {
            Play("Lists");
            Click(Cell("listInt", "alpha"));
            Click(Popup("textfield")[0]);
            EngineHost.Type("42");
            Click("Add");
            Assert.Equal(new[] {1, 2, 42}, (List<int>) Value("Lists", "listInt", 0));
            Click("BGButtonDelete");
            Assert.Equal(new[] {2, 42}, (List<int>) Value("Lists", "listInt", 0));
            Assert.Equal(new[] {"2", "42"}, Popup("label").Select(d => d.Text));
        }

        /// <summary>
        /// Row gamma, index 2, starts with (-1, -2). The two text fields take x and y of the vector
        /// that Add appends.
        /// </summary>
        [Fact]
        public void VectorListAdd()
        {
            Play("Lists");
            Click(Cell("listVector2", "gamma"));
            var fields = Popup("textfield");
            Click(fields[0]);
            EngineHost.Type("7");
            Click(fields[1]);
            EngineHost.Type("8");
            Click("Add");
            Assert.Equal(new[] {new Vector2(-1, -2), new Vector2(7, 8)}, (List<Vector2>) Value("Lists", "listVector2", 2));
        }

        /// <summary>
        /// Beta's intNullable starts null and its cell reads "create"; a click creates 0. The
        /// editing control then sits 22 pixels right of the cell's x on the same row. Typing 9
        /// there and clicking outside stores 9. Clicking the cell again sets the value back to null
        /// and restores "create".
        /// </summary>
        [Fact]
        public void NullableCreateEditRemove()
        {
            Play("Nullables");
            Click(Cell("intNullable", "beta"));
            Assert.Equal(0, Value("Nullables", "intNullable", 1));
            var cell = Cell("intNullable", "beta");
            Click(EngineHost.Frame.Single(d => d.Kind == "button" && d.Rect.y == cell.Rect.y && d.Rect.x == cell.Rect.x + 22));
            EngineHost.Type("9");
            ClickOutside();
            Assert.Equal(9, Value("Nullables", "intNullable", 1));
            Assert.Equal("9", EngineHost.Frame.Single(d => d.Rect.y == cell.Rect.y && d.Rect.x == cell.Rect.x + 22).Text);
            Click(Cell("intNullable", "beta"));
            Assert.Null(Value("Nullables", "intNullable", 1));
            Assert.Equal("create", Cell("intNullable", "beta").Text);
        }

        /// <summary>The popup's first field is clicked; Tab reaches the next ones (the second row too).</summary>
        [Theory]
        [InlineData("vector2", "7 8", "(7.00, 8.00)")]
        [InlineData("vector3", "7 8 9", "(7.00, 8.00, 9.00)")]
        [InlineData("vector4", "1 2 3 5", "(1.00, 2.00, 3.00, 5.00)")]
        [InlineData("quaternion", "0 1 0 0", "(0.00000, 1.00000, 0.00000, 0.00000)")]
        [InlineData("rect", "7 8 9 10", "(x:7.00, y:8.00, width:9.00, height:10.00)")]
        [InlineData("ray", "1 2 3 0 2 0", "Origin: (1.00, 2.00, 3.00), Dir: (0.00, 1.00, 0.00)")]
        [InlineData("ray2d", "1 2 0 3", "Origin: (1.00, 2.00), Dir: (0.00, 1.00)")]
        [InlineData("bounds", "1 2 3 4 6 8", "Center: (1.00, 2.00, 3.00), Extents: (2.00, 3.00, 4.00)")]
        public void TabDrivenPopup(string column, string typed, string stored)
        {
            // Only the first field is clicked. Tab moves focus before each later part, for example
            // three Tabs before "5" in "1 2 3 5" for vector4. For bounds, the typed size 4 6 8 is
            // stored as extents 2 3 4.
            Play("Unity");
            Click(Cell(column, "alpha"));
            Click(Popup("textfield")[0]);
            var parts = typed.Split(' ');
            for (var i = 0; i < parts.Length; i++)
            {
                if (i > 0) EngineHost.Key(KeyCode.Tab);
                EngineHost.Type(parts[i]);
            }

            // Every field must already show its typed part before the click outside commits the
            // whole value.
            Assert.Equal(parts, Popup("textfield").Select(d => d.Text));
            ClickOutside();
            Assert.Equal(stored, Text("Unity", column, 0));
        }

        /// <summary>The popup's area grows to fit its rows, so a click on the second row stays in it.</summary>
        [Fact]
        public void SecondRowOfTwoRowPopupIsClicked()
        {
            // The rect popup's third field is width. Alpha's rect reads (1, 2, 7, 4) afterwards,
            // so only width changed.
            Play("Unity");
            Click(Cell("rect", "alpha"));
            Click(Popup("textfield")[2]);
            EngineHost.Type("7");
            ClickOutside();
            Assert.Equal("(x:1.00, y:2.00, width:7.00, height:4.00)", Text("Unity", "rect", 0));
        }

        /// <summary>
        /// The cell shows the chosen row's name with its index, so beta at index 1 reads "beta #1".
        /// </summary>
        [Fact]
        public void RelationSingle()
        {
            Play("Relations");
            Click(Cell("relationSingle", "alpha"));
            Click("beta");
            Assert.Equal("beta", ((BGEntity) Value("Relations", "relationSingle", 0)).Name);
            Assert.Empty(Popup("window"));
            Assert.Equal("beta #1", Cell("relationSingle", "alpha").Text);
        }

        /// <summary>
        /// Rows toggle in and out. The result is only gamma, so alpha, which was clicked too, was
        /// selected before and got removed.
        /// </summary>
        [Fact]
        public void RelationMultipleTogglesRows()
        {
            Play("Relations");
            Click(Cell("relationMultiple", "alpha"));
            Click("gamma");
            Click("alpha");
            Assert.Equal(new[] {"gamma"}, ((List<BGEntity>) Value("Relations", "relationMultiple", 0)).Select(e => e.Name));
        }

        /// <summary>
        /// With many relations, the popup first offers a table and then its rows. Gamma of Enums is
        /// stored and shown as "Enums.gamma #2".
        /// </summary>
        [Fact]
        public void ManyRelationsSingleChoosesTableThenRow()
        {
            Play("Relations");
            Click(Cell("manyRelationsSingle", "alpha"));
            Click("Enums");
            Click("gamma");
            var value = (BGEntity) Value("Relations", "manyRelationsSingle", 0);
            Assert.Equal("Enums.gamma", value.MetaName + "." + value.Name);
            Assert.Equal("Enums.gamma #2", Cell("manyRelationsSingle", "alpha").Text);
        }

        /// <summary>
        /// Beta already points to Enums.beta. The rows picked from Scalars are appended after it in
        /// the order they were clicked.
        /// </summary>
        [Fact]
        public void ManyRelationsMultipleChoosesTableThenRows()
        {
            Play("Relations");
            Click(Cell("manyRelationsMultiple", "beta"));
            Click("Scalars");
            Click("alpha");
            Click("gamma");
            Assert.Equal(new[] {"Enums.beta", "Scalars.alpha", "Scalars.gamma"},
                ((List<BGEntity>) Value("Relations", "manyRelationsMultiple", 1)).Select(e => e.MetaName + "." + e.Name));
        }

        [Fact]
        public void NestedOpenAddBack()
        {
            Play("Relations");
            // The 2 selects the second control with this text. The nested view lists that cell's
            // child rows. A row added there gets alpha as its owner, and after going back the cell
            // counts three.
            Click("2 objects", 2);
            Assert.Equal(new[] {"child1", "child2"}, Rows());
            Click("BGButtonAdd");
            Assert.Equal(3, Rows().Length);
            Assert.Equal("alpha", ((BGEntity) Value("Children", "owner", 2)).Name);
            Click("<< Relations");
            Assert.Equal("3 objects", Cell("children", "alpha").Text);
        }
    }
}
