/*
 * Presents one bakery oven as a table row. UpdateWithOven first hides every widget. It then shows
 * either the locked slot with its unlock button, or the working oven with its recipe, progress and
 * remaining time. For unlocked ovens it restarts a coroutine that refreshes the time once per
 * second. The button handlers forward to Delegate, and cooking passes along the stored oven.
 */
using UnityEngine;
using System.Collections;
using Tacticsoft;

public class BKBakeryOvenCell : TableViewCell {

	[SerializeField]
	BFUIButton HurryButton;

	[SerializeField]
	BFUIButton UnlockButton;

	[SerializeField]
	BFUIButton OvenButton;

	[SerializeField]
	BFUIButton OverlayButton;


	[SerializeField]
	BKSprite BreadSprite;

	[SerializeField]
	BFUILabel TimeLeftLabel;

	[SerializeField]
	BFUIProgressBar ProgressBar;

	public IBKBakeryOvenCellDelegate Delegate;

	private BKOven Oven { get; set; }

	public void UpdateWithOven(BKOven oven) {
		// Default presentation.
		OvenButton.Visible = true;
		HurryButton.Visible = false;
		UnlockButton.Visible = false;
		ProgressBar.Visible = false;
		BreadSprite.Visible = false;
		TimeLeftLabel.Visible = false;
		OverlayButton.Visible = false;

		Oven = oven;
		// Cells are reused, so any timer left from the previous oven is stopped first. The string
		// form of StopCoroutine only stops coroutines started by name, as the unlocked branch
		// does.
		StopCoroutine("UpdateOvenTimer");

		if (oven.Unlocked) {
			// Working state
			OvenButton.ReloadWithName("bakery_oven");
			OverlayButton.Visible = true;

			if (oven.CurrentRecipe != null) {
				BreadSprite.Visible = true;
				BreadSprite.ReloadWithName(oven.CurrentRecipe.RecipeBreadImageName);

				uint timeLeft = Oven.TimeLeft;
				ProgressBar.Visible = true;
				TimeLeftLabel.Visible = true;
				UpdateRemainingTime();
				if (timeLeft > 0) {
					HurryButton.Visible = true;
				}
			}

			StartCoroutine("UpdateOvenTimer");
		}
		else {
			// Unlock state.
			UnlockButton.Visible = true;
			StopCoroutine("UpdateOvenTimer");
			OvenButton.ReloadWithName("bakery_oven_empty_slot");
		}
	}

	private IEnumerator UpdateOvenTimer() {
		while (true) {
			yield return new WaitForSeconds(1f);
			UpdateRemainingTime();
		}
	}

	private void UpdateRemainingTime() {
		uint timeLeft = Oven.TimeLeft;

		if (Oven.Unlocked && Oven.CurrentRecipe != null) {
			// For example, CookTimeSecs 600 with 150 seconds left gives progress 0.75.
			float progress = 1f - ((float)timeLeft / Oven.CurrentRecipe.CookTimeSecs);

			if (timeLeft > 0) {
				// Splits the seconds into hours, minutes and seconds: 3725 becomes 01:02:05.
				int seconds = (int)timeLeft;
				int hour	= (int)Mathf.Floor (seconds / (float)Constants.kSecondsInHour);
				int minute	= (int)Mathf.Floor ((seconds - (hour*Constants.kSecondsInHour)) / 60f);
				seconds = seconds - (hour * Constants.kSecondsInHour) - (minute * 60);

				TimeLeftLabel.Text = string.Format("{0:d2}:{1:d2}:{2:d2}", hour, minute, seconds);
				HurryButton.Visible = true;
			}
			else {
				// Rewrites the ready text only when it differs, so this branch does no work on
				// later ticks.
				if (!TimeLeftLabel.Text.Equals(Language.Get("kRecipeReady"))) {
					TimeLeftLabel.Text = Language.Get("kRecipeReady");
					HurryButton.Visible = false;
				}
			}

			ProgressBar.CurrentProgress = progress;
		}
	}


			
	public void AddOven() {
		BFDebug.Trace();

		Delegate.AddOven();
	}


	public void Cook() {
		BFDebug.Trace();

		Delegate.CookOn(this.Oven);
	}

}
