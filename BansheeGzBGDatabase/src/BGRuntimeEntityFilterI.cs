/*
 * Contract for filters that shrink an entity list and report changes.
 */
using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    public interface BGRuntimeEntityFilterI
    {
        bool RequireSortedList { get; }
        void Filter(List<BGEntity> list);

        event System.Action OnChange;
    }
}
