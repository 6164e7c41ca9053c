using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads each asset bundle from the streaming assets folder once and its assets by name.
/// </summary>
public class AssetBundleManager
{
    public static AssetBundleManager Instance { get; } = new AssetBundleManager();

    private readonly Dictionary<AssetBundleNames, AssetBundle> m_Bundles = new Dictionary<AssetBundleNames, AssetBundle>();

    /// <summary>
    /// Null when the bundle has no asset of that name.
    /// </summary>
    public T LoadAsset<T>(AssetBundleNames bundleName, string assetName) where T : Object
    {
        AssetBundle bundle;
        if (!m_Bundles.TryGetValue(bundleName, out bundle))
        {
            bundle = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, bundleName.ToString()));
            m_Bundles.Add(bundleName, bundle);
        }
        return bundle.LoadAsset<T>(assetName);
    }
}
