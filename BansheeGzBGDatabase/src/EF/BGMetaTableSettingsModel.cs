/*
 * Holds the serializable display settings of one table: id and name column widths, hidden and
 * ordered fields, sort field and direction, filter text and presets, name field, and row height.
 * Per-field column widths sit in a hashtable keyed by field id, read and written through the two
 * methods.
 */
using System;
using System.Collections.Generic;

namespace BansheeGz.BGDatabase.EF
{
    /// <summary>
    /// Settings of one table; the defaults match what BGSettingsEditorModel reports for a table
    /// without settings.
    /// </summary>
    [Serializable]
    public class BGMetaTableSettingsModel
    {
        public float WidthId = 40;
        public float WidthName = 100;
        public List<BGId> HiddenFields = new List<BGId>();
        public List<string> OrderFields;
        public bool FilterEnabled;
        public string SortFieldId;
        public bool SortFieldOrder;
        public string Filter;
        public string[] FilterPresets;
        public BGId NameFieldId;
        /// <summary>
        /// Rows start at the minimum height that BGRuntimeEFSettings defines.
        /// </summary>
        public float RowHeight = BGRuntimeEFSettings.MinRowHeight;
        public bool ACF;

        //column widths by field id
        public BGSettingsEditorModel.HashtableId2Float ColumnWidths = new BGSettingsEditorModel.HashtableId2Float();

        public float GetColumnWidth(BGId fieldId, float defaultValue)
        {
            float width;
            // A field with no stored width gets defaultValue; a stored width, even 0, is returned
            // as stored.
            return ColumnWidths.TryGetValue(fieldId, out width) ? width : defaultValue;
        }

        public void SetColumnWidth(BGId fieldId, float value)
        {
            // The indexer overwrites any earlier width, so repeated calls for one field keep only
            // the last value.
            ColumnWidths[fieldId] = value;
        }
    }
}
