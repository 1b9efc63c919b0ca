/*
 * Adds a Load tool that opens the shared path popup and, on click, loads the repository from the
 * bytes of that file.
 */
using System;
using System.IO;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    public class BGRuntimeEntityToolLoad : BGRuntimeEntityToolSaveLoadA
    {

        public override string Name => "Load";

        public override void OnChoose()
        {
            FilePopup("Load", () =>
            {

                // An empty path or a missing file is reported in a dialog, and the method returns
                // before anything is read.
                if (String.IsNullOrEmpty(Path))
                {
                    BGRuntimeDialog.Info("Path is not set");
                    return;
                }

                if (!File.Exists(Path))
                {
                    BGRuntimeDialog.Info("File does not exist");
                    return;
                }

                // Reading and loading run inside BGRuntimeUtility.Try; the success message is
                // shown only after both calls return.
                BGRuntimeUtility.Try(() =>
                {
                    var bytes = File.ReadAllBytes(Path);
                    BGRepo.I.Load(bytes);
                    BGRuntimeDialog.Info("File is loaded");
                });
            },
            () =>
            {
                // Extra popup content: a file browser dialog, used only when that integration is
                // enabled.
                if (!IntegrationSimpleFileBrowser.Enabled) return;

                IntegrationSimpleFileBrowser.LoadDialog();
            });
        }

        public override bool IsHidden(BGRuntimeEditorHideGui hideGui) => hideGui.HideLoadButton;

    }
}
