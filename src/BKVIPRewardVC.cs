/*
 * Pays out banked daily premium currency at 400 per banked day: Start shows the amount, Ok credits
 * it, plays a purchase sound, advances the daily timestamp by the banked days and saves the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class BKVIPRewardVC : BFUIViewController
{
    public Text DaysLabel;
	public Text TotalLabel;

    public BKVIPRewardVC ()
    {

	}

    protected override void Start ()
    {
        base.Start ();

		uint reward = BFSingleton<BKPlayer>.Instance.VIPTotalReward;

		// For 3 banked days the label reads 1200, and the total line reads "400 x 3" plus the
		// localized suffix.
		DaysLabel.text = (400 * reward) + " Meowbux";
		TotalLabel.text = 400 + " x " + reward + " " + Language.Get ("VIPDaysBanked");
	}
    
	public void Ok ()
	{
		// Read again here rather than cached from Start, so the payout uses the value at the
		// moment of tapping.
		uint reward = BFSingleton<BKPlayer>.Instance.VIPTotalReward;
		BFSingleton<BKPlayer>.Instance.AddMeowBux (400 * (int)reward);
		BFSingleton<BFSoundPlayer>.Instance.PlaySoundWithName ("store_purchase");
		// Moving the timestamp forward by exactly the days paid out is what marks those days as
		// claimed.
		BFSingleton<BKPlayer>.Instance.VIPTimestamp = BFSingleton<BKPlayer>.Instance.VIPTimestamp.AddDays (reward);
		BFSingleton<BKGameLoader>.Instance.SaveGame ();
		this.Close ();
	}
}
