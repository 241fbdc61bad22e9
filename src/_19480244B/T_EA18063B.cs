/*
 * Samples translation and facing curves into Unity vectors. Positions come from transX, transY and
 * transZ and are scaled by 0.01, while rotation holds only a Y angle from facing, unscaled. A
 * missing curve leaves its component at zero.
 */
using UnityEngine;
using _15C6DD6D9._14FDF87F1;
using _16E58E206;
using _15C6DD6D9;
using _19480244B;
using _169E4A3E;

namespace _19480244B
{
public class T_EA18063B {
	private const float UnityScale = 0.01f;

	public _169E4A3E.T_AC451CA3 transX { get; set; }
	public _169E4A3E.T_AC451CA3 transY { get; set; }

	public _169E4A3E.T_AC451CA3 transZ { get; set; }
	public _169E4A3E.T_AC451CA3 facing { get; set; }

	public static Vector3 ToUnityScale(Vector3 value) {
		// Example: (250, 0, -100) becomes (2.5, 0, -1).
		return value * UnityScale;
	}

	public Vector3 GetFirstPosition() {
		var position = Vector3.zero;
		if (transX != null) {
			position.x = transX.EvaluateCurve(0.0f);
		}

		if (transY != null) {
			position.y = transY.EvaluateCurve(0.0f);
		}

		if (transZ != null) {
			position.z = transZ.EvaluateCurve(0.0f);
		}

		return ToUnityScale(position);
	}

	public Vector3 GetLastPosition() {
		var position = Vector3.zero;
		if (transX != null) {
			// Evaluates at fx1.Length - 1, so a curve with 31 fx1 entries is read at 30; each
			// curve uses its own length.
			position.x = transX.EvaluateCurve(transX.fx1.Length - 1);
		}

		if (transY != null) {
			position.y = transY.EvaluateCurve(transY.fx1.Length - 1);
		}

		if (transZ != null) {
			position.z = transZ.EvaluateCurve(transZ.fx1.Length - 1);
		}

		return ToUnityScale(position);
	}

	public Vector3 GetPositionAtTime(float time) {
		var position = Vector3.zero;
		if (transX != null) {
			position.x = transX.EvaluateCurve(time);
		}

		if (transY != null) {
			position.y = transY.EvaluateCurve(time);
		}

		if (transZ != null) {
			position.z = transZ.EvaluateCurve(time);
		}

		return ToUnityScale(position);
	}

	public Vector3 GetFirstRotation() {
		return GetRotationAtTime(0.0f);
	}

	public Vector3 GetLastRotation() {
		var rotation = Vector3.zero;
		if (facing != null) {
			rotation.y = facing.EvaluateCurve(facing.fx1.Length - 1);
		}

		return rotation;
	}

	public Vector3 GetRotationAtTime(float time) {
		var rotation = Vector3.zero;
		if (facing != null) {
			rotation.y = facing.EvaluateCurve(time);
		}

		return rotation;
	}
}
}
