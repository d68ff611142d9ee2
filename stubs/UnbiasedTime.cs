// Stands in for the UnbiasedTime asset (a clock that the player can't move by changing the device
// time). Here it is the machine's clock.
using System;

public class UnbiasedTime {
	public static UnbiasedTime Instance { get; } = new UnbiasedTime();

	public DateTime Now() {
		return DateTime.Now;
	}
}
