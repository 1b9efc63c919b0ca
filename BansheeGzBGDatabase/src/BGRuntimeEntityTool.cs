/*
 * Base for the Tools drop-down entries: BGRuntimeEntityTools creates each subtype, sets Table,
 * calls Init and keeps the tool only if Enabled.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    public abstract class BGRuntimeEntityTool
    {

        public BGRuntimeEntitiesTable Table;

        public abstract string Name { get; }

        public abstract void OnChoose();

        public abstract bool IsHidden(BGRuntimeEditorHideGui hideGui);

        //override this to disable
        public virtual bool Enabled => true;

        public virtual void Init()
        {

        }

    }
}
