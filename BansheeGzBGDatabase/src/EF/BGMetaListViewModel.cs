using System;

namespace BansheeGz.BGDatabase.EF
{
    // A prepared list view of tables, found by its id.
    [Serializable]
    public class BGMetaListViewModel
    {
        public string Id;
    }
}
