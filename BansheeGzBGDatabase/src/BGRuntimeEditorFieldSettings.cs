/*
 * Holds the display state of a single field; meta settings drop an instance whose state is Normal
 * when it is passed to Set.
 */
namespace BansheeGz.BGDatabase
{
	public class BGRuntimeEditorFieldSettings
	{
		private BGRuntimeEditorItemStateEnum state;
		public BGRuntimeEditorItemStateEnum State
		{
			get { return state; }
            set { state = value; }
		}
	}
}
