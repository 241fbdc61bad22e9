/*
 * Lets a moving character push the main character aside. Update keeps the last three flattened
 * positions and estimates speed from them. In free roam it enables the capsule collider while
 * moving fast enough and the nav mesh obstacle otherwise; outside free roam only the obstacle is
 * on. Trigger contact with the main character marks it for a push along this character's recent
 * direction. A 0.1 second timer limits how often a push already in progress is renewed.
 */
using UnityEngine;

public class T_5B6C65BE : MonoBehaviour
{
	public CapsuleCollider m_collider;
	public UnityEngine.AI.NavMeshObstacle m_obstacle;

	private const float kPUSH_DELAY = 0.1f;
	
	[Space(10)]
	public bool m_printCurrentSpeed;
	public float m_currentSpeed;
	public float m_minimumMovementForPushing = 0.01f;
	public float m_radius = 0.35f;
	[HideInInspector]
	public Vector3[] m_lastPositions = new Vector3[3];

	protected T_3A129DE7 m_pushTimer = new T_3A129DE7();

	public void Start()
	{
		m_pushTimer.Init(kPUSH_DELAY);
	}

	public void OnTriggerEnter(Collider other)
	{
		T_C3DD66D9 player = other.gameObject.GetComponent<T_C3DD66D9>();
		if (player != null)
		{
			if (T_A6E913D1.Instance.m_mainCharacter == player)
			{
				if (!player.m_pushAnim)
				{
					PerformPushFromTrigger(player);
					player.CheckPushLocationFromExternal();
				}
				else if (m_pushTimer.IsElapsed)
				{
					PerformPushFromTrigger(player);
					player.EnforcePushFromExternal();
				}
			}
		}
	}

	public void OnTriggerStay(Collider other)
	{
		T_C3DD66D9 player = other.gameObject.GetComponent<T_C3DD66D9>();
		if (player != null)
		{
			if (T_A6E913D1.Instance.m_mainCharacter == player)
			{
				if (!player.m_pushAnim)
				{
					PerformPushFromTrigger(player);
					player.CheckPushLocationFromExternal();
				}
				else if (m_pushTimer.IsElapsed)
				{
					PerformPushFromTrigger(player);
					player.EnforcePushFromExternal();
				}
			}
		}
	}

	private void PerformPushFromTrigger(T_C3DD66D9 player)
	{
		// The direction spans two frames, from the oldest stored position to the current one, with
		// height removed.
		player.m_nearestDirection = (this.transform.position - m_lastPositions[2]);
		player.m_nearestDirection.y = 0;

		player.m_nearestChar = this;
		player.m_pushAnim = true;

		m_pushTimer.Restart();
	}

	public void Update()
	{
		m_lastPositions[2] = m_lastPositions[1];
		m_lastPositions[1] = m_lastPositions[0];
		m_lastPositions[0] = this.transform.position;
		m_lastPositions[0].y = 0;

		m_pushTimer.Update(Time.deltaTime);

		// This is squared distance over two frames divided by one frame's time, not a true speed.
		// Example: moving 0.1 per frame at deltaTime 0.02 gives 0.2 squared, 0.04, divided by
		// 0.02, which is 2, above the 0.01 default.
		float movementSpeed = (m_lastPositions[0] - m_lastPositions[m_lastPositions.Length - 1]).sqrMagnitude / Time.deltaTime;

		//Will be determined here where to have obstacle/collider is disabled
		if (T_A6E913D1.Instance == null || T_A6E913D1.Instance.m_gameModeManager.CurrentMode == eGameMode.kFreeRoam)
		{
			if (movementSpeed > m_minimumMovementForPushing)
			{
				//enable collider
				PushingVariantsState();
			}
			else
			{
				//enable obstacle
				MovingVariantsState();
			}
		}
		else
		{
			//enable obstacle
			MovingVariantsState();
		}

		if(m_printCurrentSpeed)
		{
			m_currentSpeed = movementSpeed;
		}
		else
		{
			m_currentSpeed = 0;
		}
	}

	private void MovingVariantsState()
	{
		if (m_obstacle != null)
			m_obstacle.enabled = true;
		if (m_collider != null)
			m_collider.enabled = false;
	}

	private void PushingVariantsState()
	{
		if (m_obstacle != null)
			m_obstacle.enabled = false;
		if (m_collider != null)
			m_collider.enabled = true;
	}
}
