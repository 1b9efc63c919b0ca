/*
 * Adds a Bind tool that calls Bind on every BGDataBinderGoA object Unity has loaded, then reports
 * how many were invoked or that none were found.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    public class BGRuntimeEntityToolBind : BGRuntimeEntityTool
    {

        public override string Name => "Bind";

        public override void OnChoose()
        {
            // FindObjectsOfTypeAll also returns objects that are inactive, so their binders run
            // too.
            var binders = Resources.FindObjectsOfTypeAll<BGDataBinderGoA>();

            if (binders == null || binders.Length == 0)
            {
                BGRuntimeDialog.Info("No binders found.");
                return;
            }

            foreach (var binder in binders)
            {
                binder.Bind();
            }

            BGRuntimeDialog.Info(binders.Length + " binders are invoked.");
        }

        public override bool IsHidden(BGRuntimeEditorHideGui hideGui) => hideGui.HideBindButton;

    }
}
