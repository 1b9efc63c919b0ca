/*
 * Lists the states an editor item can take at runtime.
 */
namespace BansheeGz.BGDatabase
{
    public enum BGRuntimeEditorItemStateEnum : byte
    {
        Normal,
        Enabled,
        Disabled,
        Hidden
    }
}
