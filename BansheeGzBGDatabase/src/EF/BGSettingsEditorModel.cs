/*
 * Holds the serializable editor preferences: pane widths, column widths, code generator settings,
 * sync jobs, data sources, saved list views and a table of settings for each table keyed by table
 * id. Per-table getters all go through GetMetaTableConfig and return a fallback value when a table
 * has no entry yet. Per-table setters go through EnsureTableConfig, which creates the entry on
 * first write. Most setters then call BGRuntimeEFSettings.FireChange. BeforeSave drops entries for
 * tables that BGRepo.I no longer has, so settings for deleted tables are not kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BansheeGz.BGDatabase.EF
{
    [Serializable]
    public class BGSettingsEditorModel : BGEditorSettingsI
    {
        #region types

        /// <summary>
        /// Concrete subclass of BGHashtableIdKey that maps a table id to its settings;
        /// Id2MetaTableConfig uses it.
        /// </summary>
        [Serializable]
        public class HashtableId2MetaTableConfig : BGHashtableIdKey<BGMetaTableSettingsModel>
        {
        }

        /// <summary>
        /// Concrete subclass of BGHashtableIdKey mapping an id to a float value.
        /// </summary>
        [Serializable]
        public class HashtableId2Float : BGHashtableIdKey<float>
        {
        }

        #endregion

        #region vars

        //all possible generator keys
        public const string DefaultRepoDnaGenerator = "BansheeGz.BGDatabase.Editor.BGRepoDnaGenerator";
        public const string DefaultMonoBehaviorClassesGenerator = "BansheeGz.BGDatabase.Editor.BGMonoBehaviorClassesGenerator";

        public const string DefaultPlaymakerActionsGenerator = "BansheeGz.BGDatabase.Editor.BGPlaymakerActionsGenerator";

        public const string DefaultBoltUnitsGenerator = "BansheeGz.BGDatabase.Editor.BGBoltUnitsGenerator";

        public const string DefaultFlowCanvasUnitsGenerator = "BansheeGz.BGDatabase.Editor.BGFlowCanvasNodesGenerator";


        //window width for database tree
        public float DatabaseLeftWidth = 300;
        public float ConfigLeftWidth = 300;
        public float SceneExplorerLeftWidth = 300;
        public float ExportLeftWidth = 300;
        public float PluginsLeftWidth = 300;
        public float AddonLeftWidth = 300;

        public float SettingsLeftWidth = 300f;

        public float FilterLeftWidth = 200f;


        //Entity column widths
        public int EntityPagerSize = 40;
        public float ColumnWidthFieldId = 100;
        public float ColumnWidthFieldName = 200;
        public float ColumnWidthFieldIsSystem = 50;
        public float ColumnWidthFieldRequired = 50;
        public float ColumnWidthFieldIsName = 50;
        public float ColumnWidthFieldComment = 70;
        public float ColumnWidthFieldType = 150;
        public float ColumnWidthFieldAddon = 100;
        public float ColumnWidthFieldDefault = 100;
        public float ColumnWidthFieldSettings = 150;

        public float ColumnWidthRelationInId = 100f;
        public float ColumnWidthRelationInName = 250f;
        public float ColumnWidthRelationInFrom = 150f;

        public bool InjectScriptableObjects;

        /// <summary>
        ///     0 - disable backup
        ///     x - backup every x minutes
        /// </summary>
        public int BackUpInstant;

        /// <summary>
        ///     days, for daily backup
        /// </summary>
        public int BackUpDaily = 60;

        /// <summary>
        ///     setting of code generator
        /// </summary>
        public BGCodeGenDnaModel CodeGenRepoDna = new BGCodeGenDnaModel();

        /// <summary>
        ///     setting of Mono Behaviour code generator
        /// </summary>
        public BGCodeGenMonoBehaviourModel CodeGenMonoBehaviorClasses = new BGCodeGenMonoBehaviourModel();

        public BGCodeGenPlaymakerModel CodeGenPlaymaker = new BGCodeGenPlaymakerModel();

        public BGCodeGenMTModel CodeGenMT = new BGCodeGenMTModel();

        public BGCodeGenBoltModel CodeGenBolt = new BGCodeGenBoltModel();

        public BGCodeGenFlowCanvasModel CodeGenFlowCanvas = new BGCodeGenFlowCanvasModel();


        /// <summary>
        ///     exporters/Importers
        /// </summary>
        public bool DeltaMode;

        public string DeltaPath;

        /// <summary>
        ///     extended  table settings
        /// </summary>
        public HashtableId2MetaTableConfig Id2MetaTableConfig = new HashtableId2MetaTableConfig();


        //do we want to see meta ids in MetaList View Model or in records filtering
        public bool ShowMetaListFilter;

        //sync models
        public List<BGSyncModel> SyncList = new List<BGSyncModel>();

        //data sources
        public List<BGDataSourceModel> DataSourceList = new List<BGDataSourceModel>();


        #region column widths

        //further column widths
        public float ColumnWidthKeyId = 100;
        public float ColumnWidthKeyName = 150;
        public float ColumnWidthKeyFields = 200;
        public float ColumnWidthKeyConfig = 200;

        #endregion

        //list of prepared list views
        public List<BGMetaListViewModel> MetaListViewModels = new List<BGMetaListViewModel>();

        //current MetaListView
        public string MetaListViewModelActive;

        /// <summary>
        /// Searches MetaListViewModels on every access for the model whose Id equals
        /// MetaListViewModelActive, using a linear Find; it is null when the active id is null or
        /// empty or when no model matches.
        /// </summary>
        public BGMetaListViewModel MetaListViewModelActiveModel => !string.IsNullOrEmpty(MetaListViewModelActive) ? MetaListViewModels.Find(model => string.Equals(MetaListViewModelActive, model.Id)) : null;

        //current sync job
        public string PinnedSync;

        //states of top bar folding states
        public bool TBBatchFolded;
        public bool TBSelectFolded;
        public bool TBFilterFolded;
        public bool TBPageFolded;

        #endregion

        /// <summary>
        /// The single lookup used by every per-table getter; each caller treats a null result as
        /// "this table has no stored settings" and falls back to its own default.
        /// </summary>
        private BGMetaTableSettingsModel GetMetaTableConfig(BGId metaId)
        {
            return BGUtil.Get(Id2MetaTableConfig, metaId);
        }

        /// <summary>
        /// With no stored config this returns defaultValue (40 unless given); once a config exists,
        /// its WidthId is returned even if it was never set explicitly.
        /// </summary>
        public float GetColumnWidthId(BGId metaId, int defaultValue = 40)
        {
            var metaTableConfig = GetMetaTableConfig(metaId);
            return metaTableConfig != null ? metaTableConfig.WidthId : defaultValue;
        }


        public float GetColumnWidthName(BGId metaId, float defaultValue = 100)
        {
            var metaTableConfig = GetMetaTableConfig(metaId);
            return metaTableConfig != null ? metaTableConfig.WidthName : defaultValue;
        }


        /// <summary>
        /// The per-field width lookup is left to the table config, which also receives
        /// defaultValue, so a table with settings can still fall back per field.
        /// </summary>
        public float GetColumnWidth(BGId metaId, BGId fieldId, float defaultValue = 100)
        {
            var metaTableConfig = GetMetaTableConfig(metaId);
            return metaTableConfig != null ? metaTableConfig.GetColumnWidth(fieldId, defaultValue) : defaultValue;
        }


        /// <summary>
        /// Returns the stored list itself, not a copy, so changes a caller makes to it go into the
        /// settings without firing a change event; it is null for a table with no config.
        /// </summary>
        public List<BGId> GetHiddenFieldsList(BGId metaId)
        {
            var metaTableConfig = GetMetaTableConfig(metaId);
            return metaTableConfig?.HiddenFields;
        }

        public List<string> GetFieldsOrderList(BGId metaId)
        {
            var metaTableConfig = GetMetaTableConfig(metaId);
            return metaTableConfig?.OrderFields;
        }

        /// <summary>
        /// Stores the given list reference as is, so later changes by the caller to that list are
        /// changes to the settings.
        /// </summary>
        public void SetFieldsOrderList(BGId metaId, List<string> fieldsOrderList)
        {
            EnsureTableConfig(metaId).OrderFields = fieldsOrderList;
            BGRuntimeEFSettings.FireChange();
        }

        public void SetColumnWidthId(BGId metaId, float value)
        {
            EnsureTableConfig(metaId).WidthId = value;
            BGRuntimeEFSettings.FireChange();
        }


        public void SetColumnWidthName(BGId metaId, float value)
        {
            EnsureTableConfig(metaId).WidthName = value;
            BGRuntimeEFSettings.FireChange();
        }


        public void SetColumnWidth(BGId metaId, BGId fieldId, float value)
        {
            // Creates the table entry if needed, just like the other setters, but skips
            // FireChange.
            EnsureTableConfig(metaId).SetColumnWidth(fieldId, value);
            //do not fire change events. It would be too annoying and CPU intensive
        }


        /// <summary>
        /// The Contains check keeps the hidden list free of duplicates; FireChange is still called
        /// even when the field was already hidden.
        /// </summary>
        public void AddHiddenField(BGId metaId, BGId fieldId)
        {
            var metaTableConfig = EnsureTableConfig(metaId);
            if (!metaTableConfig.HiddenFields.Contains(fieldId)) metaTableConfig.HiddenFields.Add(fieldId);
            BGRuntimeEFSettings.FireChange();
        }


        public void RemoveHiddenField(BGId metaId, BGId fieldId)
        {
            // GetMetaTableConfig is used here, not EnsureTableConfig, so unhiding a field in a
            // table with no settings does not create an empty entry, and no event fires in that
            // case.
            var metaTableConfig = GetMetaTableConfig(metaId);
            if (metaTableConfig == null) return;
            metaTableConfig.HiddenFields.Remove(fieldId);
            BGRuntimeEFSettings.FireChange();
        }


        /// <summary>
        /// Creates and registers a blank config the first time a table is written to, so setters
        /// never meet null; such entries stay until BeforeSave finds their table gone.
        /// </summary>
        private BGMetaTableSettingsModel EnsureTableConfig(BGId metaId)
        {
            var metaTableConfig = GetMetaTableConfig(metaId);
            if (metaTableConfig != null) return metaTableConfig;

            metaTableConfig = new BGMetaTableSettingsModel();
            Id2MetaTableConfig[metaId] = metaTableConfig;
            return metaTableConfig;
        }

        public bool GetFilterEnabled(BGId metaId)
        {
            var metaTableConfig = GetMetaTableConfig(metaId);
            // A table with no config counts as having the filter disabled.
            return metaTableConfig != null && metaTableConfig.FilterEnabled;
        }

        public void SetFilterEnabled(BGId metaId, bool filterEnabled)
        {
            EnsureTableConfig(metaId).FilterEnabled = filterEnabled;
            BGRuntimeEFSettings.FireChange();
        }


        /// <summary>
        ///     returns current sorted field Id or Empty if no sortings selected
        /// </summary>
        public BGId GetSortField(BGId metaId)
        {
            var metaTableConfig = GetMetaTableConfig(metaId);
            if (metaTableConfig == null) return BGId.Empty;
            // The sort field is stored as text; a null or empty string means no sorting and gives
            // BGId.Empty, otherwise the text is parsed back into the id that SetSortField wrote.
            return !string.IsNullOrEmpty(metaTableConfig.SortFieldId) ? BGId.Parse(metaTableConfig.SortFieldId) : BGId.Empty;
        }


        /// <summary>
        ///     returns current sorted order: false - ascending, true - descending
        /// </summary>
        public bool GetSortOrder(BGId metaId)
        {
            var metaTableConfig = GetMetaTableConfig(metaId);
            // A missing config reads as ascending (false).
            return metaTableConfig != null && metaTableConfig.SortFieldOrder;
        }

        public void SetSortField(BGId metaId, BGId fieldId, bool sortOrder)
        {
            var metaTableConfig = EnsureTableConfig(metaId);
            // Saved as the id's string form so GetSortField can restore it with BGId.Parse.
            metaTableConfig.SortFieldId = fieldId.ToString();
            metaTableConfig.SortFieldOrder = sortOrder;
            BGRuntimeEFSettings.FireChange();
        }

        public string GetFilterValue(BGId metaId)
        {
            var metaTableConfig = GetMetaTableConfig(metaId);
            return metaTableConfig?.Filter;
        }

        public void SetFilterValue(BGId metaId, string filter)
        {
            EnsureTableConfig(metaId).Filter = filter;
            BGRuntimeEFSettings.FireChange();
        }

        public string[] GetFilterPresets(BGId metaId)
        {
            var metaTableConfig = GetMetaTableConfig(metaId);
            // Returns the stored array itself, or null when the table has no config.
            return metaTableConfig?.FilterPresets;
        }

        public void SetFilterPresets(BGId metaId, string[] presets)
        {
            EnsureTableConfig(metaId).FilterPresets = presets;
            BGRuntimeEFSettings.FireChange();
        }

        public BGId GetNameFieldId(BGId metaId)
        {
            var metaTableConfig = GetMetaTableConfig(metaId);
            // BGId.Empty is returned when the table has no config.
            return metaTableConfig != null ? metaTableConfig.NameFieldId : BGId.Empty;
        }

        public void SetNameFieldId(BGId metaId, BGId fieldId)
        {
            EnsureTableConfig(metaId).NameFieldId = fieldId;
            BGRuntimeEFSettings.FireChange();
        }


        public float GetRowHeight(BGId metaId)
        {
            var metaTableConfig = GetMetaTableConfig(metaId);
            // With no config the row height falls back to BGRuntimeEFSettings.MinRowHeight; a
            // stored RowHeight is returned as is, with no clamping to that minimum.
            return metaTableConfig?.RowHeight ?? BGRuntimeEFSettings.MinRowHeight;
        }

        public void SetRowHeight(BGId metaId, float rowHeight)
        {
            EnsureTableConfig(metaId).RowHeight = rowHeight;
            BGRuntimeEFSettings.FireChange();
        }


        /// <summary>
        ///     returns if Entity chooser was in advanced mode
        /// </summary>
        public bool GetEntityChooserAdvanced(BGId metaId)
        {
            var metaTableConfig = GetMetaTableConfig(metaId);
            // The advanced mode is kept in the config's ACF flag and is false when the table has
            // no config.
            return metaTableConfig != null && metaTableConfig.ACF;
        }

        public void SetEntityChooserAdvanced(BGId metaId, bool advanced)
        {
            EnsureTableConfig(metaId).ACF = advanced;
            BGRuntimeEFSettings.FireChange();
        }

        public void BeforeSave()
        {
            // The keys of missing tables are copied into a new list first, so the removals do not
            // change Id2MetaTableConfig while the LINQ query is still enumerating it.
            foreach (var id in new List<BGId>(Id2MetaTableConfig.Where(pair => !BGRepo.I.HasMeta(pair.Key)).Select(pair => pair.Key))) Id2MetaTableConfig.Remove(id);
        }

        public BGSyncModel FindJob(BGId id)
        {
            // Each job's Id is built from its SyncId string and compared to the given id; Find
            // returns null when no job matches.
            return SyncList.Find(syncModel => syncModel.Id == id);
        }
    }
}
