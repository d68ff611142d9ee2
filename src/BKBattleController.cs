/*
 * Runs the player's side of a turn-based kitten battle. Button handlers and enemy turns call the
 * current battle's attack methods and start animations on the battle layer. The battle's state
 * machine reports each new state by name to HandleStateMachineChange, which calls the public
 * Handle_ method with that name. Animation begin and end calls keep a shared counter, and when it
 * falls back to zero the "animEnd" transition moves the machine on. Win, lose and escape handlers
 * update the player's counters, save, change music and open scenes. Closing those screens sends
 * "confirm".
 */
using System;
using System.Linq;
using BFObjectExtensions;
using UnityEngine;

/// <summary>
/// A singleton that also acts as the AnimationPerformer, counting running animations through
/// AnimationBegin and AnimationEnd.
/// </summary>
public class BKBattleController : BFSingleton<BKBattleController>, AnimationPerformer
{
    #region Constants

    public const uint KLocationCodeSecondRegionSecondNode = 10;
    public const uint KLocationCodeThirdRegionFirstNode = 17;

    /// <summary>
    /// Action names passed to PlayActionOnActiveKitten and PlayActionOnOpponentKitten on the battle
    /// layer.
    /// </summary>
    public const string KBKEscapeAnimation = "runaway";
    public const string KBKAttackAnimationBasic = "attack-scratch";
    public const string KBKAttackAnimationMedium = "attack-tailwhip";
    public const string KBKAttackAnimationStrong = "attack-charge";
	public const string KBKCaptureFailAnimation = "capture_fail";
	public const string KBKCaptureSucceedAnimation = "capture_succeed";
    public const string KBKDeathAnimation = "death";
    public const string KBKIntroAnimation = "intro";
    public const string KBKIdle1Animation = "idle1";
    public const string KBKIdle2Animation = "idle2";

    #endregion

    #region Events

    /// <summary>
    /// Raised through Notify only after a non-boss win, once the region scene has opened.
    /// </summary>
    public event Action OnRegionSceneOpenedAfterWinningBattle;

    #endregion

    #region Battle domain

    /// <summary>
    /// Reached from Handle_playerEscaped after the escape counter is incremented, so the save at
    /// the end includes that increment.
    /// </summary>
    void LeaveBattleAndGoToRegion()
    {
        var player = BKPlayer.Instance;
        player.LeaveBattle();
        BattleLayer.Close();

        BKScenesController.Instance.OpenRegionScene();
        BFSoundPlayer.Instance.PlayMusicWithName("region");
        BKGameLoader.Instance.SaveGame();
    }

    #endregion

    public void ShowCaptureSucceedText()
    {
        BattleLayer.ShowCaptureSucceedText();
    }
    
    public void ShowCaptureFailsText()
    {
        BattleLayer.ShowCaptureFailsText();
    }

    /// <summary>
    /// Sends "confirm" before switching scenes, while Battle still resolves to the current battle.
    /// The region music is requested again once the squad screen's callback runs.
    /// </summary>
    public void CloseLoseVC()
    {
        BKBattleController.Instance.Confirm();
        BKScenesController.Instance.OpenRegionScene();
        BFSoundPlayer.Instance.PlayMusicWithName("region");
        BKScenesController.Instance.OpenSquad(() =>
        {
            BFSoundPlayer.Instance.PlayMusicWithName("region");
        });
    }

    /// <summary>
    /// Battle.Boss is read before Confirm runs. A boss win goes to the world scene and then
    /// congratulations. Any other win reopens the region, and only then raises the event and tells
    /// the tutorial. Both paths save and confirm.
    /// </summary>
    public void CloseWinVCWithRegion(BKRegionDef region)
    {
        BFDebug.Trace();
        if (this.Battle.Boss)
        {
            BKScenesController.Instance.OpenWorldScene(null, () =>
            {
                BKScenesController.Instance.OpenCongrats(region, null, null);
            });
        }
        else
        {
            BFSoundPlayer.Instance.PlayMusicWithName("region");
            Action action = () =>
            {
				this.Notify(this.OnRegionSceneOpenedAfterWinningBattle);
                BKTutorial.Instance.OnRegularBattleWon();
            };
			BKScenesController.Instance.OpenRegionScene(null, action);
        }
        BKGameLoader.Instance.SaveGame();
        this.Confirm();
        
    }

    #region properties

    /// <summary>
    /// UnityEngine.Random.Range with ints excludes the max, so it yields 0 or 1: 1 picks idle1 and
    /// 0 picks idle2. Each read rolls again, so the two kittens may idle differently.
    /// </summary>
    string RandomIdleAnimation { get { return UnityEngine.Random.Range(0, 2) > 0 ? KBKIdle1Animation : KBKIdle2Animation; } }

    /// <summary>
    /// Number of animations begun but not yet ended; only AnimationBegin and AnimationEnd change
    /// it.
    /// </summary>
    int RunningAnims { get; set; }
    BKPlayer Player { get { return BKPlayer.Instance; } }
    /// <summary>
    /// Looked up on every access rather than cached, so it always follows the player's current
    /// battle.
    /// </summary>
    BKBattle Battle { get { return BKPlayer.Instance.CurrentBattle; } }
    BKBattleUIController BattleLayer { get { return BKScenesController.Instance.BattleLayer; } }

    #endregion

    #region Event implementation (from BKGameStateMachine)

    /// <summary>
    /// Transition names must match the battle's state machine; each resulting state comes back
    /// through HandleStateMachineChange.
    /// </summary>
    public void Escape()
    {
        this.Battle.UpdateStateWithTransition("escape");
    }

    /// <summary>
    /// Handle_enemyTurn also calls the four attack methods after BeginEnemyTurn, so they act on
    /// whichever kitten the battle treats as active at that moment.
    /// </summary>
    public void BasicAttack()
    {
        this.Battle.BasicAttack();
        BattleLayer.PlayActionOnActiveKitten(KBKAttackAnimationBasic);        
    }

    public void MediumAttack()
    {
        this.Battle.MediumAttack();
        BattleLayer.PlayActionOnActiveKitten(KBKAttackAnimationMedium);        
    }

    public void StrongAttack()
    {
        this.Battle.StrongAttack();
        BattleLayer.PlayActionOnActiveKitten(KBKAttackAnimationStrong);
    }

    public void SpecialAttack()
    {
        this.Battle.SpecialAttack();
        // The special attack's animation name comes from the active kitten's rarity, not from a
        // constant here.
        BattleLayer.PlayActionOnActiveKitten(Battle.ActiveKitten.Rarity.SpecialAttackAnimation);
    }

    public void SwitchKitten()
    {
        this.Battle.UpdateStateWithTransition("swapKitten");
    }

    public void ShowKittenCapture()
    {
        this.Battle.UpdateStateWithTransition("capture");
    }

    public void Cancel()
    {
        this.Battle.UpdateStateWithTransition("cancel");
    }

    public void Confirm()
    {
        this.Battle.UpdateStateWithTransition("confirm");
    }

    /// <summary>
    /// Spends one capture bread before sending "confirm".
    /// </summary>
    public void ConfirmCapture()
    {
        Player.AddCaptureBread(-1);
        this.Confirm();
    }

    /// <summary>
    /// Charges the enemy kitten's rarity BuyCost, truncated to int: a cost of 50 calls
    /// AddMeowBux(-50). The captured and purchased flags are set before "purchase" fires, so the
    /// next state can already see them.
    /// </summary>
    public void ConfirmBuy()
    {
        int cost = (int)Battle.EnemyKittenDef.Rarity.BuyCost;
        Player.AddMeowBux(-cost);
        Battle.HasPlayerCapturedKitten = true;
        Battle.HasPlayerPurchasedKitten = true;
        this.Battle.UpdateStateWithTransition("purchase");
    }

    /// <summary>
    /// Copies the player's default kitten onto the team and deploys it, which also sends
    /// "kittenSelected".
    /// </summary>
    public void FinishedLoadingBattleLayer()
    {
        Player.Team.DefaultKitten = Player.DefaultKitten;
        DeployKitten(Player.Team.DefaultKitten);   
    }

    public void PauseGame()
    {
        BattleLayer.PauseGame();
    }

    /// <summary>
    /// Only zeroes the enemy's hit points; it starts no transition itself.
    /// </summary>
    public void ForcePlayerWon()
    {
        Battle.EnemyTeam.CurrentKitten.HitPoints = 0;
    }

    /// <summary>
    /// Stores the choice as the player's default. It clears the previous kitten's event listeners
    /// before selecting the new one, refreshes the layer, and then sends "kittenSelected".
    /// </summary>
    public void DeployKitten(BKKitten kitten)
    {
        Player.DefaultKitten = kitten;
        var team = Battle.PlayerTeam;
        if (team.CurrentKitten != null)
        {
            team.CurrentKitten.CleanEventListeners();
        }
        team.SelectKitten(kitten);

        BattleLayer.ActiveKittenUpdated();
        Battle.UpdateStateWithTransition("kittenSelected");
    }

    /// <summary>
    /// Does nothing if the kitten cannot be fed and shows the need-more-food popup when there is no
    /// food. The feed animation plays only when the layer is not paused and the kitten is the
    /// team's current kitten.
    /// </summary>
    public void FeedKitten(BKKitten kitten)
    {
        var player = BKPlayer.Instance;

        if (kitten.CanBeFed)
        {
            if (player.HasFood())
            {
                player.FeedKitten(kitten);

                if (!BattleLayer.IsPaused && player.Team.CurrentKitten == kitten)
                {
                    BattleLayer.PlayFeedKittenAnimation();
                }
            }
            else
            {
                BKScenesController.Instance.ShowNeedMoreFoodPopup(null);
            }
        }
    }

    #endregion

    #region State Machine

    /// <summary>
    /// Reflection maps a state to a method: "playerTurn" calls Handle_playerTurn. GetMethod finds
    /// only public methods with that exact name. For a state with no match it returns null and
    /// Invoke throws, so renaming a handler breaks its state.
    /// </summary>
    public void HandleStateMachineChange(string newState)
    {
        var method = GetType().GetMethod("Handle_" + newState);
        method.Invoke(this, null);
    }

    /// <summary>
    /// Counts the loss and saves before the lose screen opens; closing that screen runs
    /// CloseLoseVC.
    /// </summary>
    public void Handle_showingBattleLose()
    {
        var player = BKPlayer.Instance;
        player.Loses += 1;
        BKGameLoader.Instance.SaveGame();
        BFSoundPlayer.Instance.PlayMusicWithName("battle_lose");

        Action action = () => {
            CloseLoseVC();
        };
		BKScenesController.Instance.OpenLoseVC(Battle, action, null);
    }

    /// <summary>
    /// A time scale of 0 freezes both kitten sprites under the win screen. The close callback reads
    /// Battle.Location.Region when it runs, not now.
    /// </summary>
    public void Handle_showingBattleWin()
    {
        BFDebug.Trace();
        var player = BKPlayer.Instance;
        player.Wins += 1;
        BKGameLoader.Instance.SaveGame();
        BFSoundPlayer.Instance.PlayMusicWithName("battle_win");

        BattleLayer.PlayerKitten.SetTimeScale(0);
        BattleLayer.EnemyKitten.SetTimeScale(0);

        Action action = () => {
            CloseWinVCWithRegion(Battle.Location.Region); };
        BKScenesController.Instance.OpenWinVC(action);
    }
    /// <summary>
    /// Enables input and starts idle animations, then offers at most one tutorial. It tries energy
    /// full, then almost dead, then heavily wounded, then the capture hint, and falls back to
    /// enter-battle. A later check runs only if no earlier ProcessEvent returned true.
    /// </summary>
    public void Handle_playerTurn()
    {
        Battle.BeginPlayerTurn();

        BattleLayer.EnableButtons();
        
        BattleLayer.PlayActionOnOpponentKitten(RandomIdleAnimation);
        
        BattleLayer.PlayActionOnActiveKitten(RandomIdleAnimation);

        var kitten = Battle.ActiveKitten;
        var tutorialShown = false;

        if (kitten.Energy == BKBattleUIController.kBKMaxEnergy)
        {
            tutorialShown = BKTutorial.Instance.ProcessEvent(BKTutorial.BKTutorialEvent.BKTutorialEvent_energyFilled);
        }

        if (!tutorialShown && kitten.IsAlmostDead)
        {
            tutorialShown = BKTutorial.Instance.ProcessEvent(BKTutorial.BKTutorialEvent.BKTutorialEvent_almostDead);
        }

        if (!tutorialShown && kitten.IsHeavilyWounded)
        {
            tutorialShown = BKTutorial.Instance.ProcessEvent(BKTutorial.BKTutorialEvent.BKTutorialEvent_heavilyWounded);
        }

        var enemyKitten = Battle.EnemyTeam.CurrentKitten;
        // The capture hint needs all of these: a capturable enemy whose kind the player lacks, an
        // enemy level no higher than the team's top level, a non-boss battle, and a tutorial still
        // willing to process the event.
        if (!tutorialShown && enemyKitten.CanBeCaptured && !BKPlayer.Instance.HasAKittenOfKind(Battle.EnemyKittenDef) && enemyKitten.Level <= Battle.PlayerTeam.MaxKittenLevel && !Battle.Boss
            && BKTutorial.Instance.ShouldProcessEvent(BKTutorial.BKTutorialEvent.BKTutorialEvent_enemyCanBeCaptured))
        {
            tutorialShown = true;
            BKTutorial.Instance.OnEnemyCanBeCaptured();
        }

        if (!tutorialShown)
        {
            BKTutorial.Instance.ProcessEvent(BKTutorial.BKTutorialEvent.BKTutorialEvent_enterBattle);
        }
    }

    public void Handle_showingEscape()
    {
        BattleLayer.DisableButtons();
        BattleLayer.PlayActionOnActiveKitten(KBKEscapeAnimation);
    }

    public void Handle_showingPlayerAttackAnim()
    {
        BattleLayer.DisableButtons();
    }

    /// <summary>
    /// Picks a random attack type and reuses the player attack methods. A type outside the four
    /// cases does nothing.
    /// </summary>
    public void Handle_enemyTurn()
    {
        Battle.BeginEnemyTurn();

        var attack = Battle.SelectRandomAttack();

        switch (attack)
        {
            case BKBattle.BKBattleAttackType.kBKBattleAttackType_basic:
                BasicAttack();
                break;

            case BKBattle.BKBattleAttackType.kBKBattleAttackType_medium:
                MediumAttack();
                break;

            case BKBattle.BKBattleAttackType.kBKBattleAttackType_strong:
                StrongAttack();
                break;

            case BKBattle.BKBattleAttackType.kBKBattleAttackType_special:
                SpecialAttack();
                break;

        }
    }

    /// <summary>
    /// Begins a player turn but disables buttons and hides the cat HUD while the selection popup is
    /// open.
    /// </summary>
    public void Handle_openKittenSelection()
    {
        Battle.BeginPlayerTurn();

        BattleLayer.DisableButtons();
        
        BattleLayer.HidePlayerCatHud();
        BKScenesController.Instance.OpenKittenSelectionPopup();
    }

    public void Handle_showingIntroAnim()
    {
        BFDebug.Trace();
        BattleLayer.PlayActionOnActiveKitten(KBKIntroAnimation);
    }

    /// <summary>
    /// Deliberately empty, so the reflective lookup still finds a method for this state.
    /// </summary>
    public void Handle_showingEnemyAttackAnim()
    {
    }

    public void Handle_showingEnemyDeathAnim()
    {
        BattleLayer.PlayActionOnOpponentKitten(KBKDeathAnimation);
    }

    public void Handle_showingPlayerDeathAnim()
    {
        Battle.PlayerDeath();
        BattleLayer.PlayActionOnOpponentKitten(KBKDeathAnimation);
    }

    public void Handle_showingCaptureInfo()
    {
        BattleLayer.DisableButtons();
        BKScenesController.Instance.OpenKittenCapturePopupWithCloseBlock(Battle.OpponentKitten, null, null);
    }

    
    public void Handle_showingCaptureFailsAnim()
    {
        BattleLayer.PlayActionOnOpponentKitten(KBKCaptureFailAnimation);
    }

    public void Handle_showingCaptureSucceedAnim()
    {
        // End tutorial if necessary.
        if (BKTutorial.Instance.ShouldProcessEvent(BKTutorial.BKTutorialEvent.BKTutorialEvent_enemyCanBeCaptured))
        {
            BKTutorial.Instance.UserDefaultsFirstTimeEvent(BKTutorial.BKTutorialEvent.BKTutorialEvent_enemyCanBeCaptured);
        }
        BattleLayer.PlayActionOnOpponentKitten(KBKCaptureSucceedAnimation);
    }

    /// <summary>
    /// Saves the game and sends "confirm" only after the rename popup calls back.
    /// </summary>
    public void Handle_showingRenameKitten()
    {
        Action action = () =>
        {
            BKGameLoader.Instance.SaveGame();
            BKBattleController.Instance.Confirm();
        };
        BKScenesController.Instance.OpenKittenRenamePopup(Battle.OpponentKitten, action, null);
    }

    /// <summary>
    /// Leaves the battle without touching scenes or music.
    /// </summary>
    public void Handle_battleEnd()
    {
        BKPlayer.Instance.LeaveBattle();
    }

    /// <summary>
    /// Counts the escape before LeaveBattleAndGoToRegion saves.
    /// </summary>
    public void Handle_playerEscaped()
    {
        BKPlayer.Instance.Escapes += 1;
        LeaveBattleAndGoToRegion();
    }

    #endregion

    #region Animation Performer

    public void AnimationBegin()
    {
        this.RunningAnims += 1;
    }

    /// <summary>
    /// Only the end that brings the count back to zero fires "animEnd". Two begins need two ends;
    /// an end without a begin leaves the count at -1 and nothing fires.
    /// </summary>
    public void AnimationEnd()
    {
        this.RunningAnims -= 1;
        if (this.RunningAnims == 0)
        {
            this.AllAnimationsEnded();
        }
    }

    public void AllAnimationsEnded()
    {
        BFDebug.Trace();
        this.Battle.UpdateStateWithTransition("animEnd");
    }

    #endregion

    /// <summary>
    /// Battle.HitOpponent receives the raw damage and returns the amount shown. The two flags are
    /// false for a plain hit.
    /// </summary>
    public void HitOpponent()
    {
        BFSoundPlayer.Instance.PlaySoundWithName("battle_scratch");

        var damage = BKPlayer.Instance.CurrentBattle.ActiveKitten.BaseAttackDamage;

        damage = Battle.HitOpponent(damage);
        BattleLayer.HandleOpponentHit(damage, false, false);
    }

    public void MediumHitOpponent()
    {
        BFSoundPlayer.Instance.PlaySoundWithName("battle_tailwhip");

        var damage = BKPlayer.Instance.CurrentBattle.ActiveKitten.MediumAttackDamage;

        damage = Battle.HitOpponent(damage);
        BattleLayer.HandleOpponentHit(damage, false, false);
    }
    
    /// <summary>
    /// Skipped entirely when the bonus is 0 or less. Otherwise the hit is shown with the second
    /// flag set.
    /// </summary>
    public void MediumExtraHitOpponent()
    {
        var damage = BKPlayer.Instance.CurrentBattle.ActiveKitten.MediumBonusAttackDamage;
        
        if (damage > 0)
        {
            damage = Battle.HitOpponent(damage);
            BattleLayer.HandleOpponentHit(damage, true, false);
        }
    }

    /// <summary>
    /// The critical part is added to the base: 12 plus 6 shows 18 marked critical. A critical part
    /// of 0 shows the base hit unmarked.
    /// </summary>
    public void StrongHitOpponent()
    {
        var kitten = BKPlayer.Instance.CurrentBattle.ActiveKitten;
        var damage = kitten.StrongAttackDamage;
        var criticalDamage = kitten.StrongCriticalAttackDamage;
        damage += criticalDamage;

        damage = Battle.HitOpponent(damage);
        BattleLayer.HandleOpponentHit(damage, false, criticalDamage != 0);
    }

    /// <summary>
    /// Works like StrongHitOpponent but uses the special-attack base and critical values.
    /// </summary>
    public void SpecialHitOpponent()
    {
        var kitten = BKPlayer.Instance.CurrentBattle.ActiveKitten;
        var damage = kitten.SpecialAttackDamage;
        var criticalDamage = kitten.SpecialCriticalAttackDamage;
        damage += criticalDamage;

        damage = Battle.HitOpponent(damage);
        BattleLayer.HandleOpponentHit(damage, false, criticalDamage != 0);
    }

    public void PlayChargeSound()
    {
        BFSoundPlayer.Instance.PlaySoundWithName("battle_charge");
    }

    public void PlayRunawaySound()
    {
        BFDebug.Trace();
        BFSoundPlayer.Instance.PlaySoundWithName("battle_runaway");
    }

    public void PlaySpecialAttackSound()
    {
        BFSoundPlayer.Instance.PlaySoundWithName("battle_special_2hits_kungfu");
    }

    /// <summary>
    /// Narrows the doubles for the battle layer. Z is truncated to int, so 7.9 becomes 7.
    /// </summary>
    public void CreateSpriteAndPlayAnimationWithZ(string spriteName, double w, double h, string anim, double z)
    {
        BattleLayer.CreateSpriteAndPlayAnimation(spriteName, (float)w, (float)h, anim, (int)z);
    } 

    /// <summary>
    /// The same call with a fixed Z of 5.
    /// </summary>
    public void CreateSpriteAndPlayAnimation(string spriteName, double w, double h, string anim)
    {
        BattleLayer.CreateSpriteAndPlayAnimation(spriteName, (float)w, (float)h, anim, 5);
    } 

    /// <summary>
    /// Uses a fixed Z of 5 and passes x, truncated to int, as the range for the random placement.
    /// </summary>
    public void CreateSpriteAndPlayAnimationWithNameRandomXY(string spriteName, double w, double h, string anim, double x)
    {
        BattleLayer.CreateSpriteAndPlayAnimationWithNameZRandomXY(spriteName, (float)w, (float)h, anim, 5, (int)x);
    }

    public void ShowEnemyKittenBread()
    {
        BattleLayer.ShowEnemyKittenBread();        
    }

    /// <summary>
    /// Loads a particle prefab from Resources under "Particles/" plus the name, instantiates it,
    /// and places it at the given position. The name must match a resource, or Instantiate receives
    /// null.
    /// </summary>
    public void PlayParticlesEffectWithNameXYZ(string name, double x, double y, double z)
    {
        var particle = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Particles/" + name)) as GameObject;
        BattleLayer.PlayParticlesEffect(particle, new Vector3((float)x, (float)y, (float)z));
    }

    /// <summary>
    /// Loads the particle the same way, but lets the battle layer place it on the player's cat.
    /// </summary>
    public void PlayParticlesEffectWithName(string name)
    {
        var particle = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Particles/" + name)) as GameObject;  
        BattleLayer.PlayParticlesEffectOnPLayerCat(particle);
    }
}
