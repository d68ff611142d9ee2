#define BUILDING_BUTTONS

using System;
using UnityEngine;
using UnityEngine.UI;

using coa4u;

public class BKBattleUIController : BFUIViewController
{
    #region Constants

    private const int kZOpponentKitten = 0;
    private const int kZActiveKitten = 10;
    private const int kZFloatingText = 20;

    public const uint kBKMaxEnergy = 5;
    private const int kGestureRecognizerLayer = 123;
    private const float kBKBattleIntroDuration = 1.25f;
    private const float kBKCaptureInfoDuration = 1.6f;
    private const float kStarYOffset = -22f;
    private const float kBKCatToBorderSpace = 76f;
    private const float kBKCatToBottomSpace = -45f;
    private const float kStealOffy = 20f;
    private const float kStealAnimy = 50f;

    private const string kBossParticles = "skull_particle";
    private const string kSpecialParticles = "special";

    private const string kCapturedImage = "battle_captured_indicator";
    private const string kBKBattleStarsBGImage = "battle_hud_rating";
    private const string kBKBtnSpecialImage = "btn_attack_special";
    private const string kBKBtnSpecialDownImage = "btn_attack_special_down";
    private const string kBKBattleHudBottomImage = "battle_hud_bot";
    private const string kBKBtnSquadImage = "btn_squad";
    private const string kBKBtnSquadDownImage = "btn_squad_down";
    private const string kBKBtnPauseImage = "btn_pause";
    private const string kBKBtnPauseDownImage = "btn_pause_down";
    private const string kBKBattleIntroImage = "battle_intro_bg";
    private const string kBKBtnCaptureImage = "btn_capture";
    private const string kBKBtnCaptureDownImage = "btn_capture_down";
    private const string kBKBtnCaptureBlockedImage = "btn_capture_warning";
    private const string kBKBtnCaptureBlockedDownImage = "btn_capture_warning_down";
    private const string kBKBattleEnergyBar = "battle_energy_bar";
    private const string kBKBattleEnergyBarBg = "battle_energy_bg";
    private const string kBKBattleEnergyIcon = "icon_energy";

    private const string kBKRecoilAnimation = "recoil";
    private const string kFeedKittenAnimation = "feed-kitten";
    private const string kButtonImageHealing = "btn_heal";

    private const string kButtonImageHealingDown = "btn_heal_down";

    #endregion

    #region Fields

    [SerializeField]
    private BKSprite _PlayerKitten = null;

    [SerializeField]
    private BKSprite _EnemyKitten = null;


    [SerializeField]
    private Canvas MainCanvas = null;

    [SerializeField]
    private Canvas ParticlesCanvas = null;

    [SerializeField]
    private BFUIProgressBar EnergyProgressBar = null;

    [SerializeField]
    private BKSprite EnergyIcon = null;

    [SerializeField]
    private BKSprite StarsBackground = null;

    [SerializeField]
    private BKSprite BattleBackground = null;

    [SerializeField]
    private BFUILabel StarsLabel = null;

    [SerializeField]
    private BKKittenHud PlayerKittenHud = null;

    [SerializeField]
    private BKKittenHud EnemyKittenHud = null;

    [SerializeField]
    private BKSprite BottomHudBackground = null;

    [SerializeField]
    private BKAttackBar AttackBar = null;

    [SerializeField]
    private BFUIButton SquadButton = null;

    [SerializeField]
    private BFUIButton MenuButton = null;

    [SerializeField]
    private BFUIButton CaptureButton = null;

    [SerializeField]
    private BFUIButton HealButton = null;

    [SerializeField]
    private BFUIButton SpecialButton = null;

    [SerializeField]
    private BKSprite BattleIntroBG = null;

    [SerializeField]
    private BFUILabel BattleIntroFirstLabel = null;

    [SerializeField]
    private BFUILabel BattleIntroSecondLabel = null;

    [SerializeField]
    private BFUILabel StealLabel = null;

    [SerializeField]
    private BFUILabel DamageLabel = null;

    [SerializeField]
    private BFUILabel CriticalLabel = null;

    [SerializeField]
    private BKSprite Star1 = null;

    [SerializeField]
    private BKSprite Star2 = null;

    [SerializeField]
    private BKSprite Star3 = null;

    GameObject bossParticles;

    private Vector2 kBKCaptureFirstLineLabelPosition = new Vector2(0f, 90f);
    private Vector2 kBKCaptureSecondLineLabelPosition = new Vector2(0f, 60f);
    private Vector2 kBKCaptureThirdLineLabelPosition = new Vector2(0f, 46f);
    private Vector2 kBKPlayerKittenHudPosition = new Vector2(94f, -37f);
    private Vector2 kBKPlayerKittenHudHiddenPosition = new Vector2(-200f, -37f);
    private Color kBKStealColor = new Color32(34, 255, 0, 255);
    private Color kBKHitColor = new Color32(255, 255, 0, 255);
    private Color kBKExtraColor = new Color32(255, 170, 0, 255);
    private Color kBKCritColor = new Color32(255, 170, 16, 255);

    #endregion

    #region Properties

    public BKSprite PlayerKitten
    {
        get
        {
            return _PlayerKitten;
        }
        set
        {
            _PlayerKitten = value;
        }
    }

    public BKSprite EnemyKitten
    {
        get
        {
            return _EnemyKitten;
        }
        set
        {
            _EnemyKitten = value;
        }
    }

    BKBattle Battle { get; set; }

    public bool IsPaused { get; set; }


    BKSprite ActiveKitten { get { return Battle.IsPlayerTurn ? PlayerKitten : EnemyKitten; } }
    BKSprite ActiveKittenBread { get; set; }
    BKSprite OpponentKitten { get { return Battle.IsPlayerTurn ? EnemyKitten : PlayerKitten; } }

    #endregion

    protected override void Start()
    {
        base.Start();

        MainCanvas.worldCamera = Camera.main;

        BFSingleton<BKScenesController>.Instance.BattleLayer = this;

        Battle = BFSingleton<BKPlayer>.Instance.CurrentBattle;

        OnEnter();
    }

    void OnDestroy()
    {
        Battle.OnStarsChanged -= StarsChanged;
    }

    void Update()
    {
        if (bossParticles != null)
        {
            bossParticles.transform.position = new Vector3(EnemyKitten.transform.position.x, EnemyKitten.transform.position.y, 0);
        }
    }

    public void ApplicationWillResignActive()
    {
        var playerWon = Battle.OpponentKitten.HitPoints == 0;
        var playerCaptured = Battle.HasPlayerCapturedKitten;
        var playerLose = !Battle.PlayerTeam.HasAliveKitten;

        var isStoreViewController = BFSingleton<BFViewManager>.Instance.IsTopViewControllerOfType(typeof(BKStoreVC));
        var isKittenSelectionController = BFSingleton<BFViewManager>.Instance.IsTopViewControllerOfType(typeof(BKKittenSelectionVC));
        var isKittenCaptureController = BFSingleton<BFViewManager>.Instance.IsTopViewControllerOfType(typeof(BKKittenCaptureVC));

        var showMenu = !(playerWon || playerLose || playerCaptured || isStoreViewController || isKittenSelectionController || isKittenCaptureController);

        if (showMenu)
            MenuButtonTapped();
    }

    void ApplicationDidBecomeActive()
    {
        if (IsPaused)
        {
        }
    }

    public void ForcePlayerWon()
    {
        BFSingleton<BKBattleController>.Instance.ForcePlayerWon();
    }

    #region State

    void OnEnter()
    {
        BFDebug.Trace();

        BFSingleton<BFActions>.Instance.DefaultTarget = BFSingleton<BKBattleController>.Instance;

        BFSingleton<BFSoundPlayer>.Instance.PlayMusicWithName("battle");

        BuildBG();
        BuildEnemyKitten();
        BuildKittensHuds();
        BuildBottomHUD();
        BuildStars();
        BuildButtons();

        DisableButtons();

        DisplayEncounterInfo();
    }
	
	#endregion

    #region Pause Game

    public void PauseGame()
    {

        if (!IsPaused)
        {
			IsPaused = true;

            BFSingleton<BKScenesController>.Instance.OpenPauseMenu(!MenuButton.IsEnabled, ResumeGame);

            PlayerKitten.SetTimeScale(0);
            EnemyKitten.SetTimeScale(0);

        }
    }

    public void ResumeGame()
    {
        

        IsPaused = false;
        PlayerKitten.SetTimeScale(1);
        EnemyKitten.SetTimeScale(1);
    }
    #endregion

    #region Position Getters


    public Vector2 AttackBarPos
    {
        get
        {
            return new Vector2(AttackBar.transform.localPosition.x, AttackBar.transform.localPosition.y+30);
        }
    }

    public Vector2 SpecialButtonPos
    {
        get
        {
            return new Vector2(AttackBar.transform.localPosition.x, AttackBar.transform.localPosition.y);
        }
    }
    public Vector2 HealButtonPos
    {
        get
        {
            return new Vector2(PlayerKittenHud.transform.localPosition.x - 70, (PlayerKittenHud.transform.localPosition.y - 10));
        }
    }

    public Vector2 TeamButtonPos
    {
        get
        {
            return new Vector2(SquadButton.transform.localPosition.x + 20, SquadButton.transform.localPosition.y+30);
        }
    }

    public Vector2 PauseButtonPos
    {
        get
        {
			return new Vector2(MenuButton.transform.localPosition.x - 20, MenuButton.transform.localPosition.y+30);
        }
        
    }

    public Vector2 CaptureButtonPos
    {
        get
        {
            return new Vector2(EnemyKittenHud.transform.localPosition.x + 70, (EnemyKittenHud.transform.localPosition.y - 10));
        }
    }

    #endregion

    #region Actions

    void SquadButtonTapped()
    {
        BFSingleton<BKBattleController>.Instance.SwitchKitten();
    }

    void MenuButtonTapped()
    {
        PauseGame();
    }

    public void CaptureButtonTapped()
    {
        var enemyLevel = Battle.EnemyTeam.CurrentKitten.Level;
        var captured = BFSingleton<BKPlayer>.Instance.HasAKittenOfKind(Battle.EnemyKittenDef);

        if (captured)
            return;

        if (!Battle.CaptureEnabled)
        {
            BFSingleton<BKScenesController>.Instance.OpenKittenTutorialWithText(Language.Get("kBKBattleAngryMessage"), false, null, null);
        }
        else if (Battle.PlayerTeam.MaxKittenLevel < enemyLevel)
        {
            BFSingleton<BKScenesController>.Instance.OpenKittenTutorialWithText(Language.Get("kBKBattleNeedTrainMessage"), false, null, null);
        }
        else
        {
            BFSingleton<BKBattleController>.Instance.ShowKittenCapture();
        }
    }

    public void HandleTap()
    {
        Debug.LogWarning("HandleTap");
        switch (AttackBar.Stop())
        {
            case BKAttackBar.AttackResult.AttackResult_Basic:
                BFSingleton<BKBattleController>.Instance.BasicAttack();
                break;
            case BKAttackBar.AttackResult.AttackResult_Medium:
                BFSingleton<BKBattleController>.Instance.MediumAttack();
                break;

            case BKAttackBar.AttackResult.AttackResult_Strong:
                BFSingleton<BKBattleController>.Instance.StrongAttack();
                break;

            case BKAttackBar.AttackResult.AttackResult_Disabled:
                
                break;
        }
    }

    public void ShowPlayerCatHud()
    {           
        PlayerKittenHud.StopAllActions();
        PlayerKittenHud.RectTransform.anchoredPosition = kBKPlayerKittenHudHiddenPosition;
        var moveByVec = new Vector3(594 - 300, 0, 0);
        PlayerKittenHud.AttachAction(new ActionEaseOut(new ActionMoveBy(moveByVec, 1), 10));
    }

    public void HidePlayerCatHud()
    {
        PlayerKittenHud.StopAllActions();
        PlayerKittenHud.RectTransform.anchoredPosition = kBKPlayerKittenHudPosition;
        var moveByVec = new Vector3(-594 + 300, 0, 0);
        PlayerKittenHud.AttachAction(new ActionMoveBy(moveByVec, 0.25f));
    }

    public void HandlePlayerSteals(uint steal)
    {

        StealLabel.Text = "+" + steal.ToString();
        StealLabel.Color = kBKStealColor;
        StealLabel.RectTransform.localPosition = new Vector2 (PlayerKitten.RectTransform.localPosition.x, kStealOffy);

        var moveUp = new ActionMoveBy(new Vector2(0, kStealAnimy), 0.75f);
        var fadeOut = new ActionFadeOut(0.2f);
        var destruct = new coa4u.BFActionCallBlock<BFUILabel>(StealLabel, label => label.Text = String.Empty);
        StealLabel.StopAllActions();
        StealLabel.AttachAction(new ActionSequence(moveUp, fadeOut, destruct));

    }

    public void HandleOpponentHit(uint totalDamage, bool extra, bool critical)
    {


        float offsetY = kStealOffy;
        float animY = kStealAnimy;
        var critOffset = 10;
        if (extra)
        {
            DamageLabel.Color = kBKExtraColor;
        }
        else if (critical)
        {
            DamageLabel.Color = kBKCritColor;
        }
        else
        {
            DamageLabel.Color = kBKHitColor;
        }

        DamageLabel.Text = totalDamage.ToString();
        DamageLabel.RectTransform.localPosition = new Vector2(OpponentKitten.RectTransform.localPosition.x, offsetY);

        var moveUp = new ActionMoveBy(new Vector2(0, animY), 0.75f);
        var fadeOut = new ActionFadeOut(0.2f);
        var destruct = new coa4u.BFActionCallBlock<BFUILabel>(DamageLabel, label => label.Text = String.Empty);
        DamageLabel.StopAllActions();
        DamageLabel.AttachAction(new ActionSequence(moveUp, fadeOut, destruct));

        if (critical)
        {
            CriticalLabel.Color = kBKCritColor;
            CriticalLabel.Text = Language.Get("kBattleCritical");

            moveUp = new ActionMoveBy(new Vector2(0, animY), 0.75f);
            fadeOut = new ActionFadeOut(0.2f);
            destruct = new coa4u.BFActionCallBlock<BFUILabel>(CriticalLabel, label => label.Text = String.Empty);
            CriticalLabel.RectTransform.localPosition = new Vector2(OpponentKitten.RectTransform.localPosition.x - critOffset, offsetY + critOffset);
            CriticalLabel.StopAllActions();
            CriticalLabel.AttachAction(new ActionSequence(moveUp, fadeOut, destruct));
        }

        if (!extra)
            PlayActionOnOpponentKitten(kBKRecoilAnimation);
    }

    void UpdateStars(uint stars)
    {

        string starAsset;
        if (stars == 3)
            starAsset = "icon_star_gold_lg";
        else if (stars == 2)
            starAsset = "icon_star_silver_lg";
        else
            starAsset = "icon_star_bronze_lg";


        float xOffset = 9;
        float yOffset = 4;

        Star1.AttachAction(new ActionSequence(
            new ActionFadeOut(0.5f),
            new coa4u.BFActionCallBlock<BKSprite>(Star1, sp =>
                {
                    sp.GraphicForActions.color = new Color(1, 1, 1, 0);
                    sp.Position = new Vector2(-(stars - 1) * xOffset, kStarYOffset + (stars - 1) * yOffset);
                    var bfImageSpriteLoader = sp.GetComponent<BFImageSpriteLoader>();
                    bfImageSpriteLoader.AssetName = starAsset;
                    bfImageSpriteLoader.ReloadAsset(null);

                }),
            new ActionFadeIn(0.01f),
            new ActionScaleTo(1.5f, 0.2f),
            new ActionScaleTo(1f, 0.2f)
            ));

        if (stars > 1)
        {
            Star2.AttachAction(new ActionSequence(
                new ActionFadeOut(0.5f),
                new coa4u.BFActionCallBlock<BKSprite>(Star2, sp =>
                    {
                        sp.GraphicForActions.color = new Color(1, 1, 1, 0);
                        sp.Position = new Vector2(((stars - 1) % 2) * xOffset, kStarYOffset + ((stars - 1) % 2) * yOffset);
                        var bfImageSpriteLoader = sp.GetComponent<BFImageSpriteLoader>();
                        bfImageSpriteLoader.AssetName = starAsset;
                        bfImageSpriteLoader.ReloadAsset(null);
                    }),
                new ActionFadeIn(0.01f),
                new ActionScaleTo(1.5f, 0.2f),
                new ActionScaleTo(1f, 0.2f)
                ));
        }
        else
        {
            Star2.AttachAction(new ActionFadeOut(0.5f));
        }

        if (stars > 2)
        {
            Star3.AttachAction(new ActionSequence(
                new ActionFadeOut(0.5f),
                new coa4u.BFActionCallBlock<BKSprite>(Star3, sp =>
                    {
                        sp.GraphicForActions.color = new Color(1, 1, 1, 0);
                        sp.Position = new Vector2((stars - 1) * xOffset, kStarYOffset + (stars - 1) * yOffset);
                        var bfImageSpriteLoader = sp.GetComponent<BFImageSpriteLoader>();
                        bfImageSpriteLoader.AssetName = starAsset;
                        bfImageSpriteLoader.ReloadAsset(null);
                    }),
                new ActionFadeIn(0.01f),
                new ActionScaleTo(1.5f, 0.2f),
                new ActionScaleTo(1f, 0.2f)
                ));
        }
        else
        {
            Star3.AttachAction(new ActionFadeOut(0.5f));
        }
    }

    public BKSprite CreateSpriteAndPlayAnimationWithNameZRandomXY(string spriteName, float w, float h, string animationName, int z, int posx)
    {
        var sprite = CreateSprite(spriteName, w, h, z);
        float x = posx;
        x -= 240;
        x = Battle.IsPlayerTurn ? -x : x;
        x = x - 5 + UnityEngine.Random.Range(0, 11);
        float y = -65 + UnityEngine.Random.Range(0, 41);

        sprite.Position = new Vector2(x, y);
        PlayAnimation(animationName, sprite);

        return sprite;
    }

    public BKSprite CreateSpriteAndPlayAnimation(string spriteName, float w, float h, string animationName, int z)
    {
        var sprite = CreateSprite(spriteName, w, h, z);
        PlayAnimation(animationName, sprite);

        return sprite;
    }

    BKSprite CreateSprite(string spriteName, float w, float h, int z)
    {
        var sprite = BKSprite.SpriteWithName(spriteName, new Color(1, 1, 1, 0));
        sprite.RectTransform.SetParent(MainCanvas.transform, false);
        sprite.RectTransform.sizeDelta = new Vector2(w, h);
        sprite.ScaleX = Battle.IsPlayerTurn ? 1 : -1;

        if (z < 0)
        {
            sprite.transform.SetSiblingIndex(1);
        }

        return sprite;
    }
        

    private BKSprite PlayAnimation(string anim, BKSprite sprite)
    {
		var action = BFSingleton<BFActions>.Instance.ActionWithName(anim, Battle.IsPlayerTurn);
		var destroy = new coa4u.BFActionCallBlock<BKSprite>(sprite, (s, p) => GameObject.Destroy(sprite.gameObject));
		sprite.AttachAction(new ActionSequence(action, destroy));
        return sprite;
    }

    public void ActiveKittenUpdated()
    {
        BKKitten activeKitten = Battle.PlayerTeam.CurrentKitten;
        BKKittenDef kittenDef = activeKitten.Definition;

        PlayerKitten.Position = new Vector2(-400, kBKCatToBottomSpace);
        PlayerKitten.GraphicForActions.transform.localScale = new Vector2(-1f, 1.0f);
        PlayerKitten.Color = Color.white;

        PlayerKitten.ReloadWithName(kittenDef.LargeImageName);

        PlayerKittenHud.Kitten = activeKitten;

        EnergyProgressBar.CurrentProgress = (float)activeKitten.Energy / kBKMaxEnergy;
        activeKitten.OnEnergyChanged += () =>
        {
            EnergyProgressBar.CurrentProgress = (float)activeKitten.Energy / kBKMaxEnergy;
        };


        if (ActiveKittenBread != null)
        {
            GameObject.Destroy(ActiveKittenBread.gameObject);
            ActiveKittenBread = null;
        }

        if (activeKitten.EquippedBread != null)
        {
            var kittenBread = BKSprite.SpriteWithName(activeKitten.EquippedBreadImageName, Color.white);
            kittenBread.RectTransform.SetParent(PlayerKitten.transform, false);
            kittenBread.RectTransform.sizeDelta = new Vector2(BKConstants.KBreadSize, BKConstants.KBreadSize);
            kittenBread.RectTransform.localPosition = new Vector2(kittenDef.BreadX, kittenDef.BreadY);
            ActiveKittenBread = kittenBread;
            
        }

        ShowPlayerCatHud();
        
    }

    public void PlayActionOnOpponentKitten(string actionName)
    {
        OpponentKitten.transform.SetSiblingIndex(3);
        ActiveKitten.transform.SetSiblingIndex(4);
		var action = BFSingleton<BFActions>.Instance.ActionWithName(actionName, !Battle.IsPlayerTurn);

        OpponentKitten.StopAllActions();
        OpponentKitten.AttachAction(action);       
    }

    public void PlayFeedKittenAnimation()
    {
        if (PlayerKitten.Opacity > 0f)
		{
			var action = BFSingleton<BFActions>.Instance.ActionWithName(kFeedKittenAnimation, false, false);
			PlayerKitten.AttachAction(action);
        }
    }

    public void PlayParticlesEffect(GameObject particles, Vector3 pos)
    {
        particles.transform.SetParent(ParticlesCanvas.transform, false);

        float x = pos.x - 240;
        x = Battle.IsPlayerTurn ? -x : x;
        float y = pos.y - 160;

        particles.transform.localPosition = new Vector3(x, y);
    }

    public void PlayParticlesEffectOnPLayerCat(GameObject particles)
    {
        particles.transform.SetParent(ParticlesCanvas.transform, false);

        if (Battle.IsPlayerTurn)
        {
            particles.transform.localPosition = new Vector3(PlayerKitten.RectTransform.localPosition.x, PlayerKitten.RectTransform.localPosition.y, 0);

        }
        else
        {
            particles.transform.localPosition = new Vector3(EnemyKitten.RectTransform.localPosition.x, EnemyKitten.RectTransform.localPosition.y, 0);

        }
    }

    public void ShowEnemyKittenBread()
    {
        BKKittenDef kittenDef = Battle.EnemyTeam.CurrentKitten.Definition;

        var breadType = kittenDef.BreadType;
        var imageName = string.Format("1000_bread_{0}", breadType);

        var kittenBread = BKSprite.SpriteWithName(imageName, Color.white);
        kittenBread.RectTransform.SetParent(EnemyKitten.transform, false);
        kittenBread.RectTransform.sizeDelta = new Vector2(BKConstants.KBreadSize, BKConstants.KBreadSize);
        kittenBread.RectTransform.localPosition = new Vector2(kittenDef.BreadX, kittenDef.BreadY);
    }

    public void ShowCaptureSucceedText()
    {
        BFSingleton<BFSoundPlayer>.Instance.PlayMusicWithName("battle_win");
        BKKittenDef kittenDef = Battle.OpponentKitten.Definition;

        var firstLabel = BFUILabel.LabelWithText(Language.Get("kBKCaptureSucceedFirstLine"), 24, TextAnchor.MiddleCenter);
        firstLabel.Color = Color.white;
        firstLabel.SetShadowColor(Color.black);
        firstLabel.RectTransform.SetParent(MainCanvas.transform, false);
        firstLabel.RectTransform.localPosition = kBKCaptureFirstLineLabelPosition;

        var captureMessage = Language.Get("kBKCaptureSucceedSecondLine");
        var secondLabel = BFUILabel.LabelWithFontAndText("SignikaNegative-Regular", captureMessage, 16, TextAnchor.MiddleCenter);
        secondLabel.Color = Color.white;
        secondLabel.SetShadowColor(Color.black);
        secondLabel.RectTransform.SetParent(MainCanvas.transform, false);
        secondLabel.RectTransform.localPosition = kBKCaptureSecondLineLabelPosition;

        var thirdLabelText = string.Format("{0}!", kittenDef.Name);
        var thirdLabel = BFUILabel.LabelWithText(thirdLabelText, 18, TextAnchor.MiddleCenter);
        thirdLabel.Color = Color.white;
        thirdLabel.SetShadowColor(Color.black);
        thirdLabel.RectTransform.SetParent(MainCanvas.transform, false);
        thirdLabel.RectTransform.localPosition = kBKCaptureThirdLineLabelPosition;

        firstLabel.AttachAction(new ActionSequence(
            new ActionDelay(kBKCaptureInfoDuration),
            new ActionFadeOut(0.25f),
            new coa4u.BFActionCallBlock<BFUILabel>(firstLabel, l => GameObject.Destroy(l.gameObject))
            ));
		secondLabel.AttachAction(new ActionSequence(
            new ActionDelay(kBKCaptureInfoDuration),
			new ActionFadeOut(0.25f),
			new coa4u.BFActionCallBlock<BFUILabel>(secondLabel, l => GameObject.Destroy(l.gameObject))
			));
		thirdLabel.AttachAction(new ActionSequence(
			new ActionDelay(kBKCaptureInfoDuration),
			new ActionFadeOut(0.25f),
			new coa4u.BFActionCallBlock<BFUILabel>(thirdLabel, l => GameObject.Destroy(l.gameObject))
			));

    }

    public void ShowCaptureFailsText()
    {
        BFSingleton<BFSoundPlayer>.Instance.PlaySoundWithName("battle_capture_fail");

        var label = BFUILabel.LabelWithText(Language.Get("kBKCaptureFailsFirstLine"), 20, TextAnchor.MiddleCenter);
        label.Color = Color.white;
        label.SetShadowColor(UnityEngine.Color.black);
        label.RectTransform.SetParent(MainCanvas.transform, false);  
  
        label.RectTransform.localPosition = new Vector2(0, 60);

        label.AttachAction(new ActionSequence(
                new ActionDelay(1.0f),
                new ActionFadeOut(0.25f),
                new coa4u.BFActionCallBlock<BFUILabel>(label, l => GameObject.Destroy(l.gameObject))
            ));
    }

    BKSprite ActiveKittenSprite
    {
        get
        {
            return Battle.IsPlayerTurn ? PlayerKitten : EnemyKitten;
        }
    }

    BKSprite OpponentKittenSprite
    {
        get
        {
            return Battle.IsPlayerTurn ? EnemyKitten : PlayerKitten;
        }
    }

    void BuildSpecialButton()
    {
        SpecialButton.Visible = false;
        var tintWhite = new ActionTintTo(new Vector4(255, 255, 255, 255), 1f);
        var tintGrey = new ActionTintTo(new Vector4(127, 127, 127, 255), 1f);
        SpecialButton.AttachAction(new ActionRepeat(new ActionSequence(tintWhite, tintGrey)));
    }

    #endregion

    #region Buttons

    void BuildSquadButton()
    {
    }

    void BuildMenuButton()
    {
    }

    void BuildCaptureButton()
    {
#if BUILDING_BUTTONS
        if (BFSingleton<BKPlayer>.Instance.HasAKittenOfKind(Battle.EnemyKittenDef))
        {
            CaptureButton.ReloadWithName(kCapturedImage);
        }
        else
        {
            var level = Battle.EnemyTeam.CurrentKitten.Level;
            var imageName = kBKBtnCaptureImage;
            if (Battle.PlayerTeam.MaxKittenLevel < level || !Battle.CaptureEnabled)
            {
                imageName = kBKBtnCaptureBlockedImage;
            }

            CaptureButton.ReloadWithName(imageName);

        }
#endif
    }

    public void HealKitten()
    {
        BFSingleton<BFSoundPlayer>.Instance.PlaySoundWithName("battle_heal");

        BFSingleton<BKBattleController>.Instance.FeedKitten(Battle.ActiveKitten);
    }

    void BuildButtons()
    {
        BuildSquadButton();
        BuildMenuButton();
        BuildCaptureButton();
        BuildSpecialButton();
    }
    #endregion

    #region BG

    void BuildBG()
    {
        BattleBackground.ReloadWithName(BFSingleton<BKPlayer>.Instance.Location.BackgroundImageName);
    }

    #endregion

    #region Kittens

    void BuildEnemyKitten()
    {
        EnemyKitten.ReloadWithName(Battle.EnemyKittenDef.LargeImageName);
        var opponentKittenPosX = 164f;

        EnemyKitten.Position = new Vector2(opponentKittenPosX, kBKCatToBottomSpace);
        if (Battle.Boss)
        {
            var particles = Instantiate(Resources.Load("Particles/" + kBossParticles)) as GameObject;
            particles.transform.SetParent(ParticlesCanvas.transform, false);
            particles.transform.localPosition = new Vector3(EnemyKitten.RectTransform.localPosition.x, EnemyKitten.RectTransform.localPosition.y, 0);
            bossParticles = particles;
        }
        else if (Battle.EnemyKittenDef.Code > 60)
        {
            var particles = Instantiate(Resources.Load("Particles/" + kSpecialParticles)) as GameObject;
            particles.transform.SetParent(ParticlesCanvas.transform, false);
            particles.transform.localPosition = new Vector3(EnemyKitten.RectTransform.localPosition.x, EnemyKitten.RectTransform.localPosition.y, 0);
            bossParticles = particles;
        }
    }

    void BuildKittensHuds()
    {
        EnemyKittenHud.Kitten = Battle.EnemyTeam.CurrentKitten;
    }

    #endregion

    #region Stars

    void BuildStars()
    {
        Battle.OnStarsChanged += StarsChanged;

        var starAsset = "icon_star_bronze_lg";
        var bfImageSpriteLoader = Star1.GetComponent<BFImageSpriteLoader>();
        bfImageSpriteLoader.AssetName = starAsset;
        bfImageSpriteLoader.ReloadAsset(null);

        bfImageSpriteLoader = Star2.GetComponent<BFImageSpriteLoader>();
        bfImageSpriteLoader.AssetName = starAsset;
        bfImageSpriteLoader.ReloadAsset(null);

        bfImageSpriteLoader = Star3.GetComponent<BFImageSpriteLoader>();
        bfImageSpriteLoader.AssetName = starAsset;
        bfImageSpriteLoader.ReloadAsset(null);
    }

    void StarsChanged()
    {
        UpdateStars(Battle.Stars);
    }

    #endregion

    #region BottomHUD

    void BuildBottomHUD()
    {
        AttackBar.Opacity = 0;
    }
    #endregion

    #region Encounter info

    void DisplayEncounterInfo()
    {

        BKKittenDef kittenDef = Battle.OpponentKitten.Definition;

        var firstLineKey = "kBKBattleInfoFirstLine";
        if (Battle.EnemyKittenDef.Code > 60)
            firstLineKey = "kBKBattleInfoElusiveFirstLine";

        var firstLineText = string.Format(Language.Get(firstLineKey), kittenDef.Name);
        BattleIntroFirstLabel.Text = firstLineText;

        var secondLineText = string.Format("({0})", kittenDef.Rarity.Name);
        BattleIntroSecondLabel.Color = kittenDef.Rarity.Color;
        BattleIntroSecondLabel.Text = secondLineText;

        var destroyIntroBackground = new coa4u.BFActionCallBlock<BKSprite>(BattleIntroBG, bg =>
            {
                Destroy(bg.gameObject);
                BFSingleton<BKBattleController>.Instance.FinishedLoadingBattleLayer();
            });

        BattleIntroBG.AttachAction(new ActionSequence(new ActionDelay(kBKBattleIntroDuration), new ActionFadeOut(0.25f), destroyIntroBackground));
        BattleIntroFirstLabel.AttachAction(new ActionSequence(new ActionDelay(kBKBattleIntroDuration), new ActionFadeOut(0.25f)));
        BattleIntroSecondLabel.AttachAction(new ActionSequence(new ActionDelay(kBKBattleIntroDuration), new ActionFadeOut(0.25f)));
    }
    #endregion

    #region UI State

    void EnableHealButton()
    {
        if (Battle.ActiveKitten.IsWounded)
        {
            HealButton.IsEnabled = true;
        }
    }

    void DisableHealButton()
    {
        HealButton.IsEnabled = false;

    }

    public void SpecialButtonTapped()
    {
        BFSingleton<BKBattleController>.Instance.SpecialAttack();
    }

    public void PlayActionOnActiveKitten(string actionName)
    {
        OpponentKitten.transform.SetSiblingIndex(3);
        ActiveKitten.transform.SetSiblingIndex(4);
        var action = BFSingleton<BFActions>.Instance.ActionWithName(actionName, Battle.IsPlayerTurn);
        Debug.Log("PlayActionOnActiveKitten " + action + " Active Kitten " + ActiveKitten);
        ActiveKitten.StopAllActions();
        ActiveKitten.AttachAction(action);
    }

    public void OpenSquad()
    {
        BFSingleton<BKBattleController>.Instance.SwitchKitten();
    }

    public void DisableButtons()
    {
        AttackBar.Disable();

        CaptureButton.IsEnabled = false;
        CaptureButton.StopAllActions();
        var vector = new Vector2(-1f, 1f);//DEFAULT
        CaptureButton.GraphicForActions.rectTransform.localScale = vector;

        DisableHealButton();

        SpecialButton.IsEnabled = false;
        SquadButton.IsEnabled = false;
        MenuButton.IsEnabled = false;
    }

    public void EnableButtons()
    {
        SpecialButton.Visible = (Battle.ActiveKitten.Energy == kBKMaxEnergy);
        SpecialButton.IsEnabled = (Battle.ActiveKitten.Energy == kBKMaxEnergy);
        EnergyProgressBar.color = SpecialButton.Visible ? new Color(1f, 1f, 1f, 0.3f) : Color.white;
        EnergyIcon.Color = SpecialButton.Visible ? new Color(1, 1, 1, 0.3f) : Color.white;

        AttackBar.StartWithSpeed(Battle.PlayerTeam.CurrentKitten.Speed);

        CaptureButton.IsEnabled = (Battle.EnemyOnCaptureThreshold && !BFSingleton<BKPlayer>.Instance.HasAKittenOfKind(Battle.EnemyKittenDef));
        if (CaptureButton.IsEnabled && Battle.PlayerTeam.MaxKittenLevel >= Battle.EnemyTeam.CurrentKitten.Level && Battle.CaptureEnabled)
        {
            CaptureButton.StopAllActions();
            CaptureButton.AttachAction(new ActionRepeat(new ActionSequence(
                    new ActionScaleTo(new Vector2(-1.25f, 1.25f), 0.4f),
                    new ActionScaleTo(new Vector2(-0.9f, 0.9f), 0.4f))));
        }
        if (BFSingleton<BKPlayer>.Instance.HasAKittenOfKind(Battle.EnemyKittenDef))
        {
            CaptureButton.IsEnabled = true;
        }
        EnableHealButton();

        
        SquadButton.IsEnabled = true;
        MenuButton.IsEnabled = true;




        BottomHudBackground.StopAllActions();
    }
    #endregion
}
