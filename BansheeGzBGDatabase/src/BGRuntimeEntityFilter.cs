/*
 * Filters table rows by the text typed in the toolbar. Gui draws the label and text field on each
 * pass and raises OnChange only when the text has changed, which makes the cached provider
 * refetch. Filter keeps a row when the text of any of its fields contains the filter text,
 * ignoring case. RequireSortedList is false, so this filter runs before sorting.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
	public class BGRuntimeEntityFilter : BGRuntimeEntityFilterI
	{
		private readonly BGRuntimeEntitiesTableContext context;
		public event Action OnChange;

		public BGRuntimeEntityFilter(BGRuntimeEntitiesTableContext context)
		{
			this.context = context;
		}

		public bool RequireSortedList => false;

		public void Gui()
		{
			var newValue = GuiInternal();
			if (string.Equals(filter, newValue)) return;
			filter = newValue;
			OnChange?.Invoke();
		}

		private string GuiInternal()
		{
			var labelStyle = context.guiCustomization.GetToolbarStyle(BGRuntimeStyle.Editor_label);
			var editorTextfield = context.guiCustomization.GetToolbarStyle(BGRuntimeStyle.Editor_textField);
			GUILayout.Label("Filter:", labelStyle, GUILayout.Width(editorTextfield.CalcSize(new GUIContent("Filter:")).x));
			return GUILayout.TextField(filter, editorTextfield, GUILayout.Width(100));
		}

		private string filter;

		public void Filter(List<BGEntity> result)
		{
			if (string.IsNullOrEmpty(filter) || result.Count == 0) return;
			var upperFilter = filter.ToUpper(CultureInfo.InvariantCulture);
			// The field list is read from the first row's table and used for every row; e.g. the
			// filter "ab" keeps a row with a field "CAB" and removes a row with no such field.
			var meta      = result[0].Meta;
			for (var i = result.Count - 1; i >= 0; i--)
			{
				var entity = result[i];
				var hide   = true;
				for (var j = 0; j < meta.CountFields; j++)
				{
					var text = meta.GetField(j).ToString(entity.Index);
					if (string.IsNullOrEmpty(text)) continue;
					if (text.ToUpper(CultureInfo.InvariantCulture).IndexOf(upperFilter, StringComparison.Ordinal) != -1)
					{
						hide = false;
						break;
					}
				}

				if (hide) result.RemoveAt(i);
			}
		}
	}
}
