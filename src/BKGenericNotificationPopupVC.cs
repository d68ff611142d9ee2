/*
 * Shows a text notice; Text must be assigned before Start, which copies it into the label once.
 */
using UnityEngine;
using UnityEngine.UI;

public class BKGenericNotificationPopupVC : BFUIViewController
{
    [SerializeField]
    private BFUILabel TextLabel;

    public BKGenericNotificationPopupVC ()
    {

	}

    public string Text
    {
        set;
        get;
    }

    protected override void Start ()
    {
        base.Start ();

        this.TextLabel.Text = this.Text;

	}
}
