// Small working replacement of the SimpleFileBrowser package (outside code that no registry serves):
// a dialog drawn through the engine stand-in that lists a folder's files and a file name; Select
// hands the chosen path to OnSuccess, Cancel calls OnCancel.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace SimpleFileBrowser
{
    public class FileBrowser : MonoBehaviour
    {
        public delegate void OnSuccess(string[] paths);

        public delegate void OnCancel();

        public enum PickMode { Files = 0, Folders = 1, FilesAndFolders = 2 }

        private OnSuccess onSuccess;
        private OnCancel onCancel;
        private string folder;
        private string fileName;
        private string title;
        private string selectText;
        private Vector2 scrollPosition;

        /// <summary>
        /// pickMode and allowMultiSelection are ignored, and true comes back even while a dialog is
        /// open, whereas the package returns false when a dialog is already shown.
        /// </summary>
        public static bool ShowLoadDialog(OnSuccess onSuccess, OnCancel onCancel, PickMode pickMode, bool allowMultiSelection, string initialPath,
            string initialFilename, string title, string loadButtonText) => Show(onSuccess, onCancel, initialPath, initialFilename, title, loadButtonText);

        public static bool ShowSaveDialog(OnSuccess onSuccess, OnCancel onCancel, PickMode pickMode, bool allowMultiSelection, string initialPath,
            string initialFilename, string title, string saveButtonText) => Show(onSuccess, onCancel, initialPath, initialFilename, title, saveButtonText);

        private static bool Show(OnSuccess onSuccess, OnCancel onCancel, string initialPath, string initialFilename, string title, string selectText)
        {
            var browser = new GameObject("FileBrowser").AddComponent<FileBrowser>();
            browser.onSuccess = onSuccess;
            browser.onCancel = onCancel;
            browser.folder = Directory.Exists(initialPath) ? Path.GetFullPath(initialPath) : Directory.GetCurrentDirectory();
            browser.fileName = initialFilename ?? "";
            browser.title = title;
            browser.selectText = selectText;
            return true;
        }

        private void OnGUI()
        {
            GUILayout.BeginArea(new Rect(100, 100, 700, 420));
            GUILayout.Label(title);
            GUILayout.Label(folder);
            scrollPosition = GUILayout.BeginScrollView(scrollPosition, false, false, GUILayout.Height(320));
            // Only the folder's files are listed and there is no way to move to another folder,
            // whereas the package also lists folders and navigates through them.
            foreach (var file in Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f))
                if (GUILayout.Button(file))
                    fileName = file;
            GUILayout.EndScrollView();
            GUILayout.BeginHorizontal();
            fileName = GUILayout.TextField(fileName, GUI.skin.textField, GUILayout.Width(400));
            if (GUILayout.Button(selectText)) Close(() => onSuccess(new[] {Path.Combine(folder, fileName)}));
            if (GUILayout.Button("Cancel")) Close(() => onCancel());
            GUILayout.EndHorizontal();
            GUILayout.EndArea();
        }

        private void Close(Action callback)
        {
            Destroy(gameObject);
            callback();
        }
    }
}
