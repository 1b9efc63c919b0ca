/*
 * Adds an Excel import tool, offered only when the Excel integration reports itself enabled, which
 * shows "Imported" after calling its import.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    public class BGRuntimeEntityToolExcelImport : BGRuntimeEntityTool
    {

        public override string Name => "Import from Excel";

        public override bool Enabled => IntegrationExcelImportExport.Enabled;

        public override void OnChoose()
        {
            IntegrationExcelImportExport.Import();
            BGRuntimeDialog.Info("Imported");
        }

        /// <summary>
        /// Clears the integration's Inited flag while the tool list is built, just before Enabled
        /// is read.
        /// </summary>
        public override void Init()
        {
            IntegrationExcelImportExport.Inited = false;
        }

        public override bool IsHidden(BGRuntimeEditorHideGui hideGui) => hideGui.HideExcelImportButton;

    }
}
