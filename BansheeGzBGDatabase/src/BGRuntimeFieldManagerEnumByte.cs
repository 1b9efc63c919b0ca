/*
 * Registers the shared single-value enum popup for BGFieldEnumByte cells.
 */
namespace BansheeGz.BGDatabase
{
    [BGFieldManager(FieldType = typeof(BGFieldEnumByte))]
    public class BGRuntimeFieldManagerEnumByte : BGRuntimeFieldManagerEnumA<BGFieldEnumByte>
    {
    }
}
