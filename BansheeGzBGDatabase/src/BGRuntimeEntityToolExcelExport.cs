/*
 * Adds an Excel export tool, offered only when the Excel integration reports itself enabled, which
 * shows "Exported" after calling its export.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    public class BGRuntimeEntityToolExcelExport : BGRuntimeEntityTool
    {

        public override string Name => "Export to Excel";

        public override bool Enabled => IntegrationExcelImportExport.Enabled;

        public override void OnChoose()
        {
            IntegrationExcelImportExport.Export();
            BGRuntimeDialog.Info("Exported");
        }

        /// <summary>
        /// Clears the integration's Inited flag while the tool list is built, just before Enabled
        /// is read.
        /// </summary>
        public override void Init()
        {
            IntegrationExcelImportExport.Inited = false;
        }

        public override bool IsHidden(BGRuntimeEditorHideGui hideGui) => hideGui.HideExcelExportButton;

    }
}
