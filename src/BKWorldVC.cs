/*
 * World map screen that draws each region as locked, as unlocked but unvisited with a yellow
 * pulse, or plain, and routes taps on regions. Start plays the map music and builds the regions
 * and player HUD with Reload. It then runs either the tutorial hook or OnEnterAction, raises
 * OnWorldSceneEntered, and subscribes to game-data loads so the map rebuilds when new data
 * arrives. OnDestroy removes that subscription.
 */
using coa4u;
using UnityEngine;
using BFObjectExtensions;


public class BKWorldVC : BFUIViewController
{
	[SerializeField]
	BKSprite[] SpritesForRegions;
	
	[SerializeField]
	BKSprite[] LockedSpritesForRegions;

	public event System.Action OnWorldSceneEntered;

    public BKPlayerHud PlayerHUD;

	protected override void Start()
	{
		BFSingleton<BFSoundPlayer>.Instance.PlayMusicWithName("map");
		
		this.Reload();

		if (OnEnterAction == null)
		{
			BKTutorial.Instance.OnEnterWorldMap();
		}
		else
		{
			this.Execute(OnEnterAction);
		}
		
		this.Notify(OnWorldSceneEntered);

		BKGameLoader.Instance.OnGameDataLoaded += this.HandleOnGameDataLoaded;
    }

	void OnDestroy()
	{
		BKGameLoader.Instance.OnGameDataLoaded -= this.HandleOnGameDataLoaded;
	}

	void HandleOnGameDataLoaded()
	{
		this.Reload();
	}

	void Reload()
	{
		this.BuildRegions();
		this.BuildPlayerHud();
	}

	BKSprite LockedSpriteForRegion(BKRegionDef region)
	{
		// Region codes start at 1 and index the arrays at Code - 1, so both arrays must be ordered
		// by code and cover every region; code 3 uses element 2.
		return LockedSpritesForRegions[region.Code - 1];
	}

	BKSprite SpriteForRegion(BKRegionDef region)
	{
		return SpritesForRegions[region.Code - 1];
	}

	void BuildImagesForRegion(BKRegionDef region)
	{
		bool unlocked = BFSingleton<BKPlayer>.Instance.HasUnlockedRegion(region);
		bool visited = BFSingleton<BKPlayer>.Instance.HasVisitedRegion(region);
		
		this.LockedSpriteForRegion(region).Visible = !unlocked;
		
		// Only regions that are unlocked but not yet visited get the endless yellow pulse between
		// opacity 0 and 0.5, one second each way.
		if(unlocked && !visited)
		{
			var sprite = this.SpriteForRegion(region);

			sprite.Color = Color.yellow;
			
			sprite.Opacity = 0.0f;
			var fadeIn = new ActionFadeTo(0.5f, 1.0f);
			var fadeOut = new ActionFadeTo(0.0f, 1.0f);
			
			sprite.AttachAction(new ActionRepeat(new ActionSequence(fadeIn, fadeOut)));
		}
	}

	void BuildRegions()
	{
		foreach (var region in BFGameObjectDef.AllDefinitions<BKRegionDef>())
		{
			this.BuildImagesForRegion(region);
		}
	}

    void BuildPlayerHud()
    {
        // Any previous HUD is destroyed first, so repeated reloads do not stack copies.
        if (this.PlayerHUD != null)
        {
            Destroy(this.PlayerHUD.gameObject);
        }
        GameObject resource = (GameObject)Resources.Load("BKPlayerHud", typeof(GameObject));
        GameObject hud = GameObject.Instantiate(resource);

        this.PlayerHUD = hud.GetComponent<BKPlayerHud>();
        this.PlayerHUD.MustShowWorldInformation = true;

		Canvas canvas = this.gameObject.GetComponent<Canvas>();
        hud.transform.SetParent(canvas.transform);

		RectTransform rect = hud.GetComponent<RectTransform>();
			
		rect.localPosition = new Vector3(0,0,0);
		rect.localScale = new Vector3(1,1,1);
			
		// Zero offsets make the HUD's edges match its anchors inside the canvas.
		rect.offsetMax = Vector2.zero;
		rect.offsetMin = Vector2.zero;
    }

	public void HandleTapOnRegion(int regionCode)
	{
		Debug.Log("code "+regionCode);

		BKRegionDef region = BFGameObjectDef.DefinitionWithCode<BKRegionDef>((uint)regionCode);

		// When no definition matches the code, the tap is ignored.
		if(region != null)
		{
			{
				if (BFSingleton<BKPlayer>.Instance.HasUnlockedRegion(region))
				{
					BFSingleton<BKPlayer>.Instance.GoToRegion(region);
					BFSingleton<BKScenesController>.Instance.OpenRegionScene();
					BFSingleton<BFSoundPlayer>.Instance.PlayMusicWithName("region");
				}
				else
				{
					// A locked region shows its requirement text in the kitten tutorial instead of
					// opening the region.
					string detailtext = string.Format(Language.Get("kRegionRequirementsFormat"), region.Name);
					BFSingleton<BKScenesController>.Instance.OpenKittenTutorialWithText(detailtext, false);
				}
			}
		}
	}
}
