/*
 * Keeps a table's own display state plus a map from field id to field settings. Set keeps this map
 * sparse by removing the entry when it is given null or a Normal state, while Ensure returns the
 * existing entry or adds a fresh one. The table settings serialize these entries through ForEach
 * and FieldCount.
 */
using System;
using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
	public class BGRuntimeEditorMetaSettings
	{
		private readonly Dictionary<BGId, BGRuntimeEditorFieldSettings> field2State = new Dictionary<BGId, BGRuntimeEditorFieldSettings>();

		private BGRuntimeEditorItemStateEnum state;
		public int FieldCount
		{
			get { return field2State.Count; }
		}

		public BGRuntimeEditorItemStateEnum State
		{
			get { return state; }
            set { state = value; }
		}

		public void ForEach(Action<BGId, BGRuntimeEditorFieldSettings> action)
		{
			foreach (var pair in field2State)
			{
				action(pair.Key, pair.Value);
			}
		}
		
		public BGRuntimeEditorFieldSettings Get(BGId fieldId)
		{
			BGRuntimeEditorFieldSettings fieldConfig;
			return field2State.TryGetValue(fieldId, out fieldConfig) ? fieldConfig : null;
		}

		/// <summary>
		/// The state is checked only at this call; a later change to State on the stored object is
		/// not checked again.
		/// </summary>
		public void Set(BGId fieldId, BGRuntimeEditorFieldSettings settings)
		{
			if (settings == null || (settings.State == BGRuntimeEditorItemStateEnum.Normal))
			{
                field2State.Remove(fieldId);
				return;
			}
            
            field2State[fieldId] = settings;
		}
		
		/// <summary>
		/// Unlike Set, this adds the new default-constructed settings without any state check, and
		/// it returns the same object on later calls.
		/// </summary>
		public BGRuntimeEditorFieldSettings Ensure(BGId fieldId)
		{
			var fieldConfig = Get(fieldId);
			if (fieldConfig != null) { return fieldConfig;}
			fieldConfig = new BGRuntimeEditorFieldSettings();
            field2State.Add(fieldId, fieldConfig);
			return fieldConfig;
		}
	}
}
