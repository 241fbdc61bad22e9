using UnityEngine;

public class T_A2C1E2CE : MonoBehaviour
{
	public T_F66BB3B4 m_spriteAnim;
	public int m_glideStartFrame = 5;
    public int m_glideEndFrame = 7;
	public float m_glideFramesPerSecond = 15;
	public float m_minTimeBetweenGlides;
	public float m_maxTimeBetweenGlides;
	public float m_minGlideTime;
	public float m_maxGlideTime;

	// how quickly we move down and up in glides, and climbing out of them
	// glide length will be longer or shorter due to estimated terminal velocity
	public float m_dropAcceleration;
	public float m_climbAcceleration;

	float glideTimer;

	bool gliding;

	float currentGlideFps;
	float originalFramesPerSecond;												// backup of original frames per second for sprite
	
	Vector2 velocity;
	Vector2 acceleration = Vector2.zero;
	Vector2 offset;
	Vector3 startPosition;

	void Start()
	{
		// A random first delay spreads out when creatures first glide.
		glideTimer = Random.Range( 0.0f, m_maxTimeBetweenGlides );
		originalFramesPerSecond = m_spriteAnim.m_framesPerSecond;
		
		// offset the frame to get baby flappies more desynchronized
		m_spriteAnim.SetCurrentFrame( Random.Range( 0, m_spriteAnim.m_totalFrames ) );
		
		startPosition = transform.localPosition;
	}
	
	void Update()
	{
		int currentFrame = m_spriteAnim.GetCurrentFrame();
		
		glideTimer -= Time.deltaTime;
		if(glideTimer <= 0)
		{
			if(gliding == false)
			{
				// glide, if we are in position to start gliding
				if(currentFrame >= m_glideStartFrame && currentFrame <= m_glideEndFrame)
				{
					gliding = true;

					// switch frames per second to gliding, preserving natural pace of wings, forward and backward
					currentGlideFps = m_glideFramesPerSecond;
					m_spriteAnim.m_framesPerSecond = m_glideFramesPerSecond;
					
					glideTimer = Random.Range( m_minGlideTime, m_maxGlideTime );
					
					acceleration.y = -m_dropAcceleration;

					// Glides drift left at three quarters of the drop rate.
					acceleration.x = -m_dropAcceleration * 0.75f;
				}
			}
			else
			{
				// stop gliding and flap
				gliding = false;
				
				// increase organic flappy speed
				m_spriteAnim.m_framesPerSecond = originalFramesPerSecond * 1.5f;

				glideTimer = Random.Range( m_minTimeBetweenGlides, m_maxTimeBetweenGlides );
				
				acceleration.y = m_climbAcceleration;
				acceleration.x = m_climbAcceleration * 0.75f;
				
				velocity.y = 0;
			}
		}
		
		// if glide, gliding!
		if(gliding == true)
		{
			if(currentGlideFps > 0)
			{
				// Bounces the frame between start and end by flipping the fps sign, so wings sway
				// forward and backward.
				if(currentFrame > m_glideEndFrame)
				{
					currentGlideFps = -currentGlideFps;
					m_spriteAnim.SetCurrentFrame( m_glideEndFrame );
				}
			}
			else
			{
				if(currentFrame < m_glideStartFrame)
				{
					currentGlideFps = -currentGlideFps;
					m_spriteAnim.SetCurrentFrame( m_glideStartFrame );
				}			
			}
			m_spriteAnim.m_framesPerSecond = currentGlideFps;
		}
		
		// Acceleration is added three times per frame, twice before and once after the position
		// step, so its effect is larger than the set values.
		velocity += (acceleration * Time.deltaTime);
		velocity += (acceleration * Time.deltaTime);
			
		offset += (velocity * Time.deltaTime);
		
		velocity += (acceleration * Time.deltaTime);
		
		// make sure they don't really fly -- so they hit the ground and stop gliding
		if(offset.y > 0)
		{
			offset.y = 0;
			acceleration.y = 0;
			velocity.y = 0;
			// pick up speed post glide
			m_spriteAnim.m_framesPerSecond = originalFramesPerSecond;
			
			acceleration.x = 0;
			velocity.x = 0;
		}

		// makes sure they don't fly away too high
		if(offset.y < -1)
		{
			offset.y = -1;
			acceleration.y = 0;
			velocity.y = 0;
			acceleration.x = 0;
			velocity.x = 0;
		}
		
		// make sure they don't fly left too far
		if(offset.x < -2)
			offset.x = -2;

		// make sure they don't fly right too far
		if(offset.x > 2)
			offset.x = 2;
		
		Vector3 position = startPosition;
		position.y += offset.y;
		position.x += offset.x;
		transform.localPosition = position;
	}
}
