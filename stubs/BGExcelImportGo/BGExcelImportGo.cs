// Working replacement of the Excel import/export component (outside code that no registry serves), built on MiniExcel.
using System.Collections.Generic;
using System.Linq;
using MiniExcelLibs;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    public class BGExcelImportGo : MonoBehaviour
    {
        public string ExcelFile;

        public void Export()
        {
            var sheets = new Dictionary<string, object>();
            foreach (var meta in BGRepo.I.FindMetas(null))
            {
                var rows = new List<Dictionary<string, object>>();
                for (var i = 0; i < meta.CountEntities; i++)
                {
                    var row = new Dictionary<string, object>();
                    meta.ForEachField(field => row[field.Name] = field.ToString(i));
                    rows.Add(row);
                }

                sheets[meta.Name] = rows;
            }

            MiniExcel.SaveAs(ExcelFile, sheets, overwriteFile: true);
        }

        public void Import()
        {
            foreach (var sheet in MiniExcel.GetSheetNames(ExcelFile))
            {
                var meta = BGRepo.I[sheet];
                if (meta == null) continue;
                var i = 0;
                foreach (var row in MiniExcel.Query(ExcelFile, useHeaderRow: true, sheetName: sheet).Cast<IDictionary<string, object>>())
                {
                    if (i >= meta.CountEntities) break;
                    foreach (var cell in row) meta.GetField(cell.Key)?.FromString(i, cell.Value?.ToString() ?? "");
                    i++;
                }
            }
        }
    }
}
