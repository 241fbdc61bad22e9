/*
 * Fades a light shaft by the camera's distance to the segment between two anchor objects, writing
 * the value to the shared material's _Fade each frame. Start also sets every direct child mesh
 * renderer to sorting order 10.
 */
using UnityEngine;

public class NCLightShaft : MonoBehaviour
{

	public GameObject m_pos0 = null;
	public GameObject m_pos1 = null;

	public Material m_fadeMaterial = null;

	public float m_fadeStart = 2.0f;
	public float m_fadeDone = 4.0f;

	public float m_maxAlpha = 1.0f;

	/// <summary>
	/// Projects point onto the line through start and end and clamps the result to the segment, so
	/// points behind start return start and points past end return end.
	/// </summary>
	Vector3 ClosestPointOnSegment(Vector3 start, Vector3 end, Vector3 point)
	{
		Vector3 toPoint = point - start;	// pt minus origin
		Vector3 direction = (end - start).normalized;		// direction vector

		float magnitude = Vector3.Distance(start, end);
		//dot ⇒ v • w = ‖v‖ × ‖w‖× cos θ
		float scalarProjection = Vector3.Dot(direction, toPoint);

		if (scalarProjection <= 0.0f)
			return start;
		if (scalarProjection >= magnitude)
			return end;

		Vector3 vectorProjection = direction * scalarProjection;
		Vector3 closestPoint = start + vectorProjection;

		return closestPoint;
	}

	// Use this for initialization
	void Start()
	{
		if (m_pos0 == null || m_pos1 == null)
		{
			Debug.LogError("Light Shaft not setup correctly.  Missing pos0 or pos1!");
		}

		// Set the children render order
		foreach (Transform child in this.transform)
		{
			MeshRenderer meshRenderer = child.GetComponent<MeshRenderer>();

			if (meshRenderer == null)
			{
				continue;
			}

			meshRenderer.sortingOrder = 10;
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (m_pos0 == null || m_pos1 == null)
		{
			return;
		}

		Vector3 player = MainCameraUtility.main.transform.position;
		Vector3 closestPoint = ClosestPointOnSegment(m_pos0.transform.position, m_pos1.transform.position, MainCameraUtility.main.transform.position);

		float dist = Vector3.Distance(closestPoint, player);
		// The fade is 0 at m_fadeDone and 1 at m_fadeStart. With defaults, a distance of 3 gives
		// (3-4)/(2-4) = 0.5, which is then scaled by m_maxAlpha.
		float scaleFactor = (dist - m_fadeDone) / (m_fadeStart - m_fadeDone);
		scaleFactor = Mathf.Clamp01(scaleFactor);

		scaleFactor = scaleFactor * m_maxAlpha;
		m_fadeMaterial.SetFloat("_Fade", scaleFactor);
	}
}
