// Stands in for the UnbiasedTime asset (a clock that the player can't move by changing the device
// time). Here it is the machine's clock.
using System;
using UnityEngine;

public class UnbiasedTime : MonoBehaviour {
	private static UnbiasedTime _instance;

	public static UnbiasedTime Instance {
		get {
			if (_instance == null) {
				GameObject go = new GameObject("UnbiasedTime");
				_instance = go.AddComponent<UnbiasedTime>();
			}
			return _instance;
		}
	}

	public DateTime Now() {
		return DateTime.Now;
	}
}
