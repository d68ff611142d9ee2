/*
 * First-time character choice: each select method records a gender on the player and closes the
 * view, while LoadGame authenticates with the cloud delegate and then loads a save with its UI.
 */
using UnityEngine;

public class BKFTCharacterSelectionVC : BFUIViewController
{
    public void SelectMale()
    {
        BFSingleton<BKPlayer>.Instance.SelectMaleCharacter();
        this.Close();
    }

    public void SelectFemale()
    {
        BFSingleton<BKPlayer>.Instance.SelectFemaleCharacter();
        this.Close();
    }

    public void LoadGame()
    {
        BFSingleton<BKGoogleCloudDelegate>.Instance.Authenticate(delegate
		{
			BFSingleton<BKGoogleCloudDelegate>.Instance.LoadFromCloudWithUI(null, null);
        }, null);
    }

}
