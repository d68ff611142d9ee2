/*
 * Announces a random battle: it reads the enemy kitten from the player's CurrentBattle, puts its
 * name into localized text and shows its large image. The background and label fade in over half a
 * second, and the kitten moves to a fixed position.
 */
using UnityEngine;
using coa4u;

public class BKRandomEncounterVC : BFUIViewController
{
    protected override void Start() {
        base.Start();
        BKKittenDef opponentCatDef = BFSingleton<BKPlayer>.Instance.CurrentBattle.EnemyKittenDef;

        string text = string.Format(Language.Get("kRandomEncounterText"), opponentCatDef.Name);
        Kitten.ReloadWithName(opponentCatDef.LargeImageName, null);
        Label.Text = text;
		Background.AttachAction(new ActionFadeIn(0.5f));
		Label.AttachAction(new ActionFadeIn(0.5f));
		Kitten.AttachAction(new ActionMoveTo(new Vector2(164, -45), 1));
    }
    public BKSprite Background;
    public BKSprite Kitten;
    public BFUILabel Label;
}
