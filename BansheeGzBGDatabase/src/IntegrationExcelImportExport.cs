/*
 * Runs the public Export and Import methods of an BGExcelImportGo scene object through reflection,
 * found by type name, so there is no compile-time reference to that type. Init does the lookup
 * once, on the first read of Enabled. Setting Inited to false makes the next read look again.
 * Export and Import require Enabled to have returned true.
 */
using System.Reflection;
using BansheeGz.BGDatabase;
using UnityEngine;

namespace BansheeGz.BGDatabase {
  public static class IntegrationExcelImportExport {
    private static bool inited;
    private static System.Type excelManagerType;
    private static MethodInfo exportMethod;
    private static MethodInfo importMethod;
    private static Object managerInstance;

    public static bool Inited {
      set { inited = value; }
    }    
    
    private static void Init() {
      if (inited) return;
      inited = true;

      excelManagerType = BGUtil.GetType("BansheeGz.BGDatabase.BGExcelImportGo");
      if (excelManagerType != null) {
        // The methods are looked up only when an object of that type is found in the loaded
        // scenes; otherwise Enabled stays false.
        managerInstance = Object.FindObjectOfType(excelManagerType);
        if (managerInstance != null) {
          exportMethod = excelManagerType.GetMethod("Export", BindingFlags.Instance | BindingFlags.Public);
          importMethod = excelManagerType.GetMethod("Import", BindingFlags.Instance | BindingFlags.Public);
        }

      }
    }

    public static bool Enabled {
      get {
        Init();
        return managerInstance != null && exportMethod != null && importMethod != null;
      }
    }

    public static void Export() {
      exportMethod.Invoke(managerInstance, null);
    }
    public static void Import() {
      importMethod.Invoke(managerInstance, null);
    }
    
    
  }
}
