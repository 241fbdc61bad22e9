// Stand-in for NGUI (Tasharen's UI plugin): UIDraggablePanel, the scroll view: moves its panel's content, keeps it within the clip region and tells listeners when it moved.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIDraggablePanel : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted }

	public delegate void OnDragNotification();

	// The game's scroll views all scroll vertically.
	public Movement movement = Movement.Vertical;
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
	public OnDragNotification onMomentumMove;
	public OnDragNotification onStoppedMoving;

	private UIPanel mPanel;
	private bool mMoved;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	public Bounds bounds { get { return UIBounds.Relative(transform, transform); } }

	public bool canMoveHorizontally { get { return movement != Movement.Vertical; } }
	public bool canMoveVertically { get { return movement != Movement.Horizontal; } }

	// The content overhangs the clip region above (shouldMoveUp) or below (shouldMoveDown) it.
	public bool shouldMoveUp { get { return canMoveVertically && bounds.max.y > ClipRect().yMax + 0.5f; } }
	public bool shouldMoveDown { get { return canMoveVertically && bounds.min.y < ClipRect().yMin - 0.5f; } }
	public bool shouldMoveVertically { get { return canMoveVertically && bounds.size.y > ClipRect().height + 0.5f; } }
	public bool shouldMoveHorizontally { get { return canMoveHorizontally && bounds.size.x > ClipRect().width + 0.5f; } }

	private Rect ClipRect()
	{
		Vector4 c = panel != null ? panel.finalClipRegion : new Vector4(0f, 0f, Screen.width, Screen.height);
		return new Rect(c.x - c.z * 0.5f, c.y - c.w * 0.5f, c.z, c.w);
	}

	// Moves the content by `relative`; the clip region moves the other way, so the view stays put.
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		if (panel != null) panel.clipOffset -= new Vector2(relative.x, relative.y);
		mMoved = true;
	}

	public bool RestrictWithinBounds(bool instant) { return RestrictWithinBounds(instant, true, true); }

	// Moves the content back inside the clip region where it was dragged past an edge; content
	// smaller than the region is kept against the edge its pivot names. Returns whether it moved.
	public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
	{
		Bounds b = bounds;
		Rect clip = ClipRect();
		Vector2 po = UIBounds.PivotOffset(contentPivot);
		Vector3 offset = Vector3.zero;
		if (horizontal && canMoveHorizontally) offset.x = Constrain(b.min.x, b.max.x, clip.xMin, clip.xMax, po.x);
		if (vertical && canMoveVertically) offset.y = Constrain(b.min.y, b.max.y, clip.yMin, clip.yMax, po.y);
		if (offset.sqrMagnitude < 0.0001f) return false;
		MoveRelative(offset);
		return true;
	}

	private static float Constrain(float min, float max, float clipMin, float clipMax, float pivot)
	{
		if (max - min <= clipMax - clipMin)
		{
			float want = Mathf.Lerp(clipMin, clipMax - (max - min), pivot);
			return want - min;
		}
		if (min > clipMin) return clipMin - min;
		if (max < clipMax) return clipMax - max;
		return 0f;
	}

	// Puts the content back at its start: its contentPivot edge against the same edge of the clip region.
	public void ResetPosition()
	{
		Bounds b = bounds;
		Rect clip = ClipRect();
		Vector2 po = UIBounds.PivotOffset(contentPivot);
		Vector3 offset = Vector3.zero;
		if (canMoveHorizontally) offset.x = Mathf.Lerp(clip.xMin, clip.xMax - b.size.x, po.x) - b.min.x;
		if (canMoveVertically) offset.y = Mathf.Lerp(clip.yMin, clip.yMax - b.size.y, po.y) - b.min.y;
		if (offset.sqrMagnitude > 0f) MoveRelative(offset);
	}

	// These sync the scroll bars with the content; the stand-in has no scroll bars.
	public void UpdatePosition() { }
	public void UpdateScrollbars(bool recalculateBounds) { }

	// A controller or wheel pan: up (positive y) shows the content above, then the content is kept in bounds.
	public void OnPan(Vector2 delta)
	{
		if (canMoveVertically) MoveRelative(new Vector3(0f, -delta.y, 0f));
		else if (canMoveHorizontally) MoveRelative(new Vector3(delta.x, 0f, 0f));
		RestrictWithinBounds(true);
		if (onMomentumMove != null) onMomentumMove();
	}

	protected virtual void LateUpdate()
	{
		if (!mMoved) return;
		mMoved = false;
		if (onStoppedMoving != null) onStoppedMoving();
	}
}
