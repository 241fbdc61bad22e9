/*
 * Drives a three-axis scale handle: a mouse press picks one of four parts (free, X, Y, Z), a drag
 * turns pointer movement into a scale delta added to the value captured at press time, and release
 * restores the parts and commits. m_startValue is the base every delta is added to, while
 * m_lastValue mirrors the last value written so ApplyDelta can skip writes that change nothing.
 * m_axisParts must hold at least four entries ordered like DragAxis, since indices come straight
 * from the enum.
 */
using UnityEngine;
using _169E4A3E;
using _1A25B0A83;
using _15C6DD6D9;

public class T_EAA6F03B : T_5574121B {

	private enum DragMode {
		kIdle,
		kDragging
	}

	private enum DragAxis {
		kFree,
		kX,
		kY,
		kZ
	}

	//------------------------------------------------------------------------
	public Material m_selectedMaterial;
	public MeshFilter[] m_axisParts;

	//------------------------------------------------------------------------
	private Material[] m_defaultMaterials;

	private Vector3 m_lastValue;

	private DragAxis m_dragAxis;

	//------------------------------------------------------------------------
	private const float kHandleSize = 0.08f;

	//------------------------------------------------------------------------ 
	private const float kHandleOffset = 0.5f;

	//------------------------------------------------------------------------ 
	private const float kAxisPartScale = 0.2f;

	//------------------------------------------------------------------------ 
	private Vector3 m_dragStartWorld;
	private Vector3 m_startValue;
	private Vector3 m_gizmoScale;

	//------------------------------------------------------------------------ 
	private float m_dragStartMouseX;

	private float m_screenDepth;
	public T_830B9350.TransformSpace space = T_830B9350.TransformSpace.Local;

	//------------------------------------------------------------------------ 
	private const float kHandleMargin = 0.15f;

	//------------------------------------------------------------------------ 
	private Vector3 m_scaleDelta = Vector3.zero;

	public void BindToScale(T_4B84CB26 property) {
		_1601EDBD5 = property.m_boundEditor as T_FF17406A;
		_187BF921D = property.m_boundEditor as T_D5646611;
		_11AFB3DE9 = "localScale";
		_11DDDB3E4 = null;
		_1C221219D = -1;
		_129B9E72C = true;
		_1C2A38522();
		_129B9E72C = false;
		// Both the base and the last-written value start at the bound scale, so the first drag
		// measures from it.
		m_startValue = (Vector3) Value;
		m_lastValue = (Vector3) Value;
	}

	public override void ValueSet() {
		// Keeps the no-change check in ApplyDelta in step when the value is set from elsewhere.
		m_lastValue = (Vector3) Value;
	}

	private void Start() {
		m_defaultMaterials = new Material[4];
		for (int i = 0; i < 4; i++) {
			m_defaultMaterials[i] = m_axisParts[i].GetComponent<Renderer>().material;
		}
	}

	private void Update() {
	}

	public override void MouseDown(int axis) {
		base.MouseDown(axis);
		m_dragAxis = (DragAxis) axis;

		Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);
		// Keeping the gizmo's screen depth lets every later ScreenToWorldPoint call project the
		// mouse onto a plane through the gizmo.
		m_screenDepth = screenPos.z;
		m_dragStartMouseX = SmoothMousePosition.Position.x;
		m_dragStartWorld = Camera.main.ScreenToWorldPoint(new Vector3(SmoothMousePosition.Position.x, SmoothMousePosition.Position.y, m_screenDepth));
		m_axisParts[axis].GetComponent<Renderer>().material = m_selectedMaterial;
		m_gizmoScale = Vector3.one;
		_1C2A38522();
		m_startValue = (Vector3) Value;
		m_scaleDelta = Vector3.zero;
		ApplyDelta(m_scaleDelta);
		_1896333CD();
	}

	public override void MouseUp() {
		m_axisParts[(int) m_dragAxis].GetComponent<Renderer>().material = m_defaultMaterials[(int) m_dragAxis];
		for (int i = 0; i < 4; i++) {
			m_axisParts[i].transform.localScale = Vector3.one;
		}

		// Applies the final delta once more before committing; this writes nothing if the drag
		// already stored it.
		ApplyDelta(m_scaleDelta);
		_16243283A();
		m_startValue = (Vector3) Value;
		base.MouseUp();
	}

	public override void MouseDrag(int axis) {
		if (T_7642E9D5.s_instance.AltPressed()) {
			return;
		}

		if (m_dragAxis != DragAxis.kFree) {
			Vector3 worldPos = Camera.main.ScreenToWorldPoint(new Vector3(SmoothMousePosition.Position.x, SmoothMousePosition.Position.y, m_screenDepth));
			// Axis mode uses world displacement at that depth: moving from (0,0,5) to (0.3,0.1,5)
			// while dragging X gives (0.3,0,0), so a (1,1,1) start scale becomes (1.3,1,1).
			m_scaleDelta = worldPos - m_dragStartWorld;
			switch (m_dragAxis) {
				case DragAxis.kX:
					m_scaleDelta.y = m_scaleDelta.z = 0;
					break;
				case DragAxis.kY:
					m_scaleDelta.x = m_scaleDelta.z = 0;
					break;
				case DragAxis.kZ:
					m_scaleDelta.x = m_scaleDelta.y = 0;
					break;
			}
		}
		else {
			// Free mode uses horizontal pointer travel only, a quarter unit per unit of x, applied
			// to every component: moving 8 to the right adds 2 to each.
			float amount = (SmoothMousePosition.Position.x - m_dragStartMouseX)*0.25f;
			m_scaleDelta.x = m_scaleDelta.y = m_scaleDelta.z = amount;
		}

		m_gizmoScale = Vector3.one + m_scaleDelta;
		if (m_dragAxis == DragAxis.kFree) {
			m_axisParts[0].transform.localScale = m_gizmoScale;
		}

		// In axis mode the off-axis parts keep a length of 1 because their delta components were
		// zeroed.
		m_axisParts[1].transform.localScale = new Vector3(m_gizmoScale.x, 1, 1);
		m_axisParts[2].transform.localScale = new Vector3(1, m_gizmoScale.y, 1);
		m_axisParts[3].transform.localScale = new Vector3(1, 1, m_gizmoScale.z);
		if (ApplyDelta(m_scaleDelta)) {
			_1184A1214();
		}
	}

	private bool ApplyDelta(Vector3 delta) {
		Vector3 newValue = m_startValue + delta;
		// Unity's Vector3 equality is approximate, so very small changes count as no change and
		// return false.
		if (m_lastValue == newValue) {
			return false;
		}

		Value = newValue;
		m_lastValue = (Vector3) Value;
		return true;
	}

	private void LateUpdate() {
	}
}
