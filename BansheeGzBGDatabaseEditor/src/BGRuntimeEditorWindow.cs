/*
 * Shows the table-settings tree in a small utility window dropped down at the mouse position. Open
 * builds the tree from the inspected component and its serialized object, and OnGUI draws it
 * inside a tab panel.
 */
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGRuntimeEditorWindow : EditorWindow
    {
        private BGRuntimeEditorMetaTree tree;

        public static void Open(BGRuntimeDatabaseEditor editor, SerializedObject serializedObject)
        {
            var window = (BGRuntimeEditorWindow) GetWindow(typeof(BGRuntimeEditorWindow), true, "Table Settings", true);
            window.tree = new BGRuntimeEditorMetaTree(editor, serializedObject) {UseScrollView = true};
            var mousePos = GUIUtility.GUIToScreenPoint(Event.current.mousePosition);
            window.ShowAsDropDown(new Rect(mousePos.x, mousePos.y, 2, 2), new Vector2(400, 400));
        }

        private void OnGUI()
        {
            // Only Open sets the tree, so a window that exists without having gone through Open
            // shows a notice instead.
            if (tree == null)
            {
                BGEditorUtility.Label("Please, reopen this window cause context is lost");
                return;
            }

            BGEditorUtility.TabPanel("Table settings", () => { tree.Gui(); });
        }
    }
}
