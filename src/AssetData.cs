using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

//These are simply data containers for ResourceManager
public class AssetData
{
	/// <summary>
	/// Static total of bundle LoadAsset time across all instances; nothing here resets it.
	/// </summary>
	static public   float          s_fullLoadTime = 0;

	public          bool           m_fullyPathed = false;

	public          string         m_assetPathStr = string.Empty;
	public          string         m_bundleName = string.Empty;
	public          object         m_asset = null;       // enough information to load it
	public          GameObject     m_instantiated = null;// instantiated GOs (if GO)
	public          AssetBundle    m_assetBundle;        // new: wait until end of load to unload AssetBundle

	int             _mRefCount = 0;

	/*
	   Provide enough information that we can page out assets later (Resource or not)
	 */
	Dictionary<string, Object> _mSubAssets = new Dictionary<string, Object>();

	public                              AssetData()
	{
	}

    public void Unload()
	{
		// Only lowers the count; nothing is freed and there is no check against going below zero.
		_mRefCount--;
	}

	/// <summary>
	/// Order matters. The sub-asset is unloaded while m_assetBundle is still set, so bundle assets
	/// are skipped. Unload(true) then frees them with the bundle, and Init readies this object for
	/// reuse. _mRefCount is not reset.
	/// </summary>
	public void GetRidOfEverything()
	{
		if (m_instantiated != null)
		{
			Object.Destroy(m_instantiated);
		}

		UnloadSubAsset(m_asset);
		if (m_assetBundle != null)
		{
			m_assetBundle.Unload(true);
		}
		Init();
	}

	public Object LoadSubAsset(string assetPathStr)
	{
		if (m_assetBundle != null)
		{
			// Bundles are looked up by the last path segment, e.g. "ui/icons/star" gives "star".
			// Without a '/', the index is -1 and the whole string is used.
			int backslash = assetPathStr.LastIndexOf("/");
			string assetName = assetPathStr.Substring(backslash + 1);

			Object asset = null;
			var timeStart = Time.realtimeSinceStartup;

			asset = m_assetBundle.LoadAsset(assetName);

			var timeEnd = Time.realtimeSinceStartup;
			s_fullLoadTime += timeEnd - timeStart;

			// All assets in AssetBundle are pinned in memory
			return asset;
		}
		else
		{
			// Resource.Load() assets are never in memory until demanded
			return Resources.Load(assetPathStr);
		}
	}

	public void UnloadSubAsset(object oAsset)
	{
		// Assets in an AssetBundle are unloaded when you call UnloadBundles
		//   and not individually. This is important since otherwise you could not
		//   Unload the individual portions of the Bundle. DO NOT UnloadAsset.
		// Prefabs were more simple to freak out about. But as 3rd Person Demo proves,
		//   memory is not recovered unless UnloadUnusedAssets is called.
		// PrefabAsGO was only instantiated, no data loaded
		if (m_assetBundle == null && oAsset != null && oAsset.GetType() != typeof(GameObject))
		{
			Object unityAsset = oAsset as Object;
			if (unityAsset != null)
			{
				_1A25B0A83.T_EF48DC26.Msg("Unload " + unityAsset.name + " " + unityAsset.GetType().ToString());
				Resources.UnloadAsset(unityAsset);
			}
		}
	}

                        /*
                           This object can reused (recycled) be stowing it to the pool. You have to reset it.
                         */
	public void Init()
	{
		m_assetPathStr = string.Empty;
		m_bundleName = string.Empty;
		m_instantiated = null;
		m_asset = null;
		m_assetBundle = null;
		m_fullyPathed = false;
		_mSubAssets.Clear();
	}

	/*
	    Fill in details from ResourcePath converting the asset's name to a path
	    We don't include specifier for extensions or making this asset an
	    Prefab/Texture/etc. That's for the person invoking ResourceManager.
	 */
	public void CreateFrom(T_317B260D.LoadRequest info)
	{
		m_assetPathStr = info.m_assetPathStr;
		m_instantiated = null;
		m_asset = null;
		m_assetBundle = null;
		// m_bundleName is left as it was, unlike in Init.
		m_fullyPathed = info.m_pathSpecified;
		_mSubAssets.Clear();
	}

    public void Ref()
    {
        _mRefCount++;
    }


    string constructAssetName()
    {
        // always by assumption (prefabs etc should use this for their name)
        return m_assetPathStr.Substring(m_assetPathStr.LastIndexOf("/") + 1);
    }

    string constructAssetNameNoExt()
    {
        string s = constructAssetName();
        if (s.Contains("."))
        { // we may have extension to dismember
            // Cuts at the first '.', so "fx.big.prefab" becomes "fx".
            s = s.Substring(0, s.IndexOf("."));

        }
        return s;
    }

    string constructAssetPathStrNoExt()
    {
        string s = m_assetPathStr;
        // The first '.' anywhere counts, including one inside a folder name.
        if (s.Contains(".")) // we may refer this by fully qualified with extension
        {
            s = s.Substring(0, s.IndexOf("."));
        }
        return s;
    }

    public T Deserialize<T>() where T : class
	{
		return Deserialize() as T;
	}

    public object Deserialize()
    {
		if(m_asset == null)
		{
			return null;
		}

		// ".et.bytes" files skip the binary path and are read as JSON text below.
		if(m_assetPathStr.EndsWith(T_317B260D.PROTOBUF_POSTFIX) || m_assetPathStr.EndsWith("bytes"))
		{
			if(!m_assetPathStr.EndsWith(".et.bytes"))
			{
				byte[] asset_bytes = null;

				TextAsset byte_text_asset = m_asset as TextAsset;
				if(byte_text_asset != null)
				{
					asset_bytes = byte_text_asset.bytes;
				}
				else
				{
					asset_bytes = m_asset as byte[];
				}

				if(asset_bytes != null)
				{
					// The asset is released once read, so a second Deserialize call returns null.
					m_asset = null;
					return T_E1035FC4.DeserializeFromBytes(asset_bytes);
				}

				// A bytes path whose asset is neither TextAsset nor byte[] returns null without
				// trying JSON.
				return null;
			}
		}

		string json_string = null;

		TextAsset json_text_asset = m_asset as TextAsset;
		if(json_text_asset != null)
		{
			json_string = json_text_asset.text;
		}
		else
		{
			json_string = m_asset as string;
		}

		if(json_string != null)
		{
			m_asset = null;
			return _169E4A3E.T_637DB83B.DeserializeJsonObject(json_string);
		}

		return null;
    }

	/// <summary>
	/// Ignores the path and changes no field, unlike Deserialize.
	/// </summary>
	public static object DeserializeProto(object oAsset)
	{
		byte[] asset_bytes = null;

		TextAsset byte_text_asset = oAsset as TextAsset;
		if(byte_text_asset != null)
		{
			asset_bytes = byte_text_asset.bytes;
		}
		else
		{
			asset_bytes = oAsset as byte[];
		}

		if(asset_bytes != null)
		{
			return T_E1035FC4.DeserializeFromBytes(asset_bytes);
		}

		return null;
	}


	public GameObject InstantiatedGO
	{
		get { return m_instantiated; }
	}

	public int RefCount
	{
		get { return _mRefCount; }
	}
}
