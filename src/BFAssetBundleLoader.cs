/*
 * Loads one asset of type T and leaves it in Obj instead of returning it, so callers read Obj
 * after LoadBundleFromDisk returns or after the LoadBundle coroutine ends. It first tries
 * Resources under "HD/". If that gives null, it downloads the bundle or takes it from the cache,
 * retrying every two seconds until a request ends without error. It then loads the named asset and
 * unloads the bundle. download is instance state that the retries share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BFAssetBundleLoader
{
    private string urlFormat = @"https://bundles.example/{0}_{1}.unity3d";
    
    private string platformSufixHD = "Android_HD";
    private string platformSufixSD = "Android_SD";
    public UnityEngine.Object Obj;
    public WWW download;

    
    public BFAssetBundleLoader()
    {
    }

    public void LoadBundleFromDisk<T>(string assetName) where T : UnityEngine.Object
    {
        // Obj is null when nothing exists at that path, and LoadBundle tests exactly that to
        // decide whether to go to the network.
        Obj =  Resources.Load("HD/" + assetName, typeof(T));
    }

    public IEnumerator LoadBundle<T>(string assetName, int version) where T : UnityEngine.Object
    {
        this.LoadBundleFromDisk<T>(assetName);
        
        if (this.Obj == null)
        {
            Debug.Log("ASSET BEING LOADED FROM WEB Or Cache!: "+ assetName);   
            
            string url = "the url "+ assetName;

            // Each attempt disposes the previous request before making a new one, and the loop
            // ends only when a request completes with a null error.
            do
            {
                if (this.download != null)
                {
                    this.download.Dispose();
                }
                if (Caching.enabled)
                {
                    // Waits one frame at a time, because LoadFromCacheOrDownload is called only
                    // once the cache reports ready.
                    while (!Caching.ready)
                    {
                        yield return null;
                    }
                    // version is passed along, so a cached copy stored under another version
                    // number is downloaded again.
                    this.download = WWW.LoadFromCacheOrDownload(url, version);
                }
                else {
                    this.download = new WWW(url);
                }
                yield return this.download;

                if(this.download.error != null)
                {
                    Debug.Log(this.download.error);
                    yield return new WaitForSeconds(2.0f);
                }

            } while (this.download.error != null);
            
            AssetBundle assetBundle = download.assetBundle;
            this.download.Dispose();
            this.download = null;

            
            this.Obj = assetBundle.LoadAsset(assetName, typeof (T));

            // Unload(false) frees the bundle but keeps objects already loaded from it alive, Obj
            // included.
            assetBundle.Unload(false);
        }
    }

}
