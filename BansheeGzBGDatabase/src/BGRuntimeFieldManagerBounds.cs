/*
 * Edits a Unity Bounds cell through a pop-up with six text boxes: three for the center and three
 * for the full size. A click on the cell's button passes the current value and a write-back setter
 * to Popup. The six strings are captured by both pop-up callbacks, so edits survive between GUI
 * frames. The second callback parses them back into a Bounds.
 */
using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
	[BGRuntimeFieldManager.BGFieldManager(FieldType = typeof(BGFieldBounds))]
	public class BGRuntimeFieldManagerBounds : BGRuntimeFieldManagerWithButton<BGFieldBounds>
	{
		protected override void OnClick(BGFieldBounds field, int entityIndex, BGFieldCellContext cellContext)
		{
			// The setter captures field and entityIndex, so the parsed value is written to the
			// same row that was clicked.
			Popup(field[entityIndex], f => field[entityIndex] = f, cellContext);
		}

		/// <summary>
		/// The pop-up asks for the full size (width, height, depth); for example typed width 4 gives
		/// extents.x 2.
		/// </summary>
		public static void Popup(Bounds val, Action<Bounds> setter, BGFieldCellContext context)
		{
			var cx = val.center.x.ToString();
			var cy = val.center.y.ToString();
			var cz = val.center.z.ToString();
			// These start from the full size, as they are labelled.
			var sx = val.size.x.ToString();
			var sy = val.size.y.ToString();
			var sz = val.size.z.ToString();

			BGRuntimeDatabaseEditor.Popup(400, 40, "Set value", () =>
			{
				var controlStyle = context.DefaultPopupControlStyle;
				var labelStyle = context.DefaultPopupLabelStyle;

				BGRuntimeUtility.Horizontal(() =>
				{
					Label("x", labelStyle);
					TextField(ref cx, controlStyle);
					Label("y", labelStyle);
					TextField(ref cy, controlStyle);
					Label("z", labelStyle);
					TextField(ref cz, controlStyle);
				});

				BGRuntimeUtility.Horizontal(() =>
				{
					Label("width", labelStyle);
					TextField(ref sx, controlStyle);
					Label("height", labelStyle);
					TextField(ref sy, controlStyle);
					Label("depth", labelStyle);
					TextField(ref sz, controlStyle);
				});

				// Unlike the relation pickers, which return true once an entity is chosen, this
				// draw callback always returns false.
				return false;
			}, () =>
			{
				// All six strings must parse. If any one fails, for example a width of "abc",
				// nothing is written and the cell keeps its old value.
				if (float.TryParse(cx, out var centerX) && float.TryParse(cy, out var centerY) &&
				    float.TryParse(cz, out var centerZ) && float.TryParse(sx, out var sizeX) &&
				    float.TryParse(sy, out var sizeY) && float.TryParse(sz, out var sizeZ))
					setter(new Bounds(new Vector3(centerX, centerY, centerZ), new Vector3(sizeX, sizeY, sizeZ)));
			});
		}
		
	}
	
	
}
