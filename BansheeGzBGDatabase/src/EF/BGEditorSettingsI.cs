/*
 * Contract for editor settings that must prepare themselves before saving.
 */
namespace BansheeGz.BGDatabase.EF
{
    public interface BGEditorSettingsI
    {
        void BeforeSave();
    }
}
