// Working replacement of the database library's editor helpers (outside code that no registry
// serves): buttons, labels, a tab panel, two styles and a tree of tables with their fields.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public static class BGEditorUtility
    {
        public static bool Button(string label) => GUILayout.Button(label);

        public static void Label(string text) => GUILayout.Label(text);

        public static void Horizontal(Action body)
        {
            GUILayout.BeginHorizontal();
            body();
            GUILayout.EndHorizontal();
        }

        /// <summary>A titled panel around the body.</summary>
        public static void TabPanel(string title, Action body)
        {
            GUILayout.Label(title, new GUIStyle {fontStyle = FontStyle.Bold, padding = new RectOffset(2, 2, 2, 2)});
            GUILayout.BeginVertical();
            body();
            GUILayout.EndVertical();
        }
    }

    public static class BGStyle
    {
        public static GUIStyle CellLB { get; } = new GUIStyle {name = "CellLB", padding = new RectOffset(4, 4, 3, 3)};
        public static GUIStyle CellPopup { get; } = new GUIStyle {name = "CellPopup", padding = new RectOffset(4, 4, 3, 3)};
    }

    public class TreeConfig
    {
        public bool IncludeFields { get; set; }
    }

    /// <summary>
    /// The repository's tables as roots, each with its fields under it unless collapsed; ItemUi draws
    /// each shown item.
    /// </summary>
    public abstract class BGTreeViewMeta
    {
        public class Node
        {
            public BGMetaEntity Meta;
            public bool Collapsed = true;
        }

        private readonly TreeConfig config;
        private readonly Dictionary<BGId, Node> nodes = new Dictionary<BGId, Node>();
        private Vector2 scrollPosition;

        public Action CustomHeader { get; set; }
        public bool UseScrollView { get; set; }

        protected BGTreeViewMeta(TreeConfig config) { this.config = config; }

        /// <summary>A node per table of the repository; a node keeps its state while its table is there.</summary>
        public List<Node> Roots => BGRepo.I.FindMetas(new List<BGMetaEntity>()).Select(meta =>
        {
            if (!nodes.TryGetValue(meta.Id, out var node)) nodes[meta.Id] = node = new Node();
            node.Meta = meta;
            return node;
        }).ToList();

        protected abstract void ItemUi(BGMetaObject obj, GUIStyle guiStyle, bool isCurrent);

        public void Gui()
        {
            CustomHeader?.Invoke();
            if (UseScrollView) scrollPosition = GUILayout.BeginScrollView(scrollPosition, false, false);
            foreach (var node in Roots)
            {
                GUILayout.BeginHorizontal();
                if (GUILayout.Button(node.Collapsed ? "+" : "-", GUILayout.Width(22), GUILayout.Height(22))) node.Collapsed = !node.Collapsed;
                ItemUi(node.Meta, BGStyle.CellLB, false);
                GUILayout.EndHorizontal();
                if (node.Collapsed || !config.IncludeFields) continue;
                node.Meta.ForEachField(field =>
                {
                    GUILayout.BeginHorizontal();
                    GUILayout.Space(44);
                    ItemUi(field, BGStyle.CellLB, false);
                    GUILayout.EndHorizontal();
                });
            }

            if (UseScrollView) GUILayout.EndScrollView();
        }
    }
}
