// Stands in for the Kender uGUI ComboBox (namespace Kender.uGUI), in the variant the settings
// screen uses: items are added as a list, numbered from 1, and selecting an item (by a tap on the
// drop-down list, or by SelectItem) tells OnItemSelected the item's number. Headless: there is no
// drop-down list to show the items.
using System;
using UnityEngine;

namespace Kender.uGUI {

	public class ComboBox : MonoBehaviour {
		public Action<int> OnItemSelected;

		public void AddItems(params object[] list) {
		}

		public void SelectItem(int index) {
			OnItemSelected?.Invoke(index);
		}
	}
}
