/*
 * Sets up legacy Animation states for a character's movement clips, its random idle and walk
 * extras, and an optional prop that plays matching clips. The first Init call deserializes motion
 * data, pads extra weights, totals them and builds the extra state names; every Init call then
 * registers the clips and returns their states through out and ref parameters. Base clips become
 * looping states that start disabled with zero weight, and extras become additive one-shot states
 * on a higher layer. InitProp reuses the idle and walk names built by Init, so Init must run
 * first, and ClearAnims removes clips by those same names.
 */
using UnityEngine;
using DialogNodes;
using _169E4A3E;
using _19480244B;
using _1A25B0A83;

public class CharAnimController : MonoBehaviour{

	#region Variables

	// Animation clips
	[Header("Animation Clips")]
	public AnimationClip[] m_clips;
	/// <summary>
	/// JSON text assets indexed like eCharMoveAnim, deserialized into m_motionData on the first
	/// Init.
	/// </summary>
	public TextAsset[] m_motionDataAssets;
	/// <summary>
	/// Init's one-time setup (deserializing, weight padding and totals, extra names) runs only
	/// while this is null.
	/// </summary>
	public T_EA18063B[] m_motionData;
	public AnimationClip[] m_idleExtras;
	/// <summary>
	/// Parallel to m_idleExtras; Init pads missing entries with 1, e.g. three clips with weights
	/// {2} become {2,1,1} with a total of 4.
	/// </summary>
	public System.Collections.Generic.List<float> m_idleExtrasWeights;
	public AnimationClip[] m_walkExtras;
	public System.Collections.Generic.List<float> m_walkExtrasWeights;

	/// <summary>
	/// Indexed like m_clips, so each prop clip is registered on the prop under the same
	/// eCharMoveAnim name as the matching character clip.
	/// </summary>
	public AnimationClip[] m_PropClips;

	/// <summary>
	/// Index i pairs with m_idleExtras[i] (and m_PropWalks with m_walkExtras), because InitProp
	/// names these states from idles and extras.
	/// </summary>
	public AnimationClip[] m_PropIdles;
	public AnimationClip[] m_PropWalks;
	public GameObject m_Prop;
	[HideInInspector]
	public GameObject m_PropInstance;
	[HideInInspector]
	public Animation m_PropAnimComp;

	/// <summary>
	/// Sums of the extra weights, cached by Init and handed back through its null_float and
	/// null_float2 parameters.
	/// </summary>
	private float m_totalIdleExtraWeights;
	private float m_totalWalkExtraWeights;

	/// <summary>
	/// When set, base states move to layer 2 and extras move from layer 1 to layer 3.
	/// </summary>
	[Header("Only Touch This If You're Told To By Programming")]
	public bool m_animatesHeadFace;

	/// <summary>
	/// State names "WalkExtra{i}" and "IdleExtra{i}", left null where the clip slot is empty; built
	/// once in Init.
	/// </summary>
	private string[] extras;
	private string[] idles;

	[Header("Animation")]
	public float m_animSpeed = 1f;

	public int m_baseAnim = 3;

	[Space(5f)]
	[Header("Constants")]
	public float c_fadeSpeed = 7f;

	public float c_maxIdleFade = 2;
	public float c_maxFade = 7;

	public float[] c_minFade = new float[] {0, 0.4f, 0.4f, 0.01f};
	public float[] c_fadeAmt = new float[] { 0.4f, 0.2f, 0.2f, 0.9f};

	public stepData[] c_stepTimings = new stepData[]{new stepData(0, 0, 0), new stepData(0, 0.3f, 1), new stepData(0, 0.36f, 1), new stepData(0, 0.6f, 1), new stepData(0, 0, 0), new stepData(0, 0.58f, 1)};
	public float c_minWeight = 0.001f;
	/// <summary>The lowest number of seconds between random idles</summary>
	public float c_minIdleExtrasTime = 5;
	/// <summary>The maximum number of seconds between random idles</summary>
	public float c_maxIdleExtrasTime = 10;
	public float c_minWalkExtrasTime = 5;
	public float c_maxWalkExtrasTime = 10;
	public float c_extrasFadeOutTime = 0.3f;

	/// <summary>
	/// Entry i is the name of eCharMoveAnim value i, so clip slot 3 is registered as "kJog"; this
	/// order must match the enum.
	/// </summary>
	private string[] animsStr = new string[] {
		eCharMoveAnim.kIdle.ToString(),
		eCharMoveAnim.kWalkSlow.ToString(),
		eCharMoveAnim.kWalk.ToString(),
		eCharMoveAnim.kJog.ToString(),
		eCharMoveAnim.kBoundary.ToString(),
		eCharMoveAnim.kWalkFast.ToString(),
		eCharMoveAnim.kObjectiveLookEnter.ToString(),
		eCharMoveAnim.kObjectiveLookExit.ToString(),
		eCharMoveAnim.kObjectiveLookHold.ToString(),
		eCharMoveAnim.kPushBackLeft.ToString(),
		eCharMoveAnim.kPushBackRight.ToString(),
		eCharMoveAnim.kPushAny.ToString(),
		eCharMoveAnim.kPushForwardLeft.ToString(),
		eCharMoveAnim.kPushForwardRight.ToString()
	};
	#endregion

	#region Base Animation Functions

	public struct stepData{
		public float[] steps;
		/// <summary>Builds a stepData structure for a given animation</summary>
		/// <param name="steps">The relative portions of the animation where step transitions occur. Should be at least two and include an entry at either 0 or 1. The number of arguments determines the number of steps, so this constructor can produce steps up to the value of Int32.MaxValue.</param>
		public stepData(params float[] steps) {
			// Too few entries only log an error; the struct is still built from what was passed.
			if(steps.Length < 2){
				T_EF48DC26.ErrorMsg("CharController StepData: There were too few entries passed in for the step timing data!");
			}

			// Copies the values into a new array, so the struct keeps its own copy of them.
			this.steps = new float[steps.Length];

			for(int i = 0; i < steps.Length; i++) {
				this.steps[i] = steps[i];
			}
		}
	}

	public enum eCharMoveAnim {
		kIdle,
		kWalkSlow,
		kWalk,
		kJog,
		kBoundary,
		kWalkFast,
		kObjectiveLookEnter,
		kObjectiveLookExit,
		kObjectiveLookHold,
		kPushBackLeft,
		kPushBackRight,
		kPushAny,
		kPushForwardLeft,
		kPushForwardRight,
		/// <summary>
		/// Count of real values (14); it caps the clip arrays read by Init and InitProp.
		/// </summary>
		kNumAnims,
	}

	// need to load state for changes after animations are chosen
	public void Init(out AnimationState[] null_obj, ref eCharMoveAnim[] remoteMoveAnims, ref eCharMoveAnim[] moveAnims, ref float null_float, ref float null_float2, Animation anims){
		// Deserialization, weight padding and name building happen only on the first call; later
		// calls only rebuild the states.
		if(m_motionData == null){

			m_motionData = new T_EA18063B[m_motionDataAssets.Length];

			// Deserialize motion data
			for(int i = 0; i < m_motionDataAssets.Length && i < (int)eCharMoveAnim.kNumAnims; i++){
				if(m_motionDataAssets [i] != null) {
					m_motionData[i] = m_motionDataAssets [i].text.DeserializeJsonObject<T_EA18063B> ();

					if(m_motionData[i] == null) {
						Debug.LogError("Null motion data at index " + i);
					}
				}
			}

			if(m_idleExtrasWeights == null) {
				m_idleExtrasWeights = new System.Collections.Generic.List<float>();
			}

			while(m_idleExtrasWeights.Count < m_idleExtras.Length) {
				m_idleExtrasWeights.Add(1);
			}

			// Totals are recomputed from the padded lists, so every extra contributes at least its
			// default weight of 1.
			m_totalIdleExtraWeights = 0;

			for(int i = 0; i < m_idleExtrasWeights.Count; ++i) {
				m_totalIdleExtraWeights += m_idleExtrasWeights[i];
			}

			if(m_walkExtrasWeights == null) {
				m_walkExtrasWeights = new System.Collections.Generic.List<float>();
			}

			while(m_walkExtrasWeights.Count < m_walkExtras.Length) {
				m_walkExtrasWeights.Add(1);
			}

			m_totalWalkExtraWeights = 0;

			for(int i = 0; i < m_walkExtrasWeights.Count; ++i) {
				m_totalWalkExtraWeights += m_walkExtrasWeights[i];
			}

			extras = new string[m_walkExtras.Length];

			for(int i = 0; i < m_walkExtras.Length; i++) {
				if(m_walkExtras[i] != null) {
					extras [i] = "WalkExtra" + i;
				}
			}

			idles = new string[m_idleExtras.Length];

			for(int i = 0; i < m_idleExtras.Length; i++) {
				if(m_idleExtras[i] != null) {
					idles [i] = "IdleExtra" + i;
				}
			}
		}
		// Default speeds for the three movement slots; moveAnims must hold at least three entries.
		moveAnims [0] = eCharMoveAnim.kWalkSlow;
		moveAnims [1] = eCharMoveAnim.kWalk;
		moveAnims [2] = eCharMoveAnim.kJog;
		// Sized to min(clip count, 14); empty clip slots leave null states.
		null_obj = new AnimationState[Mathf.Min (m_clips.Length, (int)eCharMoveAnim.kNumAnims)];
		for(int i = 0; i < m_clips.Length && i < (int)eCharMoveAnim.kNumAnims; i++){
			if (m_clips [i] != null) {
				null_obj [i] = GetAnimState (anims, animsStr [i], m_clips [i]);
				// States start disabled and weightless, so nothing plays until the caller enables
				// and weights them.
				null_obj [i].enabled = false;
				null_obj [i].speed = 1f;
				if (m_animatesHeadFace) {
					null_obj [i].layer = 2;
				}
				null_obj [i].weight = 0;
				null_obj [i].wrapMode = WrapMode.Loop;
			}
		}

		// A remote entry other than kIdle overrides the default, e.g. remote {kIdle, kWalkFast,
		// kIdle} gives {kWalkSlow, kWalkFast, kJog}.
		for(int i = 0; i < moveAnims.Length; i++) {
			if(remoteMoveAnims.Length > i && remoteMoveAnims[i] != eCharMoveAnim.kIdle) {
				moveAnims[i] = remoteMoveAnims[i];
			}
		}

		// Writes the resolved choice back, so remoteMoveAnims must also hold at least three
		// entries.
		remoteMoveAnims[0] = moveAnims[0];
		remoteMoveAnims[1] = moveAnims[1];
		remoteMoveAnims[2] = moveAnims[2];

		null_float = m_totalIdleExtraWeights;
		null_float2 = m_totalWalkExtraWeights;

		// If this bone path is missing, the idle extras get no mixing transform and affect the
		// whole rig.
		Transform spine = anims.gameObject.transform.Find("Reference/Hips/Spine");

		for(int i = 0; i < m_idleExtras.Length; i++) {
			if(m_idleExtras[i] != null) {
				AnimationState state = GetAnimState(anims, idles[i], m_idleExtras[i]);
				state.wrapMode = WrapMode.Once;
				state.layer = 1;
				if(m_animatesHeadFace) {
					state.layer += 2;
				}
				// Additive, one-shot and on a layer above the base states, so an extra plays once
				// on top of the locomotion.
				state.blendMode = AnimationBlendMode.Additive;
				if(spine != null) {
					state.AddMixingTransform(spine);
				}
			}
		}

		// Walk extras are limited to the neck and its children when the bone exists.
		Transform neck = anims.gameObject.transform.Find("Reference/Hips/Spine/Spine1/Spine2/Neck");

		for(int i = 0; i < m_walkExtras.Length; i++) {
			if(m_walkExtras[i] != null) {
				AnimationState state = GetAnimState(anims, extras[i], m_walkExtras[i]);
				state.wrapMode = WrapMode.Once;
				state.layer = 1;
				if(m_animatesHeadFace) {
					state.layer += 2;
				}
				state.blendMode = AnimationBlendMode.Additive;
				if(neck != null) {
					state.AddMixingTransform(neck);
				}
			}
		}
	}

	// adds the animations from the prop
	public void InitProp(out AnimationState[] null_obj){

		// Creates the prop instance under this object's parent only once; later calls reuse it.
		if(m_Prop != null && m_PropInstance == null) {
			m_PropInstance = Instantiate(m_Prop, gameObject.transform.parent);
		} else if (m_Prop != null && m_Prop.transform.parent == null){
			m_PropInstance.transform.parent = gameObject.transform.parent;
		}

		if (m_PropInstance != null) {
			// Puts the prop at its parent's origin with no rotation.
			m_PropInstance.transform.localPosition = Vector3.zero;
			m_PropInstance.transform.localRotation = Quaternion.identity;

			m_PropAnimComp = m_PropInstance.GetComponent<Animation> ();
			// null_obj comes back null when there is no Animation component or no prop clips, so
			// callers must handle null.
			if (m_PropAnimComp != null && m_PropClips != null && m_PropClips.Length > 0) {
				null_obj = new AnimationState[Mathf.Min (m_PropClips.Length, (int)eCharMoveAnim.kNumAnims)];
				for (int i = 0; i < m_PropClips.Length && i < (int)eCharMoveAnim.kNumAnims; i++) {
					if (m_PropClips [i] == null) {
						continue;
					}
					null_obj [i] = GetAnimState (m_PropAnimComp, animsStr [i], m_PropClips [i]);
					null_obj [i].enabled = false;
					null_obj [i].speed = 1f;
					if (m_animatesHeadFace) {
						null_obj [i].layer = 2;
					}
					null_obj [i].weight = 0;
					null_obj [i].wrapMode = WrapMode.Loop;
				}

				for (int i = 0; i < m_PropIdles.Length; i++) {
					if (m_PropIdles [i] != null) {
						// Uses idles[i] from Init, so prop idle i shares its state name with
						// character idle extra i.
						AnimationState state = GetAnimState (m_PropAnimComp, idles[i], m_PropIdles [i]);
						state.wrapMode = WrapMode.Once;
						state.blendMode = AnimationBlendMode.Additive;
						state.layer = 1;
						if (m_animatesHeadFace) {
							state.layer += 2;
						}
					}
				}

				for (int i = 0; i < m_PropWalks.Length; i++) {
					if (m_PropWalks [i] != null) {
						AnimationState state = GetAnimState (m_PropAnimComp, extras[i], m_PropWalks [i]);
						state.wrapMode = WrapMode.Once;
						state.blendMode = AnimationBlendMode.Additive;
						state.layer = 1;
						if (m_animatesHeadFace) {
							state.layer += 2;
						}
					}
				}

			} else {
				null_obj = null;
			}
		} else {
			null_obj = null;
		}
	}

	/// <summary>
	/// Removes only clips whose source slot is filled, and checks GetClip first so names that are
	/// not registered are skipped.
	/// </summary>
	public void ClearAnims(Animation anims){
		for(int i = 0; i < animsStr.Length && i < m_clips.Length; i++) {
			if(m_clips [i] != null && anims.GetClip (animsStr[i]) != null){
				anims.RemoveClip(animsStr[i]);
			}
			if (m_PropClips != null && m_PropClips.Length > i && m_PropClips [i] != null && m_PropAnimComp != null && m_PropAnimComp.GetClip(animsStr[i]) != null){
				m_PropAnimComp.RemoveClip(animsStr[i]);
			}
		}
		// Runs over the names built by Init.
		for(int i = 0; i < idles.Length; i++) {
			if(m_idleExtras [i] != null && anims.GetClip(idles[i]) != null) {
				anims.RemoveClip(idles[i]);
			}
			if (m_PropIdles != null && m_PropIdles.Length > i && m_PropIdles [i] != null && m_PropAnimComp != null && m_PropAnimComp.GetClip(idles[i]) != null){
				m_PropAnimComp.RemoveClip(idles[i]);
			}
		}
		for(int i = 0; i < extras.Length; i++) {
			if(m_walkExtras [i] != null && anims.GetClip(extras[i]) != null) {
				anims.RemoveClip(extras[i]);
			}
			if (m_PropWalks != null && m_PropWalks.Length > i && m_PropWalks [i] != null && m_PropAnimComp != null && m_PropAnimComp.GetClip(extras[i]) != null){
				m_PropAnimComp.RemoveClip(extras[i]);
			}
		}
	}

	/// <summary>
	/// Reuses the state only when it already holds this clip; otherwise AddClip registers the clip
	/// under the same name and the state is read again.
	/// </summary>
	private AnimationState GetAnimState(Animation anims, string animName, AnimationClip clip){
		AnimationState state = anims [animName];

		if (state == null || state.clip != clip) {
			anims.AddClip(clip, animName);

			state = anims[animName];
		}
		return state;
	}

	/// <summary>
	/// Index by the int value of eCharMoveAnim, e.g. 2 returns "kWalk".
	/// </summary>
	public string GetAnimName(int index){
		return animsStr[index];
	}

	public string GetIdleExtraName(int index){
		return idles[index];
	}

	public string GetWalkExtraName(int index){
		return extras[index];
	}

	#endregion
}
