// Stand-in for NGUI (Tasharen's UI plugin): UIRect, the base of widgets and panels, keeps an alpha; anchoring is not simulated.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }

	// No anchors are set up by the stand-in, so nothing is anchored.
	public bool isAnchored { get { return false; } }
}
