/*
 * Stores display states per table and per field, keyed by id, and converts them to and from a
 * compact binary form. From replaces all content from bytes, and To first trims stale and empty
 * entries and then writes the rest. Set and Trim keep the map sparse. OnChange listeners are
 * notified only when a caller invokes FireOnChange.
 */
using System;
using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
	public class BGRuntimeEditorTableSettings
	{
		private readonly Dictionary<BGId, BGRuntimeEditorMetaSettings> id2meta = new Dictionary<BGId, BGRuntimeEditorMetaSettings>();
		
		/// <summary>
		/// Set, Ensure and From do not raise this; callers raise it through FireOnChange after they
		/// edit.
		/// </summary>
		public event Action OnChange;

		public int CountMetas
		{
			get { return id2meta.Count; }
		}

		#region GET SET ENSURE

		public void FireOnChange()
		{
			OnChange?.Invoke();
		}
		
		public BGRuntimeEditorMetaSettings Get(BGId metaId)
		{
			BGRuntimeEditorMetaSettings metaConfig;
			return id2meta.TryGetValue(metaId, out metaConfig) ? metaConfig : null;
		}

		public BGRuntimeEditorMetaSettings Ensure(BGId metaId)
		{
			var metaConfig = Get(metaId);
			if (metaConfig != null) {return metaConfig;}
			metaConfig = new BGRuntimeEditorMetaSettings();
			id2meta.Add(metaId, metaConfig);
			return metaConfig;
		}


		public void Set(BGId metaId, BGRuntimeEditorMetaSettings settings)
		{
			// A table is kept if it has a non-Normal state or any field entry. Example: Normal
			// with two fields is stored, and Normal with no fields is removed.
			if (settings == null || (settings.State == BGRuntimeEditorItemStateEnum.Normal && settings.FieldCount == 0))
			{
				id2meta.Remove(metaId);
				return;
			}
			
			id2meta[metaId] = settings;
		}
		#endregion

		/// <summary>
		/// Version 1 layout: an int version, then an array of tables, each one an id, a state byte
		/// and an array of field id and state byte pairs, matching what To writes.
		/// </summary>
		public void From(byte[] config)
		{
			id2meta.Clear();
			// Content is cleared first, so null input, input shorter than five bytes and an
			// unknown version all leave the settings empty.
			if (config == null || config.Length < 5) { return;}

			var reader = new BGBinaryReader(config);

			var version = reader.ReadInt();
			if (version == 1)
			{
				reader.ReadArray(delegate()
				{
					//meta
					var id = reader.ReadId();
					var state = (BGRuntimeEditorItemStateEnum) reader.ReadByte();

					var metaConfig = new BGRuntimeEditorMetaSettings
					{
						State = state,
					};

					reader.ReadArray(delegate()
					{
						var fieldId = reader.ReadId();
						var fieldState = (BGRuntimeEditorItemStateEnum) reader.ReadByte();
						// Fields go through Set, so a Normal field state read from the bytes is
						// dropped, while the table entry itself is stored directly below.
						metaConfig.Set(fieldId, new BGRuntimeEditorFieldSettings {State = fieldState});

					});
					id2meta[id] = metaConfig;
				});
			}
			else
			{
				throw new Exception("can not deserialize BGRuntimeEditorTableSettings: unknown version " + version);
			}
		}

		/// <summary>
		/// Returns null when nothing remains after trimming; From(null) reads that back as empty
		/// settings.
		/// </summary>
		public byte[] To()
		{
			Trim();
			
			if (id2meta.Count == 0) {return null;}
			
			var writer = new BGBinaryWriter(512);
			writer.AddInt(1);
			writer.AddArray(delegate
			{
				foreach (var pair in id2meta)
				{
					writer.AddId(pair.Key);
					var metaConfig = pair.Value;
					writer.AddByte((byte)metaConfig.State);

					// Each array is written with its entry count, taken from FieldCount here and
					// from the map's Count for the outer one.
					writer.AddArray(delegate
					{
						metaConfig.ForEach(delegate(BGId fieldId, BGRuntimeEditorFieldSettings fieldSetting)
						{
							writer.AddId(fieldId);
							writer.AddByte((byte)fieldSetting.State);
						});

					}, metaConfig.FieldCount);
				}
			}, id2meta.Count);

			return writer.ToArray();
		}

		/// <summary>
		/// Skipped unless BGRepo.Ok, because it checks ids against the loaded database. Removals
		/// are collected in lists first, since a Dictionary cannot be changed while it is being
		/// enumerated.
		/// </summary>
		private void Trim()
		{
			if (id2meta.Count == 0) {return;}
			if(!BGRepo.Ok) { return;}
			
			List<BGId> toRemoveMetas = null;
			
			foreach (var pair in id2meta)
			{
				var metaId = pair.Key;
				var metaSettings = pair.Value;
				
				// A Normal table with no field entries carries nothing worth saving.
				if (metaSettings.FieldCount == 0 && metaSettings.State == BGRuntimeEditorItemStateEnum.Normal)
				{
					(toRemoveMetas = toRemoveMetas ?? new List<BGId>()).Add(metaId);
					continue;
				}
				
				var metaEntity = BGRepo.I.GetMeta(metaId);
				// A table no longer found in the database loses its whole entry.
				if (metaEntity == null)
				{
					(toRemoveMetas = toRemoveMetas ?? new List<BGId>()).Add(metaId);
					continue;
				}

				List<BGId> toRemoveFields = null;
				metaSettings.ForEach(delegate (BGId id, BGRuntimeEditorFieldSettings settings)
				{
					if (!metaEntity.HasField(id))
					{
						(toRemoveFields = toRemoveFields ?? new List<BGId>()).Add(id);
					}
				});
				
				if (toRemoveFields != null)
				{
					foreach (var fieldId in toRemoveFields)
					{
						// Set with null removes the field's entry.
						metaSettings.Set(fieldId, null);
					}
				}
			}
			
			if (toRemoveMetas != null)
			{
				foreach (var metaId in toRemoveMetas)
				{
					id2meta.Remove(metaId);
				}
			}
		}

	}
}
