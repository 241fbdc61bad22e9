using UnityEngine;

//! Demo script that uses several animations to bring a wind turbine much closer to reality.

public class T_A1EF02AB : MonoBehaviour {
	// the base of the windmill
	public Transform m_base;

	// the wheel of the windmill
	public Transform m_wheel;

	// determines whether the wind wheel is allowed to move left and right
    public bool m_baseRotates = true;

	// normal windspeed range
    public Vector2 m_windSpeed;

	// gust range
    public Vector2 m_windGustSpeed;

	// direction range, where does the windmill turn to, left or right
	public Vector2 m_directionRange;

    public Vector2 m_gustFrequency;

    public Vector2 m_gustDuration;

	// how quickly the windmill wheel changes between normal speed and gust speed
    public float m_changeSpeed;

	// how quickly the base swings in either left or right direction
    public float m_rotateSpeed;


	private float currentDirection;
	private float currentSpeed;
	private float targetSpeed;
	private float targetDirection;
	private float gustTimer;

	private Vector3 wheelAngles;
	private Vector3 baseAngles;
	private bool isGusting;
		
	void Start()
	{
		targetDirection = Random.Range( m_directionRange.x, m_directionRange.y );
		currentDirection = targetDirection;

        wheelAngles = m_wheel.localEulerAngles;
        currentSpeed = Random.Range(m_windSpeed.x, m_windSpeed.y);

        // how long until the gust decreases
        gustTimer = Random.Range(0, m_gustFrequency.y);

        // false = currently set to normal wind
        isGusting = false;

        targetSpeed = currentSpeed;
		
        baseAngles = m_base.localEulerAngles;
    }

	void Update()
	{
		gustTimer -= Time.deltaTime;
		
        // if timer is up, change wind range
		if(gustTimer <= 0)
		{
			if(isGusting)
			{
				targetSpeed = Random.Range( m_windSpeed.x,  m_windSpeed.y );
				// Normal wind lasts a gustFrequency interval, while a gust lasts a gustDuration
				// interval.
				gustTimer = Random.Range( m_gustFrequency.x, m_gustFrequency.y );
				isGusting = false;
			}
			else
			{
				targetSpeed = Random.Range( m_windGustSpeed.x, m_windGustSpeed.y );
                gustTimer = Random.Range(m_gustDuration.x, m_gustDuration.y);
				// Direction changes only when a gust starts.
				targetDirection = Random.Range( m_directionRange.x, m_directionRange.y );
				isGusting = true;
			}
		}

        // changes wind speed towards the randomized target
		if(currentSpeed < targetSpeed)
		{
			// Speed is not clamped to the target, so it swings by up to changeSpeed times
			// deltaTime around it.
			currentSpeed += (m_changeSpeed * Time.deltaTime);
		}
		else if(currentSpeed > targetSpeed)
		{
			currentSpeed -= (m_changeSpeed * Time.deltaTime);
		}
		
		// Spin rate is in degrees per second, and the angle grows without bound.
		wheelAngles.x += (Time.deltaTime * currentSpeed);
		m_wheel.transform.localEulerAngles = wheelAngles;

        // if we can rotate, rotate the base towards the target direction of the wind
        if(m_baseRotates)
        {
		    if(currentDirection < targetDirection)
		    {
				currentDirection += (m_rotateSpeed * Time.deltaTime);
			    // Clamped so the base stops at the target instead of oscillating.
			    if(currentDirection > targetDirection)
				    currentDirection = targetDirection;
		    }
		    else if(currentDirection > targetDirection)
		    {
			    currentDirection -= (m_rotateSpeed * Time.deltaTime);
			    if(currentDirection < targetDirection)
				    currentDirection = targetDirection;
		    }
		
		    baseAngles.y = currentDirection;
		    m_base.localEulerAngles = baseAngles;
        }
    }
}
