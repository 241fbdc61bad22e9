/*
 * Defines data nodes for dialog and animation assets: media and dialog lines, viseme lists,
 * emotion pose sets, bone weight sets and single animation references. After loading, the
 * list-holding nodes copy their m_owningProject to each child entry in PostLateLoad.
 * VisemeBoneWeights rebuilds a lookup map from its entries after create or load and answers weight
 * queries from that map. PrerecordedDialogLineNode samples its track into per-viseme weights by
 * blending two frames. AnimationNode resolves its clip lazily from a referenced asset.
 */
using UnityEngine;
using _169E4A3E;
using _19480244B;

namespace DialogNodes
{
	// Supports main assets
	public class MediaAssetNode: T_DF4651CC {
		public MediaAssetNode()
			: base()
		{
			// Defaults to no looping, with a loop count of -1.
			loopCount = -1;
			looping = false;
		}

		public bool StreamingAsset { get; set; }
		public Projects.ReferencedAsset waveFile { get; set; }
		public bool looping { get; set; }
		public int loopCount { get; set; }
		public float duration { get; set; }
	}

	// Dialog line
	public class DialogLineNode : MediaAssetNode
	{
		public DialogLineNode() : base()
		{
		}
		
		public string localizationTextKey {
			set{ m_localizationTextKey = value; }
			// An empty or null key falls back to the node's name.
			get{ return string.IsNullOrEmpty(m_localizationTextKey) ? nodeName : m_localizationTextKey; }
		}

		public string dialogText { get; set; }
		private string m_localizationTextKey;

	}

	// Prerecorded dialog line
	public class PrerecordedDialogLineNode : DialogLineNode
	{
		public PrerecordedDialogLineNode() : base()
		{
		}
		public T_760B8346 AnimationTrack { get; set; }

		/// <summary>
		/// Row 0 holds the left frame and row 1 the right frame, 50 columns each. The buffer is
		/// shared by every instance and overwritten on each call, so Weights and viseme indices
		/// must stay below 50.
		/// </summary>
		private static float[ , ] s_BufferFrame = new float[2, 50];
		public void GetVisemeWeights(float CurrentTime, float StartTime, float InWeight, float[] Weights)
		{			
			// With no track, Weights is left unchanged.
			if(AnimationTrack != null)
			{
				// Clears only the columns that will be read back into Weights.
				for(int I=0; I<Weights.Length; ++I)
				{
					s_BufferFrame[0, I] = 0.0f;
					s_BufferFrame[1, I] = 0.0f;
				}

				int LeftFrame, RightFrame;
				float T;
				AnimationTrack.GetInterpFrames(CurrentTime-StartTime, out LeftFrame, out RightFrame, out T);
				// A negative index means there is no frame on that side, so its row stays zero and
				// the blend fades to or from zero.
				if(LeftFrame >= 0)
				{
					T_E6DC38C8 Frame = AnimationTrack.Frames[LeftFrame];
					for(int I=0; I<Frame.Elements.Count; ++I)
					{
						T_7F406960 Elem = Frame.Elements[I];
						s_BufferFrame[0, Elem.VisemeIndex] = Elem.Weight;
					}
				}
				if(RightFrame >= 0)
				{
					T_E6DC38C8 Frame = AnimationTrack.Frames[RightFrame];
					for(int I=0; I<Frame.Elements.Count; ++I)
					{
						T_7F406960 Elem = Frame.Elements[I];
						s_BufferFrame[1, Elem.VisemeIndex] = Elem.Weight;
					}
				}

				for(int I=0; I<Weights.Length; ++I)
				{
					// For example, left 0.8, right 0.4, T 0.5 and InWeight 0.5 give 0.6 × 0.5 =
					// 0.3. Mathf.Lerp clamps T to 0–1.
					Weights[I] = Mathf.Lerp(s_BufferFrame[0, I], s_BufferFrame[1, I], T) * InWeight;
				}
			}
		}
	}

	// Emotion preset parent
	public class EmotionPresetParent : T_E1C2C083
	{
		public EmotionPresetParent() : base()
		{
		}

		[T_F7663028]public AnimationNode neutralAnimation { get; set; }
		[T_F7663028]public VisemeBoneWeights dialogFeatherSet { get; set; }
	}

	// Emotion preset neutral
	public class EmotionPresetNeutral : T_E1C2C083
	{
		public EmotionPresetNeutral() : base()
		{
		}
	}

	// Emotion preset surprise
	public class EmotionPresetSurprise : T_E1C2C083
	{
		public EmotionPresetSurprise() : base()
		{
		}
	}

	// Viseme list
	public class VisemeList : T_E1C2C083
	{
		public VisemeList() : base()
		{
		}
		public Viseme[] Visemes { get; set; }

		public override void PostLoadLate()
		{
			base.PostLoadLate();

			// Temporary hack for getting viseme access from linked backlot assets.
			// We need proper media asset scaling at this point.
			if(Visemes != null && Visemes.Length > 0)
			{
				for(int I=0; I<Visemes.Length; ++I)
				{
					// Each viseme gets the list's owning project.
					Visemes[I].m_owningProject = this.m_owningProject;
				}
			}
		}
	}

	// Viseme
	public class Viseme : T_78CE2E9C
	{
		public Viseme() : base()
		{
		}
		[T_F7663028]public AnimationNode Animation { get; set; }

		private float m_featherSetModifier = 1f;
		/// <summary>
		/// Defaults to 1.
		/// </summary>
		public float featherSetModifier { get { return m_featherSetModifier; } set { m_featherSetModifier = value; } }
	}

	// Pose animation
	public class PoseAnimation : T_E1C2C083
	{
		public PoseAnimation() : base()
		{
		}
		[T_F7663028]public AnimationNode poseAnim { get; set; }
	}


	// Emotion pose animation set
	public class EmotionPoseAnimationSet : T_E1C2C083
	{
		public EmotionPoseAnimationSet() : base()
		{
		}
		public PoseAnimation[] poseAnimations { get; set; }

		public override string ToString()
		{
			string Res = "EmotionSet";
			Res += " - num animations: ";

			if (poseAnimations == null) {
				Res += "0\n";
			} else {
				Res = Res + poseAnimations.Length.ToString () + "\n";
				foreach (var pose in poseAnimations) {
					// Adds one tab-indented line per pose, showing the clip name of that pose.
					Res = Res + "\tname: " + pose.poseAnim.clipName + "\n";
				}
			}

			return Res;
		}

		public override void PostLoadLate()
		{
			base.PostLoadLate();

			// Temporary hack for getting pose access from linked backlot assets.
			// We need proper media asset scaling at this point.
			if(poseAnimations != null && poseAnimations.Length > 0)
			{
				for(int I=0; I<poseAnimations.Length; ++I)
				{
					// Each pose gets the set's owning project.
					poseAnimations[I].m_owningProject = this.m_owningProject;
				}
			}
		}
	}

	// Bone + weight object
	public class BoneWeightEntry : T_78CE2E9C
	{
		public BoneWeightEntry() : base()
		{
		}
		public string boneName { get; set; }
		public float boneWeight { get; set; }
		public BoneWeightEntry GetChildWeight(string BoneName)
		{
			// Linear search that returns the first child whose name matches exactly, or null.
			foreach(BoneWeightEntry BoneWeight in Children)
			{
				if(BoneWeight.boneName == BoneName)
				{
					return BoneWeight;
				}
			}

			return null;
		}
		[T_F7663028]public VisemeBoneWeights Parent { get; set; }
		public System.Collections.Generic.List<BoneWeightEntry> Children { get; set; }
	}


	// Viseme bone weights
	public class VisemeBoneWeights : T_C03E2C0
	{
		public VisemeBoneWeights() : base()
		{
		}
		public System.Collections.Generic.List<BoneWeightEntry> boneWeights { get; set; }

		#region External_Accessors
		
		public override void  PostCreate()
		{
			base.PostCreate ();

			// The map is rebuilt after creation and again after loading, so lookups follow the
			// current boneWeights list.
			RefreshBoneWeightMap();
		}
		
		public override void PostLoad(Transform transform)
		{
			base.PostLoad(transform);
			
			RefreshBoneWeightMap();
		}

		public override void PostLoadLate()
		{
			base.PostLoadLate();
			
			// Temporary hack for getting bone access from linked backlot assets.
			// We need proper media asset scaling at this point.
			if(boneWeights != null)
			{
				for(int I=0; I<boneWeights.Count; ++I)
				{
					boneWeights[I].m_owningProject = this.m_owningProject;
				}
			}
		}
		#endregion

		#region Private_Members

		/// <summary>
		/// Keyed by T_2D750D33.GetBoneEndName of each entry's name; two entries that give the same
		/// key make Add throw.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, BoneWeightEntry> BoneWeightMap = new System.Collections.Generic.Dictionary<string, BoneWeightEntry>();

		#endregion

		#region Private_Methods


		/// <summary>
		/// Creates the bone weight map.
		/// </summary>
		private void RefreshBoneWeightMap()
		{
			BoneWeightMap.Clear();

			if(boneWeights != null)
			{
				foreach(BoneWeightEntry BoneWeight in boneWeights)
				{
					BoneWeightMap.Add(T_2D750D33.GetBoneEndName(BoneWeight.boneName), BoneWeight);
				}
			}
		}

		#endregion

		#region External_Methods

		public float GetBoneWeight(string BoneName)
		{
			// An unknown bone returns a weight of 0. The name passed in must have the same form as
			// the map keys.
			if(BoneWeightMap.ContainsKey(BoneName))
			{
				return BoneWeightMap[BoneName].boneWeight;
			}

			return 0f;
		}

		#endregion
	}

	// Single animation
	public class AnimationNode : T_DF4651CC
	{
		public AnimationNode() : base()
		{
		}
		public string clipName { get; set; }

		private float m_AnimSpeed = 1f;
		public float AnimSpeed { get { return m_AnimSpeed; } set { m_AnimSpeed = value; } }

		private AnimationClip animClip;
		public AnimationClip clip
		{
			get 
			{
				// An asset that is itself an AnimationClip is returned without being cached. For a
				// GameObject asset, the clip named clipName is taken from its Animation component,
				// falling back to clipName + ".stripped". That clip is cached once found, and a
				// miss returns null and is retried on the next read.
				if(animClip == null)
				{
					if(animAsset != null && animAsset.m_asset != null)
					{
						var clip = animAsset.m_asset as AnimationClip;

						if(clip != null) {
							return clip;
						}

						var go = animAsset.m_asset as GameObject;

						if(go != null && go.GetComponent<Animation>() != null) {
							animClip = go.GetComponent<Animation>().GetClip(clipName);

							if (animClip == null) {
								animClip = go.GetComponent<Animation>().GetClip(clipName + ".stripped");
							}
						}
					}
				}

				return animClip;
			}
		}

		public RootMotionType rootMotion { get; set; }

		public T_EA18063B rootMotionData { get; set; }

		public Projects.ReferencedAsset animAsset { get; set; }

		public enum RootMotionType{
			kNone, 	// No root motion at all
			kZ, 	// Just z
			kXZ,	// XZ
			kXYZ, 	// Full XYZ
			kZFacing,	// Forward motion must be in the facing direction at all times
			kXZFacing,	// Lateral motion must always be perpendicular to the facing direction and with the same magnitude as the forward component
			kXYZFacing,		// Same as above, but with vertical motion added
		}
	}
}
