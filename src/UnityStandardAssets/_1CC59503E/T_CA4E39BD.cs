using UnityEngine;

namespace UnityStandardAssets._1CC59503E
{
	/// <summary>
	/// Blur camera effect (posters and pause-with-blur): blurIterations passes of blurSize, on an
	/// image downsampled by downsample.
	/// </summary>
	[RequireComponent(typeof(Camera))]
	public class T_CA4E39BD : MonoBehaviour
	{
		public int blurIterations;

		public float blurSize;

		public int downsample;
	}
}
