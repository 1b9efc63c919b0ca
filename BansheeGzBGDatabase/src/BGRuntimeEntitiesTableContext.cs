/*
 * Holds the settings the entity table reads and writes, and answers each query by one of two modes
 * fixed at construction. In Simple mode, state comes from the in-memory table settings and a page
 * size kept here. In EditorFormat mode, it comes from the static BGRuntimeEFSettings model, which
 * is set up when the context is built. Any other mode throws ArgumentOutOfRangeException from
 * every switch. Per-field settings are wrapped in a TableFieldSettingsI object made anew on each
 * request.
 */
using System;

namespace BansheeGz.BGDatabase
{
	public class BGRuntimeEntitiesTableContext
	{
		public readonly BGRuntimeEditorTableSettings simpleSettings;
		public readonly BGRuntimeDatabaseEditor.SettingsMode mode;
		public readonly BGRuntimeEditorHideGui hideGui;
		public readonly BGRuntimeDatabaseWindow.BGWindowParameters windowParameters;
		public readonly BGGUICustomization guiCustomization;
		public string file;
		public int defaultPageSize;

		public BGRuntimeEditorTableSettings SimpleSettings => simpleSettings;

		public BGRuntimeDatabaseWindow.BGWindowParameters WindowParameters => windowParameters;

		public BGRuntimeDatabaseEditor.SettingsMode Mode => mode;

		public BGRuntimeEntitiesTableContext(BGRuntimeDatabaseEditor.SettingsMode settingsMode,
		                                     BGRuntimeEditorTableSettings simpleSettings,
		                                     string file,
		                                     string defaultSettings,
		                                     BGRuntimeEditorHideGui hideGui,
		                                     BGRuntimeDatabaseWindow.BGWindowParameters windowParameters,
		                                     int defaultPageSize,
		                                     BGGUICustomization guiCustomization)
		{
			this.mode = settingsMode;
			this.simpleSettings = simpleSettings;
			this.hideGui = hideGui;
			this.file = file;
			this.windowParameters = windowParameters;
			this.guiCustomization = guiCustomization;
			// The page size is clamped to at least 1, e.g. 0 or -5 become 1.
			this.defaultPageSize = Math.Max(1, defaultPageSize);
			switch (mode)
			{
				case BGRuntimeDatabaseEditor.SettingsMode.Simple:

					break;
				case BGRuntimeDatabaseEditor.SettingsMode.EditorFormat:
					// Sets up the shared model that the EditorFormat branches below read.
					BGRuntimeEFSettings.Init(file, defaultSettings);
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}


		/// <summary>
		/// Each call returns a new settings object; in Simple mode it is given the table's settings
		/// entry, which can be null when that table has none.
		/// </summary>
		public TableFieldSettingsI GetFieldContext(BGId metaId, BGId fieldId)
		{
			switch (mode)
			{
				case BGRuntimeDatabaseEditor.SettingsMode.Simple:
					return new TableFieldSettingsSimple(simpleSettings.Get(metaId), fieldId);
				case BGRuntimeDatabaseEditor.SettingsMode.EditorFormat:
					return new TableFieldSettingsEditor(metaId, fieldId);
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// In Simple mode, sets the state on the table's settings entry and raises the settings
		/// change event, and an unknown name throws; in EditorFormat mode the call has no effect.
		/// </summary>
		public void SetMetaState(string metaName, BGRuntimeEditorItemStateEnum state)
		{
			switch (mode)
			{
				case BGRuntimeDatabaseEditor.SettingsMode.Simple:
					var meta = BGRepo.I[metaName];
					if (meta == null) throw new Exception("Can not find meta with name [" + metaName + "]");
					simpleSettings.Ensure(meta.Id).State = state;
					simpleSettings.FireOnChange();
					break;
				case BGRuntimeDatabaseEditor.SettingsMode.EditorFormat:
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Like SetMetaState but for one field: the field's whole settings entry is replaced with
		/// one holding only the new state.
		/// </summary>
		public void SetFieldState(string metaName, string fieldName, BGRuntimeEditorItemStateEnum state)
		{
			switch (mode)
			{
				case BGRuntimeDatabaseEditor.SettingsMode.Simple:
					var meta = BGRepo.I[metaName];
					if (meta == null) throw new Exception("Can not find meta with name [" + metaName + "]");
					var field = meta.GetField(fieldName);
					simpleSettings.Ensure(meta.Id).Set(field.Id, new BGRuntimeEditorFieldSettings {State = state});
					simpleSettings.FireOnChange();
					break;
				case BGRuntimeDatabaseEditor.SettingsMode.EditorFormat:
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}


		/// <summary>
		/// Only Simple mode can hide a table, and a table with no settings entry is shown.
		/// </summary>
		public bool IsMetaHidden(BGId metaId)
		{
			switch (mode)
			{
				case BGRuntimeDatabaseEditor.SettingsMode.Simple:
					var settings = simpleSettings.Get(metaId);
					return settings != null && settings.State == BGRuntimeEditorItemStateEnum.Hidden;
				case BGRuntimeDatabaseEditor.SettingsMode.EditorFormat:
					return false;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}


		/// <summary>
		/// Both modes keep one page size shared by all tables.
		/// </summary>
		public int GetPageSize(BGId metaId)
		{
			switch (mode)
			{
				case BGRuntimeDatabaseEditor.SettingsMode.Simple:
					return defaultPageSize;
				case BGRuntimeDatabaseEditor.SettingsMode.EditorFormat:
					return BGRuntimeEFSettings.Model.EntityPagerSize;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		public void SetPageSize(BGId metaId, int pageSize)
		{
			switch (mode)
			{
				case BGRuntimeDatabaseEditor.SettingsMode.Simple:
					defaultPageSize = pageSize;
					break;
				case BGRuntimeDatabaseEditor.SettingsMode.EditorFormat:
					BGRuntimeEFSettings.Model.EntityPagerSize = pageSize;
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}


		/// <summary>
		/// View settings for one field column: width, hidden state and disabled state.
		/// </summary>
		public interface TableFieldSettingsI
		{
			float GetWidth();
			void SetWidth(float width);
			bool IsHidden { get; set; }
			bool IsDisabled { get; }
		}


		private class TableFieldSettingsSimple : TableFieldSettingsI
		{
			private readonly BGRuntimeEditorMetaSettings metaSettings;
			private readonly BGId fieldId;
			/// <summary>
			/// The width starts at 100 and lives only in this object.
			/// </summary>
			private float width = 100;

			public TableFieldSettingsSimple(BGRuntimeEditorMetaSettings metaSettings, BGId fieldId)
			{
				this.metaSettings = metaSettings;
				this.fieldId      = fieldId;
			}

			public float GetWidth()
			{
				return width;
			}

			public void SetWidth(float width)
			{
				this.width = width;
			}

			/// <summary>
			/// A field is hidden only by its own Hidden state; a missing table or field entry means
			/// shown.
			/// </summary>
			public bool IsHidden
			{
				get
				{
					var fieldSettings = metaSettings?.Get(fieldId);
					if (fieldSettings != null && fieldSettings.State == BGRuntimeEditorItemStateEnum.Hidden) return true;
					return false;
				}
				set { }
			}

			/// <summary>
			/// A Disabled table makes its fields read-only unless a field is set to Enabled, and a
			/// field's own Disabled state always applies. E.g. Disabled table with no field entry
			/// gives true, the same table with the field Enabled gives false, and an enabled table
			/// with the field Disabled gives true.
			/// </summary>
			public bool IsDisabled
			{
				get
				{
					if (metaSettings == null) return false;
					var fieldSettings = metaSettings.Get(fieldId);
					if (metaSettings.State == BGRuntimeEditorItemStateEnum.Disabled && (fieldSettings == null || fieldSettings.State != BGRuntimeEditorItemStateEnum.Enabled)) return true;
					if (fieldSettings                  != null && fieldSettings.State == BGRuntimeEditorItemStateEnum.Disabled) return true;
					return false;
				}
			}
		}


		/// <summary>
		/// Backed by the shared EditorFormat model: values are read once at construction, and
		/// writes go straight to the model.
		/// </summary>
		private class TableFieldSettingsEditor : TableFieldSettingsI
		{
			private readonly BGId metaId;
			private readonly BGId fieldId;
			private float width;
			private bool hidden;

			public TableFieldSettingsEditor(BGId metaId, BGId fieldId)
			{
				this.metaId  = metaId;
				this.fieldId = fieldId;
				//init width
				width = BGRuntimeEFSettings.Model.GetColumnWidth(metaId, fieldId, 100);
				//init hidden
				var hiddenFieldsList = BGRuntimeEFSettings.Model.GetHiddenFieldsList(metaId);
				// A missing hidden list means no field is hidden.
				hidden = hiddenFieldsList != null && hiddenFieldsList.Contains(fieldId);
			}

			public float GetWidth()
			{
				// The width is truncated to whole pixels, e.g. 120.7 gives 120.
				return (int) width;
			}

			public void SetWidth(float width)
			{
				this.width = width;
				BGRuntimeEFSettings.Model.SetColumnWidth(metaId, fieldId, width);
			}

			public bool IsHidden
			{
				get => hidden;
				set
				{
					hidden = value;
					if (hidden) BGRuntimeEFSettings.Model.AddHiddenField(metaId, fieldId);
					else BGRuntimeEFSettings.Model.RemoveHiddenField(metaId, fieldId);
				}
			}

			/// <summary>
			/// No field is disabled in this mode.
			/// </summary>
			public bool IsDisabled => false;
		}
	}
}
