/*
 * Draws a tree of tables and their fields, giving each row a popup that picks a
 * BGRuntimeEditorItemStateEnum value held in the component's GuiSettings model. A row with no
 * stored entry shows Normal. An entry is created only when the user picks a different value, and
 * for a field its table's entry is created first. Each change records an undo step and writes the
 * model's bytes as a Base64 string into the serialized guiSettingsArray property. It then applies
 * the property and fires the model's change event. A custom header adds buttons that expand or
 * collapse every root node.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGRuntimeEditorMetaTree : BGTreeViewMeta
    {
        private readonly BGRuntimeDatabaseEditor editor;
        private readonly BGRuntimeEditorTableSettings model;
        private readonly SerializedObject serializedObject;

        /// <summary>
        /// IncludeFields asks the base tree to list fields as well as tables, and ItemUi handles
        /// both kinds of node.
        /// </summary>
        public BGRuntimeEditorMetaTree(BGRuntimeDatabaseEditor editor, SerializedObject serializedObject) : base(
            new TreeConfig {IncludeFields = true})
        {
            this.editor = editor;

            model = editor.GuiSettings;
            this.serializedObject = serializedObject;

            CustomHeader = () =>
            {
                BGEditorUtility.Horizontal(() =>
                {
                    if (BGEditorUtility.Button("Expand All"))
                    {
                        foreach (var node in Roots)
                        {
                            node.Collapsed = false;
                        }
                        // ExitGUI aborts the rest of this GUI event, so the tree is laid out
                        // afresh on the next pass with the new collapsed states.
                        GUIUtility.ExitGUI();
                    }
                    if (BGEditorUtility.Button("Collapse All"))
                    {
                        foreach (var node in Roots)
                        {
                            node.Collapsed = true;
                        }
                        GUIUtility.ExitGUI();
                    }
                    GUILayout.FlexibleSpace();
                });
            };

        }

        protected override void ItemUi(BGMetaObject obj, GUIStyle guiStyle, bool isCurrent)
        {
            if (obj is BGMetaEntity)
            {
                var meta = (BGMetaEntity) obj;

                GUILayout.Label("Meta [" + meta.DisplayName + "] " + obj.Name, BGStyle.CellLB,
                    GUILayout.ExpandWidth(true), GUILayout.Height(22));

                var state = model.Get(meta.Id);
                // A table with no stored settings shows as Normal; nothing is created until the
                // user picks another value.
                var selState = state == null ? BGRuntimeEditorItemStateEnum.Normal : state.State;
                var newState = (BGRuntimeEditorItemStateEnum) EditorGUILayout.EnumPopup(selState, BGStyle.CellPopup,
                    GUILayout.Width(200f), GUILayout.Height(22f));


                if (selState != newState)
                {
                    state = EnsureMetaSettings(state, meta.Id);
                    state.State = newState;
                    Save();
                }
            }

            else
            {
                // Any object that is not a table is taken to be a field, and this cast throws if
                // the tree ever yields another type.
                var field = (BGField) obj;
                BGRuntimeEditorFieldSettings state = null;

                var metaState = model.Get(field.MetaId);
                if (metaState != null) state = metaState.Get(field.Id);

                GUILayout.Label("Field: [" + field.DisplayName + "] " + obj.Name, BGStyle.CellLB,
                    GUILayout.ExpandWidth(true), GUILayout.Height(22));


                var selState = state == null ? BGRuntimeEditorItemStateEnum.Normal : state.State;
                var newState = (BGRuntimeEditorItemStateEnum) EditorGUILayout.EnumPopup(selState, BGStyle.CellPopup,
                    GUILayout.Width(150f), GUILayout.Height(22f));


                if (selState != newState)
                {
                    if (state == null)
                    {
                        // A field's entry is reached through its table's entry, so a missing table
                        // entry is created before the field entry.
                        metaState = EnsureMetaSettings(metaState, field.MetaId);//make sure we have metastate
                        state = metaState.Ensure(field.Id);
                    }
                    state.State = newState;
                    Save();
                }
            }
        }

        private BGRuntimeEditorMetaSettings EnsureMetaSettings(BGRuntimeEditorMetaSettings metaSettings, BGId metaId)
        {
            return metaSettings ?? model.Ensure(metaId);
        }

        private void Save()
        {
            // Recording the component before the property is written lets Undo restore the
            // previous settings string.
            Undo.RecordObject(editor, "Changing config");

            var bytes = model.To();
            // A null result from the model is stored as a null string instead of being encoded.
            var newVal = bytes == null ? null : Convert.ToBase64String(bytes);
            serializedObject.FindProperty("guiSettingsArray").stringValue = newVal;
            serializedObject.ApplyModifiedProperties();
            model.FireOnChange();
        }
    }
}
