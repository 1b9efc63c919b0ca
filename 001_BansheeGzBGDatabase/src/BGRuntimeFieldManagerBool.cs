namespace BansheeGz.BGDatabase
{
    [BGFieldManager(FieldType = typeof(BGFieldBool))]
    public class BGRuntimeFieldManagerBool : BGRuntimeFieldManager
    {
    }
}
