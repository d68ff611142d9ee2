/*
 * Offers the capture-or-buy choice for a kitten in battle. Start fills in the price, capture
 * chance, rarity, sprite, and the player's money and capture-bread counts. Each button checks the
 * player's stock before handing the decision to the battle controller and closing.
 */
using UnityEngine;
using UnityEngine.UI;

public class BKKittenCaptureVC : BFUIViewController
{
	[SerializeField]
	private BFUIButton ButtonBuy;

	[SerializeField]
	private BKSprite KittenSprite;

	[SerializeField]
	private BFUIProgressBar ChanceProgressBar;

	[SerializeField]
	private BFUIProgressBar ChanceProgressBar2;

	[SerializeField]
	private BFUILabel LabelChanceAmount2;

	[SerializeField]
	private BFUILabel LabelRarity;

	[SerializeField]
	private BFUILabel LabelMoney;

	[SerializeField]
	private BFUILabel LabelBread;

	public BKKitten Kitten { get; set; }
	
	protected override void Start()
	{

		base.Start();

		// Kitten must be assigned before Start, which reads it without a null check.
		ButtonBuy.Text = string.Format("{0}", Kitten.Definition.Rarity.BuyCost);
		float chance = Kitten.CaptureChance;
		LabelChanceAmount2.Text = string.Format("{0}%", chance);
		LabelRarity.Text = Kitten.Definition.Rarity.Name;
		ChanceProgressBar.CurrentProgress = 1.0f;
		// Chance is a percentage: 35 shows as "35%" and fills the second bar to 0.35, while the
		// first bar is always full.
		ChanceProgressBar2.CurrentProgress = chance / 100.0f;
		KittenSprite.ReloadWithName(Kitten.Definition.LargeImageName);
		LabelMoney.Text = string.Format ("{0}", BFSingleton<BKPlayer>.Instance.MeowBux);
		LabelBread.Text = string.Format ("{0}", BFSingleton<BKPlayer>.Instance.CaptureBread);
	}

	public void Cancel()
	{
		BFSingleton<BKBattleController>.Instance.Cancel();
		Close();
	}

	public void Capture()
	{
		BKPlayer player = BFSingleton<BKPlayer>.Instance;
		// Without capture bread the view stays open and a popup asks for more; the Buy check below
		// works the same way on MeowBux.
		if (player.HasCaptureBread) {
			BFSingleton<BKBattleController>.Instance.ConfirmCapture();
			Close();
		}
		else {
			BFSingleton<BKScenesController>.Instance.ShowNeedMoreCaptureBreadPopup();
		}
	}

	public void Buy()
	{
		int buyCost = (int)Kitten.Definition.Rarity.BuyCost;
		BKPlayer player = BFSingleton<BKPlayer>.Instance;
		if (player.MeowBux >= buyCost) {
			BFSingleton<BKBattleController>.Instance.ConfirmBuy();
			Close();
		}
		else {
			BFSingleton<BKScenesController>.Instance.ShowNeedMoreMeowBuxPopup();
		}
	}
}
