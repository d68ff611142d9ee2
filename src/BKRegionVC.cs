/*
 * Builds and runs a region map screen. Once the background image loads, it places one node button
 * per location, the walking avatar, the world-exit button and a fresh player HUD. A tap on a node
 * checks the kitten requirement for the region's last location. It then chains one move-and-check
 * leg per location step from the current location to the target, rolling a random encounter during
 * each leg, and opens the enter-battle dialog on arrival if no encounter took over. Map
 * coordinates are authored for a 568x320 background and scaled to its actual size.
 */
using UnityEngine;
using UnityEngine.UI;
using coa4u;
using System.Linq;
using System;
using System.Collections.Generic;

public class BKRegionVC : BFUIViewController
{
	[SerializeField]
	private BKSprite Background;
	[SerializeField]
	private BKSprite Avatar;
	[SerializeField]
	private BFUIButton WorldButton;
	public BKPlayerHud PlayerHUD;	
		
	private BKRegionDef Region;
	private List<GameObject> Nodes = new List<GameObject>();

    public const float KRandomEncounterSFXDuration = 0.84f;
    public const float KAvatarSpeed = 100f;
    public const float KPlayerHudY = 26f;
    public static Vector2 EnemyPos = new Vector2(550, 115);
    public static Vector2 EnemyPos2 = new Vector2(404, 115);
    public const float KFontSizeA = 30f;
    public const float KLabelOffx = 260f;
    public static Color ColorOrange = new Color(1f, 0.5f, 0f);
    /// <summary>
    /// Filled with the star count after it is clamped to 1..3.
    /// </summary>
    public const string KStarsFormat = "node_rating_{0}";
    public static Vector2 KRatingSize = new Vector2(27, 9);
    public static Vector2 KLockSize = new Vector2(21, 25);
    public const string KBtnMap = "btn_map";
    public const string KBtnAds = "btn_ticket_static";
    public const string KBtnAdsDown = "btn_ticket_static";
    public const string KBtnMapDown = "btn_map_down";
    public const string KNodeImage = "1_node";
    public const string KIconLockImage = "icon_lock_sm";

  /// <summary>
  /// Set while a travel sequence runs. It blocks new taps and the world exit until a battle dialog
  /// callback or the random-battle path clears it.
  /// </summary>
  private bool AvatarIsMoving;
	private bool RandomEncounterTriggered;

	/// <summary>
	/// Reload only starts loading the background, and the UI is built in its callback. The
	/// subscription rebuilds the map whenever game data is reloaded, and OnDestroy removes it
	/// again.
	/// </summary>
	protected override void Start() 
	{		
		BFSingleton <BFSoundPlayer>.Instance.PlayMusicWithName("region");
		this.Reload();
		
		BFSingleton<BKGameLoader>.Instance.OnGameDataLoaded += HandleOnGameDataLoaded;
	}

	/// <summary>
	/// Runs only after the background has loaded, because node, avatar and label placement read the
	/// background's rect size. A TargetLocation still set on the player restarts travel toward it.
	/// base.Start is deferred to this point, after the UI exists.
	/// </summary>
	private void FinishBuildingUI()
	{
		BFDebug.Trace();

		this.BuildLocations();
		this.BuildAvatar();
		this.BuildProps();
		this.BuildExitsToWorld();
		this.BuildPlayerHud();
		
		if (BFSingleton<BKPlayer>.Instance.TargetLocation != null)
		{
			this.HandleTapOnLocation(BFSingleton<BKPlayer>.Instance.TargetLocation);	
		}
		
		base.Start();
	}

	private void OnDestroy()
	{
		BFSingleton<BKGameLoader>.Instance.OnGameDataLoaded -= HandleOnGameDataLoaded;
	}

	private void HandleOnGameDataLoaded()
	{
		this.OnEnterAction = null;
		this.Reload();
	}

	private void Reload()
	{
		Region = BFSingleton <BKPlayer>.Instance.Region;
		
		Action FinishBuildingUIBlock = () => 
			{
				this.FinishBuildingUI();
			};
			
		this.Background.ReloadWithName(Region.BackgroundImageName, FinishBuildingUIBlock);		
	}
	
	/// <summary>
	/// The previous HUD is destroyed first so repeated reloads keep a single HUD. Zero offsets put
	/// the HUD's edges exactly on its anchors inside the canvas.
	/// </summary>
	private void BuildPlayerHud()
	{
		if (this.PlayerHUD != null)
		{
			Destroy(this.PlayerHUD.gameObject);
		}
		GameObject PlayerHudPrefab = (GameObject) Resources.Load("BKPlayerHud", typeof(GameObject));
		GameObject playerHudGameObject = GameObject.Instantiate(PlayerHudPrefab);
		this.PlayerHUD = playerHudGameObject.GetComponent<BKPlayerHud>();
		this.PlayerHUD.MustShowRegionInformation = true;
		
		Canvas canvas = this.gameObject.GetComponent<Canvas>();
		playerHudGameObject.transform.SetParent(canvas.transform);
		
		RectTransform playerHudRectTransform   = playerHudGameObject.GetComponent<RectTransform>();
		playerHudRectTransform.localPosition 	= new Vector3(0, 0, 0);
		playerHudRectTransform.localScale      = new Vector3(1, 1, 1);
		playerHudRectTransform.offsetMax       = Vector2.zero;
		playerHudRectTransform.offsetMin       = Vector2.zero;
	}

	/// <summary>
	/// Nodes holds every node built so far, so a reload can destroy them before rebuilding.
	/// </summary>
	private void BuildLocations()
	{
		foreach (GameObject node in Nodes) {
			Destroy(node);
		}
		Nodes.Clear();
		foreach (BKLocationDef location in Region.Locations) {
			this.BuildNodeForLocation(location);
		}
	}
	
	/// <summary>
	/// Node state is shown in layers. A rating sprite appears for 1 or more stars, and an unlocked
	/// node without stars turns yellow. The last location of the region turns orange until its boss
	/// is beaten, overriding yellow. A lock is drawn on locked nodes, and also on the last location
	/// while the player has fewer kittens than the region requires.
	/// </summary>
	private void BuildNodeForLocation(BKLocationDef location)
	{
		
		BKPlayer player = BFSingleton <BKPlayer>.Instance;
		GameObject go = Instantiate( Resources.Load("BKNode") ) as GameObject;
		Nodes.Add(go);
		BFUIButton nodeButton = go.GetComponent<BFUIButton>();
		nodeButton.RectTransform.SetParent(this.Background.transform, false);
		nodeButton.RectTransform.localPosition = location.PositionInRegion;
		this.FixRectTransform(nodeButton.RectTransform);
		
		nodeButton.onClick.AddListener( () => 
			{ 
        		this.HandleTapOnLocation(location);
      		} 
      	);
		
		// A location counts as the last one when no definition with the next code exists, or when
		// that definition is not in this region. For example, code 7 is last if code 8 belongs to
		// another region.
		uint nextLocationCode = location.Code + 1;
		bool isLastLocation = !BFGameObjectDef.IsAvailableDefinitionWithCode<BKLocationDef>( nextLocationCode );
		isLastLocation = isLastLocation || !Region.Locations.Contains( BFGameObjectDef.DefinitionWithCode<BKLocationDef>(nextLocationCode) );
		bool hasUnlockedLocation = player.HasUnlockedLocation(location);
		uint numStars = player.StarsForLocation(location);
		
		// Stars above 3 are clamped, so 5 stars use the "node_rating_3" sprite.
		if (numStars > 0)
		{
			if (numStars > 3)
			{
				numStars = 3;
			}
			
			BKSprite ratingSprite = BKSprite.SpriteWithName( string.Format(KStarsFormat, numStars), Color.white);
			ratingSprite.RectTransform.sizeDelta = KRatingSize;
			ratingSprite.RectTransform.SetParent(go.transform, false);
			ratingSprite.RectTransform.localPosition = new Vector2(32, 13);
		}
		else if (hasUnlockedLocation) 
		{
			nodeButton.Color = Color.yellow;	
		}
		
		if (isLastLocation && !player.HasBeatenBossOnLocation(location))
		{
			nodeButton.Color = BKRegionVC.ColorOrange;
		}
		
		//	And, finally, locks.
		bool mustShowHalfLock = isLastLocation && (player.KittensArray.Count < location.Region.RequiredCats);
		if (!hasUnlockedLocation || mustShowHalfLock)
		{
			BKSprite lock_sprite = BKSprite.SpriteWithName(BKRegionVC.KIconLockImage, new Color(1f, 1f, 1f, 0.5f));
			lock_sprite.RectTransform.sizeDelta = BKRegionVC.KLockSize;
			lock_sprite.RectTransform.SetParent(go.transform, false);
			lock_sprite.RectTransform.localPosition = new Vector2(32, 25);
		}	
	}
	
	/// <summary>
	/// The four frames repeat the first image, giving a 1-2-1-3 walk cycle. SetAsLastSibling draws
	/// the avatar above the node buttons, which are earlier siblings under the background.
	/// </summary>
	private void BuildAvatar()
	{
		BKSpriteAnimator avatarAnimator = this.Avatar.gameObject.GetComponent<BKSpriteAnimator>();
		avatarAnimator.FrameNames = new string[4];
		if (BFSingleton<BKPlayer>.Instance.Gender == BKPlayer.BKGender.KBKGender_male)
		{
			avatarAnimator.FrameNames[0] = "malebakerwalk1";
			avatarAnimator.FrameNames[1] = "malebakerwalk2";
			avatarAnimator.FrameNames[2] = "malebakerwalk1";
			avatarAnimator.FrameNames[3] = "malebakerwalk3";
		}
		else
		{
			avatarAnimator.FrameNames[0] = "femalebakerwalk1";
			avatarAnimator.FrameNames[1] = "femalebakerwalk2";
			avatarAnimator.FrameNames[2] = "femalebakerwalk1";
			avatarAnimator.FrameNames[3] = "femalebakerwalk3";
		}
		avatarAnimator.ReloadFrames(); 
		
		this.Avatar.RectTransform.SetAsLastSibling();
		this.FixRectTransform(this.Avatar.RectTransform);
		this.Avatar.RectTransform.localPosition = AvatarPosForPosition(BFSingleton <BKPlayer>.Instance.Location.PositionInRegion);
	}
	
	/// <summary>
	/// Adds a (32, 54) offset in 568x320 map space, then scales by the background's size ratio.
	/// With a 1136x640 background and a location at (100, 50), the result is (264, 208).
	/// </summary>
	private Vector2 AvatarPosForPosition(Vector2 p)
	{
		float deltaW = this.Background.RectTransform.rect.width / 568;
		float deltaH = this.Background.RectTransform.rect.height / 320;
		float x = p.x + 32;
		float y = p.y + 54;
		return new Vector2(x * deltaW, y * deltaH);
	}

	private void BuildProps()
	{
	}
	
	/// <summary>
	/// The world exit opens only after the region with definition code 1 is completed.
	/// </summary>
	private void BuildExitsToWorld()
	{
		this.WorldButton.IsEnabled = BFSingleton <BKPlayer>.Instance.HasCompletedRegion( BFGameObjectDef.DefinitionWithCode<BKRegionDef>(1) );
	}
	
	/// <summary>
	/// Taps are ignored while the avatar walks. A locked location that is not the last one does
	/// nothing.
	/// </summary>
	private void HandleTapOnLocation(BKLocationDef location)
	{
		if (AvatarIsMoving)
			return;
		
			
		// Check conditions: whether you can access to the target location, we only check if is the last location on the region, if not, is freely unlocked
		uint nextLocationCode = location.Code + 1;
		bool isLastLocation = !BFGameObjectDef.IsAvailableDefinitionWithCode<BKLocationDef>( nextLocationCode );
		isLastLocation = isLastLocation || !Region.Locations.Contains( BFGameObjectDef.DefinitionWithCode<BKLocationDef>(nextLocationCode) );
		if ( isLastLocation && (BFSingleton <BKPlayer>.Instance.KittensArray.Count < location.Region.RequiredCats) )
		{
			// The deficit picks the singular or plural word. For example, 5 required cats and 3
			// kittens gives a deficit of 2 and "kKittens".
			int deficit = (int)location.Region.RequiredCats - BFSingleton <BKPlayer>.Instance.KittensArray.Count;
			string kittensString = ( deficit > 1 ) ? Language.Get("kKittens") : Language.Get("kKitten");
			string kittenNotEnoughText = string.Format( Language.Get("kNotEnoughKittens"), deficit, kittensString);
        	BFSingleton<BKScenesController>.Instance.OpenKittenTutorialWithText(kittenNotEnoughText);
		}
		else if( BFSingleton <BKPlayer>.Instance.HasUnlockedLocation( location ) )
		{
			TravelTo(location);
		}
	}
	
	/// <summary>
	/// TargetLocation is stored before walking, so a rebuild during the walk resumes the trip. The
	/// two zero delays give the chain a starting sequence to wrap. Going forward, each leg runs
	/// from the previous code to i, with its waypoint looked up at i-1. Going backward, each leg
	/// runs from i+1 to i, with its waypoint at i. The final step is skipped when a random
	/// encounter fired during the walk.
	/// </summary>
	private void TravelTo(BKLocationDef location)
  {
		AvatarIsMoving = true;		
		RandomEncounterTriggered = false;
		
		BFSingleton<BKPlayer>.Instance.TargetLocation = location;
		
		uint fromLocationCode = BFSingleton <BKPlayer>.Instance.Location.Code;
		uint toLocationCode = location.Code;
		ActionSequence sequence = new ActionSequence( new ActionDelay(0.0f), new ActionDelay(0.0f) );
		
		if ( fromLocationCode < toLocationCode )		 
		{			
			for (uint i=fromLocationCode+1; i <= toLocationCode; i++) 
			{
				ActionParallel action = MoveAndCheckWith(i, -1, -1);
				sequence = new ActionSequence(sequence, action);
			}
		}
		else
		{
			for (uint i=fromLocationCode-1; i >= toLocationCode; i--) 
			{
				ActionParallel action = MoveAndCheckWith(i, 1, 0);
				sequence = new ActionSequence(sequence, action);
			}
		}
		
		// Both dialog outcomes clear the walking flag. Only cancel re-enables the HUD that was
		// disabled during travel.
		Action okBlock = ( () => 
			{
				AvatarIsMoving = false;
			} );
		Action cancelBlock = ( () => 
			{
				this.AvatarIsMoving = false;
        		this.PlayerHUD.Enable();
      		} );
		
		ActionCallFunc<BKRegionVC> enterBattleAction = new ActionCallFunc<BKRegionVC>(this, delegate(BKRegionVC regionVC) { 			
      		if (!regionVC.RandomEncounterTriggered) {
				BFSingleton<BFSoundPlayer>.Instance.StopSound();
				
				BFSingleton<BKPlayer>.Instance.GoToLocation(location);        
				BFSingleton<BKPlayer>.Instance.TargetLocation = null;				
	  			BFSingleton<BKScenesController>.Instance.OpenEnterBattleWith( okBlock, cancelBlock );
	  		}
        } );
        sequence = new ActionSequence(sequence, enterBattleAction);
		this.Avatar.AttachAction(sequence);
    	this.PlayerHUD.Disable();
	}
	
	/// <summary>
	/// Each leg walks to an optional waypoint and then to the node at 100 units per second, while
	/// the encounter check fires at 80% of the leg's total time. The waypoint definition code is
	/// 10000 + code*10, so code 3 looks up 10030. For example, a start at (0,0), a waypoint at
	/// (300,400) and a node at (300,500) give 5 s + 1 s, with the check at 4.8 s. Without a
	/// waypoint, the second move has zero length.
	/// </summary>
	private ActionParallel MoveAndCheckWith(uint nodeCode, int legStartOffset, int intermediateNodeOffset)
	{
		//	Move To 
		uint legStartCode = (uint)((int)nodeCode + legStartOffset); 
		BKLocationDef legStart = BFGameObjectDef.DefinitionWithCode<BKLocationDef>(legStartCode);
		BKLocationDef node = BFGameObjectDef.DefinitionWithCode<BKLocationDef>(nodeCode);
		Vector2 legStartPos = this.AvatarPosForPosition(legStart.PositionInRegion);
		Vector2 nodePos = this.AvatarPosForPosition(node.PositionInRegion);
		
		//	Check if we should travel through an intermediate node
		uint intermediateNodeCode = (uint)((int)nodeCode + intermediateNodeOffset);
		BKNodeDef nodeDef = BFGameObjectDef.DefinitionWithCode<BKNodeDef>(10000 + intermediateNodeCode*10);
		Vector2 intermediatePos = nodePos;
		if (nodeDef != null)
		{
			intermediatePos = this.AvatarPosForPosition(nodeDef.Position);
		}

		float duration1 = Vector2.Distance(legStartPos, intermediatePos) / KAvatarSpeed;
		float duration2 = Vector2.Distance(intermediatePos, nodePos) / KAvatarSpeed;
		float encounterCheckDelay = (duration1 + duration2) * 0.8f;
		ActionMoveTo moveTo1 = new ActionMoveTo( intermediatePos, duration1 );
		ActionMoveTo moveTo2 = new ActionMoveTo( nodePos, duration2 );
		ActionDelay waitForEncounterCheck = new ActionDelay( encounterCheckDelay );
		ActionCallFunc<BKRegionVC> encounterCheck = new ActionCallFunc<BKRegionVC>(this, delegate(BKRegionVC regionVC) { 
    			regionVC.CheckRandomEncounterFor(node); 
      		});
		ActionParallel parallelAction = new ActionParallel(new ActionSequence( moveTo1, moveTo2 ), new ActionSequence( waitForEncounterCheck, encounterCheck ));
		
		return parallelAction;
	}
	
	/// <summary>
	/// Returns the first encounter definition for the location whose RandomProb is not exactly 1,
	/// or null if none matches.
	/// </summary>
	private BKEncounterDef EncounterFor(BKLocationDef location)
	{
		foreach (BKEncounterDef encounterDef in BFGameObjectDef.AllDefinitions<BKEncounterDef>()) 
		{
			if ( encounterDef.Location.Equals(location) && encounterDef.RandomProb != 1) 
			{
				return encounterDef;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Random.Range(0, 100) yields 0..99, so a RandomProb of 0.25 triggers on 0..24, a 25% chance.
	/// Stopping the avatar's actions cancels the remaining legs and the enter-battle step. After
	/// that, the battle music starts after 0.84 s, the splash opens after 1 s, and the battle scene
	/// opens 2 s later. This path does not clear TargetLocation.
	/// </summary>
	private void CheckRandomEncounterFor(BKLocationDef location)
	{
		BKEncounterDef encounter = EncounterFor(location);
		if (UnityEngine.Random.Range(0, 100) < (encounter.RandomProb * 100f) ) {			
	  		RandomEncounterTriggered = true;
	  
	  		this.Avatar.StopAllActions();			
			this.PlayEncounterParticles();
			BFSingleton<BFSoundPlayer>.Instance.PlaySoundWithName("map_random_encounter");
	  
      ActionDelay action1 = new ActionDelay(KRandomEncounterSFXDuration);
      BFActionCallBlock<BFSoundPlayer> action2 = new BFActionCallBlock<BFSoundPlayer>(BFSingleton<BFSoundPlayer>.Instance, delegate(BFSoundPlayer sp) { 
        sp.PlayMusicWithName("battle");
      });
      this.Avatar.AttachAction( new ActionSequence(action1, action2) );
	  
	  		BKPlayer thePlayer = BFSingleton <BKPlayer>.Instance;	  
	  thePlayer.GoToLocation( location );
	  thePlayer.EnterRandomBattle();

      ActionDelay delayAction = new ActionDelay(1);
      ActionCallFunc<BKRegionVC> regionAction = new ActionCallFunc<BKRegionVC>(this, delegate(BKRegionVC vc) { 
        vc.ShowRandomEncounterSplash(); 
      });

      ActionDelay delayAction2 = new ActionDelay(2);
      BFActionCallBlock<BKRegionVC> callAction = new BFActionCallBlock<BKRegionVC>(this, delegate(BKRegionVC vc) { 
        vc.AvatarIsMoving = false; 
        BFSingleton<BKScenesController>.Instance.OpenBattleScene();
      });

      this.Avatar.AttachAction( new ActionSequence(delayAction, regionAction, delayAction2, callAction) );
    }
  }
	
	/// <summary>
	/// The exclamation sprite starts transparent at the avatar. Over 0.2 s it fades in, grows to
	/// 1.2 and rises 20 units with up to 5 units of sideways jitter. Over the next 0.8 s it fades
	/// out, grows to 2 and rises 80 more, then destroys itself.
	/// </summary>
	private void PlayEncounterParticles()
	{
		BKSprite _encounterSprite = BKSprite.SpriteWithName("icon_exclaimation", Color.white);
		_encounterSprite.RectTransform.sizeDelta = new Vector2(11, 50);
		_encounterSprite.RectTransform.SetParent(this.Background.transform);
		_encounterSprite.RectTransform.localPosition = this.Avatar.RectTransform.localPosition;
		_encounterSprite.Color = new Color(1,1,1,0);
		this.FixRectTransform(_encounterSprite.RectTransform);
		
		BFActionCallBlock<BKSprite> callAction = new BFActionCallBlock<BKSprite>(_encounterSprite, delegate(BKSprite sp) { 
        	Destroy(sp.gameObject); 
        });
		_encounterSprite.AttachAction( 
			new ActionSequence( 
				new ActionParallel( 
					new ActionFadeIn(0.2f), 
					new ActionScaleTo(1.2f, 0.2f),
					new ActionMoveBy(new Vector2(UnityEngine.Random.Range(-5.0f, 5.0f), 20), 0.2f)
				), 
				new ActionParallel( 
					new ActionFadeOut(0.8f), 
					new ActionScaleTo(2, 0.8f),
					new ActionMoveBy(new Vector2(UnityEngine.Random.Range(-20.0f, 20.0f), 80), 0.8f)
				), 
				callAction
			) 
		);
	}

  private void ShowRandomEncounterSplash()
  {
    BFSingleton<BKScenesController>.Instance.OpenRandomEncounterSplash();
  }
	
	/// <summary>
	/// Both sides are scaled by the height ratio to keep the aspect ratio, and x is shifted to
	/// centre the element in its wider slot. With a 1136x480 background the ratios are 2 and 1.5,
	/// so a 40-wide element at x=100 becomes 60 wide at x=200+10=210.
	/// </summary>
	private void FixRectTransform(RectTransform t)
	{
		float deltaW = this.Background.RectTransform.rect.width / 568;
		float deltaH = this.Background.RectTransform.rect.height / 320;
		
		float oldW = t.rect.width;
		float oldH = t.rect.height;
		float oldX = t.localPosition.x;
		float oldY = t.localPosition.y;
		
		t.sizeDelta = new Vector2(oldW*deltaH, oldH*deltaH);
		float centeringOffsetX = (oldW * (deltaW - deltaH)) / 2;
		t.localPosition = new Vector2(oldX*deltaW + centeringOffsetX, oldY*deltaH);
	}

  /// <summary>
  /// Does the same as the final travel step, opening the enter-battle dialog at the location
  /// without walking there.
  /// </summary>
  public void OpenBattleConfirmOnLocation(BKLocationDef location)
  {
    Action okBlock = ( () => 
      {
        AvatarIsMoving = false;
      } );
    Action cancelBlock = ( () => 
      {
        this.AvatarIsMoving = false;
        this.PlayerHUD.Enable();
      } );
        
    BFSingleton<BKPlayer>.Instance.GoToLocation(location);        
    BFSingleton<BKPlayer>.Instance.TargetLocation = null;       
    BFSingleton<BKScenesController>.Instance.OpenEnterBattleWith( okBlock, cancelBlock );
  }

	/// <summary>
	/// Ignored while the avatar is walking.
	/// </summary>
	public void ExitToWorld()
	{
		if (!AvatarIsMoving) 
		{
			BFSingleton<BKScenesController>.Instance.OpenWorldScene();
		}
	}
}
