// Stands in for the Kender uGUI ComboBox (namespace Kender.uGUI), in the variant the settings
// screen uses: items are added as a list, numbered from 1, and selecting an item (by a tap on the
// drop-down list, or by SelectItem) tells OnItemSelected the item's number. Headless, so the
// drop-down list is plain state.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Kender.uGUI {

	public class ComboBox : MonoBehaviour {
		public Action<int> OnItemSelected;

		private List<object> Items = new List<object>();
		private int SelectedIndex;

		public void AddItems(params object[] list) {
			Items.AddRange(list);
		}

		public void SelectItem(int index) {
			SelectedIndex = index;
			if (OnItemSelected != null) {
				OnItemSelected(index);
			}
		}
	}
}
