using UnityEngine;

/// <summary>
/// Drives a smoke ribbon shader and its emitter, fading the ribbon out while dragging and back in
/// once dragging stops.
/// </summary>
public class T_4FE2E130 : MonoBehaviour {

	public float m_width = 2.0f;
	public float m_maxHeight;
	public float m_amplitude = 2.0f;
	public float m_speed;

	public int m_keyedState = (int)KeyedState.kDoNothing;
	private RibbonState ribbonState = RibbonState.kPlaying;
	private DragState dragState = DragState.kStopped;
	
	public Renderer m_ribbonRenderer;
	public Renderer m_cigRenderer;
	public ParticleSystem m_syncedEmitter;
	public ParticleSystem m_movingTipEmitter;
	
	public float m_speedToDisable = 0.75f;
	private float speedFade = 1.0f;
	
	public int m_framesWide;
	public int m_framesHigh;
	public float m_animSpeed;

	private float animFrame;									// animation frame
	private int totalFrames;									// total number of frames
	
	private Transform ribbonTransform;
		
	// blazing times
	public float [] m_blazeTimes;
	
	private Transform emitterTransform;
	private Vector3 emitterStartPosition;

	private Material ribbonMaterial;										// ribbon material
	private Material cigMaterial;										// end of the cigarette material
	
	private float ribbonTime;

	private Vector4 ribbonParams;										// ribbon params

	private float ribbonFade;											// fades the ribbon in and out
	private float ribbonMorph;											// morphs the ribbon

	const float kFadeInTime = 2.25f;								// how quick the ribbon fades in
	const float kFadeOutTime = 0.25f;								// how quick the ribbon fades out
	
	// local copy of render status
	private float renderIntensity;										// keeps track of render state
	const float kCigIntensity = 0.5f;								// starting intensity for burning cigarette
	const float kRibbonGlowIntensity = 0.5f;								// starting intensity for glow under the ribbon
	const float kMaxIntensity = 1.8f;								// maximum intensity for both renderables (cigs and ribbon)
	
	private Vector4 finalColor;									// final color

	private Vector3 lastPosition;									// last location of the transform
	
	private Vector3 [] positionHistory;								// history of positions
	
	const int kHistorySize = 20;									// size of position history

	private int updateCount;										// keeps track of update count
	private int historyIndex;										// index into position history array

	private bool emitterOn = false;							// tracks whether the emitter is on or off

	public float maxHeight
	{
		get
		{
			return m_maxHeight;
		}
		set
		{
			m_maxHeight = value;
		}
	}

	public int keyedState
	{
		get
		{
			return m_keyedState;
		}
		set
		{
			m_keyedState = value;
		}
	}

	private enum RibbonState
	{
		kStopped,
		kPlaying,
		kFading
	}
	
	private enum DragState
	{
		kStopped,
		kPlaying
	}
	
	private enum KeyedState
	{
		kDoNothing,
		kStartDrag,
		kStopDrag
	}

	void Start()
	{
		positionHistory = new Vector3[ kHistorySize ];
		
		// randomize and keep constant this per-ribbon-instance morph factor
		ribbonMorph = Random.Range( 0.2f, 3.1f );

		totalFrames = m_framesHigh * m_framesWide;
		animFrame = Random.Range( 0, totalFrames );

		if(null != m_syncedEmitter)
		{
			emitterTransform = m_syncedEmitter.transform;
			emitterStartPosition = emitterTransform.localPosition;
		}
		
		if(m_blazeTimes.Length > 0)
		{
			// add blaze callbacks
			Animation animation = GetComponent< Animation >();
		    // Adds the events to every clip on the Animation; this needs an Animation component
		    // whenever blaze times are set.
		    foreach( AnimationState state in animation )
			{
				for(int i = 0; i < m_blazeTimes.Length; ++i)
				{
					AnimationEvent blazeEvent = new AnimationEvent();
					// Alternates 1, 2, 1, 2 across blaze times, so even entries start a drag and
					// odd entries stop it, matching KeyedState values.
					blazeEvent.intParameter = 1 + (i % 2);
					
					blazeEvent.functionName = "Blaze";
					blazeEvent.time = m_blazeTimes[i];
					
					animation[ state.name ].clip.AddEvent( blazeEvent );
				}
			}
		}

		if(null == m_ribbonRenderer)
		{
			ribbonTransform = transform;
		}
		else
			ribbonTransform = m_ribbonRenderer.transform;

		// init history positions
		ResetHistory();
		for(int i = 0; i < kHistorySize; ++i)
			positionHistory[i] = ribbonTransform.position;
		
		// find materials
		if(null != m_ribbonRenderer)
			ribbonMaterial = m_ribbonRenderer.material;
		if(null != m_cigRenderer)
			cigMaterial = m_cigRenderer.material;


		ribbonFade = 1;

	}

	public void Blaze(int state)
	{
		keyedState = state;
	}
	
	private void ResetHistory()
	{
		for(int i = 0; i < kHistorySize; ++i)
			positionHistory[i] = ribbonTransform.position;
	}
	
	void Update()
	{
		KeyedState state = (KeyedState)m_keyedState;
		// Stop-drag restarts the ribbon only when it is not already playing, so a repeated key
		// does not reset the fade each frame.
		if(state == KeyedState.kStopDrag && ribbonState != RibbonState.kPlaying)
		{
			ribbonState = RibbonState.kPlaying;
			dragState = DragState.kStopped;
			
			ribbonTime = 0;
			ribbonFade = 0;

			if(null != m_ribbonRenderer)
				m_ribbonRenderer.enabled = true;
		}
		else if(state == KeyedState.kStartDrag && ribbonState == RibbonState.kPlaying)
		{
			ribbonState =  RibbonState.kFading;
			dragState = DragState.kPlaying;
		}

		// render state
		if(dragState == DragState.kStopped)
		{
			// Divides by 0.5, so the glow goes between 0 and 1 in half a second.
			renderIntensity -= Time.deltaTime / kCigIntensity;

			if(renderIntensity < 0)
				renderIntensity = 0;
		}
		else
		{
			renderIntensity += Time.deltaTime / kCigIntensity;

			if(renderIntensity > 1)
				renderIntensity = 1;
		}
			
		// Maps 0..1 intensity onto 0.5..1.8; for example 0.5 gives 1.15 on every colour channel.
		float intensity = Mathf.Lerp( kRibbonGlowIntensity, kMaxIntensity, renderIntensity );
		finalColor.x = intensity;
		finalColor.y = intensity;
		finalColor.z = intensity;
		finalColor.w = intensity;
		
		Vector3 worldRight = MainCameraUtility.main.transform.right;
	
		// update ribbon params
		ribbonTime += Time.deltaTime * m_speed;

		// fade ribbon in and out
		if(ribbonState == RibbonState.kPlaying)
		{
			ribbonFade += Time.deltaTime / kFadeInTime;
			if(ribbonFade > 1)
				ribbonFade = 1;
		}
		else if(ribbonState == RibbonState.kFading)
		{
			ribbonFade -= Time.deltaTime / kFadeOutTime;
			if(ribbonFade < 0)
			{
				ribbonFade = 0;
				
				ribbonState = RibbonState.kStopped;
				// Hides the ribbon renderer, if one is assigned, once the ribbon reaches the stopped state.
				if(null != m_ribbonRenderer)
					m_ribbonRenderer.enabled = false;
			}
		}

		if(null != m_ribbonRenderer)
			m_ribbonRenderer.transform.rotation = Quaternion.identity;

		// immediately update speed to turn off ribbon emitter when we move too fast
		float targetSpeedFade = 1;
		Vector3 velocity = ribbonTransform.position - lastPosition;
		// Units per second; a paused frame with zero deltaTime divides by zero here.
		velocity /= Time.deltaTime;
		if(velocity.magnitude > m_speedToDisable)
			targetSpeedFade = 0;
			
		if(speedFade < targetSpeedFade)
		{
			speedFade += Time.deltaTime;
			if(speedFade > targetSpeedFade)
				speedFade = targetSpeedFade;
		}
		else if(speedFade > targetSpeedFade)
		{
			// Drops eight times faster than it recovers, so fast motion hides the ribbon within
			// about an eighth of a second but it takes a full second to return.
			speedFade -= Time.deltaTime * 8;
			if(speedFade < 0)
				speedFade = 0;
		}

		// if faded out, reset
		if(speedFade == 0)
		{
			ribbonTime = 0;
			ResetHistory();
		}
	
		if(null != m_syncedEmitter)
		{
			// The emitter only starts after ribbonTime passes 5, and it is toggled only when the
			// state changes.
			bool emitting = (targetSpeedFade != 0) && (ribbonTime > 5) && (ribbonState == RibbonState.kPlaying);
			if(emitting != emitterOn)
			{
				ParticleSystem.EmissionModule emis = m_syncedEmitter.emission;
				emis.enabled = emitting;
				emitterOn = emitting;
			}
		}
		
	    speedFade = Mathf.Clamp01(speedFade);

		lastPosition = ribbonTransform.position;

		ribbonParams.x = ribbonTime;
		ribbonParams.y = m_maxHeight;
		ribbonParams.z = m_width;
		ribbonParams.w = m_amplitude;

		if(null != ribbonMaterial)
		{
			// The slot after the write index holds the oldest sample, so moveVector spans about 40
			// frames of motion, since history is written every other frame.
			int oldestIndex = (historyIndex + 1) % kHistorySize;
			Vector3 moveVector = ribbonTransform.position - positionHistory[oldestIndex];
			Vector2 fade = Vector2.zero;
			fade.x = ribbonFade * speedFade;
			fade.y = ribbonMorph;
			ribbonMaterial.SetVector( "_Params", ribbonParams );
			ribbonMaterial.SetVector( "_Fade", fade );
			ribbonMaterial.SetVector( "_WorldRight", worldRight );
			ribbonMaterial.SetVector( "_MoveVector", moveVector );
			
			// update animation
			int frame = Mathf.FloorToInt( animFrame );
			Vector2 offset = GetFrameOffset( frame );
			ribbonMaterial.SetTextureOffset( "_MainTex", offset );
			
			int nextFrame = (frame + 1) % totalFrames;
			offset = GetFrameOffset( nextFrame );
			
			Vector3 otherFrame = Vector3.zero;
			otherFrame.x = offset.x;
			otherFrame.y = offset.y;
			// The fractional part of animFrame is the blend weight toward the next sprite frame.
			otherFrame.z = Mathf.Repeat( animFrame, 1 );
			
			ribbonMaterial.SetVector( "_OtherFrame_T", otherFrame );
		}
		if(null != cigMaterial)
			cigMaterial.SetVector( "_EmissionColor", finalColor);

		if(null != emitterTransform)
		{
			// ribbon bobbing
			const float kPhase = 0.75f;
			float time = ribbonTime;
			// Fixed-phase sum of sines gives an irregular sideways sway along the camera's right
			// axis.
			float bob = Mathf.Sin( (kPhase * 6.2f) + time);
			bob *= Mathf.Cos( (kPhase * 2.16f) + (time * 0.3f) );
			bob += (Mathf.Sin( (kPhase * 22.2f) + (time * 0.4f)) * 0.2f);
			bob *= m_amplitude;
			
			Vector3 bobPosition = Vector3.zero;
			bobPosition.z += worldRight.z * bob;
			bobPosition.x += worldRight.x * bob;
			bobPosition.y = m_maxHeight * 0.7f;
			emitterTransform.localPosition = bobPosition;
			
		}
		
		if(null != m_ribbonRenderer)
		{
			// update positions
			if(updateCount % 2 == 0)
			{
				positionHistory[historyIndex] = ribbonTransform.position;
				historyIndex++;
				historyIndex %= kHistorySize;
			}
			++updateCount;
		}
		
	    // update animation
	    animFrame += m_animSpeed * Time.deltaTime;
	    // prevent from going past our loop-- I would use Repeat() but that wouldn't work neatly with ints
	    while(totalFrames > 0 && animFrame >= totalFrames)
	        animFrame -= totalFrames;

	}

	private Vector2 GetFrameOffset(int frame)
	{
        Vector2 offset = Vector2.zero;

        float frameWidth= 1.0f / m_framesWide;
        float frameHeight = 1.0f / m_framesHigh;

        int row = Mathf.FloorToInt( frame / m_framesWide );
        int column = Mathf.FloorToInt( frame % m_framesWide );

        offset.x = column * frameWidth;
        // Rows count down from the top of the texture; row 0 gives y = 1.
        offset.y = (1 - row * frameHeight);

        return offset;
	}
}
