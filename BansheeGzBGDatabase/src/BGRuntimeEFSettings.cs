/*
 * Holds the runtime editor's editor-format settings as static state: a JSON map from string keys
 * to JSON strings, of which only the entry under MainKey is parsed into the settings model. Init
 * picks a file, falls back to the supplied default content when the file is missing, and passes
 * the text to Load. Save writes the model back into the map and writes the map to a file, so
 * entries under other keys pass through from Load to Save unchanged. Reset clears both and drops
 * every OnChange subscriber.
 */
using System;
using System.IO;
using BansheeGz.BGDatabase.EF;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
	public static class BGRuntimeEFSettings
	{
		private const string MainKey = "BansheeGz.BGDatabase.Editor.BGSettingsEditorModel";

		[Serializable] public class BGHashtableString2String : BGHashtableForSerialization<string, string> { }
		
		/// <summary>
		/// Kept between Load and Save so that entries other than MainKey survive a round trip.
		/// </summary>
		private static BGHashtableString2String type2Config;
		private static BGSettingsEditorModel mainModel;
		
		#region Events
		public static event Action OnChange;
		public static void FireChange() { OnChange?.Invoke(); }
		#endregion

		#region Public members
		public static float MinRowHeight
		{
			get { return 22; }
		}
		
		public static BGSettingsEditorModel Model
		{
			get { return mainModel; }
		}
		
		/// <summary>
		/// Init and Save both use this path when they get a null or empty file, so reading and
		/// writing meet at the same place.
		/// </summary>
		public static string DefaultFile
		{
			get { return  Path.Combine(Application.persistentDataPath, "bgdatabase_runtime_settings.json"); }
		}
		
		
		#endregion
		
		
		#region Load/save
		public static void Load(string settingsContent)
		{
			// Cleared first, so empty content or a parse failure ends with a fresh default model;
			// type2Config is left as it was when the content is empty.
			mainModel = null;
			if (!string.IsNullOrEmpty(settingsContent))
			{
				try
				{
					type2Config = JsonUtility.FromJson<BGHashtableString2String>(settingsContent) ?? new BGHashtableString2String();

					foreach (var kv in type2Config)
					{
						if (string.Equals(kv.Key, MainKey))
						{
							mainModel = JsonUtility.FromJson(kv.Value, typeof(BGSettingsEditorModel)) as BGSettingsEditorModel;
						}
					}
				}
				catch (Exception e)
				{
					// Malformed content is logged rather than thrown, and the default model below
					// takes over.
					Debug.LogException(e);
				}
			}

			mainModel = mainModel ?? new BGSettingsEditorModel();
		}


		public static void Save(string file)
		{
			if (type2Config == null) { type2Config = new BGHashtableString2String();}
			if (mainModel != null)
			{
				// Settings prune what is stale (such as deleted tables) before they are written.
				mainModel.BeforeSave();
				type2Config[MainKey] = JsonUtility.ToJson(mainModel);
			}

			// Pretty-printed JSON; File.WriteAllText overwrites any existing file.
			var configJson = JsonUtility.ToJson(type2Config, true);

			if (string.IsNullOrEmpty(file)) { file = DefaultFile;}
			File.WriteAllText(file, configJson);

		}

		public static void Init(string file, string defaultSettings)
		{
			string settingsContent;
			if(!string.IsNullOrEmpty(file))
			{
				// A missing file is not created here; Save writes it for the first time.
				settingsContent = File.Exists(file) ? File.ReadAllText(file) : defaultSettings;
			}
			else
			{
				settingsContent = File.Exists(DefaultFile) ? File.ReadAllText(DefaultFile) : defaultSettings;
			}
			Load(settingsContent);
		}
		#endregion

		#region Reset
		
		/// <summary>
		/// Also removes every OnChange subscriber, so listeners must subscribe again after the next
		/// Init.
		/// </summary>
		public static void Reset()
		{
			type2Config = null;
			mainModel = null;
			OnChange = null;
		}
		#endregion
	}
}
