using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    [BGPluginAttribute(Version = "1.4")]
    public class BGRuntimeDatabaseEditor : MonoBehaviour
    {
		public enum SettingsMode{ Simple, EditorFormat}
		
        //static reference
        public static BGRuntimeDatabaseEditor I;
        /// <summary>
        /// Updated on each OnGUI call of the active instance, so Popup can place dialogs near the
        /// latest pointer even when it is called from code that has no Event at hand.
        /// </summary>
        private static Vector2 lastMousePosition;

		/// <summary>
		/// While true, OnGUI of the active instance draws nothing; OnDestroy of that instance sets
		/// it back to false.
		/// </summary>
		public static bool Disabled;

		/// <summary>
		/// Awake passes these bytes to BGUiIcon.Data and throws if they are missing or empty, so
		/// the component cannot start without them.
		/// </summary>
		[Tooltip("Required binary resources (default path is Assets/BansheeGz/BGDatabaseRuntimeEditor/Res/BGDatabaseRuntimeResources.bytes)")]
        public TextAsset Resources;

		/// <summary>
		/// Copied to BGRuntimeEntityToolSaveLoadA.Path once in Awake; later edits of this field do
		/// not reach it.
		/// </summary>
		[Tooltip("Default file path to use for save/load database dialog")]
		public string saveDatabaseToFile;
		
        public BGRuntimeDatabaseWindow.BGWindowParameters windowParameters;
        public BGGUICustomization guiCustomization;

        public BGRuntimeDatabaseWindow.BGHotKey showHideKey;
        public BGRuntimeDatabaseWindow.BGHotKey minimizeMaximizeKey;
		
        [Tooltip("Disable GUI buttons")]
        public BGRuntimeEditorHideGui hideGuiElements;

        [SerializeField, HideInInspector]
        private SettingsMode settingMode;
		public SettingsMode SettingMode { get { return settingMode; } }

        /// <summary>
        /// Base64 text that the GuiSettings getter decodes into per-table and per-field states;
        /// null means no stored states.
        /// </summary>
        [SerializeField, HideInInspector]
        private String guiSettingsArray;
	    
        /// <summary>
        /// Kept exactly as entered; read it through SettingsFilePath, which resolves relative
        /// values against the streaming assets folder.
        /// </summary>
        [SerializeField, HideInInspector]
        private String settingsFilePath;
        [SerializeField, HideInInspector, TextArea]
        private String defaultSettings;
        
        private BGRuntimeDatabaseWindow window;
        private BGRuntimeEntitiesTable entitiesTable;
        private BGRuntimeEditorTableSettings guiSettings;

        /// <summary>
        /// Passed into the context once, in Awake.
        /// </summary>
        [SerializeField, HideInInspector]
        private int defaultPageSize = BGRuntimePager.DefaultPageSize;
        
        private BGRuntimeEntitiesTableContext context;

        #region Public members
        public String SettingsFilePath
        {
            // Example: "ui.json" resolves to streamingAssetsPath/ui.json, while a rooted path,
            // null or an empty string is returned unchanged.
            get
            {
                if (string.IsNullOrEmpty(settingsFilePath)) {return settingsFilePath;}
                if (System.IO.Path.IsPathRooted(settingsFilePath)) {return settingsFilePath;}
                return System.IO.Path.Combine(Application.streamingAssetsPath, settingsFilePath);
            }
            // Needs Awake to have run, since it writes through the entities table and the context,
            // which are created there.
            set
            {
                settingsFilePath = value;
				// The resolved path goes to the context and to Init, as in Awake.
				EntitiesTable.context.file = SettingsFilePath;
                // The table is refreshed after the settings are re-read, as for a change of the
                // component's settings, so it takes the new file's page sizes, widths and hidden fields.
                if (context.Mode == SettingsMode.EditorFormat) { BGRuntimeEFSettings.Init(SettingsFilePath, null); entitiesTable.Refresh();}
            }
        }

        
        public BGRuntimeEntitiesTableContext Context
        {
            get { return context; }
        }

        public BGGUICustomization GUICustomization
        {
            get { return guiCustomization; }
        }

        public BGRuntimeEditorTableSettings GuiSettings
        {
            get
            {
                // Built lazily on first access and then cached. Awake reads it before it builds
                // the context, so the context and the table's OnChange subscription share this one
                // object.
                if (guiSettings != null) { return guiSettings; }
                guiSettings = new BGRuntimeEditorTableSettings();
                guiSettings.From(guiSettingsArray == null ? null : Convert.FromBase64String(guiSettingsArray));
                return guiSettings;
            }
        }

        public BGRuntimeDatabaseWindow Window
        {
            get { return window; }
        }
        
        public BGRuntimeEntitiesTable EntitiesTable
        {
            get { return entitiesTable; }
        }


        #endregion
    

        #region Unity messages

        private void Awake() {
	        if (I != null) {return;}
	        DontDestroyOnLoad(gameObject);
	        I = this;

	        //binary resources
	        var resourcesBytes = Resources != null ? Resources.bytes : null;
	        BGUiIcon.Data = resourcesBytes;
	        if (resourcesBytes == null || resourcesBytes.Length == 0) { throw new Exception("Required field 'Resources' is not set!");}

	        // context
	        context = new BGRuntimeEntitiesTableContext(settingMode, GuiSettings, SettingsFilePath, defaultSettings, hideGuiElements, windowParameters, defaultPageSize, guiCustomization);
			
	        BGGUIPerformanceMonitor.context = context;
	        BGGUIPerformanceMonitor.HideGui = hideGuiElements.HideBenchmark;

	        entitiesTable = new BGRuntimeEntitiesTable(context);
	        // Any later FireOnChange on these settings refreshes the table with the new states.
	        GuiSettings.OnChange += entitiesTable.Refresh;
	        BGRuntimeEntityToolSaveLoadA.Path = saveDatabaseToFile;

	        // The window draws the table's GUI, forwards mouse-up to the table, and titles itself
	        // with the current table name, or with an empty string when there is none.
	        window = new BGRuntimeDatabaseWindow(entitiesTable.Gui, windowParameters, minimizeMaximizeKey
	            , showHideKey, entitiesTable.OnMouseUp, () => entitiesTable?.Current?.Name ?? "", guiCustomization);

	        //stuff
	        BGRuntimeEntitiesTableCustomProcessor.Init();
        }


        private void OnGUI()
        {
	        //OnGUI is per instance, we need only one to work
	        if (I != this) return;
	        
	        if (Disabled) { return; }

	        lastMousePosition = Event.current.mousePosition;

            // The window is drawn through the performance monitor, whose benchmark display Awake
            // hid or showed from hideGuiElements.HideBenchmark.
            BGGUIPerformanceMonitor.Measure(window.Gui);
        }

        private void OnDestroy()
        {
            if (I != this) return;

            I = null;
            Disabled = false;

            // Each static helper drops its cached state, so an editor created later does not reuse
            // the old state.
            BGRuntimePopup.Reset();
            BGRuntimeEntityTools.Reset();
            BGRuntimeEntitiesTableCustomProcessor.Reset();
            BGRuntimeFieldManager.Reset();
            BGRuntimeEFSettings.Reset();
        }

        #endregion

        #region API
        
        /// <summary>
        /// Forwards to the context, which is null until Awake has run.
        /// </summary>
        public void SetMetaState(string metaName, BGRuntimeEditorItemStateEnum state)
        {
	        context.SetMetaState(metaName, state);
        }

        public void SetFieldState(string metaName, string fieldName, BGRuntimeEditorItemStateEnum state)
        {
	        context.SetFieldState(metaName, fieldName, state);
        }

        
        /// <summary>
        /// Opens the popup on the side of the pointer with more room. Example: on a screen 1000
        /// wide with width 300, a pointer at x 700 is past the middle at 500, so x = 700 - 300 =
        /// 400 and the popup ends at the pointer; at x 200 it starts at 200. The action runs on
        /// each GUI pass, and returning true closes the popup; a click outside it also closes it
        /// and calls onClose.
        /// </summary>
        public static void Popup(int width, int height, string title, Func<bool> action, Action onClose = null)
        {
	        var x = lastMousePosition.x < Screen.width * 0.5 ? lastMousePosition.x : lastMousePosition.x - width;
	        var y = lastMousePosition.y < Screen.height * 0.5 ? lastMousePosition.y : lastMousePosition.y - height;

	        BGRuntimePopup.Popup(new Rect(new Vector2(x, y), new Vector2(width, height)), title, action, onClose);
        }
        
        /// <summary>
        /// Static, so it needs a live instance in I. It hands the GUI to the window's Push, and Pop
        /// is its counterpart; both follow the change with the hot-control reset.
        /// </summary>
        public static void Push(Action gui)
        {
	        I.window.Push(gui);
	        BGRuntimeUtility.ResetHotControl();
        }
        public static void Pop()
        {
	        I.window.Pop();
	        BGRuntimeUtility.ResetHotControl();
        }
        
        #endregion
    }
}
