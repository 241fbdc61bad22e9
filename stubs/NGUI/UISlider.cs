// Stand-in for NGUI (Tasharen's UI plugin): UISlider keeps a value from 0 to 1, fires onChange when it changes, and takes presses, drags and pans on its background.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public static UISlider current;

	[SerializeField] private float mValue = 1f;
	public UIWidget backgroundWidget;
	public UIWidget foregroundWidget;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (Mathf.Abs(v - mValue) < 0.00001f) return;
			mValue = v;
			if (current == null && isActiveAndEnabled)
			{
				current = this;
				EventDelegate.Execute(onChange);
				current = null;
			}
		}
	}

	// The value under a screen point: where it falls between the background widget's left and
	// right edges, seen through the UI camera. Without a camera the value stays.
	private float ScreenToValue(Vector2 screenPos)
	{
		UIWidget bg = backgroundWidget != null ? backgroundWidget : GetComponent<UIWidget>();
		Camera cam = UICamera.mainCamera;
		if (bg == null || cam == null) return mValue;
		Vector3 world = cam.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, cam.nearClipPlane));
		Vector3 local = bg.transform.InverseTransformPoint(world);
		Vector3[] corners = bg.localCorners;
		return Mathf.InverseLerp(corners[0].x, corners[2].x, local.x);
	}

	public void OnPressBackground(GameObject go, bool isPressed)
	{
		if (isPressed && UICamera.currentTouch != null) value = ScreenToValue(UICamera.currentTouch.pos);
	}

	public void OnDragBackground(GameObject go, Vector2 delta)
	{
		if (UICamera.currentTouch != null) value = ScreenToValue(UICamera.currentTouch.pos);
	}

	// A controller or key pan moves the value by the horizontal amount.
	public void OnPan(Vector2 delta)
	{
		if (enabled) value = mValue + delta.x;
	}
}
