/*
 * Dialog showing a boost message and icon whose Ok runs OkAction, closes the dialog and then opens
 * the store at the boost section. Message and Icon write straight into the bound label and sprite,
 * so they need the serialized references in place.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using BFObjectExtensions;

public class BKBoostPopupVC : BFUIViewController
{
    [SerializeField]
    private Text BodyLabel;
    [SerializeField]
    private BKSprite IconSprite;

    public BKBoostPopupVC ()
    {

	}

    public Action OkAction
    {
        set;
        get;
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

    /// <summary>
    /// Write-only: reloads the sprite by name at once, and no getter exists to read it back.
    /// </summary>
    public string Icon
    {
        set
        {
            this.IconSprite.ReloadWithName(value);
        }
    }

    public void Ok()
    {
        this.Execute(this.OkAction);
        this.Close();
        BFSingleton<BKScenesController>.Instance.OpenStore(BKStoreVC.BKStoreSection.kStoreSectionBoost);
    }
}
