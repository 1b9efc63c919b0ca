/*
 * Opens a full view, pushed onto the runtime editor, that lists the nested entities owned by one
 * entity row. NestedTable reuses the general entities table for the field's related meta. It adds
 * a filter that keeps only entities contained in the cell's value and drops the owner-relation
 * column. Its Add action creates a nested entity owned by the row's entity. The top-left button
 * pops back to the previous view.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
	[BGRuntimeFieldManager.BGFieldManager(FieldType = typeof(BGFieldNested))]
	public class BGRuntimeFieldManagerNested : BGRuntimeFieldManagerWithButton<BGFieldNested>
	{
		protected override string GetButtonText(BGFieldNested fieldTyped, int entityIndex)
		{
			var val = fieldTyped[entityIndex];
			// A null or empty value shows "[None]"; otherwise the count is shown, e.g. "3
			// objects".
			return val == null || val.Count == 0 ? "[None]" : val.Count + " objects";
		}

		protected override void OnClick(BGFieldNested field, int entityIndex, BGFieldCellContext context)
		{
			BGRuntimeDatabaseEditor.Push(new NestedTable(field, entityIndex, context).Gui);
		}
		
		private class NestedTable : BGRuntimeEntitiesTable
		{
			private readonly BGFieldNested field;

			public NestedTable(BGFieldNested field, int entityIndex, BGFieldCellContext cellContext) : base(cellContext.context)
			{
				Current = field.RelatedMeta;
				this.field = field;

				provider.Add(new NestedFilter(field, entityIndex));
				
				
				
				//remove column with the field
				for (var index = 0; index < columns.Count; index++)
				{
					// Only the first matching column is removed. The break also stops the loop,
					// because RemoveAt would shift the later indexes.
					var column = columns[index];
					if (column is FieldColumn && Equals(((FieldColumn) column).Field, field.OwnerRelation))
					{
						columns.RemoveAt(index);
						break;
					}
				}

				//new button
				OnAdd = () =>
				{
					if (Current == null)
						return;

					((BGMetaNested) Current).NewEntity(field.Meta.GetEntity(entityIndex));
				};


			}

			protected override void TopLeftButton()
			{
				if (GUILayout.Button("<< " + field.Meta.Name, context.guiCustomization.GetToolbarStyle(BGRuntimeStyle.Button), GUILayout.Width(TopLeftButtonWidth)))
					BGRuntimeDatabaseEditor.Pop();
			}
		}
		
		private class NestedFilter : BGRuntimeEntityFilterI
		{
			private readonly BGFieldNested field;
			private readonly int entityIndex;
			public event System.Action OnChange;

			public bool RequireSortedList => false;

			public NestedFilter(BGFieldNested field, int entityIndex)
			{
				this.field = field;
				this.entityIndex = entityIndex;
			}

			/// <summary>
			/// Filter narrows the list in place. A null cell value yields an empty set, so every
			/// entity is removed.
			/// </summary>
			public void Filter(List<BGEntity> list)
			{
				var value = field[entityIndex];
				// A hash set gives each membership test constant time during RemoveAll.
				var set = value == null ? new HashSet<BGEntity>() : new HashSet<BGEntity>(value);
				list.RemoveAll(entity => !set.Contains(entity));
			}

		}
		
	}
}
