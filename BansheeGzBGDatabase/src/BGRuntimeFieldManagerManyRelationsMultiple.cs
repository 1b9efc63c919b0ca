/*
 * Edits a field that links an entity to many entities drawn from several tables. The cell shows
 * how many entities are linked. Clicking it opens a popup that first lists the candidate tables.
 * Choosing one switches to a paged list of that table's entities with a checkbox column. Each pick
 * toggles an entity in or out of the field's list and writes the list back at once. The popup's
 * state (chosen table, entity table, pager, filter flag) lives in locals captured by the draw
 * callback, so it persists while the popup is open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    [BGFieldManager(FieldType = typeof(BGFieldManyRelationsMultiple))]
    public class BGRuntimeFieldManagerManyRelationsMultiple : BGRuntimeFieldManagerWithButton<BGFieldManyRelationsMultiple>
    {
        protected override string GetButtonText(BGFieldManyRelationsMultiple fieldTyped, int entityIndex)
        {
            var value = fieldTyped[entityIndex];
            // A null list and an empty list both show "[None]". A list of 3 shows "3 objects".
            return value != null && value.Count > 0 ? value.Count + " objects" : "[None]";
        }

        protected override void OnClick(BGFieldManyRelationsMultiple field, int entityIndex,
            BGFieldCellContext context)
        {
            var onlySelected = false;
            var metaTable =
                new BGRuntimeFieldManagerManyRelationsSingle.BGBasicMetaTable(field.RelatedMetas);

            BGMetaEntity meta = null;
            BGRuntimeFieldManagerRelationSingle.BGBasicEntityTable table = null;
            BGRuntimePager pager = null;
            // Picking a table sets meta, which makes the next draw show the entity list instead of
            // the table list.
            metaTable.OnSelect += m => meta = m;
            BGRuntimeDatabaseEditor.Popup(600, 500, "Set value", () =>
            {
                if (meta == null) metaTable.Gui();
                else
                {
                    // The entity table and pager are built lazily. They are rebuilt only when the
                    // chosen table differs from the one the current table was made for.
                    if (table == null || !Equals(table.Meta, meta))
                    {
                        pager = new BGRuntimePager(() => meta.CountEntities);
                        table = new BGRuntimeFieldManagerRelationSingle.BGBasicEntityTable(meta,
                            context)
                        {
                            Provider = () =>
                            {
                                // Recomputed on each call. With the filter off, every entity
                                // matches. With it on, only entities in the current list match,
                                // for example 2 of 10. The result also goes to the pager.
                                var value = field[entityIndex];
                                var hashSet = value == null ? new HashSet<BGEntity>() : new HashSet<BGEntity>(value);

                                var entities = meta.FindEntities(entity => !onlySelected || hashSet.Contains(entity));

                                pager.Filter(entities);
                                return entities;
                            }
                        };
                        var column = new BGRuntimeFieldManagerRelationMultiple.TableColumnSelected(
                            entity =>
                            {
                                var value = field[entityIndex];
                                return value != null && value.Contains(entity);
                            },
                            entityIndex);

                        column.OnSelect += table.FireEvent;
                        // The selection column is inserted at position 0, ahead of the table's own
                        // columns, and its clicks are passed to table.FireEvent.
                        table.Add(column, 0);

                        // Toggles membership. An absent entity is added, creating the list if it
                        // is null; a present one is removed. Removing the last entity leaves an
                        // empty list, not null.
                        table.OnSelect += entity =>
                        {
                            var value = field[entityIndex];
                            if (value == null || !value.Contains(entity))
                            {
                                value = value ?? new List<BGEntity>();
                                value.Add(entity);
                            }
                            else value.Remove(entity);

                            field[entityIndex] = value;
                        };
                    }


                    BGRuntimeUtility.Horizontal(() =>
                    {
                        if (GUILayout.Button("<< Back", BGRuntimeStyle.Button,
                            GUILayout.Width(60)))
                        {
                            // Clearing meta returns the popup to the table list. ExitGUI ends the
                            // current GUI pass so nothing more is drawn with the old state.
                            meta = null;
                            GUIUtility.ExitGUI();
                        }

                        var newVal = GUILayout.Toggle(onlySelected, "Only included");
                        if (newVal != onlySelected)
                        {
                            // The page resets to 0 when the filter changes, because the filtered
                            // count can shrink below the current page.
                            pager.Page = 0;
                            onlySelected = newVal;
                        }

                        pager.Gui();
                        GUILayout.FlexibleSpace();
                    });

                    table.Gui();
                }

                // The draw callback returns false and no second callback is passed. Edits reach
                // the field as each entity is toggled.
                return false;
            }, null);
        }
    }
}
