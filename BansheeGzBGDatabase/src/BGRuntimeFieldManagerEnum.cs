/*
 * Registers the shared single-value enum popup for BGFieldEnum cells.
 */
namespace BansheeGz.BGDatabase
{
    [BGFieldManager(FieldType = typeof(BGFieldEnum))]
    public class BGRuntimeFieldManagerEnum : BGRuntimeFieldManagerEnumA<BGFieldEnum>
    {
    }
}
