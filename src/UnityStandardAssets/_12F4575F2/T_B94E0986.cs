using UnityEngine;

namespace UnityStandardAssets._12F4575F2
{
	/// <summary>
	/// Camera image effect of its own that a location camera may carry; the location removes it so
	/// that only the shared post-processing sets the look.
	/// </summary>
	[RequireComponent(typeof(Camera))]
	public class T_B94E0986 : MonoBehaviour
	{
	}
}
