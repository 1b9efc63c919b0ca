using System;

namespace BansheeGz.BGDatabase.EF
{
    // A data source of the import/export jobs; the runtime editor only keeps it in the settings file.
    [Serializable]
    public class BGDataSourceModel
    {
    }
}
