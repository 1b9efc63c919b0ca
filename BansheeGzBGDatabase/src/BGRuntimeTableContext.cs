/*
 * Gives popup editors access to the GUI customization of a wrapped entities-table context. Each
 * style property looks its style up again on every access.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    public class BGRuntimeTableContext
    {
        public BGRuntimeEntitiesTableContext context;
        public GUIStyle DefaultPopupControlStyle => context.guiCustomization.GetPopupStyle(BGRuntimeStyle.Editor_textField);
        public GUIStyle DefaultPopupLabelStyle => context.guiCustomization.GetPopupStyle(BGRuntimeStyle.Editor_label);
        public GUIStyle DefaultPopupButtonStyle => context.guiCustomization.GetPopupStyle(BGRuntimeStyle.Button);
        public GUIStyle GetPopupStyle(GUIStyle style)
        {
            return context.guiCustomization.GetPopupStyle(style);
        }
    }
}
