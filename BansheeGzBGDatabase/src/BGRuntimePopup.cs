using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
	/// <summary>
	/// Only one popup exists at a time.
	/// </summary>
	public static class BGRuntimePopup
	{
		private static bool active;
		public static bool Active { get { return active; } }

		private static Func<bool> action;
		private static Action OnClose;
		private static Rect area;
		private static string title;
		
		/// <summary>
		/// This replaces any open popup without calling that popup's OnClose.
		/// </summary>
		public static void Popup(Rect area, string title, Func<bool> action, Action OnClose = null)
		{
			active = true;
			BGRuntimePopup.area = area;
			BGRuntimePopup.action = action;
			BGRuntimePopup.OnClose = OnClose;
			BGRuntimePopup.title = title;
		}

		public static void Gui()
		{
			if (!active) { return;}

			// A mouse down outside the area closes the popup and calls OnClose. Closing through
			// action returning true does not call it.
			if (Event.current.type == EventType.MouseDown && !area.Contains(Event.current.mousePosition))
			{
				active = false;
				OnClose?.Invoke();
				return;
			}
			
			// The window id is always 0. It grows to fit its content, and the grown rect is kept as
			// the area, so clicks on its lower rows stay inside. A popup opened by the action keeps its own.
			var shown = action;
			var rect = GUILayout.Window(0, area, Gui, title);
			if (action == shown) { area = rect;}
		}

		private static void Gui(int id)
		{
			using (BGUsingRuntime.CursorColor(Color.black))
			{
				// The action runs on every GUI pass. Returning true closes the popup.
				if (action()) {active = false;}	
			}
		}

		public static void Reset()
		{
			// The area is left as is, and it is harmless while inactive.
			active = false;
			OnClose = null;
			action = null;
			title = null;
		}
	}
}
