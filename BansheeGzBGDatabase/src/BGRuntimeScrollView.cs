using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
	/// <summary>
	/// A scroll view around a body; it keeps its scroll position between GUI passes.
	/// </summary>
	public class BGRuntimeScrollView
	{
		private readonly Action gui;
		private readonly bool alwaysShowHorizontal;
		private readonly bool alwaysShowVertical;

		public Vector2 Position { get; private set; }

		public BGRuntimeScrollView(Action gui, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			this.gui = gui;
			this.alwaysShowHorizontal = alwaysShowHorizontal;
			this.alwaysShowVertical = alwaysShowVertical;
		}

		public void Gui()
		{
			Position = GUILayout.BeginScrollView(Position, alwaysShowHorizontal, alwaysShowVertical);
			gui();
			GUILayout.EndScrollView();
		}
	}
}
