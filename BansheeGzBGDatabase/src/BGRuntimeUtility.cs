using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
	public static class BGRuntimeUtility
	{
		public static bool EventIsLayout => Event.current.type == EventType.Layout;

		public static bool EventIsRepaint => Event.current.type == EventType.Repaint;

		public static GUIStyle PopupLabelStyle => PopupStyle(BGRuntimeStyle.Editor_label);

		public static GUIStyle PopupTextStyle => PopupStyle(BGRuntimeStyle.Editor_textField);

		public static GUIStyle PopupButtonStyle => PopupStyle(BGRuntimeStyle.Button);

		/// <summary>
		/// Goes through the live component's GUI customization, when there is one.
		/// </summary>
		private static GUIStyle PopupStyle(GUIStyle style)
		{
			var customization = BGRuntimeDatabaseEditor.I != null ? BGRuntimeDatabaseEditor.I.GUICustomization : null;
			return customization == null ? style : customization.GetPopupStyle(style);
		}

		public static void Horizontal(Action body, params GUILayoutOption[] options)
		{
			GUILayout.BeginHorizontal(options);
			body();
			GUILayout.EndHorizontal();
		}

		public static void Vertical(Action body)
		{
			GUILayout.BeginVertical();
			body();
			GUILayout.EndVertical();
		}

		public static GUILayoutOption[] GetOptions(float width)
		{
			return new[] {GUILayout.Width(width)};
		}

		public static GUILayoutOption[] GetOptions(float width, float height)
		{
			return new[] {GUILayout.Width(width), GUILayout.Height(height)};
		}

		public static void ResetHotControl()
		{
			GUIUtility.hotControl = 0;
			GUIUtility.keyboardControl = 0;
		}

		/// <summary>
		/// Draws the cursor image centred on the mouse, on Repaint only.
		/// </summary>
		public static void DrawResizeCursor(Vector2 mousePosition, Texture2D cursor)
		{
			if (!EventIsRepaint) return;
			GUI.DrawTexture(new Rect(mousePosition.x - cursor.width / 2f, mousePosition.y - cursor.height / 2f, cursor.width, cursor.height), cursor);
		}

		/// <summary>
		/// The type's own attribute of that kind, or null.
		/// </summary>
		public static T GetAttribute<T>(Type type) where T : Attribute
		{
			return (T) Attribute.GetCustomAttribute(type, typeof(T), false);
		}

		/// <summary>
		/// An exception becomes an info dialog with its message.
		/// </summary>
		public static void Try(Action action)
		{
			try
			{
				action();
			}
			catch (ExitGUIException)
			{
				throw;
			}
			catch (Exception e)
			{
				BGRuntimeDialog.Info(e.Message);
			}
		}
	}
}
