using UnityEngine;

/// <summary>
/// Kept only so scenes that still reference it load.
/// </summary>
[ExecuteInEditMode]
//!DEPRECATED DO NOT TOUCH
public class WH_LoopEnvironmentActivator : MonoBehaviour {
}
