/*
 * General title-and-body dialog with optional Cancel. Title and Message read and write the labels
 * directly. OkMode hides Cancel and centres OK, and OkCancelMode shows Cancel and shifts OK left;
 * both keep OK's vertical position. Ok and Cancel run their actions and then close.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using BFObjectExtensions;

public class BKMessagePopupVC : BFUIViewController
{
	public Text TitleLabel;
	public Text BodyLabel;
	public Button OKButton;
	public Button CancelButton;

	public BKMessagePopupVC()
	{
	}

	public Action OkAction
	{
		get;
		set;
	}

	public Action CancelAction
	{
		get;
		set;
	}

	public string Title
	{
		set
		{
			this.TitleLabel.text = value;
		}
		get
		{
			return this.TitleLabel.text;
		}
	}

	public string Message
	{
		set
		{
			this.BodyLabel.text = value;
		}
		get
		{
			return this.BodyLabel.text;
		}
	}

	public void OkMode()
	{
		this.CancelButton.gameObject.SetActive(false);
		// Only the x anchor changes: x becomes 0 so the lone OK button sits centred.
		Vector2 position = this.OKButton.GetComponent<RectTransform>().anchoredPosition;
		this.OKButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, position.y);
	}

	public void OkCancelMode()
	{
		this.CancelButton.gameObject.SetActive(true);
		Vector2 position = this.OKButton.GetComponent<RectTransform>().anchoredPosition;
		// Moves OK 55 units left of centre to leave room beside the visible Cancel button.
		this.OKButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-55f, position.y);
	}

	public void Ok()
	{
		this.Execute(this.OkAction);
		Close();
	}

	public void Cancel()
	{
		this.Execute(this.CancelAction);
		Close();
	}
}
