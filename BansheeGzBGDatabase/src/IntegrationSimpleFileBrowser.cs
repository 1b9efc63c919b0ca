/*
 * Opens SimpleFileBrowser load and save dialogs through reflection when that library's types can
 * be found by name, and stores the chosen path in BGRuntimeEntityToolSaveLoadA.Path. The first
 * read of Enabled runs Init once. Init resolves the browser type, its nested delegate and enum
 * types, and the two static dialog methods, and logs and gives up on any exception. LoadDialog and
 * SaveDialog draw a button and, on click, disable BGRuntimeDatabaseEditor and open the dialog
 * seeded from the current path. OnSuccess or OnCancel enables the editor again.
 */
using System;
using System.IO;
using System.Reflection;
using BansheeGz.BGDatabase;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace BansheeGz.BGDatabase {
  public static class IntegrationSimpleFileBrowser {
    private static bool inited;
    private static Type browserType;
    private static MethodInfo loadMethod;
    private static MethodInfo saveMethod;
    private static System.Type onSuccessType;
    private static System.Type  onCancelType;
    private static System.Type pickModeType;

    private static void Init() {
      if (inited) return;
      inited = true;

      try {
        browserType = BGUtil.GetType("SimpleFileBrowser.FileBrowser");
        if (browserType != null) {
          // The "+" is the reflection syntax for a type nested inside FileBrowser.
          onSuccessType = BGUtil.GetType("SimpleFileBrowser.FileBrowser+OnSuccess");
          onCancelType = BGUtil.GetType("SimpleFileBrowser.FileBrowser+OnCancel");
          pickModeType = BGUtil.GetType("SimpleFileBrowser.FileBrowser+PickMode");
          if (onSuccessType != null && onCancelType != null && pickModeType != null) {
            // The eight parameter types must match exactly. If no such overload exists, GetMethod
            // returns null and Enabled reads false.
            loadMethod= browserType.GetMethod("ShowLoadDialog", BindingFlags.Static | BindingFlags.Public, null, new Type[]{onSuccessType, onCancelType, pickModeType, typeof(bool), typeof(string), typeof(string), typeof(string), typeof(string)}, null);
            saveMethod= browserType.GetMethod("ShowSaveDialog", BindingFlags.Static | BindingFlags.Public, null, new Type[]{onSuccessType, onCancelType, pickModeType, typeof(bool), typeof(string), typeof(string), typeof(string), typeof(string)}, null);
          }
        }
      }catch (Exception e) {
        Debug.Log("Unable to initialize SimpleFileBrowser- GUI for selecting files is disabled");
        Debug.LogException(e);
      }
    }

    public static bool Enabled {
      get {
        Init();
        return loadMethod != null && saveMethod != null;
      }
    }

    public static void LoadDialog() {
      // Throws when called without a resolved method, so callers check Enabled first.
      if (loadMethod == null) throw new Exception("Can not use SimpleFileBrowser, cause load method is null!");
      if (GUILayout.Button("Choose a file", BGRuntimeUtility.PopupButtonStyle)) {
        // The editor stays disabled while the dialog is open. Only the OnSuccess or OnCancel
        // callback enables it again.
        BGRuntimeDatabaseEditor.Disabled = true;
        string initialPath = null;
        string fileName = null;
        InitPaths(ref initialPath, ref fileName);

        // CreateDelegate wraps the static OnSuccess and OnCancel methods in the library's own
        // delegate types, and Enum.ToObject turns 0 into its pick-mode enum, so the arguments
        // match the signature found in Init.
        loadMethod.Invoke(null, new object[]{Delegate.CreateDelegate(onSuccessType, new Action<string[]>(OnSuccess).Method), 
          Delegate.CreateDelegate(onCancelType, new Action(OnCancel).Method), 
          Enum.ToObject(pickModeType, 0),
          false,
          initialPath,
          fileName,
          "Load",
          "Select",
        });

      }
    }

    public static void SaveDialog() {
      if (saveMethod == null) throw new Exception("Can not use SimpleFileBrowser, cause save method is null!");
      if (GUILayout.Button("Choose a file", BGRuntimeUtility.PopupButtonStyle)) {
        BGRuntimeDatabaseEditor.Disabled = true;

        string initialPath = null;
        string fileName = null;
        InitPaths(ref initialPath, ref fileName);

        saveMethod.Invoke(null, new object[]{Delegate.CreateDelegate(onSuccessType, new Action<string[]>(OnSuccess).Method), 
          Delegate.CreateDelegate(onCancelType, new Action(OnCancel).Method), 
          Enum.ToObject(pickModeType, 0),
          false,
          initialPath,
          fileName,
          "Save",
          "Save",
        });
      }
    }

    private static void OnSuccess(string[] paths) {
      BGRuntimeDatabaseEditor.Disabled = false;

      // A null or empty selection leaves Path unchanged; when several paths come back, only the
      // first is kept.
      if (paths==null || paths.Length==0) return;

      BGRuntimeEntityToolSaveLoadA.Path = paths[0];
    }

    private static void OnCancel() {
      BGRuntimeDatabaseEditor.Disabled = false;
    }
    
    /// <summary>
    /// For a Path such as "saves/db.bytes", initialPath becomes the full path of the saves
    /// directory and fileName becomes "db.bytes". An empty Path, or an exception from the file
    /// APIs, leaves any unassigned value null.
    /// </summary>
    private static void InitPaths(ref string initialPath, ref string fileName) {
      string path = BGRuntimeEntityToolSaveLoadA.Path;
      if (string.IsNullOrEmpty(path)) return;
      try {
        initialPath = new FileInfo(path).Directory.FullName;
        fileName = Path.GetFileName(path);
      }catch {
      }  
    }
    
  }
}
