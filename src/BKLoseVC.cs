/*
 * Picks the lose-screen text in Start: a level-gap message when the enemy's current kitten
 * outranks the player's best kitten, else the plain message; Battle must be set before Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class BKLoseVC : BFUIViewController
{
    [SerializeField]
    private BFUILabel LabelTitle;
    public BKBattle Battle;

    public BKLoseVC ()
    {

	}

    protected override void Start ()
    {
        base.Start ();
        

        bool enemyIsStrongerThanPlayerTeam = BFSingleton<BKPlayer> .Instance .Team .MaxKittenLevel < Battle .EnemyTeam .CurrentKitten .Level;
        if (enemyIsStrongerThanPlayerTeam)
        {
            this .LabelTitle .Text = Language .Get ("kLoseScreenTextWithLevelDiff");
        
        }else
        {
            this .LabelTitle .Text = Language .Get ("kLoseScreenText");
            
        }
	}
    
}
