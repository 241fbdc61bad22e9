/*
 * Shows a list of cloned items, each bound to one data object, with at most m_maxVisible of them
 * active at stepped offsets from the template's position. Clones of the m_item template are
 * recycled through a pool. AddItem takes a clone from the pool and makes a new one only when the
 * pool is empty. The setup callback given to Init fills the clone in. Removal or Reset deactivates
 * items and returns them to the pool. Init must come before AddItem for the callback to run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemCarousel : MonoBehaviour
{
	public PanelInputHandler m_item;		//object to be repeatedly drawn in the carousel
	
	public int m_maxVisible;		//number of item objects that can be showing at one point
	
	public Vector2 m_itemOffset; //offset of items per visible position

    private Action<PanelInputHandler> m_itemSetupCallback;

	private Vector3 m_itemStartPosition;
	Stack<PanelInputHandler> m_itemPool = new Stack<PanelInputHandler>();
	LinkedList<PanelInputHandler> m_items = new LinkedList<PanelInputHandler>();
	
	/// <summary>
	/// Hides the template so only clones appear, and records its local position as slot 0 of the
	/// layout.
	/// </summary>
	public void Awake()
	{
		m_item.gameObject.SetActive(false);
		
		m_itemStartPosition = m_item.transform.localPosition;
	}

	public void Init(Action<PanelInputHandler> itemSetupCallback)
	{
		m_itemSetupCallback = itemSetupCallback;
	}

	public Boolean AddItem(object data)
	{
		// Duplicates are found by reference equality on object, so the same instance is rejected
		// with false while an equal but separate object is added.
		for(LinkedListNode<PanelInputHandler> itemNode = m_items.First; itemNode != null; itemNode = itemNode.Next)
		{
			if(itemNode.Value.m_storedData == data)
			{
				return false;
			}
		}

		PanelInputHandler item = null;
		
		if(m_itemPool.Count == 0)
		{
			GameObject objectInstance = T_531F2DD3.InstantiateSharedParent(m_item.gameObject);
			item = objectInstance.GetComponent<PanelInputHandler>();
			m_itemPool.Push(item);
		}

		item = m_itemPool.Pop();
		// The item starts inactive; UpdateDisplaying activates it only if it falls among the first
		// m_maxVisible items.
		item.gameObject.SetActive(false);
		// Named from the count before adding, so the third item becomes "Item2".
		item.name = "Item" + m_items.Count;
		
		item.m_storedData = data;
		
		if(m_itemSetupCallback != null)
		{
			m_itemSetupCallback(item);
		}
		
		m_items.AddLast(item);
		
		UpdateDisplaying();

		return true;
	}
	
	/// <summary>
	/// Activates and places the first m_maxVisible items and leaves later ones untouched. With
	/// offset (0, -40), index 2 sits 80 below the start position.
	/// </summary>
	public void UpdateDisplaying()
	{
		LinkedListNode<PanelInputHandler> itemNode = m_items.First;
		
		for(int i = 0; itemNode != null && i < m_maxVisible; itemNode = itemNode.Next, i++)
		{
			itemNode.Value.gameObject.SetActive(true);
			Vector3 pos = m_itemStartPosition;
			pos.x += i * m_itemOffset.x;
			pos.y += i * m_itemOffset.y;
			
			itemNode.Value.transform.localPosition = pos;
		}
	}
	
	public void RemoveItem(object data)
	{
		PanelInputHandler item = null;
		
		for(LinkedListNode<PanelInputHandler> itemNode = m_items.First; itemNode != null; itemNode = itemNode.Next)
		{
			if(itemNode.Value.m_storedData == data)
			{
				item = itemNode.Value;
				break;
			}
		}
		
		if(item != null)
		{
			RemoveItem(item);
		}
	}

	public void RemoveItem(PanelInputHandler item)
	{
        // Removing an item hidden beyond m_maxVisible skips the re-layout. Removing a visible one
        // re-lays out, which lets the next hidden item move into view.
        Boolean wasActivelyVisible = item.gameObject.activeSelf;

		m_items.Remove(item);
		
		item.gameObject.SetActive(false);
		m_itemPool.Push(item);
		
		if(wasActivelyVisible)
		{
			UpdateDisplaying();
		}
	}

    //Reset function to clear all added items
    public void Reset()
    {
        // Empties the list from the tail and pools each item for reuse by AddItem.
        while(m_items.Count > 0)
        {
            m_items.Last.Value.gameObject.SetActive(false);
            m_itemPool.Push(m_items.Last.Value);

            m_items.RemoveLast();
        }
    }
}
