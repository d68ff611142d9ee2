using System.Collections;
using UnityEngine;

// Use this abstract class to load any asset from your asset bundles.
public abstract class BFAssetLoader<T> : MonoBehaviour where T : Object
{
    /// <summary>
    /// Is this a dynamic asset? If so, loading must be started by other classes.
    /// </summary>
    public bool DynamicAsset = false;

    public int Version = 1;
    /// <summary>
    /// The name of the bundle in the servers.
    /// </summary>
    public string AssetName = "sprite_name";
	
    protected T TheAsset;

    protected bool IsLoadingAsset { get; set; }
    protected bool IsReLoadingAsset { get; set; }
    protected bool IsForceLoadingAsset { get; set; }


    protected void Start() {
        if(!DynamicAsset) 
            StartCoroutine(LoadAsset());
    }

    public void ReloadAsset(System.Action executeWhenFinished = null) {
        StartCoroutine(WaitUntilIdleThenReloadAsset(executeWhenFinished));
    }

    IEnumerator WaitUntilIdleThenReloadAsset(System.Action executeWhenFinished = null) {
        while (this.IsLoadingAsset) {
            yield return null;
        }

        this.IsReLoadingAsset = true;
		
		StartCoroutine(this.LoadAsset());

        while (this.IsLoadingAsset) {
            yield return null;
        }

        this.IsReLoadingAsset = false;

        if (executeWhenFinished != null) {
            executeWhenFinished();
        }
    }

    /// <summary>
    /// Apply the loaded asset to the component.
    /// </summary>
    protected abstract void SetLoadedAssetIntoComponent(T asset);

    /// <summary>
    /// Override this method and implement all stuff you need to do before the asset is loading. Ex: turn ui button off.
    /// </summary>
    protected abstract void AboutToLoadAsset();

    private void LoadAssetFromDisk()
    {
        BFAssetBundleLoader loader = new BFAssetBundleLoader();
        loader.LoadBundleFromDisk<T>(AssetName);
        this.TheAsset = (T)GameObject.Instantiate(loader.Obj);
        this.SetLoadedAssetIntoComponent(this.TheAsset);
    }
    /// <summary>
    /// Load the asset
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadAsset()
    {
        this.AboutToLoadAsset();

        this.IsLoadingAsset = true;

        BFAssetBundleLoader assetBundleLoader = new BFAssetBundleLoader();
        yield return StartCoroutine(assetBundleLoader.LoadBundle<T>(AssetName, Version));

        if (assetBundleLoader.Obj != null)
        {
            this.TheAsset = (T)GameObject.Instantiate(assetBundleLoader.Obj);
            SetLoadedAssetIntoComponent(this.TheAsset);
        }
        
        this.IsLoadingAsset = false;
	}
}
