using System;
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
	/// <summary>
	/// The runtime editor's window: a title bar over the top view of a view stack whose base is the
	/// table. One hotkey shows or hides it, the other folds it to its title bar.
	/// </summary>
	public class BGRuntimeDatabaseWindow
	{
		private readonly List<Action> views = new List<Action>();
		private readonly BGWindowParameters windowParameters;
		private readonly BGHotKey minimizeMaximizeKey;
		private readonly BGHotKey showHideKey;
		private readonly Action onMouseUp;
		private readonly Func<string> title;
		private readonly BGGUICustomization guiCustomization;
		private bool hidden;
		private bool minimized;

		public BGRuntimeDatabaseWindow(Action gui, BGWindowParameters windowParameters, BGHotKey minimizeMaximizeKey, BGHotKey showHideKey,
			Action onMouseUp, Func<string> title, BGGUICustomization guiCustomization)
		{
			views.Add(gui);
			this.windowParameters = windowParameters;
			this.minimizeMaximizeKey = minimizeMaximizeKey;
			this.showHideKey = showHideKey;
			this.onMouseUp = onMouseUp;
			this.title = title;
			this.guiCustomization = guiCustomization;
		}

		public void Push(Action gui)
		{
			views.Add(gui);
		}

		/// <summary>
		/// The base view, the table, is never popped.
		/// </summary>
		public void Pop()
		{
			if (views.Count > 1) views.RemoveAt(views.Count - 1);
		}

		public void Gui()
		{
			var current = Event.current;
			if (current.type == EventType.KeyDown)
			{
				if (showHideKey != null && showHideKey.IsPressed(current))
				{
					hidden = !hidden;
					current.Use();
				}
				else if (minimizeMaximizeKey != null && minimizeMaximizeKey.IsPressed(current))
				{
					minimized = !minimized;
					current.Use();
				}
			}

			if (hidden) return;

			// Ends a column resize.
			if (current.type == EventType.MouseUp) onMouseUp();

			// The popup is drawn before the content, so that it gets input before the content under it.
			BGRuntimePopup.Gui();

			var area = windowParameters.area;
			var titleHeight = guiCustomization.WindowTitleHeight;
			var titleStyle = BGRuntimeStyle.WindowTitle;
			if (guiCustomization.titleFontSizeExtra != 0) titleStyle = new GUIStyle(titleStyle) {fontSize = BGGUICustomization.DefaultFontSize + guiCustomization.titleFontSizeExtra};

			GUILayout.BeginArea(minimized ? new Rect(area) {height = titleHeight} : area);
			GUILayout.Label(title(), titleStyle, GUILayout.Width(area.width), GUILayout.Height(titleHeight));
			if (!minimized) views[views.Count - 1]();
			GUILayout.EndArea();
		}

		[Serializable]
		public class BGWindowParameters
		{
			public Rect area = new Rect(0, 0, 1200, 600);
		}

		/// <summary>
		/// A key plus modifiers; KeyCode.None turns the hotkey off.
		/// </summary>
		[Serializable]
		public class BGHotKey
		{
			public KeyCode key;
			public bool control;
			public bool shift;
			public bool alt;

			public bool IsPressed(Event current)
			{
				return key != KeyCode.None && current.keyCode == key && current.control == control && current.shift == shift && current.alt == alt;
			}
		}
	}
}
