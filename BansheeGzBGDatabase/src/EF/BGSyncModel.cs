/*
 * Describes one serializable sync job: its type, settings text, data source id and entity and
 * table merge settings. Any change in the merge settings is forwarded to
 * BGRuntimeEFSettings.FireChange.
 */
using System;
using UnityEngine;

namespace BansheeGz.BGDatabase.EF
{
    [Serializable]
    public class BGSyncModel : BGObjectWithNameI, ISerializationCallbackReceiver
    {
        public string JobType;
        public string Settings;

        /// <summary>
        /// A fresh id is generated for each new instance unless serialized data replaces it.
        /// </summary>
        public string SyncId = BGId.NewId.ToString();
        public string SyncName;

        public string DataSourceId;

        public bool TransferRowsOrder;

        public bool UpdateIdsOnImport = true;

        public BGMergeSettingsEntity SettingsEntity = new BGMergeSettingsEntity();
        public BGMergeSettingsMeta SettingsMeta = new BGMergeSettingsMeta();

        public string Log { get; set; }

        public BGSyncModel()
        {
            SettingsEntity.OnChange += FireChangeEvent;
            SettingsMeta.OnChange += FireChangeEvent;
        }

        void FireChangeEvent()
        {
            BGRuntimeEFSettings.FireChange();
        }

        public string Name => SyncName;

        /// <summary>
        /// A new BGId is built from SyncId on every access.
        /// </summary>
        public BGId Id => new BGId(SyncId);

        public override string ToString()
        {
            return $"{SyncName}: {JobType}";
        }

        public void OnBeforeSerialize()
        {
        }

        public void OnAfterDeserialize()
        {
            // The constructor only subscribes the two containers, so after deserialization each
            // nested setting is hooked up as well.
            SettingsEntity.ForEachSetting(settings => settings.OnChange += FireChangeEvent);
            SettingsMeta.ForEachSetting(settings => settings.OnChange += FireChangeEvent);
        }
    }
}
