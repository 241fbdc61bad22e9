/*
 * Keeps an ordered list of the story items the player currently holds and shows each one's texture
 * in a fixed row of slots in a grid. Each game-state value change reaches ItemChanged through
 * OnVariableChange, and ItemChanged adds or removes entries by owner. Each added entry has its
 * texture bundle loaded asynchronously, and the InventoryArtLoaded callback stores the texture and
 * calls UpdateTextures. UpdateTextures maps list index i to slot i, opens the window when the list
 * has items and closes it when empty. Newly filled slots stay transparent until Update sees that
 * the loading window has closed.
 */
using UnityEngine;
using System.Collections.Generic;


public class InventorySlotWindow : T_D25B278 
{
	public UIGrid m_grid;
	public UITexture[] m_inventoryTextures;
	
	
	private bool waitingOnLoading = false;
	/// <summary>
	/// List order is slot order, so entry i is drawn in m_inventoryTextures[i]; entries past the
	/// slot count are kept but not drawn.
	/// </summary>
	private List<InventoryObj> inventory = new List<InventoryObj>();
	
	/// <summary>
	/// Pairs a story item with its loaded texture and the bundle holder it came from; Name is the
	/// key ItemIndexInCurrentInventory matches on.
	/// </summary>
	public class InventoryObj
	{
		public Core.StoryData.StoryItem m_item;
		public Texture m_texture;
		public T_A657315E m_bundle;
		
		public InventoryObj (Core.StoryData.StoryItem _item) 
		{
			m_item = _item;
		}

		public string Name
		{
			get 
			{ 
				if (m_item != null)
					return m_item.nodeName;
				else 
					return string.Empty;
			}
		}

		public string TextureName
		{
			get
			{
				if (m_item != null)
					return m_item.textureName;
				else
					return string.Empty;
			}
		}

		/// <summary>
		/// Unity's AssetBundle.Unload(true) also destroys assets loaded from the bundle, so the
		/// texture reference is cleared as well; after this Name and TextureName return empty
		/// strings.
		/// </summary>
		public void Unload ()
		{
			m_item = null;
			m_texture = null;

			if (m_bundle != null && m_bundle.assetBundle != null)
			{
				m_bundle.assetBundle.Unload(true);
				m_bundle.assetBundle = null;
			}
			m_bundle = null;
		}
	}

	
	public override void Awake ()
	{
		base.Awake ();
		// Every slot starts hidden and textureless, so UpdateTextures treats the first texture put
		// into a slot as new and fades it in.
		for(int i=0;i<m_inventoryTextures.Length;i++)
		{
			m_inventoryTextures[i].mainTexture = null;
			m_inventoryTextures[i].gameObject.SetActive(false);
		}
		
		T_A6E913D1.Instance.m_gameStateManager.OnValueChange += OnVariableChange;
	}

	public void Update()
	{
		if (waitingOnLoading)
		{
			if (!T_E7B3064D.Singleton.IsWindowOpen("LoadingWindow"))
			{
				// Bounded by both lengths, e.g. 5 slots and 2 items set alpha 1 on slots 0 and 1
				// only.
				for (int i = 0; i < m_inventoryTextures.Length && i < inventory.Count; i++)
				{
					m_inventoryTextures[i].alpha = 1.0f;
				}
				waitingOnLoading = false;
			}
		}
	}

	/// <summary>
	/// Linear search by exact name; returns the first match, or -1 when no entry has that name.
	/// </summary>
	public int ItemIndexInCurrentInventory (GameStateItemModel _item)
	{	
		for (int i = 0; i < inventory.Count; i++)
		{
			if (inventory[i].Name.Equals(_item.Name()))
			{
				return i;
			}
		}
		return -1;
	}

	public void ItemChanged(GameStateItemModel _item)
	{
		int itemIndex = ItemIndexInCurrentInventory (_item);

		// The owner string is lowercased and checked for "chloe", except when the episode number
		// is 4, where it is checked for "max"; e.g. owner "Chloe" outside episode 4 gives "chloe"
		// and the item belongs here.
		bool needToAdd = ((T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber != 4 && _item.CurrentOwner ().ToLowerInvariant ().Contains ("chloe")) 
						  || 
						  (T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber == 4 && _item.CurrentOwner ().ToLowerInvariant ().Contains ("max")));

		if (needToAdd)
		{
			// A repeat notification for an item already listed does nothing, so each texture is
			// requested once per add.
			if (itemIndex < 0)
			{
				InventoryObj inventoryItem = new InventoryObj(_item.storyItem);
				inventory.Add(inventoryItem);
				// Slots are refreshed by the load callback, not here; an item with no texture name
				// starts no load, so the slots stay as they are until the next UpdateTextures
				// call.
				LoadTexture(inventoryItem);
			}
		}
		else 
		{
			if (itemIndex >= 0)
			{
				inventory[itemIndex].Unload();
				// Later entries shift down one index, and UpdateTextures then reassigns every slot
				// to match.
				inventory.RemoveAt(itemIndex);

				UpdateTextures();	
			}
		}
	}

	void LoadTexture (InventoryObj _item)
	{	
		T_A657315E bundle = new T_A657315E();
		// The holder is attached before the load starts so the callback can store the loaded
		// AssetBundle in it.
		_item.m_bundle = bundle;
		
		string textureName = _item.TextureName;
		
		bundle.bundleName = "Inventory/" + textureName + T_317B260D.BUNDLE_POSTFIX;
		
		// The bundle name is built even for an empty texture name, but only a non-empty name
		// starts a load.
		if (!string.IsNullOrEmpty(textureName))
		{
			SimpleBundleLoader.LoadDLCBundle(bundle.bundleName, InventoryArtLoaded, _item);
		}
		else
		{
			_item.m_texture = null;
		}
	}

	/// <summary>
	/// Load callback for LoadDLCBundle; the InventoryObj arrives as the user object. It returns
	/// true on every path.
	/// </summary>
	public bool InventoryArtLoaded(AssetBundle _bundle, object _userObject)
	{
		InventoryObj item = _userObject as InventoryObj;

		// On a failed load, an entry already removed from the list has its holder released, while
		// an entry still listed stays with a null texture.
		if (_bundle == null || item == null)
		{
			if (item != null)
			{
				if (!inventory.Contains(item))
				{
					item.Unload();
				}
				else
				{
					item.m_texture = null;
				}
			}
			return true;
		}
		
		// The entry was removed while its bundle loaded, so the new bundle is unloaded at once
		// instead of being attached.
		if (!inventory.Contains(item))
		{
			_bundle.Unload(true);
			return true;
		}
		
		item.m_bundle.assetBundle = _bundle;
		// The asset inside the bundle is looked up under the same name as the texture.
		item.m_texture = item.m_bundle.assetBundle.LoadAsset(item.TextureName, typeof(Texture2D)) as Texture2D;
		
		UpdateTextures();
		
		return true;
	}

	public void OnVariableChange (Core.StoryData.StoryValue variable)
	{
		// Only acts while a level is loaded, and only for values that are GameStateItemModel
		// instances.
		if (T_A6E913D1.Instance.m_levelManager.CurrentLoadedLevel != null && (object)variable is GameStateItemModel)
		{
			ItemChanged((object)variable as GameStateItemModel);
		}
	}
	
	public void UpdateTextures()
	{	
		// Example: with 3 slots and 2 entries, slots 0 and 1 get textures and are activated, and
		// slot 2 is hidden, emptied and made transparent. A slot that was empty is set to alpha 0
		// and waitingOnLoading is set, so Update fades it in.
		for (int i = m_inventoryTextures.Length - 1; i >= 0; i--)
		{	
			if (i < inventory.Count)
			{
				if (m_inventoryTextures[i].mainTexture == null)
				{
					m_inventoryTextures[i].alpha = 0.0f;
					waitingOnLoading = true;
				}
				m_inventoryTextures[i].mainTexture = inventory[i].m_texture;
				m_inventoryTextures[i].gameObject.SetActive(true);
			}
			else
			{
				m_inventoryTextures[i].gameObject.SetActive(false);
				m_inventoryTextures[i].mainTexture = null;
				m_inventoryTextures[i].alpha = 0.0f;
			}
		}

        // Runs after the active states change so the grid lays out the current set of slots.
        m_grid.Reposition();

        if (inventory.Count > 0)
        {
            // Opening from inactive also sets waitingOnLoading, so Update raises the alpha of all
            // filled slots once no loading window is shown.
            if(!gameObject.activeSelf)
            {
                waitingOnLoading = true;
                OpenWindow(false);
            }
        }
        else
        {
            CloseWindow();
        }
	}

	/// <summary>
	/// Releases every entry's bundle and empties the list; UpdateTextures then hides all slots and
	/// closes the window.
	/// </summary>
	public override void ResetWindow ()
	{
		for (int i = 0; i < inventory.Count; i++)
		{
			if (inventory != null)
			{
				inventory[i].Unload();
			}
		}
		
		inventory.Clear();
		
		UpdateTextures();
	}

	/// <summary>
	/// Replays every item of the current game state through ItemChanged, which adds owned items not
	/// yet listed and removes listed items no longer owned; with no level loaded the window is
	/// reset instead.
	/// </summary>
	public void RefreshItemTextures ()
	{
		if (T_A6E913D1.Instance.m_levelManager.CurrentLoadedLevel != null)
		{
			GameStateModel gameStateModel = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel();
			
			if (gameStateModel != null && gameStateModel.items != null)
			{
				for (int i = 0; i < gameStateModel.items.Count; i++)
				{
					ItemChanged(gameStateModel.items[i]);
				}
			}
		}
		else
		{
			ResetWindow();
		}
	}
}
