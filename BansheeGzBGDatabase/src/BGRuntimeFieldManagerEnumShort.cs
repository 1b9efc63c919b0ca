/*
 * Registers the shared single-value enum popup for BGFieldEnumShort cells.
 */
namespace BansheeGz.BGDatabase
{
    [BGFieldManager(FieldType = typeof(BGFieldEnumShort))]
    public class BGRuntimeFieldManagerEnumShort : BGRuntimeFieldManagerEnumA<BGFieldEnumShort>
    {
    }
}
