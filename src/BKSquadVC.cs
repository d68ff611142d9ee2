/*
 * The squad screen fills one table with the player's kittens followed by the kitten kinds the
 * player owns none of. A row below Kittens.Count is bound as an owned kitten, and any later row
 * indexes KittenDefs after subtracting that count. Start builds and sorts both lists before the
 * table needs cells. Cells get references to the same lists plus callbacks that change the team
 * and reload the table. Close will not dismiss the screen while the team is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

using BFSerialization;
using coa4u;

public class BKSquadVC : BFUIViewController, Tacticsoft.ITableViewDataSource
{
    [SerializeField]
    private Text CaughtValueLabel;
    [SerializeField]
    private Tacticsoft.TableView KittensTableView;
    public Transform FirstKittenTransform;
    /// <summary>
    /// These lists are shared by reference with every cell.
    /// </summary>
    List<BKKitten> Kittens;
    List<BKKittenDef> KittenDefs;
    /// <summary>
    /// Only used to give created cells distinct names.
    /// </summary>
    int NumInstancesCreated = 0;

    protected override void Start ()
	{
		base.Start();
        KittensTableView.dataSource = this;

        // A new list, so sorting here leaves the player's own collection order untouched.
        Kittens = new List<BKKitten>(BFSingleton<BKPlayer>.Instance.KittensArray);
        UpdateKittens();

        // Only kinds the player has none of are kept.
        KittenDefs = BFGameObjectDef.AllDefinitions<BKKittenDef>().FindAll(
                                                                           delegate (BKKittenDef kittenDef) {
                                                                               return !BFSingleton<BKPlayer>.Instance.HasAKittenOfKind(kittenDef);
                                                                           }
                                                                           );
        BKPlayer player = BFSingleton<BKPlayer>.Instance;
        // Seen kinds come before unseen ones. Within each group, the comparator returns -1 when
        // k2's rarity ranks above k1's and 1 otherwise, including for equal rarities.
        KittenDefs.Sort( delegate (BKKittenDef k1, BKKittenDef k2) {
            var seenk1 = player.HasSeenKitten(k1);
            var seenk2 = player.HasSeenKitten(k2);

            if (seenk1 && !seenk2) { return -1; }
            if (!seenk1 && seenk2) { return 1; }

            if (k2.Rarity.IsMoreImportantThanRarity(k1.Rarity))
            {
                return -1;
            }
            else
            {
                return 1;
            }
        });

        // Runs once a second, starting after a 1s delay. It reads each kitten's HitPoints and
        // discards the value.
        InvokeRepeating("UpdateKittensHP", 1f, 1f);

        var kittenDefsCount = BFGameObjectDef.AllDefinitions<BKKittenDef>().Count;
        // Shown as owned kittens over total kinds, for example 12/40.
        CaughtValueLabel.text = string.Format("{0}/{1}", Kittens.Count, kittenDefsCount);
        BuildPlayerHud();
		CheckTutorials ();
	}

    public Vector2 FirstKittenPosition
    {
        get { return new Vector2( FirstKittenTransform.position.x + 50, FirstKittenTransform.position.y - 180 ); }
    }

    void CheckTutorials()
	{
        // Only one tutorial event is handled per entry. The second also needs the location with
        // definition code 25 to be unlocked.
        if (BFSingleton<BKTutorial>.Instance.ShouldProcessEvent(BKTutorial.BKTutorialEvent.BKTutorialEvent_enterSquad))
        {
            BFSingleton<BKTutorial>.Instance.ProcessEvent(BKTutorial.BKTutorialEvent.BKTutorialEvent_enterSquad);
        }
        else if (BFSingleton<BKTutorial>.Instance.ShouldProcessEvent(BKTutorial.BKTutorialEvent.BKTutorialEvent_enterSquad_2) &&
                 BFSingleton<BKPlayer>.Instance.HasUnlockedLocation(BFGameObjectDef.DefinitionWithCode<BKLocationDef>(25)))
        {
            BFSingleton<BKTutorial>.Instance.ProcessEvent(BKTutorial.BKTutorialEvent.BKTutorialEvent_enterSquad_2);
        }
	}

    void BuildPlayerHud()
    {
        // The HUD prefab is created from Resources under this object's Canvas. Zero offsets make
        // its edges sit on its anchors.
        var res = (GameObject)Resources.Load("BKPlayerHud", typeof(GameObject));
        var hud = (GameObject)Instantiate(res);
        var myCanvas = gameObject.GetComponent<Canvas>();
        hud.transform.SetParent(myCanvas.transform);
        var t = hud.GetComponent<RectTransform>();
        t.localPosition = new Vector3(0,0,0);
        t.localScale = new Vector3(1,1,1); 
        t.offsetMax = Vector2.zero;
        t.offsetMin = Vector2.zero;
    }
    
    void UpdateKittensHP()
    {
        foreach(var kitten in Kittens)
        {
            var hp = kitten.HitPoints;
            BFDebug.NotUsed(hp);
        }
    }
    
    void UpdateKittens()
    {
        var player = BFSingleton<BKPlayer>.Instance;
        var playerTeam = player.Team;
        // Team members come first, in team order. Then higher-importance rarities come first, and
        // within one rarity the higher level comes first.
        Kittens.Sort( delegate (BKKitten k1, BKKitten k2) {
            var inTeam1 = playerTeam.ContainsKitten(k1);
            var inTeam2 = playerTeam.ContainsKitten(k2);

            if(inTeam1 && inTeam2)
            {
                if (playerTeam.Kittens.IndexOf(k1) < playerTeam.Kittens.IndexOf(k2))
                { 
                    return -1; 
                } 
                else
                {
                    return 1;
                }
            }
            else if(inTeam1 && !inTeam2)
            {
                return -1;
            }
            else if(inTeam2 && !inTeam1)
            {
                return 1;
            }
            else if (k1.Rarity.RarityType == k2.Rarity.RarityType)
            {
                return k2.Level.CompareTo(k1.Level);
            }
            else if (k1.Rarity.IsMoreImportantThanRarity(k2.Rarity))
            {
                return -1;
            }
            else
            {
                return 1;
            }
        });
    }

    BKKitten KittenAtIndex(int index)
    {
        // An index past the owned kittens returns null, which tells the caller to show a kind
        // instead.
        if (index >= Kittens.Count)
        {
            return null;
        }
        return Kittens[index];
    }

    BKKittenDef KittenDefAtIndex(int index)
    {
        var kittensCount = Kittens.Count;

        // With 10 owned kittens, row 13 maps to KittenDefs[3].
        return KittenDefs[index - kittensCount];
    }

    void AddKittenToTeam(BKKitten kitten)
    {
        BFSingleton<BKPlayer>.Instance.Team.AddKitten(kitten);
        // Reloading rebinds the visible cells so their Add and Remove buttons match the new team.
        // The list is not re-sorted here.
        KittensTableView.ReloadData();
    }

    void RemoveKittenFromTeam(BKKitten kitten)
    {
        BFSingleton<BKPlayer>.Instance.Team.RemoveKitten(kitten);
        KittensTableView.ReloadData();
    }

    public override void Close()
    {
		// With no kittens in the team, the screen stays open and a tutorial message is shown
		// instead.
		if (BFSingleton<BKPlayer>.Instance.Team.Kittens.Count == 0) {
			BFSingleton<BKScenesController>.Instance.OpenKittenTutorialWithText (Language.Get("kSquadWithoutKittensText"), false);
		} else {
			base.Close();
		}
    }
    
    #region BFTableViewCotroller methods

    public int GetNumberOfRowsForTableView(Tacticsoft.TableView tableView)
    {
        // The row count is the number of kitten definitions, not the sum of the two lists.
        return BFGameObjectDef.AllDefinitions<BKKittenDef>().Count;
    }
    
    public float GetHeightForRowInTableView(Tacticsoft.TableView tableView, int row)
    {
        return 140f;
    }
    
    public Tacticsoft.TableViewCell GetCellForRowInTableView(Tacticsoft.TableView tableView, int row)
    {
        // Callbacks and list references are wired only when a cell is created, and they carry over
        // when the cell is reused.
        BKSquadKittenCell cell = tableView.GetReusableCell("BKSquadKittenCell") as BKSquadKittenCell;
        if (cell == null)
        {
            var res = (GameObject)Resources.Load("BKSquadKittenCell", typeof(GameObject));
            var go = (GameObject)Instantiate(res);
            cell = go.GetComponent<BKSquadKittenCell>();
			cell.name = "BKSquadKittenCell_" + (++NumInstancesCreated);
            
            cell.KittenDefs = KittenDefs;
            cell.Kittens = Kittens;

            cell.AddToTeamBlock = delegate (BKKitten k) {
                AddKittenToTeam(k);
            };
            
            cell.RemoveFromTeamBlock = delegate (BKKitten k) {
                RemoveKittenFromTeam(k);
            };
            
            cell.UpdateAfterKittenDetailsBlock = delegate {
                KittensTableView.ReloadData();
            };

            // FixSize runs twice, 0.01s and 0.05s after creation, and reads the cell's
            // RectTransform size each time.
            cell.Invoke("FixSize", 0.01f);
            cell.Invoke("FixSize", 0.05f);
        }
        
        var k = KittenAtIndex(row);
        if(k != null)
        {
            cell.UpdateWithKitten(k);
        }
        else
        {
            var kd = KittenDefAtIndex(row);
            cell.UpdateWithKittenDef(kd);
        }
        
        return cell;
    }

    #endregion
}
