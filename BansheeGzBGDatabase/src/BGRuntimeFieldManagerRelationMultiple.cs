/*
 * Edits a relation holding a list of entities. A pop-up shows a paged table of every entity of the
 * related meta, a selection column and an "Only included" toggle. Clicking a row, or its selection
 * cell, toggles that entity in the cell's list and writes the list back. The provider rebuilds its
 * membership set on every call, so the toggle filter always reflects the latest value. The draw
 * callback always returns false, so choosing entities never closes the pop-up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
	[BGRuntimeFieldManager.BGFieldManager(FieldType = typeof(BGFieldRelationMultiple))]
	public class BGRuntimeFieldManagerRelationMultiple : BGRuntimeFieldManagerWithButton<BGFieldRelationMultiple>
	{
		protected override string GetButtonText(BGFieldRelationMultiple fieldTyped, int entityIndex)
		{
			var val = fieldTyped[entityIndex];
			return val == null || val.Count == 0 ? "[None]" : val.Count + " objects";
		}

		protected override void OnClick(BGFieldRelationMultiple field, int entityIndex, BGFieldCellContext context)
		{
			// This local is shared by the provider and the toggle, so switching it changes the
			// next fetch.
			var onlySelected = false;

			//pager
			var pager = new BGRuntimePager(() => field.RelatedMeta.CountEntities);
			
			
			//entities table
			var table = new BGRuntimeFieldManagerRelationSingle.BGBasicEntityTable(field.RelatedMeta, context)
			{
				Provider = () =>
				{
					var value = field[entityIndex];
					var set = value == null ? new HashSet<BGEntity>() : new HashSet<BGEntity>(value);
					// When onlySelected is false, the predicate accepts every entity.
					var list = field.RelatedMeta.FindEntities(entity => !onlySelected || set.Contains(entity));
					pager.Filter(list);
					return list;
				}
			};
			
			var columnSel = new TableColumnSelected(entity =>
			{
				var value = field[entityIndex];
				return value != null && value.Contains(entity);
			}, entityIndex);
			// Clicks on the selection cell go through the same toggle handler as clicks on the
			// other cells.
			columnSel.OnSelect += table.FireEvent;
			table.Add(columnSel, 0);
				
			table.OnSelect += entity =>
			{
				//change value
				var value = field[entityIndex];
				// The click toggles membership. With [A, B], clicking B gives [A] and clicking C
				// gives [A, C]. With a null value, clicking A creates the new list [A].
				if (value == null || !value.Contains(entity))
				{
					value = value ?? new List<BGEntity>();
					value.Add(entity);
				}
				else
				{
					value.Remove(entity);
				}
				// The list is reassigned even when it was changed in place, which is what stores a
				// newly created list.
				field[entityIndex] = value;
			};
				
				

			BGRuntimeDatabaseEditor.Popup(600, 500, "Set value", () =>
			{
				
				
				BGRuntimeUtility.Horizontal(() =>
				{
					var newVal = GUILayout.Toggle(onlySelected, "Only included");
					if (newVal != onlySelected)
					{
						// The page goes back to 0 because the filtered list can be shorter. For
						// example, page 5 of all entities may not exist when only two are
						// included.
						pager.Page = 0;
						onlySelected = newVal;
					}
					pager.Gui();
					GUILayout.FlexibleSpace();
				});

				table.Gui();


				return false;
			});
			
			
		}
		
		/// <summary>
		/// Unlike the marker column of the single relation, this column also reports clicks through
		/// OnSelect.
		/// </summary>
		public class TableColumnSelected : BGRuntimeTable<BGEntity>.TableColumn
		{
			private readonly Func<BGEntity, bool> selected;
			private readonly int entityIndex;

			public event Action<BGEntity> OnSelect;

			public override string Name => "S";

			public override float Width => 22;

			public TableColumnSelected(Func<BGEntity, bool> selected, int entityIndex)
			{
				this.selected = selected;
				this.entityIndex = entityIndex;
			}

			public override void Gui(BGEntity item, BGTableColumnContext columnContext)
			{
				var isSel = selected(item);
				GUILayout.Label("", columnContext.last ? BGRuntimeStyle.Cell : BGRuntimeStyle.CellLB, columnContext.options);
				var rect = GUILayoutUtility.GetLastRect();
				if (Event.current.type == EventType.MouseDown && rect.Contains(Event.current.mousePosition))
					OnSelect?.Invoke(item);

				if (isSel)
					GUI.DrawTexture(new Rect(rect) { height = 22, width = 22 }, BGBinaryRuntimeResources.BGSelected.Texture);
			}

		}
		
	}
}
