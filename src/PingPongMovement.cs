using UnityEngine;

/// <summary>
/// simple script to defined pingpong movement
/// </summary>
public class PingPongMovement : MonoBehaviour
{
    public Vector3  m_pos0;
    public Vector3  m_pos1;
    public float    m_speed;

    private float   _m_normalizedTime;

	// Use this for initialization
	private void Start()
    {
        
	}
	
	// Update is called once per frame
	private void Update()
    {
        // Grows without bound; Sin keeps the result periodic, one full cycle every 2 pi divided by
        // speed seconds.
        _m_normalizedTime += (m_speed * Time.deltaTime);
        
        // Maps Sin's -1 to 1 onto 0 to 1; e.g. Sin of 0 gives 0.5, the midpoint between the two
        // positions.
        float alpha = Mathf.Sin( _m_normalizedTime ) * 0.5f + 0.5f; // in range 0 to 1
        transform.position = Vector3.Lerp( m_pos0, m_pos1, alpha );
    }
}
