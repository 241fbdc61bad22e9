/*
 * Holds one named snapshot of a Transform's local position, scale and rotation. Arrays of these
 * act as pose frames that are matched to Transform arrays by index. Frames are captured with
 * CreateFromTransform or CopyFromTransform, then mixed either with a single t or with per-bone
 * weights that a VisemeBoneWeights mask looks up by name. They are written back with
 * ApplyToTransform or ApplyToTransformArray. Blend, BlendArray and Clone allocate new instances,
 * while BlendInPlace, BlendTo, CopyTo and CopyFromTransformArray overwrite instances already in
 * the target array.
 */
using System;
using UnityEngine;


namespace _15C6DD6D9 {
	public class T_9DCAD687 {
		private string m_name;
		private UnityEngine.Vector3 m_position;
		private UnityEngine.Vector3 m_scale;
		private UnityEngine.Quaternion m_rotation;

		/// <summary>
		/// Leaves the name null and the position and scale zero. The rotation is
		/// default(Quaternion), with all four components zero rather than identity, so set the
		/// values before applying this to a Transform.
		/// </summary>
		public T_9DCAD687() { }

		public T_9DCAD687(UnityEngine.Vector3 position, UnityEngine.Vector3 scale, UnityEngine.Quaternion rotation) {
			m_position = position;
			m_scale = scale;
			m_rotation = rotation;
		}

		public T_9DCAD687(string name, UnityEngine.Vector3 position, UnityEngine.Vector3 scale, UnityEngine.Quaternion rotation) {
			m_name = name;
			m_position = position;
			m_scale = scale;
			m_rotation = rotation;
		}

		public static T_9DCAD687 CreateFromTransform(UnityEngine.Transform transform) {
			// Captures local, parent-relative values rather than world values, together with the
			// Transform's name, which the mask overloads of BlendArray later use as the bone key.
			return new T_9DCAD687(transform.name, transform.localPosition, transform.localScale, transform.localRotation);
		}

		public static T_9DCAD687[] CreateFromTransformArray(UnityEngine.Transform[] transforms) {
			var frame = new T_9DCAD687[transforms.Length];

			for (int i = 0; i < transforms.Length; i++) {
				frame[i] = CreateFromTransform(transforms[i]);
			}

			return frame;
		}

		/// <summary>
		/// Overwrites an existing instance and keeps its name unchanged; only position, rotation
		/// and scale are refreshed, so nothing is allocated per call.
		/// </summary>
		public static void CopyFromTransform(UnityEngine.Transform transform, T_9DCAD687 info) {
			info.SetPosition(transform.localPosition);
			info.SetRotation(transform.localRotation);
			info.SetScale(transform.localScale);
		}

		public static void CopyFromTransformArray(UnityEngine.Transform[] transforms, T_9DCAD687[] frame) {
			// The loop runs to transforms.Length, so frame must be at least as long and hold a
			// non-null instance at every index.
			for (int i = 0; i < transforms.Length; i++) {
				CopyFromTransform(transforms[i], frame[i]);
			}
		}

		public static void ApplyToTransform(T_9DCAD687 info, UnityEngine.Transform transform) {
			if (transform == null) {
				throw new ArgumentNullException("transform");
			}

			if (info == null) {
				throw new ArgumentNullException("info");
			}

			transform.localPosition = info.GetPosition();
			transform.localScale = info.GetScale();
			transform.localRotation = info.GetRotation();
		}

		public static void ApplyToTransformArray(T_9DCAD687[] frame, UnityEngine.Transform[] transforms) {
			if (frame == null) {
				throw new ArgumentNullException("frame");
			}

			if (transforms == null) {
				throw new ArgumentNullException("transforms");
			}

			// Lengths are checked before any write, so a mismatch leaves every Transform
			// untouched.
			if (frame.Length != transforms.Length) {
				throw new System.InvalidOperationException("frame and transforms must have same length");
			}

			for (int i = 0; i < frame.Length; i++) {
				ApplyToTransform(frame[i], transforms[i]);
			}
		}

		public static T_9DCAD687 Blend(T_9DCAD687 lhs, T_9DCAD687 rhs, float t) {
			var frame = new T_9DCAD687();

			// The name is kept only when both inputs agree; otherwise the new frame's name stays
			// null.
			if (lhs.GetName() == rhs.GetName()) {
				frame.SetName(lhs.GetName());
			}

			// When FloatEqual matches t to 0 or 1 within 0.0001, the endpoint values are copied
			// exactly instead of interpolated.
			if (_1A25B0A83.T_EBF8CB7E.FloatEqual(t, 0f, 0.0001f)) {
				frame.SetPosition(lhs.GetPosition());
				frame.SetRotation(lhs.GetRotation());
				frame.SetScale(lhs.GetScale());
			}

			else if (_1A25B0A83.T_EBF8CB7E.FloatEqual(t, 1f, 0.0001f)) {
				frame.SetPosition(rhs.GetPosition());
				frame.SetRotation(rhs.GetRotation());
				frame.SetScale(rhs.GetScale());
			}
			else {
				// Example: positions (0,0,0) and (10,0,0) with t = 0.25 give (2.5,0,0). Unity's
				// Lerp clamps t to [0,1], and Quaternion.Lerp returns a normalized rotation.
				frame.SetPosition(UnityEngine.Vector3.Lerp(lhs.GetPosition(), rhs.GetPosition(), t));
				frame.SetRotation(UnityEngine.Quaternion.Lerp(lhs.GetRotation(), rhs.GetRotation(), t));
				frame.SetScale(UnityEngine.Vector3.Lerp(lhs.GetScale(), rhs.GetScale(), t));
			}

			return frame;
		}

		public static void BlendInPlace(T_9DCAD687 lhs, T_9DCAD687 rhs, T_9DCAD687 result, float t) {
			// Unlike Blend, a name mismatch leaves result's existing name in place instead of
			// clearing it.
			if (lhs.GetName() == rhs.GetName()) {
				result.SetName(lhs.GetName());
			}

			if (_1A25B0A83.T_EBF8CB7E.FloatEqual(t, 0f, 0.0001f)) {
				result.SetPosition(lhs.GetPosition());
				result.SetRotation(lhs.GetRotation());
				result.SetScale(lhs.GetScale());
			}
			else if (_1A25B0A83.T_EBF8CB7E.FloatEqual(t, 1f, 0.0001f)) {
				result.SetPosition(rhs.GetPosition());
				result.SetRotation(rhs.GetRotation());
				result.SetScale(rhs.GetScale());
			}
			else {
				result.SetPosition(UnityEngine.Vector3.Lerp(lhs.GetPosition(), rhs.GetPosition(), t));
				result.SetRotation(UnityEngine.Quaternion.Lerp(lhs.GetRotation(), rhs.GetRotation(), t));
				result.SetScale(UnityEngine.Vector3.Lerp(lhs.GetScale(), rhs.GetScale(), t));
			}
		}

		public static T_9DCAD687[] BlendArray(T_9DCAD687[] lhs, T_9DCAD687[] rhs, float t) {
			if (lhs == null) {
				throw new ArgumentNullException("lhs");
			}

			if (rhs == null) {
				throw new ArgumentNullException("rhs");
			}

			if (lhs.Length != rhs.Length) {
				throw new System.InvalidOperationException("lhs and rhs must have same length");
			}

			var result = new T_9DCAD687[lhs.Length];

			for (int i = 0; i < result.Length; i++) {
				result[i] = Blend(lhs[i], rhs[i], t);
			}

			return result;
		}

		public static T_9DCAD687[] BlendArray(T_9DCAD687[] lhs, T_9DCAD687[] rhs, DialogNodes.VisemeBoneWeights mask) {
			if (lhs == null) {
				throw new ArgumentNullException("lhs");
			}

			if (rhs == null) {
				throw new ArgumentNullException("rhs");
			}

			if (lhs.Length != rhs.Length) {
				throw new System.InvalidOperationException("lhs and rhs must have same length");
			}

			var result = new T_9DCAD687[lhs.Length];

			for (int i = 0; i < result.Length; i++) {
				// The weight is looked up by lhs's name only; rhs's name is not consulted.
				var weight = mask.GetBoneWeight(lhs[i].GetName());
				result[i] = Blend(lhs[i], rhs[i], weight);
			}

			return result;
		}

		public static T_9DCAD687[] BlendArray(T_9DCAD687[] lhs, T_9DCAD687[] rhs, DialogNodes.VisemeBoneWeights mask, float weightScale) {
			if (lhs == null) {
				throw new ArgumentNullException("lhs");
			}

			if (rhs == null) {
				throw new ArgumentNullException("rhs");
			}

			if (lhs.Length != rhs.Length) {
				throw new System.InvalidOperationException("lhs and rhs must have same length");
			}

			var result = new T_9DCAD687[lhs.Length];

			for (int i = 0; i < result.Length; i++) {
				var weight = mask.GetBoneWeight(lhs[i].GetName());
				// Example: a mask weight of 0.8 with weightScale 2 gives 1.6. FloatEqual does not
				// match that to 1, and Lerp clamps it, so the bone takes rhs's values fully.
				weight *= weightScale;
				result[i] = Blend(lhs[i], rhs[i], weight);
			}

			return result;
		}

		public static void BlendTo(T_9DCAD687[] lhs, T_9DCAD687[] rhs, T_9DCAD687[] result, DialogNodes.VisemeBoneWeights mask, float weightScale) {
			_1A25B0A83.T_6FECCC3F.Assert(lhs != null && rhs != null && lhs.Length == rhs.Length);

			if (lhs == null) {
				result = rhs;
			}
			else if (rhs == null) {
				result = lhs;

			}
			else if (lhs.Length != rhs.Length) {
				result = lhs;
			}
			else {
				// Writes into result's existing elements, so result must already hold lhs.Length
				// non-null instances, for example from CloneArray.
				_1A25B0A83.T_6FECCC3F.Assert(result != null && result.Length == lhs.Length);

				for (int i = 0; i < result.Length; i++) {
					var weight = mask.GetBoneWeight(lhs[i].GetName()) * weightScale;
					BlendInPlace(lhs[i], rhs[i], result[i], weight);
				}
			}
		}

		public static T_9DCAD687 Clone(T_9DCAD687 source) {
			// Position, scale and rotation are value types and are copied; the name string
			// reference is shared.
			return new T_9DCAD687(source.GetName(), source.GetPosition(), source.GetScale(), source.GetRotation());
		}

		public static T_9DCAD687[] CloneArray(T_9DCAD687[] source) {
			var frame = new T_9DCAD687[source.Length];

			for (int i = 0; i < source.Length; i++) {
				frame[i] = Clone(source[i]);
			}

			return frame;
		}

		public static void CopyTo(T_9DCAD687[] source, T_9DCAD687[] destination) {
			// Stops at the shorter array, so extra destination elements keep their old values;
			// each destination element must be non-null.
			for (int i = 0; i < source.Length && i < destination.Length; i++) {
				destination[i].CopyFrom(source[i]);

			}
		}

		public void CopyFrom(T_9DCAD687 other) {
			m_name = other.GetName();
			m_position = other.GetPosition();
			m_scale = other.GetScale();
			m_rotation = other.GetRotation();
		}

		public string GetName() {
			return m_name;
		}

		public void SetName(string name) {
			m_name = name;
		}

		public UnityEngine.Vector3 GetPosition() {
			return m_position;
		}

		public void SetPosition(UnityEngine.Vector3 position) {
			m_position = position;
		}

		public void AddPosition(UnityEngine.Vector3 delta) {
			m_position += delta;
		}

		public UnityEngine.Vector3 GetScale() {
			return m_scale;
		}

		public void SetScale(UnityEngine.Vector3 scale) {
			m_scale = scale;
		}

		public UnityEngine.Quaternion GetRotation() {
			return m_rotation;
		}

		public void SetRotation(UnityEngine.Quaternion rotation) {
			m_rotation = rotation;
		}

		public void AddRotation(Quaternion delta) {
			// Multiplying on the right applies delta relative to the current rotation, in its own
			// axes, rather than around the parent's axes.
			m_rotation *= delta;
		}
	}
}
