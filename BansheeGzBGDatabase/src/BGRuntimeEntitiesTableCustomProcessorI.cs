/*
 * Hooks for customizing how the runtime entities table processes and edits cells.
 */
namespace BansheeGz.BGDatabase
{
    public interface BGRuntimeEntitiesTableCustomProcessorI
    {
        bool PreProcess(BGCellContext context);
        void PostProcess(BGCellContext context);
        bool Edit(BGFieldCellContext context);
    }
}
