/*
 * Serializable flags for hiding parts of the runtime editor's GUI, set in the inspector and read
 * in Awake. Each flag starts false except HideBenchmark, which starts true, so the benchmark is
 * hidden by default.
 */
using System;

namespace BansheeGz.BGDatabase
{
    [Serializable]
    public class BGRuntimeEditorHideGui
    {
	    public bool HideTools;
	    
	    public bool HideBindButton;
	    public bool HideExcelExportButton;
	    public bool HideExcelImportButton;
	    public bool HideLoadButton;
	    public bool HideSaveButton;
	    public bool HideSaveSettingsButton;
	    public bool HideBenchmark = true;
    }
}
