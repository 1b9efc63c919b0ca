/*
 * Adds a Save tool that opens the shared path popup and, on click, writes the bytes from
 * BGRepo.I.Save() to that path.
 */
using System;
using System.IO;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    public class BGRuntimeEntityToolSave : BGRuntimeEntityToolSaveLoadA
    {

        public override string Name => "Save";

        public override void OnChoose()
        {
            FilePopup("Save", () =>
            {
                if (String.IsNullOrEmpty(Path))
                {
                    BGRuntimeDialog.Info("Path is not set");
                    return;
                }

                // System.IO.Path is fully qualified because the inherited static field Path hides
                // that class here. A bare name such as "db.bytes" has an empty directory part,
                // which Directory.Exists rejects, so such a path is refused.
                if (!Directory.Exists(System.IO.Path.GetDirectoryName(Path)))
                {
                    BGRuntimeDialog.Info("Folder for the file does not exist");
                    return;
                }

                // The success message appears only after saving and writing both return.
                BGRuntimeUtility.Try(() =>
                {
                    File.WriteAllBytes(Path, BGRepo.I.Save());
                    BGRuntimeDialog.Info("File is saved");
                });
            },
            () =>
            {
                if (!IntegrationSimpleFileBrowser.Enabled) return;

                IntegrationSimpleFileBrowser.SaveDialog();
            });
        }

        public override bool IsHidden(BGRuntimeEditorHideGui hideGui) => hideGui.HideSaveButton;

    }
}
