// Stand-in for NGUI (Tasharen's UI plugin): UITable places its children in a table whose cells fit each child's widget bounds, when repositioned.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	public enum Direction { Down, Up }

	public int columns;
	public Direction direction = Direction.Down;
	public Vector2 padding = Vector2.zero;
	public bool hideInactive = true;
	public bool repositionNow;

	protected virtual void Start() { Reposition(); }

	protected virtual void LateUpdate()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	// Fills list (cleared first) with the children that take part in the layout, in hierarchy order.
	public List<Transform> GetChildList(List<Transform> list)
	{
		if (list == null) list = new List<Transform>();
		list.Clear();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		return list;
	}

	// Children go left to right in rows of `columns` (one column when 0). Each column is as wide as
	// its widest child and each row as tall as its tallest, plus padding on every side; a child's
	// bounds are put at its cell's top-left corner (bottom-left, growing upward, for Direction.Up).
	public virtual void Reposition()
	{
		repositionNow = false;
		List<Transform> list = GetChildList(null);
		int cols = columns > 0 ? Mathf.Min(columns, Mathf.Max(list.Count, 1)) : 1;
		int rows = (list.Count + cols - 1) / cols;
		var bounds = new Bounds[list.Count];
		var colWidth = new float[cols];
		var rowHeight = new float[Mathf.Max(rows, 1)];
		for (int i = 0; i < list.Count; i++)
		{
			Bounds b = UIBounds.Relative(list[i], list[i], !hideInactive);
			Vector3 s = list[i].localScale;
			b.SetMinMax(Vector3.Scale(b.min, s), Vector3.Scale(b.max, s));
			bounds[i] = b;
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], b.size.x);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], b.size.y);
		}
		float y = 0f;
		for (int row = 0; row < rows; row++)
		{
			float x = 0f;
			for (int col = 0; col < cols; col++)
			{
				int i = row * cols + col;
				if (i >= list.Count) break;
				Bounds b = bounds[i];
				Vector3 p = list[i].localPosition;
				p.x = x + padding.x - b.min.x;
				p.y = direction == Direction.Down ? -(y + padding.y) - b.max.y : y + padding.y - b.min.y;
				list[i].localPosition = p;
				x += colWidth[col] + padding.x * 2f;
			}
			y += rowHeight[row] + padding.y * 2f;
		}
	}
}
