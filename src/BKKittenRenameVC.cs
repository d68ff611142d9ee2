/*
 * Lets the player rename a kitten. Start shows the current name and large sprite, and Ok writes
 * the typed name back before closing.
 */
using UnityEngine;
using UnityEngine.UI;

public class BKKittenRenameVC : BFUIViewController
{
	[SerializeField]
	private BFUILabel LabelTitle;

	[SerializeField]
	private BKSprite KittenSprite;

	[SerializeField]
	private BFUIButton ButtonOk;
		
	[SerializeField]
    private Text NameInputPlaceholderText;

	[SerializeField]
    private Text NameInputFieldText;

	public BKKitten Kitten { get; set; }

	protected override void Start()
	{
		base.Start();
        NameInputPlaceholderText.text = Kitten.Name;
        NameInputFieldText.text = Kitten.Name;
		KittenSprite.ReloadWithName(Kitten.Definition.LargeImageName);
	}

	public void Ok()
	{
        // An empty field keeps the old name.
        if (!string.IsNullOrEmpty(NameInputFieldText.text)) {
		    Kitten.Name = NameInputFieldText.text;
        }
		Close();
	}
}
