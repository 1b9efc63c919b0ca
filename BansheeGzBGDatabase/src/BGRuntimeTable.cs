/*
 * Draws a table of items of type T with Unity's immediate-mode GUI. Gui first draws a header row,
 * which handles column resizing and an optional add button, then a scroll view whose body draws
 * one row per item and one cell per column. DrawHeaders fills the rects and contexts arrays that
 * the cell calls in the body index by column, so headers must run first. Rows come from Provider
 * on the first draw and again on each layout event. When ViewPort is set, only the visible rows
 * and columns are drawn, and spaces stand in for the rest so the scroll extent stays the full
 * table size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using FontStyle = UnityEngine.FontStyle;
// ReSharper disable MemberCanBePrivate.Global

namespace BansheeGz.BGDatabase {
	public class BGRuntimeTable<T> : BGRuntimeView {
		readonly BGRuntimeScrollView scrollView;

		/// <summary>
		/// Both scrollbars are hidden; BodyGui draws the body.
		/// </summary>
		public BGRuntimeTable() => scrollView = new BGRuntimeScrollView(BodyGui, false, false);

		/// <summary>
		/// States of the left-to-right column scan in ViewPortGui: before the visible area, inside
		/// it, and past its right edge.
		/// </summary>
		private enum Offsets {
			StartOffset,
			InsideData,
			EndOffset,
		}

		protected readonly List<TableColumn> columns = new List<TableColumn>();

		/// <summary>
		/// Must be set before the first Gui call, since BodyGui calls it without a check.
		/// </summary>
		public System.Func<List<T>> Provider;
		List<T> data;
		/// <summary>
		/// Pixel height of every row; it is also used to convert the vertical scroll offset into a
		/// row index.
		/// </summary>
		protected virtual int RowHeight => 22;
		/// <summary>
		/// Column whose right header edge is being dragged; set on MouseDown in the header and
		/// cleared on MouseUp.
		/// </summary>
		TableColumn resizingColumn;
		/// <summary>
		/// Per-column header rects and cell contexts, indexed like columns and rebuilt by
		/// DrawHeaders on every pass.
		/// </summary>
		Rect[] rects;
		BGTableColumnContext[] contexts;

		Vector2 scrollPos;

		/// <summary>
		/// Visible column range recorded during a resize, used to detect when the drag changes
		/// which columns are drawn.
		/// </summary>
		private Tuple<int, int> startEndColumns;
		/// <summary>
		/// Screen x of the mouse and the column width at drag start; the new width is the start
		/// width plus the mouse's travel since then.
		/// </summary>
		private float startResizePos;
		private float startResizeSize;

		protected Action OnAdd;
		/// <summary>
		/// Visible size of the body area; when it is null, NoViewPortGui draws every row and
		/// column.
		/// </summary>
		protected Vector2? ViewPort;

		public abstract class TableColumn {
			public abstract string Name { get; }

			public Action<List<T>> Sort;
			/// <summary>
			/// A null SetWidth makes the column non-resizable, since DrawHeaders skips it when
			/// checking for resize hits.
			/// </summary>
			public Action<float> SetWidth;

			public abstract float Width { get; }

			public abstract void Gui(T item, BGTableColumnContext context);
		}

		public class DeleteColumn : TableColumn {
			protected readonly Action<T> onClick;
			public override string Name => "D";

			public override float Width => 22;

			public DeleteColumn(Action<T> onClick) => this.onClick = onClick;

			/// <summary>
			/// The empty label reserves a cell-sized layout slot from context.options. The button
			/// is then placed over that rect, and onClick gets the row item only on the frame the
			/// button is clicked.
			/// </summary>
			public override void Gui(T item, BGTableColumnContext context) {
				GUILayout.Label("", BGRuntimeStyle.Cell, context.options);
				if (!GUI.Button(GUILayoutUtility.GetLastRect(), "", BGRuntimeStyle.ButtonDelete)) return;
				onClick(item);
			}
		}

		protected void Clear() => columns.Clear();

		/// <summary>
		/// With index -1 the column is appended; any other value inserts it there and shifts later
		/// columns right.
		/// </summary>
		public void Add(TableColumn column, int index = -1) {
			if (index == -1) columns.Add(column); else columns.Insert(index, column);
		}

		public override void Gui() {
			DrawHeaders();
			scrollView.Gui();
		}

		public void OnMouseUp() => resizingColumn = null;

		private void BodyGui() {
			// Refreshing only on layout events means the layout pass and the events that follow in
			// the same frame all see one list, as Unity GUI needs the same controls in each.
			if (data == null || BGRuntimeUtility.EventIsLayout) data = Provider();
			if (data == null || data.Count == 0) GUILayout.Label("No data", BGRuntimeStyle.Editor_label);
			else if (!ViewPort.HasValue) NoViewPortGui(); else ViewPortGui();
			GUILayout.FlexibleSpace();
		}

		private void ViewPortGui() {
			// The scroll position is likewise taken only on layout, so the row and column window
			// stays the same for every event of a frame.
			if (BGRuntimeUtility.EventIsLayout) scrollPos = scrollView.Position;

			int height = RowHeight;
			int startIndex = 0;

			// For example, with scrollPos.y 50 and height 22, startIndex is 2 and 44 pixels of
			// space stand in for the rows above. At 22 or less, drawing starts at row 0.
			if (scrollPos.y > height) {
				startIndex = Mathf.FloorToInt(scrollPos.y / height);
				GUILayout.Space(startIndex * height);
			}

			// Rounded up, plus one for a scroll position between rows, so a partly visible last row
			// is drawn. For example, a 100-pixel viewport with 22-pixel rows gives 6 rows.
			int showedItems = Mathf.CeilToInt(ViewPort.Value.y / height) + 1;

			int endIndex;
			// endIndex is clamped to the row count, so the loop never reads past the end of data.
			if (startIndex + showedItems >= data.Count) endIndex = data.Count;
			else endIndex = startIndex + showedItems;


			int columnStartIndex = 0;
			int columnEndIndex = columns.Count;

			Offsets state = Offsets.StartOffset;
			float startOffset = 0;
			float endOffset = 0;
			float offset = 0;

			float viewPortWidth = ViewPort.Value.x;

			// Example with widths 100, 100, 100, scrollPos.x 150 and a viewport of 40. Column 0
			// ends at 100, before 150, so it is skipped. Column 1 starts the visible range with
			// startOffset 100. Column 2's left edge at 200 is past 190, so columnEndIndex becomes
			// 2 and endOffset 100.
			for (int i = 0; i < columns.Count; i++) {
				TableColumn column = columns[i];
				switch (state) {
					case Offsets.StartOffset when offset + column.Width < scrollPos.x: break;
					case Offsets.StartOffset:
						state = Offsets.InsideData;
						startOffset = offset;
						columnStartIndex = i;
						break;
					case Offsets.InsideData when offset > scrollPos.x + viewPortWidth:
						state = Offsets.EndOffset;
						columnEndIndex = i;
						endOffset += column.Width;
						break;
					case Offsets.EndOffset:
						endOffset += column.Width;
						break;
				}

				offset += column.Width;
			}

			// While a column is being dragged, a change in the visible column range ends this GUI
			// pass through ExitGUI. This prevents the current event from drawing different
			// controls than its layout pass did.
			if (resizingColumn != null) {
				if (startEndColumns == null) {
					startEndColumns = new Tuple<int, int>(columnStartIndex, columnEndIndex);
				}

				if (startEndColumns.Item1 != columnStartIndex || startEndColumns.Item2 != columnEndIndex) {
					startEndColumns = new Tuple<int, int>(columnStartIndex, columnEndIndex);
					GUIUtility.ExitGUI();
				}
			}

			// The leading and trailing spaces keep the row strip as wide as all columns together,
			// so horizontal scrolling keeps its full range.
			BGRuntimeUtility.Horizontal(() => {
				if (startOffset > 0) GUILayout.Space(startOffset);

				BGRuntimeUtility.Vertical(() => {
					for (int j = startIndex; j < endIndex; j++) {
						T item = data[j];
						BGRuntimeUtility.Horizontal(() => {
							for (int i = columnStartIndex; i < columnEndIndex; i++) {
								columns[i].Gui(item, contexts[i]);
							}
						});
					}
				});

				if (endOffset > 0) GUILayout.Space(endOffset);
			});

			// Space for the rows below the drawn window keeps the total body height at data.Count
			// * height.
			if (endIndex < data.Count) GUILayout.Space((data.Count - endIndex) * height);
		}

		private void NoViewPortGui() {
			for (int j = 0; j < data.Count; j++) {
				T item = data[j];
				BGRuntimeUtility.Horizontal(() => {
					for (int i = 0; i < columns.Count; i++) {
						columns[i].Gui(item, contexts[i]);
					}
				});
			}
		}

		private void DrawHeaders() {
			// Headers sit in their own scroll view with no scrollbars. Its x is taken from the
			// body's scroll view so headers move sideways with the body while y stays at 0.
			GUILayout.BeginScrollView(new Vector2(scrollView.Position.x, 0), false, false, GUIStyle.none, GUIStyle.none, GUIStyle.none);
			BGRuntimeUtility.Horizontal(() => {
				// Both arrays are reallocated only when the column count changes.
				if (rects == null || rects.Length != columns.Count) rects = new Rect[columns.Count];
				if (contexts == null || contexts.Length != columns.Count) contexts = new BGTableColumnContext[columns.Count];

				for (int i = 0; i < columns.Count; i++) {
					TableColumn column = columns[i];
					GUILayout.Label(column.Name, GetTableHeaderStyle(column, i), BGRuntimeUtility.GetOptions(column.Width, HeaderHeight));
					rects[i] = GUILayoutUtility.GetLastRect();
					// Each cell later gets the column width and RowHeight as layout options, and a
					// flag marking the last column.
					contexts[i] = new BGTableColumnContext {
						options = BGRuntimeUtility.GetOptions(column.Width, RowHeight), last = (i == columns.Count - 1)
					};
				}

				Vector2 mousePosition = Event.current.mousePosition;

				//resize
				for (int i = 0; i < columns.Count; i++) {
					TableColumn column = columns[i];
					if (column.SetWidth == null) continue;
					Rect headerRect = rects[i];
					Rect rectToCheck = new Rect(headerRect) {
						x = headerRect.xMax - 4, width = 8
					};
					if (!rectToCheck.Contains(mousePosition)) continue;
					BGRuntimeUtility.DrawResizeCursor(mousePosition, BGBinaryRuntimeResources.BGResizeH.Texture);
					if (resizingColumn != null || Event.current.type != EventType.MouseDown) continue;
					resizingColumn = column;
					// Screen-space Input.mousePosition is used both here and in the drag step, so
					// the width change is a consistent delta between the two readings.
					startResizePos = Input.mousePosition.x;
					startResizeSize = resizingColumn.Width;
					Event.current.Use();
				}

				//do resize
				if (resizingColumn != null) {
					switch (Event.current.type) {
						case EventType.MouseUp:
							resizingColumn = null;
							startEndColumns = null;
							break;

						case EventType.MouseDrag:
							// For example, a start width of 100, a start x of 400 and a current x
							// of 430 give 130. Results of 30 or less are ignored, so the column
							// keeps its last width above 30.
							float targetSize = startResizeSize + (Input.mousePosition.x - startResizePos);

							if (targetSize > 30) resizingColumn.SetWidth(targetSize);
							break;
					}
				}

				// The add button is drawn over the left 22 pixels of the first column's header.
				if (OnAdd != null && rects != null && rects.Length != 0) {
					Rect buttonRect = new Rect(rects[0]) {
						width = 22
					};

					if (GUI.Button(buttonRect, "", BGRuntimeStyle.ButtonAdd)) OnAdd();
				}

				// Lets subclasses draw extra content over the header rects after the built-in
				// header controls.
				OnHeaderDraw(rects);
				GUILayout.Space(22);
			});

			GUILayout.EndScrollView();
		}

		protected virtual int HeaderHeight => 22;

		protected virtual void OnHeaderDraw(Rect[] rects) {
		}

		/// <summary>
		/// The last column gets CellHeader, every other column gets CellHeaderLTB.
		/// </summary>
		protected virtual GUIStyle GetTableHeaderStyle(TableColumn tableColumn, int index) => index == columns.Count-1 ? BGRuntimeStyle.CellHeader : BGRuntimeStyle.CellHeaderLTB;
	}

	/// <summary>
	/// Per-column data handed to each cell's Gui: layout options sized to the column width and
	/// RowHeight, plus whether it is the last column.
	/// </summary>
	public class BGTableColumnContext {
		public GUILayoutOption[] options;
		public bool last;
	}
}
