// Stand-in for Final IK (RootMotion.FinalIK) look-at: spine, head and eye bones turn toward IKPosition by their weights.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RootMotion.FinalIK
{
	public abstract class IK : MonoBehaviour
	{
		public bool fixTransforms = true;

		public abstract IKSolver GetIKSolver();

		// Bones go back to their rest pose before animation, then are solved after it, as SolverManager does.
		protected virtual void Start() { GetIKSolver().Initiate(transform); }
		protected virtual void Update() { if (fixTransforms) GetIKSolver().FixTransforms(); }
		protected virtual void LateUpdate() { GetIKSolver().Update(); }
	}

	public class LookAtIK : IK
	{
		public IKSolverLookAt solver = new IKSolverLookAt();

		public override IKSolver GetIKSolver() { return solver; }
	}

	[Serializable]
	public abstract class IKSolver
	{
		[Serializable]
		public class Point
		{
			public Transform transform;
			public float weight = 1f;
			public Quaternion defaultLocalRotation = Quaternion.identity;

			public void StoreDefaultLocalState() { defaultLocalRotation = transform.localRotation; }
			public void FixTransform() { if (transform.localRotation != defaultLocalRotation) transform.localRotation = defaultLocalRotation; }
		}

		[Serializable]
		public class Bone : Point
		{
			public Vector3 axis = Vector3.forward;
		}

		public Vector3 IKPosition;
		public float IKPositionWeight = 1f;

		protected Transform root;
		public bool initiated { get; private set; }

		public void Initiate(Transform root)
		{
			this.root = root;
			initiated = false;
			if (!IsValid()) return;
			OnInitiate();
			initiated = true;
		}

		public void Update()
		{
			if (!initiated) { if (root == null) return; Initiate(root); }
			if (!initiated) return;
			OnUpdate();
		}

		public Transform GetRoot() { return root; }

		public abstract bool IsValid();
		public abstract void FixTransforms();
		protected abstract void OnInitiate();
		protected abstract void OnUpdate();
	}

	[Serializable]
	public class IKSolverLookAt : IKSolver
	{
		[Serializable]
		public class LookAtBone : Bone
		{
			public LookAtBone() { }
			public LookAtBone(Transform transform) { this.transform = transform; }

			public Vector3 forward { get { return transform.rotation * axis; } }
		}

		public Transform target;
		public LookAtBone[] spine = new LookAtBone[0];
		public LookAtBone head = new LookAtBone();
		public LookAtBone[] eyes = new LookAtBone[0];

		public float bodyWeight = 0.5f;
		public float headWeight = 0.5f;
		public float eyesWeight = 1f;
		public float clampWeight = 0.5f;
		public float clampWeightHead = 0.5f;
		public float clampWeightEyes = 0.5f;

		// Eye target kept by the game's modified solver for its eye animator.
		public Vector3 eyeLookAtPos;

		public override bool IsValid()
		{
			if (head.transform != null) return true;
			foreach (LookAtBone b in spine) if (b != null && b.transform != null) return true;
			foreach (LookAtBone b in eyes) if (b != null && b.transform != null) return true;
			return false;
		}

		protected override void OnInitiate()
		{
			// Each bone's look axis is the character's forward at rest, expressed in the bone's space.
			Vector3 fwd = root.forward;
			foreach (LookAtBone b in Bones())
			{
				b.StoreDefaultLocalState();
				b.axis = Quaternion.Inverse(b.transform.rotation) * fwd;
			}
			if (IKPosition == Vector3.zero) IKPosition = root.position + fwd * 3f;
		}

		public override void FixTransforms()
		{
			if (!initiated || IKPositionWeight <= 0f) return;
			foreach (LookAtBone b in Bones()) b.FixTransform();
		}

		protected override void OnUpdate()
		{
			if (target != null) IKPosition = target.position;
			IKPositionWeight = Mathf.Clamp01(IKPositionWeight);
			if (IKPositionWeight <= 0f) return;

			int n = 0;
			foreach (LookAtBone b in spine) if (b != null && b.transform != null) n++;
			int i = 0;
			foreach (LookAtBone b in spine)
			{
				if (b == null || b.transform == null) continue;
				i++;
				// Lower spine bones take a smaller share of the body turn.
				Rotate(b, IKPositionWeight * bodyWeight * i / n, clampWeight);
			}
			if (head.transform != null) Rotate(head, IKPositionWeight * headWeight, clampWeightHead);
			foreach (LookAtBone b in eyes) if (b != null && b.transform != null) Rotate(b, IKPositionWeight * eyesWeight, clampWeightEyes);
		}

		private void Rotate(LookAtBone bone, float weight, float clamp)
		{
			Vector3 toTarget = IKPosition - bone.transform.position;
			if (weight <= 0f || toTarget == Vector3.zero) return;
			// Clamping fades the turn out as the target goes behind the character (Final IK's clamp multiplier).
			float dot = 1f - Vector3.Angle(root.forward, toTarget) / 180f;
			float w = weight * (clamp > 0f ? Mathf.Clamp01(dot / Mathf.Clamp01(clamp)) : 1f);
			Quaternion full = Quaternion.FromToRotation(bone.forward, toTarget);
			bone.transform.rotation = Quaternion.Slerp(Quaternion.identity, full, w) * bone.transform.rotation;
		}

		private IEnumerable<LookAtBone> Bones()
		{
			foreach (LookAtBone b in spine) if (b != null && b.transform != null) yield return b;
			if (head.transform != null) yield return head;
			foreach (LookAtBone b in eyes) if (b != null && b.transform != null) yield return b;
		}
	}
}
