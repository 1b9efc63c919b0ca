/*
 * Edits a single relation through a pop-up with a paged table of the related meta's entities. A
 * row click stores the entity, and the draw callback then returns true. The file also defines the
 * shared pieces that the other relation managers reuse: BGBasicEntityTable, TableColumnDefault and
 * TableColumnSelected. The entity table builds one text column per field of the meta, and each
 * column forwards row clicks to the table's OnSelect, so a click anywhere on the row selects the
 * entity.
 */
using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
	//single relation value
	[BGRuntimeFieldManager.BGFieldManager(FieldType = typeof(BGFieldRelationSingle))]
	public class BGRuntimeFieldManagerRelationSingle : BGRuntimeFieldManagerWithButton<BGFieldRelationSingle>
	{
		protected override string GetButtonText(BGFieldRelationSingle fieldTyped, int entityIndex)
		{
			var entity = fieldTyped[entityIndex];
			// A null value shows "[None]"; otherwise the entity name and index are shown, e.g.
			// "Name #3".
			return entity != null ? entity.Name + " #" + entity.Index : "[None]";
		}

		protected override void OnClick(BGFieldRelationSingle field, int entityIndex, BGFieldCellContext context)
		{
			//pager
			var pager = new BGRuntimePager(() => field.RelatedMeta.CountEntities);
			
			
			var table = new BGBasicEntityTable(field.RelatedMeta, context)
			{
				Provider = () =>
				{
					var list = field.RelatedMeta.FindEntities();
					pager.Filter(list);
					return list;
				}
			};
			// Equals tolerates a null cell, in which case no row gets the marker.
			table.Add(new TableColumnSelected(entity => Equals(field[entityIndex], entity), entityIndex), 0);

			
			BGEntity selected = null;
			table.OnSelect += entity =>
			{
				selected = entity;
				field[entityIndex] = entity;
			};

			BGRuntimeDatabaseEditor.Popup(600, 520, "Set value", () =>
			{
				BGRuntimeUtility.Horizontal(() =>
				{
					pager.Gui();
					GUILayout.FlexibleSpace();
				});
				table.Gui();

				// This becomes true once a row is clicked, after the entity has already been
				// written.
				return selected != null;
			});
			
		}
		
		

		/// <summary>
		/// A generic entity table with one text column per meta field. Callers set Provider and may
		/// add extra columns.
		/// </summary>
		public class BGBasicEntityTable : BGRuntimeTable<BGEntity>
		{
			private readonly BGFieldCellContext context;
			private readonly BGMetaEntity meta;

			public BGMetaEntity Meta => meta;

			public event Action<BGEntity> OnSelect;

			public BGBasicEntityTable(BGMetaEntity meta, BGFieldCellContext context)
			{
				this.meta = meta;
				this.context = context;
				
				
				//add fields 
				meta.ForEachField(field =>
				{
					// field.ToString may return null, and ?? "" keeps the label text non-null.
					var column = new TableColumnDefault(field.Name, entity => field.ToString(entity.Index) ?? "", context);
					column.OnSelect += FireEvent;
					Add(column, -1);
				});

			}

			/// <summary>
			/// The row height grows with the popup font setting. For example, an extra of 4 gives
			/// 26.
			/// </summary>
			protected override int RowHeight => 22 + context.context.guiCustomization.popupFontSizeExtra;

			public void FireEvent(BGEntity entity) => OnSelect?.Invoke(entity);

		}
		
		private class TableColumnDefault : BGRuntimeTable<BGEntity>.TableColumn
		{
			private readonly string name;
			private readonly Func<BGEntity, string> valueGetter;
			private readonly BGFieldCellContext context;

			public event Action<BGEntity> OnSelect;

			public override string Name => name;
			public override float Width => width;

			private float width = 100;

			public TableColumnDefault(string name, Func<BGEntity, string> valueGetter, BGFieldCellContext context)
			{
				this.name = name;
				this.valueGetter = valueGetter;
				this.context = context;

				// Resized widths are clamped to at least 20, so a request of 5 gives 20. The
				// initial width is 100.
				SetWidth = f => width = Mathf.Max(20, f);
			}

			public override void Gui(BGEntity item, BGTableColumnContext columnContext)
			{
				// The label is drawn first so that GetLastRect refers to this cell's rectangle.
				GUILayout.Label(valueGetter(item), context.GetPopupStyle(columnContext.last ? BGRuntimeStyle.Cell : BGRuntimeStyle.CellLB), columnContext.options);
				//full row is clickable
				if (Event.current.type != EventType.MouseDown) return;
				if (!GUILayoutUtility.GetLastRect().Contains(Event.current.mousePosition)) return;
				OnSelect?.Invoke(item);
				// Marking the event as used means later controls in the same frame do not also act
				// on this press.
				Event.current.Use();
			}

		}
		
		/// <summary>
		/// This column only draws the selection marker and reports no clicks.
		/// </summary>
		public class TableColumnSelected : BGRuntimeTable<BGEntity>.TableColumn
		{
			private readonly Func<BGEntity, bool> isSelected;
			private readonly int entityIndex;

			public override string Name => "S";

			public override float Width => 22;

			public TableColumnSelected(Func<BGEntity, bool> isSelected, int entityIndex)
			{
				this.isSelected = isSelected;
				this.entityIndex = entityIndex;
			}

			public override void Gui(BGEntity item, BGTableColumnContext columnContext)
			{
				GUILayout.Label("", columnContext.last ? BGRuntimeStyle.Cell : BGRuntimeStyle.CellLB, columnContext.options);
				if (!isSelected(item)) return;
				var rect = GUILayoutUtility.GetLastRect();
				GUI.DrawTexture(new Rect(rect) { height = 22, width = 22 }, BGBinaryRuntimeResources.BGSelected.Texture);
			}

		}

	}
}
