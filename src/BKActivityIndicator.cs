/*
 * Displays a message with a close button that starts disabled and becomes enabled after
 * ShowCloseButtonInSeconds, optionally counting down on the button text. The properties must be
 * set before Unity calls Start, which reads them only once. Close runs OnCloseAction, then asks
 * the scenes controller to dismiss the indicator.
 */
using UnityEngine;
using System.Collections;
using System;
using BFObjectExtensions;

public class BKActivityIndicator : MonoBehaviour {

	[SerializeField]
	BFUILabel MessageLabel;

	[SerializeField]
	BFUILabel CloseMessageLabel;

	[SerializeField]
	BFUIButton CloseButton;


	public string Message { get; set; }
	public string CloseMessage { get; set; }
	public string CloseButtonText { get; set; }
	public string CloseButtonCountdownFormat { get; set; }

	public System.Action OnCloseAction { get; set; }

	public int ShowCloseButtonInSeconds { get; set; }
	public bool ShowCountdown { get; set; }

	 void Start () {
	
		CloseMessageLabel.Visible = false;
		CloseButton.Visible = false;
		MessageLabel.Visible = false;


		if (Message != null) {
			MessageLabel.Visible = true;
			MessageLabel.Text = Message;
		}

		// Int32.MaxValue means no close button. Any smaller value, including the default 0, shows
		// the close message and a disabled button.
		if (ShowCloseButtonInSeconds < Int32.MaxValue) {
			CloseMessageLabel.Visible = true;
			CloseMessageLabel.Text = CloseMessage;

			CloseButton.Visible = true;
			CloseButton.Text = CloseButtonText;
			CloseButton.IsEnabled = false;


			if (CloseButtonCountdownFormat != null) {
				StartCoroutine(Countdown());
			}
			else {
				StartCoroutine(ShowCloseButtonAfterWaiting());
			}
		}

			
	}

	private IEnumerator ShowCloseButtonAfterWaiting() {
		yield return new WaitForSeconds(ShowCloseButtonInSeconds);
		CloseButton.IsEnabled = true;
	}

	private IEnumerator Countdown() {
		int count = 0;
	
		while (count < ShowCloseButtonInSeconds) {
			// With 3 seconds, the button shows the format filled with 3, then 2, then 1, one
			// second apart, and then switches back to CloseButtonText.
			CloseButton.Text = String.Format(CloseButtonCountdownFormat, ShowCloseButtonInSeconds - count);
			yield return new WaitForSeconds(1f);
			count++;
		}
		CloseButton.Text = CloseButtonText;
		CloseButton.IsEnabled = true;
	}

	public void Close() {
		this.Execute(OnCloseAction);
		BFSingleton<BKScenesController>.Instance.CloseActivityIndicator();

	}
	

}
