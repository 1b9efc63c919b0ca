// The example host's scene: what a scene file would hold (the runtime editor component, the Excel
// component with its file, a binder feeding a label), created as the engine loads a scene.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using BansheeGz.BGDatabase;
using UnityEngine;

namespace Example
{
    /// <summary>Draws the bound text as a label, so a bind shows on screen.</summary>
    public class BoundLabel : MonoBehaviour
    {
        public string text = "";

        private void OnGUI()
        {
            GUILayout.BeginArea(new Rect(0, Screen.height - 30, 600, 30));
            GUILayout.Label("Bound label: " + text);
            GUILayout.EndArea();
        }
    }

    public class Scene
    {
        public GameObject[] Objects;
        public BGRuntimeDatabaseEditor Editor;
        public BGExcelImportGo Excel;
        public BoundLabel Label;

        /// <summary>The engine loads every assembly of the project, so that types are found by name.</summary>
        public static void LoadAssemblies()
        {
            foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                try
                {
                    Assembly.Load(AssemblyName.GetAssemblyName(file));
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>Every object starts inactive: Play activates them, as entering play mode does.</summary>
        public static Scene Create(string folder)
        {
            LoadAssemblies();
            var editorObject = Inactive("BGRuntimeDatabaseEditor");
            var editor = editorObject.AddComponent<BGRuntimeDatabaseEditor>();
            editor.Resources = new TextAsset(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "BGDatabaseRuntimeResources.bytes")));
            editor.saveDatabaseToFile = Path.Combine(folder, "database.bin");
            editor.showHideKey.key = KeyCode.F1;
            editor.minimizeMaximizeKey.key = KeyCode.F2;

            var excelObject = Inactive("Excel");
            var excel = excelObject.AddComponent<BGExcelImportGo>();
            excel.ExcelFile = Path.Combine(folder, "database.xlsx");

            var labelObject = Inactive("Label");
            var label = labelObject.AddComponent<BoundLabel>();
            var binder = labelObject.AddComponent<BGDataBinderFieldGo>();
            binder.MetaName = "Scalars";
            binder.EntityName = "alpha";
            binder.FieldName = "string";
            binder.Target = label;
            binder.TargetMember = "text";

            return new Scene {Objects = new[] {editorObject, excelObject, labelObject}, Editor = editor, Excel = excel, Label = label};
        }

        private static GameObject Inactive(string name)
        {
            var gameObject = new GameObject(name);
            gameObject.SetActive(false);
            return gameObject;
        }

        public void Play()
        {
            Application.isPlaying = true;
            foreach (var gameObject in Objects) gameObject.SetActive(true);
            EngineHost.Refresh();
        }

        /// <summary>Names the icon textures after their resources, as the engine shows an asset's name.</summary>
        public static void NameIcons()
        {
            foreach (var field in typeof(BGBinaryRuntimeResources).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var texture = typeof(BGUiIcon).GetField("texture", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(field.GetValue(null)) as Texture2D;
                if (texture != null && texture.name == "") texture.name = field.Name;
            }
        }
    }
}
