/*
 * Shows one-time tutorial prompts. Callers report a BKTutorialEvent to ProcessEvent, which asks
 * the player whether this is the first time for the event's integer value; only then does it run
 * the matching On... handler and return true. Handlers fetch a view controller from BFViewManager,
 * point the tutorial arrow at one of its positions through ArrowPos, and open a localized kitten
 * text through BKScenesController. Later pages are chained inside each page's callback. Handlers
 * set the shared ArrowInLocal flag before ArrowPos, because the ArrowPos setter copies it to the
 * tutorial view. OnRegularBattleWon and OnEnterWorldMap choose which event to raise from player
 * state.
 */
using UnityEngine;

public class BKTutorial : BFSingleton<BKTutorial> 
{
	/// <summary>
	/// Each member is passed to the player as its integer value, counted from 0 in declaration
	/// order, so inserting or reordering members changes the integer used for every later member.
	/// </summary>
	public enum BKTutorialEvent
	{
		BKTutorialEvent_enterRegion=0,
		BKTutorialEvent_enterRegionAfterBattle,
		BKTutorialEvent_enterRegionWith3Cats,
		BKTutorialEvent_enterBattle,
		BKTutorialEvent_energyFilled,
		BKTutorialEvent_heavilyWounded,
		BKTutorialEvent_almostDead,
		BKTutorialEvent_enemyCanBeCaptured,
		BKTutorialEvent_enterBakery,
		BKTutorialEvent_enterRecipesBook,
		BKTutorialEvent_bakingStart,
		BKTutorialEvent_enterSquad,
		BKTutorialEvent_enterCatDetails,
		BKTutorialEvent_firstCaptureBreadBaked,
		BKTutorialEvent_firstCapture,
		BKTutorialEvent_equipFirstBread,
		BKTutorialEvent_regionCompleted,
		BKTutorialEvent_firstSpin,
		BKTutorialEvent_enterWorldMap,
		BKTutorialEvent_enterSpecial,
		BKTutorialEvent_enterFriendsVCForTheFirstTime,
		BKTutorialEvent_enterFriendsVCWithFBFriends,
		BKTutorialEvent_enterRegionShowBoost,
		BKTutorialEvent_enterStartBattle,
		BKTutorialEvent_enterSquad_2,
		BKTutorialEvent_enterCatDetails_2
	}

	private Vector2 _ArrowPos;
	/// <summary>
	/// Setting this stores the position. When the scenes controller has a tutorial view, the setter
	/// first copies ArrowInLocal to it and then moves its arrow; with no tutorial view, only the
	/// stored value changes. Set ArrowInLocal first, because it is read at assignment time.
	/// </summary>
	public Vector2 ArrowPos
	{
		get
		{
			return _ArrowPos;
		}
		set
		{
			_ArrowPos = value;
			if(BFSingleton<BKScenesController>.Instance.TutorialVC!=null)
			{
				BFSingleton<BKScenesController>.Instance.TutorialVC.ArrowInLocal = ArrowInLocal;
				BFSingleton<BKScenesController>.Instance.TutorialVC.SetArrowPosition(value);
			}
		}
	}
	/// <summary>
	/// The handlers below set this to true for battle UI controller positions and to false for menu
	/// screens. Changing it alone does nothing until ArrowPos is next assigned.
	/// </summary>
	public bool ArrowInLocal;

	/// <summary>
	/// Returns true whenever the first-time check passes, even if the event has no handler.
	/// firstCapture and the events without a case (regionCompleted, firstSpin, enterSpecial and
	/// both friends events) return true but show nothing. When the check fails, nothing runs and
	/// the method returns false.
	/// </summary>
	public bool ProcessEvent(BKTutorialEvent theEvent)
	{
		if(UserDefaultsFirstTimeEvent(theEvent))
		{

			switch(theEvent)
			{
			case BKTutorialEvent.BKTutorialEvent_enterWorldMap:
				OnEnterWorldMap();
				break;
			case BKTutorialEvent.BKTutorialEvent_enterRegion:
				OnEnterRegion();
				break;
			case BKTutorialEvent.BKTutorialEvent_enterRegionAfterBattle:
				OnEnterRegionAfterBattle();
				break;
			case BKTutorialEvent.BKTutorialEvent_enterRegionWith3Cats:
				OnEnterRegionWith3Cats();
				break;
			case BKTutorialEvent.BKTutorialEvent_enterBakery:
				OnEnterBakery();
				break;
			case BKTutorialEvent.BKTutorialEvent_enterRecipesBook:
				OnEnterRecipesBook();
				break;
			case BKTutorialEvent.BKTutorialEvent_bakingStart:
				OnBakingStart();
				break;
			case BKTutorialEvent.BKTutorialEvent_enterBattle:
				OnEnterBattle();
				break;
			case BKTutorialEvent.BKTutorialEvent_energyFilled:
				OnEnergyFilled();
				break;
			case BKTutorialEvent.BKTutorialEvent_heavilyWounded:
				OnHeavilyWounded();
				break;
			case BKTutorialEvent.BKTutorialEvent_almostDead:
				OnAlmostDead();
				break;
			case BKTutorialEvent.BKTutorialEvent_enemyCanBeCaptured:
				OnEnemyCanBeCaptured();
				break;
			case BKTutorialEvent.BKTutorialEvent_enterSquad:
				OnEnterSquad();
				break;
			case BKTutorialEvent.BKTutorialEvent_enterCatDetails:
				OnEnterCatDetails();
				break;
			case BKTutorialEvent.BKTutorialEvent_firstCaptureBreadBaked:
				OnFirstCaptureBreadBaked();
				break;			
			case BKTutorialEvent.BKTutorialEvent_equipFirstBread:
				OnEquipFirstBread();
				break;	
			case BKTutorialEvent.BKTutorialEvent_enterRegionShowBoost:
				OnEnterRegionShowBoost();
				break;		
			// No handler runs for this event; it only passes through the first-time check.
			case BKTutorialEvent.BKTutorialEvent_firstCapture:
				break;	
			case BKTutorialEvent.BKTutorialEvent_enterStartBattle:
				OnEnterStartBattle();
				break;				
			case BKTutorialEvent.BKTutorialEvent_enterSquad_2:
				OnEnterSquad2();
				break;				
			case BKTutorialEvent.BKTutorialEvent_enterCatDetails_2:
				OnEnterCatDetails2();
				break;	
						
			}
			return true;
		}	
		return false;
	}


	/// <summary>
	/// Does nothing while the player has a TargetLocation. The after-battle prompt is preferred,
	/// and the three-cats prompt is considered only when ShouldProcessEvent reports false for it,
	/// so at most one of the two is raised per call.
	/// </summary>
	public void OnRegularBattleWon()
	{
		BKPlayer player = BFSingleton<BKPlayer>.Instance;
		if(player.TargetLocation==null)
		{
			if(ShouldProcessEvent(BKTutorialEvent.BKTutorialEvent_enterRegionAfterBattle))
			{
				// The game menu is opened before the event is raised, and the tracker call runs
				// whatever ProcessEvent returns.
				BFSingleton<BKScenesController>.Instance.OpenGameMenu(null,null);
				ProcessEvent(BKTutorialEvent.BKTutorialEvent_enterRegionAfterBattle);
				BFMonobehaviorSingleton<BKEventsTracker>.Instance.TutorialFinishedBattleWon();
			}
			else if(ShouldProcessEvent(BKTutorialEvent.BKTutorialEvent_enterRegionWith3Cats))
			{
				// Needs exactly three kittens; with two or four nothing is raised, and a later win
				// checks again.
				if(player.Team.Kittens.Count==3)
				{
					ProcessEvent(BKTutorialEvent.BKTutorialEvent_enterRegionWith3Cats);
				}			
			}
		}
	}




	/// <summary>
	/// Passes the enum's integer value to the player; for example, enterBattle is passed as 3.
	/// ProcessEvent gates every handler on this result.
	/// </summary>
	public bool UserDefaultsFirstTimeEvent(BKTutorialEvent theEvent)
	{
		return BFSingleton<BKPlayer>.Instance.TutorialFirstTimeFor((int)theEvent);
	}


	/// <summary>
	/// A separate player query from the first-time check above. Callers use it to decide whether to
	/// try an event, and ProcessEvent still applies its own gate afterwards.
	/// </summary>
	public bool ShouldProcessEvent(BKTutorialEvent theEvent)
	{
		return BFSingleton<BKPlayer>.Instance.ShouldProcessTutorial((int)theEvent);
	}


	/// <summary>
	/// Raises enterRegionShowBoost only when that event should be processed, the location with code
	/// 12 is unlocked and no boost time remains. ProcessEvent also routes enterWorldMap here.
	/// </summary>
	public void OnEnterWorldMap()
	{
		if(ShouldProcessEvent(BKTutorialEvent.BKTutorialEvent_enterRegionShowBoost))
		{
			BKPlayer player = BFSingleton<BKPlayer>.Instance;
			if(player.HasUnlockedLocation(BFGameObjectDef.DefinitionWithCode<BKLocationDef>(12)))
			{
				if(player.BoostRemainingTime==0)
				{
					BKWorldVC worldVC = BFSingleton<BFViewManager>.Instance.GetViewController(typeof(BKWorldVC)).GetComponent<BKWorldVC>();
					ArrowInLocal = false;
					// Places the arrow 30 units above the world HUD's kitten menu, using only x
					// and y of the transform's position. Example: a menu at (200, 40) gives an
					// arrow at (200, 70).
					BFSingleton<BKTutorial>.Instance.ArrowPos = new Vector2(worldVC.PlayerHUD.KittenMenuTransform.position.x,worldVC.PlayerHUD.KittenMenuTransform.position.y + 30);
					ProcessEvent(BKTutorialEvent.BKTutorialEvent_enterRegionShowBoost);
				}
			}
		}
	}
	/// <summary>
	/// Opens the battle confirmation for the location with code 1, then shows four text pages, each
	/// opened from the previous page's callback so they appear in order.
	/// </summary>
	private void OnEnterRegion()
	{
		GameObject viewController = BFSingleton<BFViewManager>.Instance.GetViewController(typeof(BKRegionVC));
		BKRegionVC regionVC = viewController.GetComponent<BKRegionVC>();


		regionVC.OpenBattleConfirmOnLocation(BFGameObjectDef.DefinitionWithCode<BKLocationDef>(1));
		string text = Language.Get("kOnEnterRegionText");
		BFSingleton<BKScenesController>.Instance.OpenKittenTutorialWithText(text,false,delegate(){

			string text2 = Language.Get("kOnEnterRegion_2_Text");
			BFSingleton<BKScenesController>.Instance.OpenKittenTutorialWithText(text2,false,delegate(){
				string text3 = Language.Get("kOnEnterRegion_3_Text");
				BFSingleton<BKScenesController>.Instance.OpenKittenTutorialWithText(text3,false,delegate(){

					// The arrow is placed on the level start popup's normal button only after the
					// third page closes; only the final page passes true.
					ArrowInLocal = false;
					GameObject popupViewController = BFSingleton<BFViewManager>.Instance.GetViewController(typeof(BKLevelStartPopupVC));
					BKLevelStartPopupVC popupVC = popupViewController.GetComponent<BKLevelStartPopupVC>();
					BFSingleton<BKTutorial>.Instance.ArrowPos = popupVC.NormalButtonPosition;
					string text4 = Language.Get("kOnEnterRegion_4_Text");
					BFSingleton<BKScenesController>.Instance.OpenKittenTutorialWithText(text4,true,delegate(){
					});	
				});

			
			});	

		});	

	
	}
	/// <summary>
	/// Three chained pages with no arrow; only the last passes true.
	/// </summary>
	private void OnEnterRegionAfterBattle()
	{


		string text = Language.Get("kOnEnterRegionAfterBattleText");
		BFSingleton<BKScenesController>.Instance.OpenKittenTutorialWithText(text,false,delegate(){
			string text2 = Language.Get("kOnEnterRegionAfterBattle_2_Text");
			BFSingleton<BKScenesController>.Instance.OpenKittenTutorialWithText(text2,false,delegate(){
				string text3 = Language.Get("kOnEnterRegionAfterBattle_3_Text");
				BFSingleton<BKScenesController>.Instance.OpenKittenTutorialWithText(text3,true,delegate(){
				});		
			});								
		});	

	
	}
	private void OnEnterRegionWith3Cats()
	{
		string text = Language.Get("kOnEnterRegionWith3CatsText");
		BFSingleton<BKScenesController>.Instance.OpenKittenTutorialWithText(text,false,delegate(){
			// After the first page, the arrow goes to the region HUD's kitten menu; the Vector3
			// position converts implicitly to Vector2, dropping z.
			ArrowInLocal = false;
			GameObject viewController = BFSingleton<BFViewManager>.Instance.GetViewController(typeof(BKRegionVC));
			BKRegionVC regionVC = viewController.GetComponent<BKRegionVC>();
			BFSingleton<BKTutorial>.Instance.ArrowPos = regionVC.PlayerHUD.KittenMenuTransform.position;
			string text2 = Language.Get("kOnEnterRegionWith3Cats_2_Text");
			BFSingleton<BKScenesController>.Instance.OpenKittenTutorialWithText(text2,true,delegate(){
							
			});		
		});	
	
	}
	private void OnEnterBakery()
	{
		string text = Language.Get("kOnEnterBakeryText");
		BFSingleton<BKScenesController>.Instance.OpenKittenTutorialWithText(text,false,delegate(){
			// The arrow moves to the first oven only once the first page's callback runs.
			ArrowInLocal = false;
			GameObject viewController = BFSingleton<BFViewManager>.Instance.GetViewController(typeof(BKBakeryVC));
			BKBakeryVC bakeryVC = viewController.GetComponent<BKBakeryVC>();
			BFSingleton<BKTutorial>.Instance.ArrowPos = bakeryVC.FirstOvenTransform.position;
			string text2 = Language.Get("kOnEnterBakery_2_Text");
			BFSingleton<BKScenesController>.Instance.OpenKittenTutorialWithText(text2,true,delegate(){
				
			});	
		});	
	}
	private void OnEnterRecipesBook()
	{
		GameObject viewController = BFSingleton<BFViewManager>.Instance.GetViewController(typeof(BKRecipesBookVC));
		BKRecipesBookVC recipesBookVC = viewController.GetComponent<BKRecipesBookVC>();
		// The arrow is set before the single page opens, so the first recipe is marked while the
		// text shows.
		ArrowInLocal = false;
		BFSingleton<BKTutorial>.Instance.ArrowPos = recipesBookVC.Recipe1Transform.position;
		string text = Language.Get("kOnEnterRecipesBookText");
		BFSingleton<BKScenesController>.Instance.OpenKittenTutorialWithText(text,true);			


	}
	private void OnBakingStart()
	{
		GameObject viewController = BFSingleton<BFViewManager>.Instance.GetViewController(typeof(BKBakeryVC));
		BKBakeryVC bakeryVC = viewController.GetComponent<BKBakeryVC>();
		ArrowInLocal = false;
		BFSingleton<BKTutorial>.Instance.ArrowPos = bakeryVC.HurryFirstOvenPosition;
		string text = Language.Get("kOnBakingStartText");
		BFSingleton<BKScenesController>.Instance.OpenKittenTutorialWithText(text,true);
		// No callback is passed, so this tracker call runs right after the page is requested
		// rather than when it closes.
		BFMonobehaviorSingleton<BKEventsTracker>.Instance.TutorialFinishedBakery();
	}
	private void OnEnterBattle()
	{
		GameObject viewController = BFSingleton<BFViewManager>.Instance.GetViewController(typeof(BKBattleUIController));
		BKBattleUIController battleVC = viewController.GetComponent<BKBattleUIController>();

		// Battle handlers set this to true for the battle UI controller's positions, unlike the
		// menu handlers.
		ArrowInLocal = true;
		BFSingleton<BKTutorial>.Instance.ArrowPos = battleVC.AttackBarPos;
		string text = Language.Get("kOnEnterBattleText");
		BFSingleton<BKScenesController>.Instance.OpenKittenTutorialWithText(text,true);																							
	}
	private void OnEnergyFilled()
	{

		GameObject viewController = BFSingleton<BFViewManager>.Instance.GetViewController(typeof(BKBattleUIController));
		BKBattleUIController battleVC = viewController.GetComponent<BKBattleUIController>();
		


		ArrowInLocal = true;
		BFSingleton<BKTutorial>.Instance.ArrowPos = battleVC.SpecialButtonPos;
		string text = Language.Get("kOnEnergyFilledText");
		BFSingleton<BKScenesController>.Instance.OpenKittenTutorialWithText(text,true);																							
	}
	private void OnHeavilyWounded()
	{
		GameObject viewController = BFSingleton<BFViewManager>.Instance.GetViewController(typeof(BKBattleUIController));
		BKBattleUIController battleVC = viewController.GetComponent<BKBattleUIController>();


		ArrowInLocal = true;
		BFSingleton<BKTutorial>.Instance.ArrowPos = battleVC.HealButtonPos;
		string text = Language.Get("kOnHeavilyWoundedText");
		BFSingleton<BKScenesController>.Instance.OpenKittenTutorialWithText(text,true);																							
	}

	/// <summary>
	/// Two pages: the first points at the team button, and its callback moves the arrow to the
	/// pause button before the second page opens.
	/// </summary>
	private void OnAlmostDead()
	{
		GameObject viewController = BFSingleton<BFViewManager>.Instance.GetViewController(typeof(BKBattleUIController));
		BKBattleUIController battleVC = viewController.GetComponent<BKBattleUIController>();


		ArrowInLocal = true;
		BFSingleton<BKTutorial>.Instance.ArrowPos = battleVC.TeamButtonPos;
		string text = Language.Get("kOnAlmostDeadText");
		BFSingleton<BKScenesController>.Instance.OpenKittenTutorialWithText(text,true,delegate(){
			// Set again before the move, because the setter reads the flag at assignment time.
			ArrowInLocal = true;
			BFSingleton<BKTutorial>.Instance.ArrowPos = battleVC.PauseButtonPos;
			string text2 = Language.Get("kOnAlmostDead_2_Text");
			BFSingleton<BKScenesController>.Instance.OpenKittenTutorialWithText(text2,true,delegate(){
				
			});	
		});		
	}


	/// <summary>
	/// Public, unlike most handlers; calling it directly skips ProcessEvent's first-time check.
	/// </summary>
	public void OnEnemyCanBeCaptured()
	{
		GameObject viewController = BFSingleton<BFViewManager>.Instance.GetViewController(typeof(BKBattleUIController));
		BKBattleUIController battleVC = viewController.GetComponent<BKBattleUIController>();

		ArrowInLocal = true;
		BFSingleton<BKTutorial>.Instance.ArrowPos = battleVC.CaptureButtonPos;
		string text = Language.Get("kOnEnemyCanBeCapturedText");
		BFSingleton<BKScenesController>.Instance.OpenKittenTutorialWithText(text,true);																							
	}
	private void OnEnterSquad()
	{
		// The result of this check for enterRegionWith3Cats is discarded.
		UserDefaultsFirstTimeEvent(BKTutorialEvent.BKTutorialEvent_enterRegionWith3Cats);
		GameObject viewController = BFSingleton<BFViewManager>.Instance.GetViewController(typeof(BKSquadVC));
		BKSquadVC squadVC = viewController.GetComponent<BKSquadVC>();
		ArrowInLocal = false;
		BFSingleton<BKTutorial>.Instance.ArrowPos = squadVC.FirstKittenPosition;
		string text = Language.Get("kOnEnterSquadText");
		BFSingleton<BKScenesController>.Instance.OpenKittenTutorialWithText(text,true);			

	}
	private void OnEnterCatDetails()
	{
		GameObject viewController = BFSingleton<BFViewManager>.Instance.GetViewController(typeof(BKCatDetailsVC));
		BKCatDetailsVC catDetailsVC = viewController.GetComponent<BKCatDetailsVC>();
		ArrowInLocal = false;
		BFSingleton<BKTutorial>.Instance.ArrowPos = catDetailsVC.BreadButtonPosition;
		string text = Language.Get("kOnEnterCatDetailsText");;
		BFSingleton<BKScenesController>.Instance.OpenKittenTutorialWithText(text,true);	
	}
	private void OnFirstCaptureBreadBaked()
	{
		// Text only, with no arrow, and passes false.
		string text = Language.Get("kOnFirstCaptureBreadBakedText");;
		BFSingleton<BKScenesController>.Instance.OpenKittenTutorialWithText(text,false);	
	}
	private void OnEquipFirstBread()
	{
		string text = Language.Get("kOnEquipFirstBreadText");
		BFSingleton<BKScenesController>.Instance.OpenKittenTutorialWithText(text,false);
		// The tracker is notified right after the page is requested.
		BFMonobehaviorSingleton<BKEventsTracker>.Instance.TutorialFinishedDojo();
	}
	/// <summary>
	/// Not called from ProcessEvent; regionCompleted, firstSpin, enterSpecial and both friends
	/// events have no case in its switch.
	/// </summary>
	private void OnRegionCompleted()
	{
	}
	private void OnFirstSpin()
	{
	}
	private void OnEnterRegionShowBoost()
	{
		// Enables the first entry of BKBoost.AllBoosts before the text. OnEnterWorldMap raises
		// this event only when no boost time remains.
		BFSingleton<BKPlayer>.Instance.EnableBoost(BKBoost.AllBoosts[0]);
		string text = Language.Get("kOnEnterRegionShowBoostText");
		BFSingleton<BKScenesController>.Instance.OpenKittenTutorialWithText(text,true);	
	}
	private void OnEnterSpecial()
	{
	}
	private void OnEnterFriendsVCForTheFirstTime()
	{
	}
	private void OnEnterFriendsVCWithFBFriends()
	{
	}
	/// <summary>
	/// This handler and the two after it form a second pass over the start popup, the squad and the
	/// cat details, pointing at the elite button, the first kitten and the treats position with
	/// their own texts.
	/// </summary>
	private void OnEnterStartBattle()
	{
		GameObject viewController = BFSingleton<BFViewManager>.Instance.GetViewController(typeof(BKLevelStartPopupVC));
		BKLevelStartPopupVC popupVC = viewController.GetComponent<BKLevelStartPopupVC>();
		ArrowInLocal = false;
		BFSingleton<BKTutorial>.Instance.ArrowPos = popupVC.EliteButtonPosition;
		string text = Language.Get("kTutorialTreats1");
		BFSingleton<BKScenesController>.Instance.OpenKittenTutorialWithText(text,true);
	}
	private void OnEnterSquad2()
	{
		GameObject viewController = BFSingleton<BFViewManager>.Instance.GetViewController(typeof(BKSquadVC));
		BKSquadVC squadVC = viewController.GetComponent<BKSquadVC>();
		ArrowInLocal = false;
		BFSingleton<BKTutorial>.Instance.ArrowPos = squadVC.FirstKittenPosition;
		string text = Language.Get("kTutorialTreats2");
		BFSingleton<BKScenesController>.Instance.OpenKittenTutorialWithText(text,true);			
	}
	private void OnEnterCatDetails2()
	{
		GameObject viewController = BFSingleton<BFViewManager>.Instance.GetViewController(typeof(BKCatDetailsVC));
		BKCatDetailsVC catDetailsVC = viewController.GetComponent<BKCatDetailsVC>();
		ArrowInLocal = false;
		BFSingleton<BKTutorial>.Instance.ArrowPos = catDetailsVC.TreatsPosition;
		string text = Language.Get("kTutorialTreats3");
		BFSingleton<BKScenesController>.Instance.OpenKittenTutorialWithText(text,true);	
		
	}
}
