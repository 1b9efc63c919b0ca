/*
 * Adds an "Edit table settings" button beneath the default inspector of a BGRuntimeDatabaseEditor
 * component, which opens the settings window with the inspected component and its serialized
 * object.
 */
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    [CustomEditor(typeof(BGRuntimeDatabaseEditor))]
    public class BGRuntimeDatabaseEditorEditor : UnityEditor.Editor
    {
        private BGRuntimeDatabaseEditor editor;

        protected virtual void OnEnable()
        {
            editor = (BGRuntimeDatabaseEditor) target;
        }


        public override void OnInspectorGUI()
        {
            base.OnInspectorGUI();


            if (BGEditorUtility.Button("Edit table settings"))
            {
                BGRuntimeEditorWindow.Open(editor, serializedObject);
            }
        }
    }
}
