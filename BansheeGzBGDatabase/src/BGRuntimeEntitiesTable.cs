/*
 * Draws a runtime editor for database entities: a toolbar with a table picker, a text filter, a
 * pager and tools, then a grid with one row per entity. Setting Current rebuilds the columns (row
 * index, each visible field, a delete button) and points the cached provider at that table. The
 * grid pulls its rows through the provider, which runs the text filter and the pager over them and
 * sorts them through this class. Hidden tables and fields, column widths, page size and styles all
 * come from the shared context. Gui must have a table picked before the grid is drawn, and it
 * replaces a table that has been deleted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
	public class BGRuntimeEntitiesTable : BGRuntimeTable<BGEntity>, BGRuntimeEntitySorterI
	{
		protected const int TopLeftButtonWidth = 140;

		private readonly BGRuntimeDropDownList<BGMetaEntity> metaDropDown;
		protected readonly BGRuntimeEntityCachedProvider provider;
		private readonly BGRuntimeEntityFilter entityFilter;
		private readonly BGRuntimePager pager;
		public readonly BGRuntimeEntitiesTableContext context;
		private readonly BGRuntimeEntityTools tools;
		/// <summary>
		/// Column whose Sort delegate orders the rows; null leaves rows in fetch order, and
		/// isSortDescending only picks the header style.
		/// </summary>
		private TableColumn sortColumn;
		private bool isSortDescending;

		public BGRuntimeEntityFilter EntityFilter => entityFilter;
		public BGRuntimePager Pager => pager;

		public BGRuntimeEntitiesTable(BGRuntimeEntitiesTableContext context)
		{
			this.context = context;


			var buttonStyle = context.guiCustomization.GetToolbarStyle(BGRuntimeStyle.Button);
			//drop list
			metaDropDown = new BGRuntimeDropDownList<BGMetaEntity>(
				meta => GUILayout.Button(meta.Name, buttonStyle),
				meta => GUILayout.Button(meta.Name, buttonStyle),
				() =>
				{
					var list = BGRepo.I.FindMetas(reusableList);
					// Hidden tables are removed in place; walking backwards keeps RemoveAt from
					// shifting items not yet checked, e.g. removing index 3 of 5 leaves 0..2 where
					// they were.
					for (var i = list.Count - 1; i >= 0; i--)
					{
						var meta = list[i];
						if (context.IsMetaHidden(meta.Id)) list.RemoveAt(i);
					}

				    return list;
				}
			);


			//filter
			entityFilter = new BGRuntimeEntityFilter(context);

			//pager
			pager = new BGRuntimePager(() => metaDropDown.Current?.CountEntities ?? 0)
			        {
				        SizeSetter = p => context.SetPageSize(metaDropDown.Current.Id, p),
				        SizeGetter = () => context.GetPageSize(metaDropDown.Current.Id),
				        guiCustomization = context.guiCustomization
			        };

			//spec provider 
			provider = new BGRuntimeEntityCachedProvider(this, entityFilter, pager);


			// A new pick rebuilds the columns and refetches the rows, then ExitGUI ends this IMGUI
			// pass so the rest of it does not draw with the old table's layout.
			metaDropDown.OnChange += () =>
			                         {
				                         Current = metaDropDown.Current;
				                         provider.Provide();
				                         GUIUtility.ExitGUI();
			                         };
			// The grid reads rows from the cache, so rows are fetched again only after a table
			// change, a filter change or a repository change has marked the cache dirty.
			Provider = provider.Provide;

			//add row
			OnAdd = () =>
			        {
				        // With no table picked, the add button does nothing.
				        if (metaDropDown.Current == null) return;
				        metaDropDown.Current.NewEntity();
			        };

			tools = new BGRuntimeEntityTools(this);
		}

		public BGMetaEntity Current
		{
			get { return metaDropDown.Current; }
			// Every column is rebuilt, even when the same table is set again, and the provider is
			// marked dirty. On screen the order is index, then fields as ForEachField yields them,
			// then delete. value must not be null, because its Id and fields are read.
			set
			{
				metaDropDown.Current = value;

				provider.Meta = value;

				Clear();

				//column #
				Add(new IndexColumn(context.guiCustomization));

				//the rest are meta fields
				value.ForEachField(field =>
				                   {
					                   var settings = context.GetFieldContext(value.Id, field.Id);
					                   // Hidden fields get no column; in editor-format mode this
					                   // comes from the saved hidden list.
					                   if (settings.IsHidden) return;

					                   Add(new FieldColumn(field, context, settings));
				                   }
				);

				//add delete button column
				Add(new DeleteEntityColumn(entity =>
				                           {
					                           // Deleting changes the row list in the middle of
					                           // drawing, so the pass is ended at once.
					                           entity.Delete();
					                           GUIUtility.ExitGUI();
				                           }
				));
			}
		}

		public void Sort(List<BGEntity> list)
		{
			// The provider calls this between its two filter groups; with no sort column, or one
			// without a Sort delegate, the list keeps its order.
			sortColumn?.Sort?.Invoke(list);
		}

		public void Refresh()
		{
			var meta = Current;
			if (meta != null)
			{
				var list = metaDropDown.Provide();
				// If the current table is no longer offered, for example because it is now hidden,
				// fall back to the first one offered; if none is offered, the old table stays.
				if (list.IndexOf(meta) == -1)
				{
					if (list.Count > 0) meta       = list[0];
				}
			}

			// The setter runs even when the table did not change, which forces a column rebuild
			// and a refetch. With no table shown yet there is nothing to rebuild.
			if (meta != null) Current = meta;
		}

		public override void Gui()
		{
			// Nothing is drawn against a repository that did not load.
			if (!BGRepo.Ok)
			{
				GUILayout.Label("Error: Database not loaded");
				return;
			}

			if (metaDropDown.Current == null)
			{
				// With no table picked yet, the first one offered is used; if there is none, an
				// error label has been drawn and the pass stops.
				if(!AssignFirstMeta()) return;
			}
			else if (metaDropDown.Current.IsDeleted)
			{
				// A deleted table may have been replaced by one with the same Id, and that one is
				// kept; otherwise the first table offered is used.
				var meta = BGRepo.I.GetMeta(metaDropDown.Current.Id);
				if (meta != null) Current = meta;
				else if(!AssignFirstMeta()) return;
				// The cached rows belong to the deleted table: they are fetched again at once, as for
				// a chosen table, so this pass does not draw them with the new columns.
				provider.Provide();
			}


			BGRuntimeUtility.Horizontal(() =>
			                            {
				                            //drop list
				                            TopLeftButton();

				                            //filter
				                            entityFilter.Gui();

				                            pager.Gui();
				                            

				                            tools.Gui();
				                            
				                            BGGUIPerformanceMonitor.Gui();
					                        GUILayout.FlexibleSpace();
					                            
			                            },
			                            GUILayout.Height(context.guiCustomization.ToolbarHeaderHeight));

			// The viewport is recomputed on Layout events, so Layout and Repaint in one frame
			// share a size; e.g. area height 600, title 20, toolbar 25 and header 22 give 533.
			if (!ViewPort.HasValue || BGRuntimeUtility.EventIsLayout)
				ViewPort = new Vector2(context.windowParameters.area.width, context.windowParameters.area.height - context.guiCustomization.WindowTitleHeight - context.guiCustomization.ToolbarHeaderHeight - context.guiCustomization.TableHeaderHeight);
			base.Gui();
		}

		private bool AssignFirstMeta()
		{
			var list = metaDropDown.Provide();
			if (list.Count == 0)
			{
				GUILayout.Label("Error: Database does not have any tables");
				return false;
			}

			Current = list[0];
			return true;
		}


		/// <summary>
		/// Base height 22 plus the customization extra, e.g. an extra of 4 gives 26.
		/// </summary>
		protected override int RowHeight => 22 + context.guiCustomization.cellsHeightExtra;

		protected override int HeaderHeight => context.guiCustomization.TableHeaderHeight;

		protected virtual void TopLeftButton()
		{
			metaDropDown.Gui();
		}

		protected override void OnHeaderDraw(Rect[] rects)
		{
		}

		protected override GUIStyle GetTableHeaderStyle(TableColumn tableColumn, int index)
		{
			// The sort column's header shows its direction. A font size extra gets a copy of the
			// style, so the shared style is left as it is; e.g. an extra of 2 gives the default
			// size plus 2.
			var style = ReferenceEquals(tableColumn, sortColumn)
				? (isSortDescending ? BGRuntimeStyle.CellHeaderDesc : BGRuntimeStyle.CellHeaderAsc)
				: base.GetTableHeaderStyle(tableColumn, index);
			if (context.guiCustomization.tableHeaderFontSizeExtra != 0)
			{
				style = new GUIStyle(style)
				        {
					        fontSize = BGGUICustomization.DefaultFontSize + context.guiCustomization.tableHeaderFontSizeExtra
				        };
			}

			return style;
		}

		/// <summary>
		/// Passed to FindMetas on each dropdown query, so one list is reused instead of a new one
		/// each time.
		/// </summary>
		private readonly List<BGMetaEntity> reusableList = new List<BGMetaEntity>();

		/// <summary>
		/// Cell column for one field: width and editability come from the field settings, and
		/// drawing goes to the manager for the field's type unless the custom processor handles the
		/// cell.
		/// </summary>
		protected class FieldColumn : TableColumn
		{
			public BGField Field => context.field;
			public override string Name => context.field.Name;
			public override float Width => context.width;

			private readonly BGRuntimeFieldManager manager;
			private readonly BGFieldCellContext context;
			private readonly bool guiDisabled;


			public FieldColumn(BGField field, BGRuntimeEntitiesTableContext tableContext, BGRuntimeEntitiesTableContext.TableFieldSettingsI settings)
			{
				context = new BGFieldCellContext {width = settings.GetWidth(), options = BGRuntimeUtility.GetOptions(settings.GetWidth()), field = field, context = tableContext};
				// A resize updates this column at once and passes the width to the settings, which
				// in editor-format mode also store it in the model.
				SetWidth = newWidth =>
				           {
					           context.width = newWidth;
					           settings.SetWidth(newWidth);
				           };
				manager = BGRuntimeFieldManager.GetManager(field.GetType());
				guiDisabled = settings.IsDisabled;
			}

			public override void Gui(BGEntity entity, BGTableColumnContext columnContext)
			{
				// One context object serves every row, so it is filled with this row's entity and
				// layout before each draw.
				context.entity  = entity;
				context.last    = columnContext.last;
				context.options = columnContext.options;

				using (BGUsingRuntime.DisableGUI(guiDisabled))
				{
					// If the custom processor returns true it has drawn the cell itself and the
					// default editor is skipped; both run inside the disabled-GUI scope of
					// read-only fields.
					if (BGRuntimeEntitiesTableCustomProcessor.Edit(context)) return;
					manager.Edit(context);
				}
			}
		}

		protected class IndexColumn : TableColumn
		{
			private readonly BGCellContext cellContext;
			private readonly BGGUICustomization contextGUICustomization;

			public override string Name => "#";

			public override float Width => width;

			/// <summary>
			/// Starts at 20 and changes only through SetWidth.
			/// </summary>
			private float width = 20;

			public IndexColumn(BGGUICustomization contextGUICustomization)
			{
				this.contextGUICustomization = contextGUICustomization;
				cellContext                  = new BGCellContext {columnType = BGCellContext.ColumnTypeEnum.Index};
				SetWidth                     = f => width = f;
			}

			public override void Gui(BGEntity entity, BGTableColumnContext context)
			{
				cellContext.entity  = entity;
				cellContext.width   = width;
				cellContext.last    = context.last;
				cellContext.options = context.options;
				// The last row gets the plain cell style and every other row gets CellLB.
				cellContext.styles[0] = contextGUICustomization.GetCellStyle(context.last ? BGRuntimeStyle.Cell : BGRuntimeStyle.CellLB);

				// When PreProcess returns true the processor has drawn the cell, so the label and
				// PostProcess are skipped.
				if (BGRuntimeEntitiesTableCustomProcessor.PreProcess(cellContext)) return;
				GUILayout.Label(entity.Index + "", cellContext.styles[0], context.options);
				BGRuntimeEntitiesTableCustomProcessor.PostProcess(cellContext);
			}
		}


		public class DeleteEntityColumn : DeleteColumn
		{
			private readonly BGCellContext cellContext;

			public DeleteEntityColumn(Action<BGEntity> onClick) : base(onClick)
			{
				// Two style slots: [0] for the cell background label, [1] for the delete button
				// drawn over it.
				this.cellContext = new BGCellContext {columnType = BGCellContext.ColumnTypeEnum.Delete, styles = new GUIStyle[2]};
			}

			public override void Gui(BGEntity entity, BGTableColumnContext context)
			{
				cellContext.entity    = entity;
				cellContext.width     = Width;
				cellContext.last      = context.last;
				cellContext.options   = context.options;
				cellContext.styles[0] = BGRuntimeStyle.Cell;
				cellContext.styles[1] = BGRuntimeStyle.ButtonDelete;

				if (BGRuntimeEntitiesTableCustomProcessor.PreProcess(cellContext)) return;
				// The empty label reserves the cell's layout rect, and the button is drawn into
				// that rect so it fills the cell.
				GUILayout.Label("", cellContext.styles[0], context.options);
				var clicked = GUI.Button(GUILayoutUtility.GetLastRect(), "", cellContext.styles[1]);
				BGRuntimeEntitiesTableCustomProcessor.PostProcess(cellContext);
				// The delete callback runs after PostProcess, so the processor sees the cell while
				// the entity still exists.
				if (!clicked) return;

				onClick(entity);
			}
		}
	}
}
