/*
 * Sets a relation that may point into any of several metas, in two stages inside one pop-up. The
 * pop-up first lists the field's related metas, then shows a paged table of the chosen meta's
 * entities. The chosen meta, selected entity, table and pager are locals captured by the draw
 * callback, so they persist from frame to frame. A row click writes the entity into the cell, and
 * the callback then returns true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
	[BGRuntimeFieldManager.BGFieldManager(FieldType = typeof(BGFieldManyRelationsSingle))]
	public class BGRuntimeFieldManagerManyRelationsSingle : BGRuntimeFieldManagerWithButton<BGFieldManyRelationsSingle>
	{
		protected override string GetButtonText(BGFieldManyRelationsSingle fieldTyped, int entityIndex)
		{
			var entity = fieldTyped[entityIndex];
			// Unlike the single-meta relation, the text carries the meta name, because the value
			// can come from different metas.
			return entity != null ? entity.MetaName + "." + entity.Name + " #" + entity.Index : "[None]";
		}

		protected override void OnClick(BGFieldManyRelationsSingle field, int entityIndex, BGFieldCellContext context)
		{
			//selection
			var metaTable = new BGBasicMetaTable(field.RelatedMetas);
			BGMetaEntity meta = null;
			BGEntity selected = null;

			//entities table
			BGRuntimeFieldManagerRelationSingle.BGBasicEntityTable table = null;

			//pager for table
			BGRuntimePager pager = null;
			
			// This only records the choice. The next frame's draw sees meta set and switches from
			// the meta list to the entity table.
			metaTable.OnSelect += m => meta = m;

			BGRuntimeDatabaseEditor.Popup(600, 520, "Set value", () =>
			{
				if (meta == null)
				{
					metaTable.Gui();
					return false;
				}

				// The table and pager are built once, on the first frame after a meta is chosen,
				// so the current page persists. The meta list is not drawn again, so the meta
				// cannot change later.
				if (table == null)
				{
					pager = new BGRuntimePager(() => meta.CountEntities);
					table = new BGRuntimeFieldManagerRelationSingle.BGBasicEntityTable(meta, context)
					{
						Provider = () =>
						{
							// Every provider call refetches all entities of the meta, and the
							// pager then cuts the list down to the current page.
							var list = meta.FindEntities();
							pager.Filter(list);
							return list;
						}
					};
					table.Add(
						new BGRuntimeFieldManagerRelationSingle.TableColumnSelected(entity => Equals(field[entityIndex], entity), entityIndex)
						, 0);
					table.OnSelect += entity =>
					{
						selected = entity;
						field[entityIndex] = entity;
					};
				}

				BGRuntimeUtility.Horizontal(() =>
				{
					pager.Gui();
					GUILayout.FlexibleSpace();
				});
				
				table.Gui();

				// This becomes true after the first row click, which has already written the
				// entity into the cell.
				return selected != null;
			});
		}
		
		public class BGBasicMetaTable : BGRuntimeTable<BGMetaEntity>
		{
			public event Action<BGMetaEntity> OnSelect;


			public BGBasicMetaTable(List<BGMetaEntity> metas)
			{
				Provider = () => metas;
				
				Add(new MetaNameTableColumn(this), -1);
			}

			protected override int RowHeight => 22;

			public void FireEvent(BGMetaEntity meta) => OnSelect?.Invoke(meta);

		}
		
		class MetaNameTableColumn : BGRuntimeTable<BGMetaEntity>.TableColumn
		{
			
			private readonly BGBasicMetaTable table;


			public override string Name => "Select a meta";

			public override float Width => 400;

			public MetaNameTableColumn(BGBasicMetaTable table) => this.table = table;

			public override void Gui(BGMetaEntity item, BGTableColumnContext context)
			{
				// Each meta name is a button, and clicking it raises OnSelect on the owning table.
				if(GUILayout.Button(item.Name, BGRuntimeStyle.CellButton, context.options))
					table.FireEvent(item);
					
			}

		}
	}
}
