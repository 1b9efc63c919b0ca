/*
 * Builds the runtime editor's Tools drop-down from every BGRuntimeEntityTool subtype and runs the
 * chosen tool's OnChoose. The tool list is static and built on first use. Each subtype is created,
 * given the table, initialised and kept only if Enabled. The list is then reused until Reset
 * clears it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    public class BGRuntimeEntityTools
    {


        /// <summary>
        /// Shared by all instances, so tools keep the table passed on the first GetTools call until
        /// Reset.
        /// </summary>
        private static List<BGRuntimeEntityTool> tools;

        private static List<BGRuntimeEntityTool> GetTools(BGRuntimeEntitiesTable table)
        {

            if (tools != null) return tools;


            //init tools
            tools = new List<BGRuntimeEntityTool>();
            var allSubTypes = BGUtil.GetAllSubTypes(typeof(BGRuntimeEntityTool));

            if (allSubTypes != null)
                foreach (var type in allSubTypes)
                    try
                    {
                        // A subtype that cannot be created, or that fails in Init, is skipped by
                        // the empty catch, so one failing tool does not stop the rest.
                        var tool = (BGRuntimeEntityTool)Activator.CreateInstance(type);
                        tool.Table = table;
                        tool.Init();

                        if (tool.Enabled)
                            tools.Add(tool);
                    }
                    catch { }

            return tools;
        }


        private readonly BGRuntimeDropDownList<BGRuntimeEntityTool> toolsList;

        private readonly BGRuntimeEditorHideGui hideGui;

        public BGRuntimeEntityTools(BGRuntimeEntitiesTable table)
        {
            hideGui = table.context.hideGui;
            // The first delegate draws the header button; the second draws each entry, skipping
            // tools hidden by hideGui; the third supplies the cached list.
            toolsList = new BGRuntimeDropDownList<BGRuntimeEntityTool>(tool =>
                        GUILayout.Button("Tools", table.context.guiCustomization.GetToolbarStyle(BGRuntimeStyle.Button)),
                        tool => !tool.IsHidden(hideGui) &&
                                GUILayout.Button(tool.Name, table.context.guiCustomization.GetToolbarStyle(BGRuntimeStyle.Button)),
                        () => GetTools(table))
            { ManualClosing = true };

            // Choosing an entry runs that tool.
            toolsList.OnChange += () => toolsList.Current.OnChoose();
        }

        public void Gui()
        {
            if (hideGui.HideTools) return;

            toolsList.Gui();
        }

        /// <summary>
        /// The next drop-down use rebuilds the tools, calling Init again and rereading Enabled.
        /// </summary>
        public static void Reset()
        {
            tools = null;
        }

    }
}
