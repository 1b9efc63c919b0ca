/*
 * Adds a Save settings tool, offered only in the editor-format settings mode, which writes the
 * settings to the context's file.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    public class BGRuntimeEntityToolSaveSettings : BGRuntimeEntityTool
    {

        public override string Name => "Save settings";

        public override bool Enabled => Table.context.mode == BGRuntimeDatabaseEditor.SettingsMode.EditorFormat;

        public override void OnChoose()
        {
            // Enabled is read only once, when the cached tool list is built, so this check catches
            // a Simple mode at click time.
            if (Table.context.mode == BGRuntimeDatabaseEditor.SettingsMode.Simple)
            {
                BGRuntimeDialog.Info("'Simple' settings does not support saving");
                return;
            }

            BGRuntimeEFSettings.Save(Table.context.file);
            BGRuntimeDialog.Info("Saved.");
        }

        public override bool IsHidden(BGRuntimeEditorHideGui hideGui) => hideGui.HideSaveSettingsButton;

    }
}
