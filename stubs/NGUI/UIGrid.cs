// Stand-in for NGUI (Tasharen's UI plugin): UIGrid places its children on fixed-size cells (cellWidth x cellHeight) in rows or columns when repositioned.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public bool repositionNow;

	protected virtual void Start() { Reposition(); }

	protected virtual void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	// The children that take part in the layout, in hierarchy order.
	public List<Transform> GetChildList()
	{
		var list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		return list;
	}

	// Cell (col, row) of the n-th child: a line holds maxPerLine children (all of them when 0);
	// horizontal grids fill rows left to right, vertical grids fill columns top to bottom.
	public virtual void Reposition()
	{
		repositionNow = false;
		List<Transform> list = GetChildList();
		int lastCol = 0, lastRow = 0;
		for (int i = 0; i < list.Count; i++)
		{
			int along = maxPerLine > 0 ? i % maxPerLine : i;
			int across = maxPerLine > 0 ? i / maxPerLine : 0;
			int col = arrangement == Arrangement.Horizontal ? along : across;
			int row = arrangement == Arrangement.Horizontal ? across : along;
			lastCol = Mathf.Max(lastCol, col);
			lastRow = Mathf.Max(lastRow, row);
			list[i].localPosition = new Vector3(col * cellWidth, -row * cellHeight, list[i].localPosition.z);
		}
		if (pivot == UIWidget.Pivot.TopLeft || list.Count == 0) return;
		Vector2 po = UIBounds.PivotOffset(pivot);
		float dx = lastCol * cellWidth * po.x;
		float dy = -lastRow * cellHeight * (1f - po.y);
		foreach (Transform t in list) t.localPosition -= new Vector3(dx, dy, 0f);
	}
}
