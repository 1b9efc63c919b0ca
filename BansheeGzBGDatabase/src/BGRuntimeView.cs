/*
 * Base type for runtime GUI views; subclasses draw themselves in Gui.
 */
namespace BansheeGz.BGDatabase {
    public abstract class BGRuntimeView {
        public abstract void Gui();
    }
}
