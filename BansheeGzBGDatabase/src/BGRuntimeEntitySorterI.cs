/*
 * Contract for sorters that reorder an entity list.
 */
using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    public interface BGRuntimeEntitySorterI
    {
        void Sort(List<BGEntity> list);
    }
}
