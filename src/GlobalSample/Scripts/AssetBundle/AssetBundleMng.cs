/*
 * Caches asset bundles downloaded with WWW in a static dictionary keyed by the lowercased bundle
 * file name without its extension. LoadBundle is a coroutine that builds a platform-specific URL,
 * waits for the download and stores the result. The other methods look bundles up by that key
 * through Find, so they return null or do nothing until loading has finished. Unload calls free a
 * bundle's contents but keep its cache entry, while Destroy calls also dispose the WWW and drop
 * the entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Bundle
{
	public int removeCount = 0;
	public bool refered = false;
	public WWW w;
}

public class AssetBundleMng {
    private static Dictionary<string, Bundle> m_dicData = new Dictionary<string, Bundle>();

	public static string GetAssetBundlePath()
	{
	   string path = string.Empty;

		{
			// Android reads from inside the APK, so it needs the jar:file scheme; other platforms
			// use a plain file URL, and platforms without a case below get only this prefix.
			if(Application.platform == RuntimePlatform.Android)
				path = "jar:file://";
			else
				path = "file://";
		}

        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                path += Application.dataPath;
                path += "/Raw/";
                break;
            case RuntimePlatform.Android:
                path += Application.dataPath;
                path += "!/assets/";
                break;
            case RuntimePlatform.WindowsPlayer:
                string str = Application.dataPath;
                int index = str.LastIndexOf("/");
                path += str.Substring(0, index);
                path += "/Assets/";
                break;
            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.OSXEditor:
                path += Application.dataPath;
                path += "/StreamingAssets/";
                break;
        }

		return path;
	}

    public static IEnumerator LoadBundle(string bundlename)
    {
		// The cache key drops everything from the last dot, so Cars.unity3d is found as cars; the
		// name must contain a dot or Remove throws. A cached bundle ends the coroutine without
		// yielding.
		Bundle bundle = Find(bundlename.Remove(bundlename.LastIndexOf(".")));

		if(bundle == null)
		{
			string bundlepath = GetAssetBundlePath();
			bundlepath += bundlename;

			bundle = new Bundle();
            bundle.w = new WWW(bundlepath);
			// The bundle is cached only after the download finishes, so Find never returns one
			// still in progress.
			yield return bundle.w;

            int index = bundlename.LastIndexOf(".");
            bundlename = bundlename.Remove(index);
      		bundlename = bundlename.ToLower();

            // Add keeps the first entry stored under a key and ignores later ones.
            Add(bundlename, bundle);
        }
    }
	
    private static void Add(string name, Bundle bundle)
    {
        if (!m_dicData.ContainsKey(name))
        {
            m_dicData.Add(name, bundle);
        }
    }

    private static Bundle Find(string bundlename)
    {
		// Lowercasing makes every lookup case-insensitive, matching the keys written by
		// LoadBundle.
		bundlename = bundlename.ToLower();
		
		if (m_dicData.ContainsKey(bundlename))
			return m_dicData[bundlename];
		
		return null;           
    }

    /// <summary>
    /// The entry stays cached, so a later LoadBundle of this name will not download it again.
    /// </summary>
    public static void UnloadBundle(string bundlename, bool unloadall)
    {
        Bundle bundle = Find(bundlename);
        if (bundle != null)
        {
            if (bundle.w.assetBundle != null)
            {
                bundle.w.assetBundle.Unload(unloadall);
            }
        }
    }
  	public static void UnloadAllBundle(bool unloadall)
    {
		foreach (Bundle bundle in m_dicData.Values)
		{
			if (bundle != null)
			{
            	if (bundle.w.assetBundle != null)
            	{
                	bundle.w.assetBundle.Unload(unloadall);
            	}
			} 
        }
    }
	
	public static void DestroyBundle(string bundlename)
    {
        Bundle bundle = Find(bundlename);
        if (bundle != null)
        {
            if (bundle.w.assetBundle != null)
            {
				bundle.w.assetBundle.Unload(true);
            }
			bundle.w.Dispose();
            m_dicData.Remove(bundlename.ToLower());
        }
    }

    public static void DestroyAllBundle()
    {
        foreach (Bundle bundle in m_dicData.Values)
        {
			if (bundle != null)
			{
            	if (bundle.w.assetBundle != null)
            	{
               	 	bundle.w.assetBundle.Unload(true);
            	}
				bundle.w.Dispose();
        	}
		}
		
        // Clearing after the loop avoids changing the dictionary while it is enumerated.
        m_dicData.Clear();
		Debug.Log("DestroyAllBundle");
    }

    public static Object LoadAsset(string bundlename, string assetname)
    {
        Bundle bundle = Find(bundlename);
        if (bundle != null)
        {
            if (bundle.w.assetBundle != null)
            {
				Object loadobject = bundle.w.assetBundle.Load(assetname);
				if(loadobject == null)
				{
                	ClientMain.DebugMsg(assetname + " Asset Load Fail");
				}
                return loadobject;
            }
        }
        return null;
    }
	
	public static Object [] LoadAllAsset(string bundlename)
    {
        Bundle bundle = Find(bundlename);
        if (bundle != null)
        {
            if (bundle.w.assetBundle != null)
            {
                Object [] loadobject = bundle.w.assetBundle.LoadAll();
                // An empty result is returned as null, the same as a missing bundle.
                if(loadobject != null && loadobject.Length > 0)
                {
                  return loadobject;
                }
            }
        }
        return null;
    }
}
