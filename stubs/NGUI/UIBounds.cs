// Stand-in for NGUI (Tasharen's UI plugin): the pivot and widget-bounds arithmetic that tables, grids and scroll views lay out with.
using UnityEngine;

internal static class UIBounds
{
	internal static Vector2 PivotOffset(UIWidget.Pivot pivot)
	{
		float x = pivot == UIWidget.Pivot.TopLeft || pivot == UIWidget.Pivot.Left || pivot == UIWidget.Pivot.BottomLeft ? 0f
			: pivot == UIWidget.Pivot.TopRight || pivot == UIWidget.Pivot.Right || pivot == UIWidget.Pivot.BottomRight ? 1f : 0.5f;
		float y = pivot == UIWidget.Pivot.TopLeft || pivot == UIWidget.Pivot.Top || pivot == UIWidget.Pivot.TopRight ? 1f
			: pivot == UIWidget.Pivot.BottomLeft || pivot == UIWidget.Pivot.Bottom || pivot == UIWidget.Pivot.BottomRight ? 0f : 0.5f;
		return new Vector2(x, y);
	}

	// The box around every active widget under content (itself included), in relativeTo's space;
	// empty (zero size at relativeTo's origin) when there is none.
	internal static Bounds Relative(Transform relativeTo, Transform content, bool includeInactive = false)
	{
		bool any = false;
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		Matrix4x4 toLocal = relativeTo.worldToLocalMatrix;
		foreach (UIWidget w in content.gameObject.GetComponentsInChildren<UIWidget>(includeInactive))
		{
			if (!includeInactive && !w.enabled) continue;
			Matrix4x4 toWorld = w.transform.localToWorldMatrix;
			foreach (Vector3 corner in w.localCorners)
			{
				Vector3 p = toLocal.MultiplyPoint3x4(toWorld.MultiplyPoint3x4(corner));
				if (!any) { b = new Bounds(p, Vector3.zero); any = true; }
				else b.Encapsulate(p);
			}
		}
		return b;
	}
}
