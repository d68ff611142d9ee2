/*
 * Exposes the app's bundle version string, reading a new CurrentBundleVersion on every access.
 */
using System;
using UnityEngine;


public class BKBundleVersion : BFSingleton<BKBundleVersion>
{
    public string Version
    {
        get
        {
            var cbv = new CurrentBundleVersion();
            return cbv.version;
        }
    }
}
