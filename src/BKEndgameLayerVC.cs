/*
 * Plays a scripted ending cutscene as a chain of numbered steps. FinishCurrentStep increments
 * CurrentStep and uses MonoBehaviour.Invoke to call the method named Step_N. Most steps call
 * ShowText, which types the line one character every 0.04 s and then pauses with the continue
 * label shown; LeavePause, called from outside or by its own 5-second timer, advances to the next
 * step. Step_15 instead starts a named action on the dog, and the AnimationPerformer callbacks
 * count running animations so that its dialogue appears once the count drops back to zero. Step_28
 * fades to black and Step_29 opens the region scene.
 */
using UnityEngine;

using coa4u;



using UnityEngine.UI;
using System;

public class BKEndgameLayerVC : BFUIViewController, AnimationPerformer
{
	private const string KDog_Angry = "chihuahua_angry";
	private const string KDog_Normal = "chihuahua_normal";
	private const string KDog_Panicked = "chihuahua_panicked";
	private const string KKitten_Angry = "eg_ginger_angry";
	private const string KKitten_HappySitting = "eg_ginger_happy_sitting";
	private const string KKitten_Happy = "eg_ginger_happy";
	private const string KKitten_Shocked = "eg_ginger_shocked";
	private const string KKitten_Sweatdrop = "eg_ginger_sweatdrop";

	[SerializeField]
	private BKSprite BG;
	[SerializeField]
	private BKSprite PlayerKitten;
	[SerializeField]
	private BKSprite EnemyDog;

	[SerializeField]
	private BKSprite DialogBg;
	[SerializeField]
	private Text DialogLabel;

	[SerializeField]
	private GameObject ContinueLabel;

	/// <summary>
	/// Starts at 0, and the first FinishCurrentStep in Start makes it 1; each value must match a
	/// Step_N method name, and AllAnimationsEnded checks it for 15.
	/// </summary>
	private uint CurrentStep;
	/// <summary>
	/// Full line being typed; ShowChar compares the label's current length with it.
	/// </summary>
	private string Text;
	/// <summary>
	/// AnimationBegin calls minus AnimationEnd calls; reaching zero fires AllAnimationsEnded.
	/// </summary>
	private int RunningAnims;

	private bool EnemyWithBread;

	/// <summary>
	/// True from the end of typing until LeavePause runs, so a tap and the 5-second timer cannot
	/// both advance the same step.
	/// </summary>
	private bool InPause;

	

	private const float kBKCatToBorderSpace = 76f;
	/// <summary>
	/// Used as the y target for the dog's moves in Step_4 and Step_25.
	/// </summary>
	private const float kBKCatToBottomSpace = -45f;

	protected override void Start()
	{
		base.Start();

		BFSingleton<BFSoundPlayer>.Instance.PlayMusicWithName("map");

		this.SetKittenImage(KKitten_HappySitting);
		this.SetDogImage(KDog_Angry);

		this.FinishCurrentStep();
	}


	public void LeavePause()
	{
		if (this.InPause)
		{
			this.InPause = false;
			// CancelInvoke with no arguments cancels every pending Invoke on this behaviour,
			// including the 5-second LeavePause timer, before the next step starts.
			CancelInvoke();
			this.FinishCurrentStep();
			this.ContinueLabel.SetActive(false);
		}
	}

	/// <summary>
	/// Dispatch is by method name, so renaming a Step_N method or leaving a gap in the numbering
	/// ends the chain, since nothing else advances it.
	/// </summary>
	private void FinishCurrentStep()
	{
		this.CurrentStep++;
		string name = "Step_" + this.CurrentStep;
		base.Invoke(name, 0f);
	}

	private void Step_1()
	{
		this.ShowText(Language.Get("kEndgameDialog_1"), true);
	}

	private void Step_2()
	{
		this.ShowText(Language.Get("kEndgameDialog_2"), true);
		this.SetKittenImage(KKitten_Angry);
	}

	private void Step_3()
	{
		this.ShowText(Language.Get("kEndgameDialog_3"), false);
	}

	private void Step_4()
	{
		this.ShowText(Language.Get("kEndgameDialog_4"), false);
		// The move to x 164 takes 1.5 s and runs alongside the typing; the step does not wait for
		// it.
		this.EnemyDog.AttachAction(new ActionMoveTo(new Vector2(164f, kBKCatToBottomSpace), 1.5f));
	}

	private void Step_5()
	{
		this.ShowText(Language.Get("kEndgameDialog_5"), false);
		this.EnemyDog.AttachAction(new ActionTintTo(new Vector4(255f, 255f, 255f, 255f), 1.5f));
	}

	private void Step_6()
	{
		this.ShowText(Language.Get("kEndgameDialog_6"), true);
		this.SetKittenImage(KKitten_Shocked);
	}

	private void Step_7()
	{
		this.ShowText(Language.Get("kEndgameDialog_7"), false);
	}

	private void Step_8()
	{
		this.ShowText(Language.Get("kEndgameDialog_8"), false);
	}

	private void Step_9()
	{
		this.ShowText(Language.Get("kEndgameDialog_9"), true);
		this.SetKittenImage(KKitten_Sweatdrop);
	}

	private void Step_10()
	{
		this.ShowText(Language.Get("kEndgameDialog_10"), false);
	}

	private void Step_11()
	{
		this.ShowText(Language.Get("kEndgameDialog_11"), false);
	}

	private void Step_12()
	{
		this.ShowText(Language.Get("kEndgameDialog_12"), false);
	}

	private void Step_13()
	{
		this.ShowText(Language.Get("kEndgameDialog_13"), false);
	}

	private void Step_14()
	{
		this.ShowText(Language.Get("kEndgameDialog_14"), true);
		this.SetKittenImage(KKitten_Angry);
	}

	/// <summary>
	/// No ShowText here, so no pause is armed; the sequence resumes only through
	/// AllAnimationsEnded, which shows dialogue 15 and then pauses. This view is set as
	/// DefaultTarget before the named action is built.
	/// </summary>
	private void Step_15()
	{
		this.SetDogImage(KDog_Panicked);

		BFSingleton<BFActions>.Instance.DefaultTarget = this;
		ActionInstant action = BFSingleton<BFActions>.Instance.ActionWithName("capture_dog", true);
		this.EnemyDog.AttachAction(action);
	}

	private void Step_16()
	{
		this.ShowText(Language.Get("kEndgameDialog_16"), false);
	}

	private void Step_17()
	{
		this.ShowText(Language.Get("kEndgameDialog_17"), false);
	}

	private void Step_18()
	{
		this.ShowText(Language.Get("kEndgameDialog_18"), false);
	}

	private void Step_19()
	{
		this.ShowText(Language.Get("kEndgameDialog_19"), true);
	}

	private void Step_20()
	{
		this.SetDogImage(KDog_Panicked);
		this.ShowText(Language.Get("kEndgameDialog_20"), false);
	}

	private void Step_21()
	{
		this.ShowText(Language.Get("kEndgameDialog_21"), true);
	}

	private void Step_22()
	{
		this.ShowText(Language.Get("kEndgameDialog_22"), false);
	}

	private void Step_23()
	{
		this.ShowText(Language.Get("kEndgameDialog_23"), false);
	}

	private void Step_24()
	{
		this.SetDogImage(KDog_Normal);
		this.ShowText(Language.Get("kEndgameDialog_24"), false);
	}

	private void Step_25()
	{
		this.SetKittenImage(KKitten_HappySitting);
		this.ShowText(Language.Get("kEndgameDialog_25"), true);
		// Mirrors the dog before it moves to x 440.
		EnemyDog.ScaleX *= -1f;

		this.EnemyDog.AttachAction(new ActionMoveTo(new Vector2(440f, kBKCatToBottomSpace), 2f));
	}

	private void Step_26()
	{
		this.ShowText(Language.Get("kEndgameDialog_26"), true);
	}

	private void Step_27()
	{
		this.ShowText(Language.Get("kEndgameDialog_27"), true);
	}

	private void Step_28()
	{
		// PauseAfterText arms the 5-second timer that leads to Step_29, and the continue label it
		// shows is hidden again right after, so the fade plays without a prompt.
		this.DialogBg.gameObject.SetActive(false);
		this.DialogLabel.gameObject.SetActive(false);
		this.PauseAfterText();
		this.ContinueLabel.gameObject.SetActive(false);

		this.PlayerKitten.AttachAction(new ActionTintTo(new Vector4(0f, 0f, 0f, 255f), 1.4f));
		this.BG.AttachAction(new ActionTintTo(new Vector4(0f, 0f, 0f, 255f), 1.4f));

	}

	private void Step_29()
	{
		
		BFSingleton<BKScenesController>.Instance.OpenRegionScene(null, null);
	}

	/// <summary>
	/// Clears the label and starts typing; for the right-hand speaker the bubble is mirrored and
	/// the text turns yellow.
	/// </summary>
	private void ShowText(string text, bool isLeftCharacter)
	{
		this.DialogLabel.text = string.Empty;
		this.Text = text;
		base.Invoke("ShowChar", 0.04f);
		this.DialogBg.ScaleX = (isLeftCharacter ? 1f : -1f);
		this.DialogLabel.color = (isLeftCharacter ? Color.white : Color.yellow);
	}

	/// <summary>
	/// Each call shows one more character. For a 3-character line it shows lengths 1, 2 and 3, and
	/// on the fourth call 4 &gt; 3 ends typing and starts the pause; an empty line pauses on the
	/// first call.
	/// </summary>
	private void ShowChar()
	{
		int shownLength = this.DialogLabel.text.Length + 1;
		if (shownLength <= this.Text.Length)
		{
			this.DialogLabel.text = this.Text.Substring(0, shownLength);
			base.Invoke("ShowChar", 0.04f);
		}
		else
		{
			this.PauseAfterText();
		}
	}

	/// <summary>
	/// The 5-second invoke advances the dialogue on its own if LeavePause is not called first.
	/// </summary>
	private void PauseAfterText()
	{
		this.InPause = true;
		this.ContinueLabel.SetActive(true);
		base.Invoke("LeavePause", 5f);
	}

	private void SetKittenImage(string name)
	{
		this.PlayerKitten.ReloadWithName(name, null);
	}

	private void SetDogImage(string name)
	{
		this.EnemyDog.ReloadWithName(name, null);
	}

	/// <summary>
	/// Entry points take double arguments, cast them to float and truncate them to int before
	/// delegating.
	/// </summary>
	public void CreateSpriteAndPlayAnimationWithZ(string spriteName, double w, double h, string anim, double z)
	{
		this.CreateSpriteAndPlayAnimationZ(spriteName, (float)w, (float)h, anim, (int)z);
	}

	public void CreateSpriteAndPlayAnimation(string spriteName, double w, double h, string anim)
	{
		this.CreateSpriteAndPlayAnimationZ(spriteName, (float)w, (float)h, anim, 5);
	}

	public void CreateSpriteAndPlayAnimationWithNameRandomXY(string spriteName, double w, double h, string anim, double x)
	{
		this.CreateSpriteAndPlayAnimationWithNameZRandomXY(spriteName, (float)w, (float)h, anim, 5, (int)x);
	}

	/// <summary>
	/// Mirrors posx around 240 and then adds jitter: posx 100 gives 100 - 240 = -140, negated to
	/// 140, then 135 plus 0 to 10, so 135 to 145. y is -65 plus 0 to 40, so -65 to -25.
	/// </summary>
	public BKSprite CreateSpriteAndPlayAnimationWithNameZRandomXY(string spriteName, float w, float h, string animationName, int z, int posx)
	{
		BKSprite bkSprite = this.CreateSprite(spriteName, w, h, z);
		float x = posx;
		x -= 240f;
		x = -x;
		x = x - 5f + UnityEngine.Random.Range(0, 11);
		float y = -65 + UnityEngine.Random.Range(0, 41);
		bkSprite.Position = new Vector2(x, y);
		this.PlayAnimation(animationName, bkSprite);
		return bkSprite;
	}

	public BKSprite CreateSpriteAndPlayAnimationZ(string spriteName, float w, float h, string animationName, int z)
	{
		BKSprite bkSprite = this.CreateSprite(spriteName, w, h, z);
		this.PlayAnimation(animationName, bkSprite);
		return bkSprite;
	}

	private BKSprite CreateSprite(string spriteName, float w, float h, int z)
	{
		// The sprite is created with alpha 0 and parented with worldPositionStays false, so it
		// keeps its local layout.
		BKSprite bkSprite = BKSprite.SpriteWithName(spriteName, new Color(1f, 1f, 1f, 0f));
		bkSprite.RectTransform.SetParent(base.transform, false);
		bkSprite.RectTransform.sizeDelta = new Vector2(w, h);
		bkSprite.ScaleX=1;

		return bkSprite;
	}

	/// <summary>
	/// Runs the named action and then destroys the sprite, so every sprite made by these helpers is
	/// removed once its animation sequence ends.
	/// </summary>
	private BKSprite PlayAnimation(string anim, BKSprite sprite)
	{
		ActionInstant action = BFSingleton<BFActions>.Instance.ActionWithName(anim, true);
		BFActionCallBlock<BKSprite> destroySprite = new BFActionCallBlock<BKSprite>(sprite, delegate(BKSprite s, object[] p)
		{
			UnityEngine.Object.Destroy(sprite.gameObject);
		});
		sprite.AttachAction(new ActionSequence(new ActionInstant[]
		{
			action,
			destroySprite
		}));
		return sprite;
	}

	public void AnimationBegin()
	{
		this.RunningAnims++;
	}

	public void AnimationEnd()
	{
		this.RunningAnims--;
		if (this.RunningAnims == 0)
		{
			this.AllAnimationsEnded();
		}
	}

	public void AllAnimationsEnded()
	{
		// Only step 15 reacts here; at any other step, reaching zero running animations does
		// nothing.
		if (CurrentStep == 15)
		{
			this.ShowText(Language.Get("kEndgameDialog_15"), true);
			this.SetKittenImage(KKitten_Happy);
			this.SetDogImage(KDog_Normal);
		}
	}

	/// <summary>
	/// The bread sprite is parented to the dog's transform, so it moves with the dog.
	/// </summary>
	public void ShowEnemyKittenBread()
	{
		string name = "chihuahua_bread";
		BKSprite bkSprite = BKSprite.SpriteWithName(name, Color.white);
		bkSprite.RectTransform.SetParent(this.EnemyDog.transform, false);
		bkSprite.RectTransform.sizeDelta = new Vector2(36f, 36f);
		bkSprite.RectTransform.localPosition = new Vector2(-14f, -5f);
	}

	public void ShowCaptureSucceedText()
	{
	}

}
