using System;
using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
	/// <summary>
	/// A button for the current item; a click on it opens a popup that lists the provider's items, and
	/// a click on an item makes it current and raises OnChange.
	/// </summary>
	public class BGRuntimeDropDownList<T>
	{
		private readonly Func<T, bool> currentButtonGui;
		private readonly Func<T, bool> itemButtonGui;
		private readonly Func<List<T>> itemsProvider;

		public T Current { get; set; }

		/// <summary>
		/// With manual closing the chosen item's own action decides what happens to the popup.
		/// </summary>
		public bool ManualClosing { get; set; }

		public event Action OnChange;

		public BGRuntimeDropDownList(Func<T, bool> currentButtonGui, Func<T, bool> itemButtonGui, Func<List<T>> itemsProvider)
		{
			this.currentButtonGui = currentButtonGui;
			this.itemButtonGui = itemButtonGui;
			this.itemsProvider = itemsProvider;
		}

		public List<T> Provide()
		{
			return itemsProvider();
		}

		public void Gui()
		{
			if (!currentButtonGui(Current)) return;

			var scrollView = new BGRuntimeScrollView(ItemsGui, false, false);
			BGRuntimeDatabaseEditor.Popup(200, Math.Min(400, 30 + Provide().Count * 22), "", () =>
			{
				scrollView.Gui();
				return false;
			});
		}

		private void ItemsGui()
		{
			// A copy, because the provider may hand out a list it refills.
			foreach (var item in new List<T>(Provide()))
			{
				if (!itemButtonGui(item)) continue;

				Current = item;
				// The list closes before OnChange, which may end the GUI pass.
				if (!ManualClosing) BGRuntimePopup.Reset();
				OnChange?.Invoke();
				return;
			}
		}
	}
}
