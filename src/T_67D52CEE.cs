/*
 * Start adds an event to the named clip at each listed time, each calling Trigger, which plays the
 * particle system for 1 and stops it otherwise.
 */
using UnityEngine;

public class T_67D52CEE : MonoBehaviour
{
	public AnimationClip m_clip;
	public float [] m_effectTimes;	
	public ParticleSystem m_particleSystem;

	// Use this for initialization
	void Start ()
	{
		Animation animation = GetComponent< Animation >();
		AnimationState state = animation[ m_clip.name ];

		// add effect trigger callbacks
		if(m_effectTimes.Length > 0)
		{
			for(int i = 0; i < m_effectTimes.Length; ++i)
			{
				AnimationEvent blazeEvent = new AnimationEvent();
				// Index 0 passes 1, index 1 passes 0, and so on, so the events alternate play and
				// stop.
				blazeEvent.intParameter = 1 - (i % 2);
					
				blazeEvent.functionName = "Trigger";
				blazeEvent.time = m_effectTimes[i];
					
				animation[ state.name ].clip.AddEvent( blazeEvent );
			}
		}
	}
	
	public void Trigger(int enable)
	{
		if(enable == 1)
		{
			m_particleSystem.Play();
		}
		else
		{
			m_particleSystem.Stop();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
