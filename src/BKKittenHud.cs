/*
 * Keeps a HUD's name, level, HP text, HP bar and rarity icon in step with one kitten. It
 * subscribes to the kitten's HP-changed event while that kitten is assigned, and unsubscribes on
 * reassignment or destruction.
 */
using UnityEngine;
using UnityEngine.UI;

public class BKKittenHud : Actor
{
	public Text NameLabel;
	public Text LevelLabel;
	public Text HPLabel;
	public BFUIProgressBar progressBar;
	public Image RarityIcon;
	public Image Background;
	public Image BackgroundHP;

	private BKKitten _Kitten;
	public BKKitten Kitten
	{
		get
		{
			return _Kitten;
		}

		set
		{
			// Detaching from the previous kitten stops its HP changes from redrawing this HUD. The
			// new value must not be null, since it is read straight away.
			if (_Kitten != null) {
				_Kitten.OnHPChanged -= this.HPChanged;
			}
			_Kitten = value;
			var kitten = _Kitten;
			var maxHP = kitten.MaxHitPoints;
			var hp = kitten.HitPoints;
			HPLabel.text = hp.ToString() + "/"  + maxHP.ToString();
			// Ratio of current to maximum HP: 30 of 120 gives 0.25.
			progressBar.CurrentProgress = (float)_Kitten.HitPoints / (float)_Kitten.MaxHitPoints;
			kitten.OnHPChanged += this.HPChanged;

			NameLabel.text = kitten.Name;
			LevelLabel.text = Language.Get("kLevelAbreviation") + " " + kitten.Level; 

			BFImageSpriteLoader spriteLoader = RarityIcon.GetComponent<BFImageSpriteLoader>();
			spriteLoader.AssetName = kitten.Rarity.IconFile;
			spriteLoader.ReloadAsset();
		}
	}

	private void OnDestroy()
	{
		if (_Kitten != null) {
			_Kitten.OnHPChanged -= this.HPChanged;
		}
	}

	private void HPChanged()
	{
		HPLabel.text = _Kitten.HitPoints.ToString() + "/"  + _Kitten.MaxHitPoints.ToString();
		progressBar.CurrentProgress = (float)_Kitten.HitPoints / (float)_Kitten.MaxHitPoints;
	}

    public override Graphic GraphicForActions{
        get{ return null; }
    }
}
