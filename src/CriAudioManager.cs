using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Framework;

/// <summary>
/// Cri audio manager.
/// </summary>
public class CriAudioManager : MonoBehaviour
{
	#region PRIVATE_ATTRIBUTES

	private Dictionary<string, List<string>> m_dlcCueSheets = new Dictionary<string, List<string>>();			// mapping from DLC name to list of audio cue sheets

	private CriAtom m_criAtom;
	private Dictionary<string, List<CriAtomCueSheet>> m_cueSheetCategories;
	private Transform m_characterListener;
    private static CriAtomListener s_listener;

	//quick Way to toggle between preview stuff
	public bool m_useInGamePreview;
	private List<string> m_audioFolders;
	public float m_cameraListenerOffset;

	public const string GLOBAL_AUDIO = "Global";
	public const string DIALOGUE = "Dialogue";
	public const string MONOLOGUE = "Monologue";
	public const string E2_POSTER_VO = "E2PosterVO";
	public const string E3_POSTER_VO = "E3PosterVO";
	public const string E4_POSTER_VO = "E4PosterVO";
	public const string E1_MIXTAPE = "E1Mixtape";
	public const string E2_MIXTAPE = "E2Mixtape";
	public const string E3_MIXTAPE = "E3Mixtape";
	public const string E4_MIXTAPE = "E4Mixtape";
	public const string E1_CREDITS = "E1Credits";
	public const string E2_CREDITS = "E2Credits";
	public const string E3_CREDITS = "E3Credits";
	public const string E4_CREDITS = "E4Credits";
	public const string E4_CREDITS_BANK = "E4_Credits";
	public const string E1_POSTER_VO = "E1PosterVO";

	public const string VO_CATEGORY = "VO";
	public const string SFX_CATEGORY = "SFX";
	public const string MUSIC_CATEGORY = "Music";
	public const string AMBIENT_VO = "Ambient";

	// special tag that can be passed to SetTag in order to prevent the audio from stopping when a cutscene starts
	private const string EXEMPT_AUDIO_EVENT = "exemptaudio";

	private const int SHEET_PATH_DEPTH = 2;

	public const float DEFAULT_FADE = 0.3f;

	// setting to redirect The Mill to use shipping CueSheets;
	private const string DEFAULT_DSP_SETTING = "TheMill";


    // the speakers need to be created ahead of time to avoid instantiation latency
    // these tracks will always be available to play
    static private int s_numVoices = 32;

	// cues which keep playing while sounds are stopped
	private static List<string> s_exemptCues = new List<string> { "S02A-Shower-Hope", "Witches" };

	#endregion

	#region PRIVATE_DATA_MEMBERS



	private System.Collections.Generic.List<CriSoundInstance> m_activeVoices = null;		// all the audio sources
	private System.Collections.Generic.List<PlayToken> m_activeTokens = null;		// PlayToken containers
    private System.Collections.Generic.List<CriSoundInstance> m_exemptVoices = null;      // List of audio voices that are exempt from being stopped during cutscenes
	private System.Collections.Generic.Queue<CriSoundInstance> m_voicePool = null;	// pool of voices for reuse
    private System.Collections.Generic.Queue<PlayToken> m_tokenPool = null;	// pool of tokens for reuse
	private List<CriAudioEmitter> m_stoppedEmitters = null;											// vo that has been stopped due to lack of avaliable voices

	// main cri audio init object
	public CriWareInitializer m_CriInit;
	private bool m_soundsDisabled;				// flag to disable all sounds from playing
	private bool m_startPaused;				// used to specify that during the currently loading process all voices will be created paused
	private string m_currentProject;						// name of current project db
	private GameObject m_voiceHolder;				// holder for audio voice objects
	private bool m_defLoop;						// default loop value
	private int m_defPriority = 128;						// default priority
	private float m_defVolume = 1.0f;						// default volume
	private float m_defPitch = 1.0f;						// default pitch
	private bool m_hasEBFiles;				// marked true if the project contain .eb files

	private System.Collections.Generic.Dictionary<string, string> m_ebStrings = new Dictionary<string, string>();		//strings loaded from .eb files. cached to avoid more disc reads

	public static Dictionary<string, Dictionary<string, CriAtomEx.CueInfo>> s_cueInfoDict = new Dictionary<string, Dictionary<string, CriAtomEx.CueInfo>>(); //store the cue handle and info so we dont need to ask CriWare

	// used to parent all camera VO and sfx to
	public Vector3 m_cameraListenerPosition { get; private set; }

	public bool isPaused { get; private set; }

	public string currentProject
	{
		get { return m_currentProject; }
		private set { m_currentProject = value; }
	}

	public bool DefLoop { get { return m_defLoop; } }
	public int DefPriority { get { return m_defPriority; } }
	public float DefVolume { get { return m_defVolume; } }
	public float DefPitch { get { return m_defPitch; } }

	public enum ePriorityLevel
	{
		High = 0,		//000
		Medium,			//001
		Low,			//010
	};

	//spatial audio for sfx at a certain world space pos
	public enum eCameraMode
	{
		Camera = 0,
		Character,
	};

	public eCameraMode cameraMode
	{
		get;
		set;
	}

	public struct CriAudioInfo
	{
		private string m_name;
		private string m_sheet;
		private bool m_valid;

		public CriAudioInfo(string cueName, string sheetName)
		{
			// Valid only if the sheet is loaded and holds the cue. Otherwise both names are empty.
			CriAtomCueSheet cueSheet = CriAtom.GetCueSheet(sheetName);

			if (cueSheet == null)
			{
				m_valid = false;
			}
			else if (!cueSheet.acb.Exists(cueName))
			{
				m_valid = false;

			}
			else
			{
				m_valid = true;
			}

			if (m_valid)
			{
				m_name = cueName;
				m_sheet = sheetName;

			}
			else
			{

				m_name = string.Empty;
				m_sheet = string.Empty;

			}
		}

		public string name { get { return m_name; } }

		public string Sheet { get { return m_sheet; } }

		public bool valid { get { return m_valid; } }

	}

	public struct CriPlayParams
	{
		public string ClipName;

        public int ClipID;
		
		public string cueSheet;

		public GameObject FollowObject;

		public ePriorityLevel Priority;

		public float VolumeModifier;

		public int LoopCount;

		public float Pitch;

		public bool SpatialBlend;

        public string AisacName;
        public float AisacValue;

        public string Selector;
        public string Label;

		public DialogNodes.DialogLineNode AudioClip;

		public CriPlayParams(string clipName,
			string cueSheetName,
			GameObject followObject = null,
			ePriorityLevel priority = ePriorityLevel.Low,
			float volumeModifier = 1.0f,
			int loopCount = 0,
			float pitch = 1.0f,
			bool spatialBlend = false,
            string aisacName = null,
            float aisacValue = 0.0f,
            string selector = "",
            string label = "",
            DialogNodes.DialogLineNode audioClip = null)
		{
			ClipName = clipName;
			ClipID = 0;

			cueSheet = cueSheetName;
			FollowObject = followObject;
			Priority = priority;
			VolumeModifier = volumeModifier;
			LoopCount = loopCount;
			Pitch = pitch;
			SpatialBlend = spatialBlend;
            AisacName = aisacName;
            AisacValue = aisacValue;
            Selector = selector;
            Label = label;
			AudioClip = audioClip;
		}

		public static CriPlayParams DefaultPerams()
		{
			return new CriPlayParams
			{
				ClipName = String.Empty,
				ClipID = 0,
				cueSheet = String.Empty,
				FollowObject = null,
				Priority = ePriorityLevel.Low,
				VolumeModifier = 1.0f,
				LoopCount = 0,
				Pitch = 1.0f,
				SpatialBlend = false,
                AisacName = String.Empty,
                AisacValue = 0.0f,
                Selector = String.Empty,
                Label = String.Empty,
				AudioClip = null,
			};
		}
	};


	public class PlayToken
	{
		private CriSoundInstance m_voice;
		private uint m_token;

		public PlayToken()
		{
		}

		public CriSoundInstance GetVoice(uint token)
		{
			if (m_voice != null && token == m_token)
			{
				return m_voice;
			}
			return null;
		}

		public void SetVoice(CriSoundInstance voice, uint token)
		{
			m_voice = voice;
			m_token = token;
		}

		public CriAtomSource getSource(uint token)
		{
			if (m_voice != null && token == m_token)
			{
				return m_voice.Manager_GetSource();
			}
			return null;
		}

		public CriSoundInstance getManagerVoice { get { return m_voice; } }
	};



	#endregion

	#region PRIVATE_PROPETIES

	public float masterVolume
	{
		//Master Controls mult of all volumes and so isnt specified in properties.
		get { return m_masterVolume; }
		set
		{
			// Each category setter is rerun so its engine volume becomes category times master.
			// For example, master 0.5 and music 0.8 set Music to 0.4.
			m_masterVolume = value;

			MusicVolume = m_musicVolume;
			VoicesVolume = m_voicesVolume;
			SFXVolume = m_sfxVolume;
		}
	}

	public float MusicVolume
	{
		get { return m_musicVolume; }
		set
		{
			m_musicVolume = value;
			CriAtomExCategory.SetVolume(MUSIC_CATEGORY, m_musicVolume * m_masterVolume);
		}
	}
	private float m_masterVolume = 1.0f;
	private float m_musicVolume = 1.0f;

	public float VoicesVolume
	{
		get { return m_voicesVolume; }
		set
		{
			m_voicesVolume = value;
			CriAtomExCategory.SetVolume(VO_CATEGORY, m_voicesVolume * m_masterVolume);

			// During cutscenes ambient VO stays at zero. OnGameModeChanged restores it when the
			// cutscene ends.
			if(T_A6E913D1.Instance.m_gameModeManager.CurrentMode != eGameMode.kCutscene)
			{
				CriAtomExCategory.SetVolume(AMBIENT_VO, m_voicesVolume * m_masterVolume);
			}
		}
	}
	private float m_voicesVolume = 1.0f;

	public float SFXVolume
	{
		get { return m_sfxVolume; }
		set
		{
			m_sfxVolume = value;
			CriAtomExCategory.SetVolume(SFX_CATEGORY, m_sfxVolume * m_masterVolume);
		}
	}
	private float m_sfxVolume = 1.0f;

	public float MovieVolume
	{
		// Movies get the music level scaled by master.
		get {return m_musicVolume * m_masterVolume;}
	}


	#endregion

	#region PUBLIC_METHODS

	static public CriAudioManager Singleton
	{
		get { return s_singleton; }
	}

	static CriAudioManager s_singleton = null;

	void Awake()
	{
		// Only the first instance sets itself up. Later instances return here, and public methods
		// ignore calls made on them.
		if (s_singleton != null)
		{
			return;
		}

		if (T_A6E913D1.Instance != null &&
			T_A6E913D1.Instance.m_eventManager != null)
		{
			T_A6E913D1.Instance.m_eventManager.RegisterCallback(EXEMPT_AUDIO_EVENT, OnExemptAudio);
		}

		s_singleton = this;
		s_singleton.PrepareAudio();
		SetDefaults();

		// Initialize audio voice queue & the list of audio voices
        m_voicePool = new System.Collections.Generic.Queue<CriSoundInstance>(s_numVoices);
		m_activeVoices = new System.Collections.Generic.List<CriSoundInstance>(s_numVoices);

        m_tokenPool = new System.Collections.Generic.Queue<PlayToken>(s_numVoices);
        m_activeTokens = new List<PlayToken>(s_numVoices);

        m_exemptVoices = new List<CriSoundInstance>();
        m_stoppedEmitters = new List<CriAudioEmitter>();

		m_voiceHolder = new GameObject();
		m_voiceHolder.name = "CriAudioManagerVoices";

		// we dont want this going away
		T_A6E913D1.MoveObjectToEntryScene(m_voiceHolder, true);

        // Voices and tokens are created up front so playback never instantiates objects. The pools
        // start with s_numVoices of each.
        for (uint i = 0; i < s_numVoices; i++)
        {
            CriSoundInstance voice = CreateVoice();
            PlayToken token = CreateToken();

            m_tokenPool.Enqueue(token);
            m_voicePool.Enqueue(voice);
        }
	}

	private PlayToken CreateToken()
	{
		PlayToken token = new PlayToken();
		token.SetVoice(null, 0);
		return token;
	}

	private CriSoundInstance CreateVoice()
	{
		CriSoundInstance voice;
		var voiceObject = new GameObject("AudioVoice");

		voice = ScriptableObject.CreateInstance<CriSoundInstance>();
		voice.AudioSource = voiceObject.AddComponent<CriAtomSource>();
		voice.Init();

		// we dont want this going away
		T_A6E913D1.MoveObjectToEntryScene(voiceObject, true);

		// Move it to the voice store
		voiceObject.transform.parent = m_voiceHolder.transform;

		// Pooled voice objects stay inactive until used.
		voiceObject.SetActive(false);
		return voice;
	}

	void OnDestroy()
	{

		StopAllSounds(true);

		if (m_activeVoices != null)
		for (int i = m_activeVoices.Count - 1; i >= 0; i--)
		{
			FreeAudioVoice(m_activeVoices[i]);
		}

		m_activeVoices = null;

		if (T_A6E913D1.Instance != null)
		{
			if (T_A6E913D1.Instance.m_eventManager != null)
			{
				T_A6E913D1.Instance.m_eventManager.RemoveCallback(EXEMPT_AUDIO_EVENT, OnExemptAudio);
			}
		}

		m_criAtom = null;
		if (m_cueSheetCategories != null)
		{
			m_cueSheetCategories.Clear();
		}
		m_cueSheetCategories = null;
		m_characterListener = null;
		m_activeTokens = null;
		m_exemptVoices = null;

		if (m_voicePool != null)
		{
			for(int i = m_voicePool.Count - 1; i >= 0; i--)
			{
				m_voicePool.Dequeue().Dispose3DSource();
			}
		}
		m_voicePool = null;

		if (m_tokenPool != null)
		{
			m_tokenPool.Clear();
		}
		m_tokenPool = null;

		if (m_audioFolders != null)
		{
			m_audioFolders.Clear();
		}
		m_audioFolders = null;


		m_voiceHolder = null;

		m_CriInit = null;

		if (m_stoppedEmitters != null)
		{
			m_stoppedEmitters.Clear();
		}
		m_stoppedEmitters = null;
	}

	private void PrepareAudio()
    /// <summary>
    /// Prepare CRI Middleware audio playback.
    /// Initializes and loads the audio settings and speakers, etc.
    /// </summary>
    {
		if (T_A6E913D1.Instance != null &&
			T_A6E913D1.Instance.m_gameModeManager != null)
		{
			T_A6E913D1.Instance.m_gameModeManager.RegisterOnModeChanged(OnGameModeChanged);
		}

		FindAudioFolders();
		//first process af all the eb files and store the new string results locally
		ProcessAllEBFiles(GetPlatformAudioPath());

        m_cueSheetCategories = new Dictionary<string, List<CriAtomCueSheet>>();

        // music and dialogue are loaded independently of the level so that
        // their banks aren't dumped every time that we load a new level.
		m_cueSheetCategories.Add(GLOBAL_AUDIO, new List<CriAtomCueSheet>());
        m_cueSheetCategories.Add(DIALOGUE, new List<CriAtomCueSheet>());
		m_cueSheetCategories.Add(MONOLOGUE, new List<CriAtomCueSheet>());
		m_cueSheetCategories.Add(SFX_CATEGORY, new List<CriAtomCueSheet>());
		m_cueSheetCategories.Add(MUSIC_CATEGORY, new List<CriAtomCueSheet>());

        m_cueSheetCategories.Add(E1_POSTER_VO, new List<CriAtomCueSheet>());
        m_cueSheetCategories.Add(E2_POSTER_VO, new List<CriAtomCueSheet>());
        m_cueSheetCategories.Add(E3_POSTER_VO, new List<CriAtomCueSheet>());
		m_cueSheetCategories.Add(E4_POSTER_VO, new List<CriAtomCueSheet>());

		m_cueSheetCategories.Add(E1_MIXTAPE, new List<CriAtomCueSheet>());
		m_cueSheetCategories.Add(E2_MIXTAPE, new List<CriAtomCueSheet>());
		m_cueSheetCategories.Add(E3_MIXTAPE, new List<CriAtomCueSheet>());
		m_cueSheetCategories.Add(E4_MIXTAPE, new List<CriAtomCueSheet>());

		m_cueSheetCategories.Add(E1_CREDITS, new List<CriAtomCueSheet>());
		m_cueSheetCategories.Add(E2_CREDITS, new List<CriAtomCueSheet>());
		m_cueSheetCategories.Add(E3_CREDITS, new List<CriAtomCueSheet>());
		m_cueSheetCategories.Add(E4_CREDITS, new List<CriAtomCueSheet>());

		// The CRI initializer and atom are created only once per run. A prefab without an
		// initializer gets one added.
		if (CriWareInitializer.IsInitialized() == false)
        {
			m_CriInit = null;
		    GameObject initObject = Instantiate(Resources.Load("Audio/CriAudio_Init", typeof(GameObject))) as GameObject;

			m_CriInit = initObject.transform.GetComponentInChildren<CriWareInitializer>();
			if (m_CriInit != null)
			{
				m_CriInit.dontDestroyOnLoad = true;
				m_CriInit.Initialize();
			}
			else if (initObject != null)
			{
				m_CriInit = initObject.AddComponent<CriWareInitializer>();
				m_CriInit.dontDestroyOnLoad = true;
				m_CriInit.Initialize();
			}
			else
			{
				_1A25B0A83.T_EF48DC26.ErrorMsg("CriWareInitilizer failure - was not Initialized");
			}

			//find the atom or create it if there is none.
			m_criAtom = FindObjectOfType<CriAtom>();
			if(m_criAtom == null)
	        {
		        GameObject atomObject = new GameObject("CriAtom");
		        m_criAtom = atomObject.AddComponent<CriAtom>();
			}

			m_criAtom.dontDestroyOnLoad = true;
        }

		//the posters and these two are loaded on demand so they can already be loaded here
        loadAll(CriAudioManager.GLOBAL_AUDIO);
        loadAll(CriAudioManager.E1_POSTER_VO);
        loadAll(CriAudioManager.E2_POSTER_VO);
        loadAll(CriAudioManager.E3_POSTER_VO);
		loadAll(CriAudioManager.E4_POSTER_VO);

		// create an Audio Listener for the scene
		if (s_listener == null)
		{
			// destory any listeners which may exist
			CriAtomListener[] listeners = FindObjectsOfType<CriAtomListener>();
			if (listeners != null &&
				listeners.Length > 0)
			{
				for (int index = listeners.Length - 1; index >= 0; --index)
				{
					CriAtomListener listener = listeners[index];
					Destroy(listener.gameObject);
					listeners[index] = null;
				}
			}

			//get the listener from the camers it should be isseted on there.
			Camera mainCamera = MainCameraUtility.main;
			if (mainCamera == null)
			{
				_1A25B0A83.T_EF48DC26.ErrorMsg("There is no camera to attach a CriAtomListener to");
				// Without a camera no listener is created, and s_listener stays null.
				return;
			}

			s_listener = mainCamera.gameObject.AddComponent<CriAtomListener>();
			s_listener.ActivateListener();

			CriAtomListener.CreateSharedNativeListener();
		}
	}

	private void SetDefaults()
    {
		m_defLoop = false;
		m_defPriority = 0;
		m_defVolume = 1.0f;
		m_defPitch = 1.0f;
	}

	// Update is called once per frame
	public void Update()
    {
		//Ignore if other voice Player is active.
		if (this != s_singleton)
		{
			return;
		}

        // check the progress of each voice
        for (int i = m_activeVoices.Count - 1; i >= 0; i--)
        {
			//something went very wrong if a sound isnt valid
			if(m_activeVoices[i] == null)
			{
				// A null slot is replaced with a fresh voice, which is pooled at once. The rest of
				// the frame's update is skipped.
				m_activeVoices[i] = CreateVoice();
				FreeAudioVoice(m_activeVoices[i]);
				return;
			}

            // remove completed voices from the list and return them to the store
			if (CriSoundInstance.isDonePlaying(m_activeVoices[i]) && !m_activeVoices[i].m_isActive)
            {

				if (m_exemptVoices.Contains(m_activeVoices[i]))
				{
					// remove from exempt audio list
					m_exemptVoices.Remove(m_activeVoices[i]);
				}

				FreeAudioVoice(m_activeVoices[i]);
            }
			else
			{
				m_activeVoices[i].Frame();
			}
        }



		// update the position of the sound channels
		Vector3 listenerPosition = m_cameraListenerPosition;
		Vector3 listenerForward = Vector3.forward;
		Vector3 listenerUp = Vector3.up;
		if (MainCameraUtility.main != null)
		{
			// position
			listenerPosition = MainCameraUtility.main.transform.position;
			if (T_A6E913D1.Instance && T_A6E913D1.Instance.m_gameModeManager != null)
			{
				// Free roam always hears from the character when one is registered. Other modes do
				// so only in Character camera mode.
				if (T_A6E913D1.Instance.m_gameModeManager.CurrentMode == eGameMode.kFreeRoam)
				{
					// if we arrive here then we're doing Free Roam mode,
					// which uses the Player character's transform instead.
					if (m_characterListener)
					{
						listenerPosition = m_characterListener.position;
					}
				}
				else
				{
					//player layer exists
					//they are under the parent of the player
					//so need the camera position
					if (cameraMode == eCameraMode.Character)
					{
						if (m_characterListener)
						{
							listenerPosition = m_characterListener.position;
						}
					}
				}
			}

			m_cameraListenerPosition = listenerPosition;
			// The forward offset goes only into the stored property. The native listener below
			// gets the unshifted position.
			m_cameraListenerPosition += MainCameraUtility.main.transform.forward * m_cameraListenerOffset;			

			//orientation
			//we are using what the camera is set to
			listenerForward = MainCameraUtility.main.transform.forward;
			listenerUp = MainCameraUtility.main.transform.up;
		}

		// each frame, update sound world
        CriAtomListener.sharedNativeListener.SetOrientation(listenerForward.x, listenerForward.y, listenerForward.z, listenerUp.x, listenerUp.y, listenerUp.z);
        CriAtomListener.sharedNativeListener.SetPosition(listenerPosition.x, listenerPosition.y, listenerPosition.z);
        CriAtomListener.sharedNativeListener.Update();

		//start any stopped emitters.
		if(m_stoppedEmitters != null && m_stoppedEmitters.Count > 0)
		{
			for(int index = 0; index < m_stoppedEmitters.Count; ++index)
			{
				// Emitters that start again are dropped from the retry list. Those that fail are
				// retried next frame.
				if(m_stoppedEmitters[index].PlayCriSound(false, CriAudioManager.DEFAULT_FADE))
				{
					m_stoppedEmitters.RemoveAt(index);
				}
			}
		}
	}

	//used to register the characters transform as an listener over the camera.
	public void 
registerCharatcerListener(Transform characterTransform)
	{
        if (characterTransform != null)
		{
			m_characterListener = characterTransform;
		}
	}

	public void 
	unregisterListenerTransform()
	{
		m_characterListener = null;
	}



	public void setCategoryAisac(string categoryName, string aisacName, float aisacValue)
	{
        // An empty AISAC name is ignored.
        if (string.IsNullOrEmpty(aisacName))
        {
            return;
        }

		CriAtomExCategory.SetAisac(categoryName, aisacName, aisacValue);
	}


	public void setSoundAisac(string cueName, string cueSheetName, string aisacName, float aisacValue)
	{
		//Ignore if other voice Player is active.
		if (this != s_singleton)
		{
			return;
		}

		//lookup the sound and set the aisac value
		if(cueName != null &&
			cueSheetName != null)
		{
			CriAudioInfo audioInfo = Exists(cueName, cueSheetName);
			if(audioInfo.valid)//out of this over this is a success
			{
				for (int i = m_activeVoices.Count - 1; i >= 0; i--)
				{
					CriAtomSource source = m_activeVoices[i].Manager_GetSource();
					{
	
						if(source == null)
						{
							//if something is slightly off they can be null. silent fail.
							continue;
						}
						// Only voices of the resolved cue on the resolved sheet are changed.
						if(m_activeVoices[i].cueInfo.name == audioInfo.name && source.cueSheet == audioInfo.Sheet)
						{
							m_activeVoices[i].setAisacValue(m_activeVoices[i].Manager_GetToken(), aisacName, aisacValue);
						}
					}
				}
			}

		}
	}

	// marks the playing voices of the named cue as exempt from being stopped
	private void OnExemptAudio(string eventParams)
	{
		// Only a single-word parameter is acted on. The cue name is compared ignoring case.
		string[] parts = eventParams.Split(' ');
		if (parts.Length == 1)
		{
			for (int i = 0; i < m_activeVoices.Count; i++)
			{
				if (parts[0].ToLowerInvariant() == m_activeVoices[i].cueInfo.name.ToLowerInvariant() &&
					!m_exemptVoices.Contains(m_activeVoices[i]))
				{
					m_exemptVoices.Add(m_activeVoices[i]);
				}
			}
		}
	}


	public void
	SetSoundVolume(PlayToken playToken, uint token, float volume)
	{
		//Ignore if other voice Player is active.
		if (this != s_singleton)
		{
			return;
		}

		if (playToken == null || playToken.getManagerVoice == null)
			return;

		// A token whose voice has moved on to another play is ignored.
		if (playToken.getManagerVoice.Manager_GetToken() != token)
			return;

        playToken.getManagerVoice.SetVolume(token, volume);

	}

    public void SetSoundVolume(string cueName, float volume)
    {
        //Ignore if other voice Player is active.
        if (this != s_singleton)
        {
            return;
        }

        if (string.IsNullOrEmpty(cueName))
        {
            return;
        }

        for (int i = m_activeVoices.Count - 1; i >= 0; i--)
        {
            if (m_activeVoices[i].cueInfo.name.Equals(cueName, StringComparison.OrdinalIgnoreCase))
            {
                m_activeVoices[i].SetVolume(m_activeVoices[i].Manager_GetToken(), volume);
            }
        }
    }

    public bool isSoundPlaying(CriPlayParams playParams)
    {
        for (int i = m_activeVoices.Count - 1; i >= 0; i--)
        {
            // Voices already stopping do not count as playing.
            if (m_activeVoices[i].cueInfo.name == playParams.ClipName &&
				m_activeVoices[i].PlayState != CriSoundInstance.ePlayStatus.kStopping)
            {
                return true;
            }
        }

        return false;
    }

    public void startAllSounds()
    {
        m_soundsDisabled = false;

		// StopAllSounds held every emitter; they may play again.
		if (CriAudioEmitter.s_emitters != null)
		{
			for (int index = 0; index < CriAudioEmitter.s_emitters.Count; ++index)
			{
				CriAudioEmitter.s_emitters[index].ReleaseHold();
			}
		}
    }

	private void 
	RestartEmitters(float startTime)
	{
		// Negative start times clamp to 0. For example, 2.25 s restarts at 2250 ms.
		float time = startTime > 0.0f ? startTime : 0.0f;

		// StartAtTime for gamemode based VO, suach as E3 momologue emiiters
		if(CriAudioEmitter.s_emitters != null)
		{
			for(int index = 0; index < CriAudioEmitter.s_emitters.Count; ++index)
			{
				CriAudioEmitter emitter = CriAudioEmitter.s_emitters[index];
				// Only emitters that play on start, and not by distance, are restarted.
				// Distance-driven ones start themselves.
				if(emitter.isPlayByDistance == false &&
					emitter.isPlayOnStart == true)
				{
					emitter.StopCriSound(false, -1.0f);

					emitter.PlayCriSound(true, CriAudioManager.DEFAULT_FADE, (long)(time * 1000.0f));
				}
			}
		}
	}

	private void 
	RestartRooms(float startTime)
	{
		float time = startTime > 0.0f ? startTime : 0.0f;

		// restart ambience
		if(CriEmitterRoom.s_playingRooms != null)
		{
			for(int index = 0; index < CriEmitterRoom.s_playingRooms.Count; ++index)
			{
				CriEmitterRoom room = CriEmitterRoom.s_playingRooms[index];
				room.StopRoom();
				room.PlayRoom((long)(time * 1000.0f));
			}
		}
	}

	public void 
	RestartAmbienceAtTime(float startTime)
	{
		RestartEmitters(startTime);
		RestartRooms(startTime);

	}

	public void RestartAmbience()
	{
		RestartAmbienceAtTime(0.0f);
	}

    /// <summary>
    /// Core playback function. Note that most external objects shouldn't use this function.
    /// </summary>
    /// <param name="playParams">Dialogue.</param>
    public void Play(CriPlayParams playParams,
                     long startTime = 0,
                     float fadeTime = -1.0f,
                     bool exempt = false)
    {
		if(m_soundsDisabled)
		{
			return;
		}

		//Ignore if other voice Player is active.
		if (this != s_singleton)
		{
			return;
		}

        // Set data in the player
		CriAudioInfo audioInfo = Exists(playParams.ClipName, playParams.cueSheet);
		if(audioInfo.valid == true)//out of this over this is a success
		{
			playParams.cueSheet = audioInfo.Sheet;
			playParams.ClipName = audioInfo.name;

			// Try and find an opened up voice in the store
			CriSoundInstance voice = null;
			// Play gives the caller no token, so its voice is tracked only in the active list and
			// is freed by Update once done.
			if(m_voicePool.Count == 0)
			{
				if(FreeLowerPriorityVoice(playParams) == false)
				{
					return;
				}
			}

			voice = m_voicePool.Dequeue();
			if(voice == null)
			{
				voice = CreateVoice();
			}

			if(voice != null)
			{
				voice = SetupVoice(voice.Manager_GetToken(), playParams, voice);
				if (voice != null)
				{
					// Negative start times are treated as 0 ms.
					if (startTime < 0L)
					{
						startTime = 0L;
					}
					voice.SetTime(voice.Manager_GetToken(), startTime);
				}

				voice.Play(voice.Manager_GetToken(), fadeTime);

                m_activeVoices.Add(voice);

                if (exempt)
                {
                    m_exemptVoices.Add(voice);
                }

				if (m_startPaused == true)
				{
					voice.Pause(voice.Manager_GetToken());
                }
            }
		}
    }


	/// <summary>
    /// Core playback function. Note that most external objects shouldn't use this function.
    /// </summary>
    /// <param name="playParams">Dialogue.</param>
    public uint
	PlaySound(
		CriPlayParams playParams,
		ref PlayToken playToken,
		uint token,
		long startTime = 0,
		float fadeTime = -1.0f,
		bool exempt = false)
    {
		// A token the caller still holds for a live play is released first, so replaying through
		// the same reference does not leak the old voice.
		if (playToken != null && playToken.getManagerVoice != null)
		{
			if (playToken.getManagerVoice.Manager_GetToken() == token)
			{
				FreeToken(ref playToken, token);
			}
		}

        //Ignore if other voice Player is active.
        if (this != s_singleton)
		{
			playToken = null;
			return 0;
		}

        // Try and find an opened up voice in the store
		if(m_voicePool.Count == 0)
		{
			// The caller's token is cleared before a voice is taken from another sound. A failed
			// call therefore leaves no stale reference.
			playToken = null;
			if(FreeLowerPriorityVoice(playParams) == false)
			{
				return 0;
			}
		}

		// While sounds are disabled, only cues in s_exemptCues can start. Play has no such
		// exception.
		if (m_soundsDisabled == true &&
			IsExemptCue(playParams.ClipName) == false)
		{
			return 0;
		}

        // Set data in the player
		CriAudioInfo audioInfo = Exists(playParams.ClipName, playParams.cueSheet);
		if(audioInfo.valid == true)//out of this over this is a success
		{
			playToken = m_tokenPool.Dequeue();
			CriSoundInstance voice = m_voicePool.Dequeue();
			if (voice == null)
			{
				voice = CreateVoice();
			}

			playParams.ClipName = audioInfo.name;
			playParams.cueSheet = audioInfo.Sheet;

			if(voice != null)
			{
				voice = SetupVoice(voice.Manager_GetToken(), playParams, voice);
				if (voice != null)
				{
					if (startTime < 0L)
					{
						startTime = 0L;
					}
					voice.SetTime(voice.Manager_GetToken(), startTime);
				}

				uint playbackToken = voice.Play(voice.Manager_GetToken(), fadeTime);

                if (exempt)
                {
                    m_exemptVoices.Add(voice);
                }

				// The token pairs the voice with the playback id. GetVoice and getSource return
				// null once either stops matching, which guards against a token whose voice has
				// since been reused.
				playToken.SetVoice(voice, playbackToken);
				m_activeTokens.Add(playToken);
                m_activeVoices.Add(voice);


                // we only want to check for clips to subtitle
                // if we've been passed an actual clip
                if (playParams.AudioClip != null)
                {
                    T_A6E913D1.Instance.m_dawnUI.SetSubtitle(playToken, playbackToken);
                }


				// Exempt cues started during a level load begin paused, as does every sound while
				// m_startPaused is set.
				if (m_startPaused == true ||
					(T_A6E913D1.Instance.m_levelManager.LoadInProgress == true &&
					 IsExemptCue(playParams.ClipName) == true))
				{
					voice.Pause(playbackToken);
				}


				// A nonzero id means the sound started. Every failed path returns 0.
				return playbackToken;
			}
		}
		else
		{
			//This cue isnt valid
		}

		return 0;
	}


	public static bool IsExemptCue(string cueName)
	{
		return s_exemptCues.Contains(cueName);
	}

	public void 
	KillSound(ref PlayToken playToken, uint token)
	{
		if(playToken != null && playToken.getManagerVoice != null )
		{
			if (playToken.getManagerVoice.Manager_GetToken() != token)
			{
				return;
			}

			FreeToken(ref playToken, token);
		}
	}

	public void
	PauseSound(
		ref PlayToken playToken,
		uint token)
    {
		if(playToken != null && playToken.getManagerVoice != null)
		{
			if (playToken.getManagerVoice.Manager_GetToken() != token)
			{
				return;
			}

			playToken.getManagerVoice.Pause(playToken.getManagerVoice.Manager_GetToken());
		}
    }

	public void
	UnpauseSound(
		ref PlayToken playToken,
		uint token)
    {
		if(playToken != null && playToken.getManagerVoice != null)
		{
			if (playToken.getManagerVoice.Manager_GetToken() != token)
			{
				return;
			}

			playToken.getManagerVoice.Unpause( playToken.getManagerVoice.Manager_GetToken() );
		}
    }

    public void PauseAllSounds(bool pauseExempt = false, bool startPaused = false)
    /// <summary>
    /// Pause all sounds.
    /// </summary>
    {
        // A second pause before an unpause is ignored.
        if (isPaused)
        {
            return;
        }

		if(startPaused)
		{
			// Plays started while this flag is set begin paused. Only UnpauseAllSounds clears it.
			m_startPaused = true;
		}

        for (int i = 0; i < m_activeVoices.Count; i++)
        {
            //if this is an exempt cue dont pause it.
            //the ed of cut scene should be removed next cut scene starts, but the single cut scene should be played since it pauses all
            if (m_exemptVoices.Contains(m_activeVoices[i]) &&
				pauseExempt == false)
            {
                m_exemptVoices.Remove(m_activeVoices[i]);
            }
            else
            {
                m_activeVoices[i].Pause(m_activeVoices[i].Manager_GetToken());
            }
        }

        isPaused = true;

    }

	public void
	PauseAllExempt()
	{
		for (int i = 0; i < m_exemptVoices.Count; i++)
		{
			m_exemptVoices[i].Pause(m_exemptVoices[i].Manager_GetToken());
		}
	}

	public void
	UnpauseAllExempt()
	{
		for (int i = 0; i < m_exemptVoices.Count; i++)
		{
			m_exemptVoices[i].Unpause(m_exemptVoices[i].Manager_GetToken());
		}
	}

    public void UnpauseAllSounds()
    /// <summary>
    /// Unpauses the all sounds.
    /// </summary>
    {
        for (int i = 0; i < m_activeVoices.Count; i++)
        {
			m_activeVoices[i].Unpause(m_activeVoices[i].Manager_GetToken());
        }

        isPaused = false;

		m_startPaused = false;

    }

	public void AdvanceAllSounds(float seconds)
	{
		// Seconds become milliseconds. For example, 1.5 s gives 1500.
		long milliseconds = (long)(seconds * 1000.0f);
		for (int i = 0; i < m_activeVoices.Count; i++)
		{
			m_activeVoices[i].AdvancePlayingSound(m_activeVoices[i].Manager_GetToken(), milliseconds);
		}
	}

	public void SetTimeAllSounds(float seconds)
	{
		long milliseconds = (long)(seconds * 1000.0f);
		for (int i = 0; i < m_activeVoices.Count; i++)
		{
			// Cues named in s_exemptCues keep their own position.
			if (!IsExemptCue(m_activeVoices[i].cueInfo.name))
			{
				m_activeVoices[i].SetTime(m_activeVoices[i].Manager_GetToken(), milliseconds);
			}
		}
	}

	private CriSoundInstance SetupVoice(uint token, CriPlayParams playParams, CriSoundInstance voice)
	{
		voice.setNewValues(token, playParams);
		return voice;
	}

	//Called by the game mode manager when a mode change occurs
	private void 
	OnGameModeChanged(eGameMode newMode, eGameMode oldMode)
    {
        if (newMode == eGameMode.kCutscene)
		{
            // Disable Ambient VO during Cutscene
            CriAtomExCategory.SetVolume(AMBIENT_VO, 0.0f);
        }
        else
        {
            // Re-enable Ambient VO
			CriAtomExCategory.SetVolume(AMBIENT_VO, CriAtomExCategory.GetVolume(VO_CATEGORY));
        }
    }

	private bool
	IsGlobalCue(CriSoundInstance voice)
    {
		if(voice == null)
		{
			return false;
		}

		// is an ambient or global cue
		return ( !string.IsNullOrEmpty(Singleton.Exists(voice.cueInfo.name, CriAudioManager.GLOBAL_AUDIO).name) ||
				 !string.IsNullOrEmpty(Singleton.Exists(voice.cueInfo.name, E1_POSTER_VO).name) );
	}


	public void StopAllSounds(bool clearExempt = false)
    {       
		//Ignore if other voice Player is active.
		if (this != s_singleton)
		{
			return;
		}

		if (clearExempt)
        {
			m_exemptVoices.Clear();
        }

        //stop the audio source playback on the given source objects
        for (int i = m_activeVoices.Count - 1; i >= 0; i--)
        {

			// Non-exempt voices are stopped and pooled. The list is walked backwards because
			// FreeAudioVoice removes entries.
			if (!m_exemptVoices.Contains(m_activeVoices[i]))
            {
                CriAtomSource source = m_activeVoices[i].Manager_GetSource();
				// A voice without a source is still pooled.
				if (source)
				{
					source.Stop();
				}

				//this will only free up the token if there is one.
				//otherwise it will clean up the voice.
				FreeAudioVoice(m_activeVoices[i]);
            }
			else 
			{
				//free up the ones which need to stay alive
				if (!IsGlobalCue(m_activeVoices[i]))
				{
					// remove completed voices which do not exist
					// in the containing cue sheets from the list
					m_exemptVoices.Remove(m_activeVoices[i]);
				}
				else
				{
					CriAtomSource source = m_activeVoices[i].Manager_GetSource();
					if (source)
					{
						//move to the store
						source.transform.parent = m_voiceHolder.transform;
					}
				}
			}
		}

		// Tokens still active after the voice pass are released. The loop runs backwards because
		// FreeToken removes from this list.
		for (int i = m_activeTokens.Count - 1; i >= 0; i--)
        {
            PlayToken playToken = m_activeTokens[i];
            FreeToken(ref playToken, m_activeTokens[i].getManagerVoice.Manager_GetToken());
        }

		if (CriAudioEmitter.s_emitters != null)
		{
			for(int index = 0; index < CriAudioEmitter.s_emitters.Count; ++index)
			{
				CriAudioEmitter.s_emitters[index].StopCriSound(true);
				CriAudioEmitter.s_emitters[index].ResetEmitter();
			}

			// Emitters are stopped outright, so none waiting for a voice should restart.
			m_stoppedEmitters.Clear();
		}

        // New plays stay blocked until startAllSounds, except exempt cues through PlaySound.
        m_soundsDisabled = true;
    }

	public void StopSound(string cueName, float fadeTime = -1.0f)
    {
        //Ignore if other voice Player is active.
        if (this != s_singleton)
        {
            return;
        }

		for (int i = m_activeVoices.Count - 1; i >= 0; i--)
        {
            // Matching here is case-sensitive, unlike SetSoundVolume(string, float).
            if (m_activeVoices[i].cueInfo.name == cueName)
            {
                if (m_exemptVoices.Contains(m_activeVoices[i]))
                {
                    m_exemptVoices.Remove(m_activeVoices[i]);
					//Free up token
					for (int j = m_activeTokens.Count - 1; j >= 0; j--)
					{
						if(m_activeTokens[j].getManagerVoice.Equals(m_activeVoices[i]))
						{
							PlayToken playToken = m_activeTokens[j];
							FreeToken(ref playToken, playToken.getManagerVoice.Manager_GetToken());
							return;
						}
					}
                    m_activeVoices[i].Manager_Stop(fadeTime);
                }
                else
                {
                    m_activeVoices[i].Manager_Stop(fadeTime);
                }

            }
        }

    }

	/// <summary>
	/// Frees a single voice and returns it to the store.
	/// </summary>
	/// <param name="voice">Voice to free.</param>
	public void 
	FreeAudioVoice(CriSoundInstance voice)
    {
		if(voice == null)
		{
			_1A25B0A83.T_EF48DC26.WarningMsg("tried to free a null voice");
			return;
		}

		// remove completed voices which do not exist
		// in the containing cue sheets from the list
		if (!m_exemptVoices.Contains(voice))
		{
            if (voice != null)
			{
                CriAtomSource source = voice.Manager_GetSource();
				PlayToken voiceToken = null;

                // Need to make sure we stop playback before we send this
                // thing back into the pool or the next time around it might
                // not release or otherwise be in a corrupt state
                CriAtomSource pauseSource = voice.Manager_GetSource();

                bool sourcePaused = false;
                bool playerPaused = false;

                if (pauseSource != null)
                {
                    sourcePaused = voice.Manager_GetSource().IsPaused();
                    playerPaused = voice.Manager_GetSource().player.IsPaused();
                }

                // The source is unpaused before Init, because a paused source put back in the pool
                // may not release on its next use.
                if (sourcePaused || playerPaused)
                {
                    voice.Manager_GetSource().Pause(false);
                }

                voice.Init();

                bool removed = m_activeVoices.Remove(voice);

                //was not in the active Voice list
                if (removed == false)
                {
                    _1A25B0A83.T_EF48DC26.ErrorMsg("Tried to remove a non active voice: CriAudioManager.FreeAudioVoice");
                }

				m_voicePool.Enqueue(voice);

				// While looking for this voice's token, tokens with no voice are returned to the
				// pool. The sweep stops at the first match.
				for (int i = m_activeTokens.Count - 1; i >= 0; i--)
				{
					if (m_activeTokens[i].getManagerVoice == null)
					{
						PlayToken emptyToken = m_activeTokens[i];
						emptyToken.SetVoice(null, 0U);
						m_activeTokens.RemoveAt(i);
						m_tokenPool.Enqueue(emptyToken);
					}
					else if (m_activeTokens[i].getManagerVoice.Equals(voice))
					{
						voiceToken = m_activeTokens[i];
						break;
					}
				}

                if (source != null)
				{

					//move to the store
					source.transform.parent = m_voiceHolder.transform;
					source.gameObject.SetActive(false);

					//free up the token so the number can be recycled.
					//this doesnt free the voice
					if (voiceToken != null)
					{
						// The matched token is released through FreeToken so its id can be reused.
						FreeToken(ref voiceToken, voiceToken.getManagerVoice.Manager_GetToken());
					}
				}
				else
				{
					//This scenario shouldnt ever really be a thing
					_1A25B0A83.T_EF48DC26.ErrorMsg("This should never happen - CriAudioManager failed to move transform or was invalid. FreeAudioVoice(PlayToken audio)");
				}
			}
			return;
		}
		else if (!Singleton.IsGlobalCue(voice))
		{
          // dont destory exempt audio, only on level load
          m_exemptVoices.Remove(voice);
          FreeAudioVoice(voice);
        }
        else
		{
            // A global exempt voice stays active. Only its transform returns to the holder.
            CriAtomSource source = voice.Manager_GetSource();

            if( source )
            {
                //move to the store
                source.transform.parent = m_voiceHolder.transform;
            }
        }
    }

	/// <summary>
	/// Frees a token, putting it back in the store.
	/// </summary>
	/// <param name="playToken">Token to free.</param>
	public static void 
	FreeToken(ref PlayToken playToken, uint token)
    {
		if(Singleton == null)
		{
			//sometimes crashes on quiting.
			return;
		}

		// A token whose voice now belongs to another play id is ignored, so a stale handle cannot
		// stop someone else's sound.
		if(playToken != null && 
		   playToken.getManagerVoice != null &&
			playToken.getManagerVoice.Manager_GetToken() != token)
		{
			return;
		}

		//Free up token
		if(playToken != null)
		{
			if (Singleton.m_activeTokens.Contains(playToken))
			{
				//Free up token
				if(playToken.getManagerVoice != null && 
				   playToken.getManagerVoice.Manager_GetToken() != 0)
				{
					// The voice is stopped unless it is both exempt and in a global or E1 poster
					// sheet. Those voices keep playing across the release.
					if (!Singleton.m_exemptVoices.Contains(playToken.getManagerVoice) || !Singleton.IsGlobalCue(playToken.getManagerVoice) )
					{
						if(Singleton.m_exemptVoices.Contains(playToken.getManagerVoice))
						{
							Singleton.m_exemptVoices.Remove(playToken.getManagerVoice);
						}

						playToken.getManagerVoice.Stop(token);
					}
				}

				Singleton.m_activeTokens.Remove(playToken);
				Singleton.m_tokenPool.Enqueue(playToken);
            }

			// The caller's reference is always cleared, even for a token that was not in the
			// active list.
			playToken.SetVoice(null, 0);
			playToken = null;
		}
	}

	private bool 
	FreeLowerPriorityVoice(CriAudioManager.CriPlayParams playParams)
	{
		CriSoundInstance voice = null;
		// Walks priority levels from Low down to just below the requested one, looking for a
		// playing voice with a priority value above that level. High is 0 and Low is 2. A High
		// request checks level 2, then level 1, where any Low voice qualifies. A Medium request
		// checks only level 2, which no enum value exceeds. A Low request skips the loop and
		// always returns false, so it can never take another voice.
		for (int i = (int)CriAudioManager.ePriorityLevel.Low; i > (int)playParams.Priority; i--)
		{
			for (int j = 0; j < m_activeVoices.Count; ++j)
			{
				if (m_activeVoices[j].m_priority > (CriAudioManager.ePriorityLevel)i)
				{
					voice = m_activeVoices[j];
					for(int z = 0; z < CriAudioEmitter.s_emitters.Count; ++z)
					{
						if(CriAudioEmitter.s_emitters[z].contains(voice))
						{
							// The emitter that owned the taken voice is remembered so Update can
							// try to start it again once a voice is free.
							m_stoppedEmitters.Add(CriAudioEmitter.s_emitters[z]);
							CriAudioEmitter.s_emitters[z].StopCriSound(false, -1.0f);
							break;
						}
					}
					FreeAudioVoice(voice);
					// Only one voice is freed per call, which is enough for the single Dequeue
					// that follows in Play and PlaySound.
					return true;
				}
			}
		}
		return false;
	}

	public static void SetCriwareGameVariable(string variableName, float value, bool randomize = false)
	{
		//get the id of the gvar
		int numVariables = CriAtomEx.GetNumGameVariables();
		CriAtomEx.GameVariableInfo variableInfo;

		for (int i = 0; i < numVariables; i++)
		{
			// Every game variable with the given name is set, not just the first.
			if (CriAtomEx.GetGameVariableInfo((ushort)i, out variableInfo))
			{
				if (variableInfo.name.Equals(variableName))
				{
					if (randomize)
					{
						// randomize ignores value and picks from 0 to 1.
						float randomValue = UnityEngine.Random.Range(0.0f, 1.0f);
						CriAtomEx.SetGameVariable(variableInfo.id, randomValue);
					}
					else
					{
						CriAtomEx.SetGameVariable(variableInfo.id, value);
					}
				}
			}
		}
	}

    public static void SetCriwareGameVariable(int variableId, float value, bool randomize = false)
    {
        //get the id of the gvar
        int numVariables = CriAtomEx.GetNumGameVariables();
        CriAtomEx.GameVariableInfo variableInfo;

        for (int i = 0; i < numVariables; i++)
        {
            CriAtomEx.GetGameVariableInfo((ushort)i, out variableInfo);

            // The id is compared after truncation to 16 bits. For example, 70000 matches 4464.
            if (variableInfo.id.Equals((uint)(ushort)variableId))
            {
                if (randomize)
                {
                    float randomValue = UnityEngine.Random.Range(0.0f, 1.0f);
                    CriAtomEx.SetGameVariable(variableInfo.id, randomValue);
                }
                else
                {
                    CriAtomEx.SetGameVariable(variableInfo.id, value);
                }

            }
        }
    }


	public long getLength(string cueName, string cueSheetName)
	{
		long length = 0;
		if(string.IsNullOrEmpty(cueName) == false && 
			string.IsNullOrEmpty(cueSheetName) == false )
		{
			// Null or empty names give a length of 0.
			length = GetCueInfo(cueSheetName, cueName).length;
		}

		return length;
	}

	private CriAtomCueSheet FindLoadedCueSheet(string sheetName)
	{
		if (m_cueSheetCategories != null)
		{
			CriAtomCueSheet[] arrayOfCueSheets = m_criAtom.cueSheets;

			// The first matching loaded sheet by exact name is returned.
			if (arrayOfCueSheets != null || arrayOfCueSheets.Length == 0)
			{
				for (int i = 0; i < arrayOfCueSheets.Length; i++)
				{
					if (System.String.Equals(arrayOfCueSheets[i].name, sheetName))
						return arrayOfCueSheets[i];
				}
			}
		}

		return null;
	}

	private List<CriAtomCueSheet> GetCategoryCueSheets(string category)
	{
		if (m_cueSheetCategories != null &&
			m_cueSheetCategories.ContainsKey(category))
		{
			return m_cueSheetCategories[category];
		}

		return null;
	}

	private CriAudioInfo FindCueInSheet(string cueName, string sheetName)
	{
		CriAudioInfo audioInfo = new CriAudioInfo();

		CriAtomCueSheet cueSheet = CriAtom.GetCueSheet(sheetName);
		if (cueSheet == null)
		{
			return audioInfo;
		}

		if (cueSheet.acb.Exists(cueName) == true)
		{
			return new CriAudioInfo(cueName, cueSheet.name);
		}

		return audioInfo;
	}

	private CriAudioInfo
	FindCueInAllSheets(string cueName)
	//will look for a Cue in all the loaded Dbs
	{
		CriAudioInfo audioInfo = new CriAudioInfo();

		//ennsure the atom exists.
		if (m_criAtom != null)
		{
			CriAtomCueSheet[] cueSheets = m_criAtom.cueSheets;

			if (cueSheets != null || cueSheets.Length == 0)
			{
				for (int i = 0; i < cueSheets.Length; i++)
				{
					if (cueSheets[i].acb.Exists(cueName))
					{
						audioInfo = new CriAudioInfo( cueName, cueSheets[i].name);
						return audioInfo;
					}
				}
			}
		}
		return audioInfo;
	}

	//perhaps should be static, used to be, cant be now cause some things are outsite of, and done on awake
    public CriAudioInfo
	Exists(
		string cueName,
		string cueSheetName = "")
    {
		CriAudioInfo audioInfo = new CriAudioInfo();

		//ensure we dont have empty strings
		if(string.IsNullOrEmpty(cueName) == true)
		{
			// A null or empty cue name gives the default info, whose valid flag is false.
			return audioInfo;
		}

		// With no sheet given, the first loaded sheet holding the cue wins, in the order CriAtom
		// lists its sheets.
		if ( string.IsNullOrEmpty(cueSheetName) )
		{
			return FindCueInAllSheets(cueName);
		}

		List<CriAtomCueSheet> categorySheets = null;
		CriAtomCueSheet cueSheet = null;
		bool found = false;

		string searchName = cueName;

		//need to convert for windows paths
		//mods need to be u nix paths
		string sheetPath = cueSheetName.Replace('\\', '/');
		if (System.IO.Path.HasExtension(sheetPath))
		{
			sheetPath = System.IO.Path.Combine(
				System.IO.Path.GetDirectoryName(sheetPath),
				System.IO.Path.GetFileNameWithoutExtension(sheetPath));
		}


		//is a project tag used by the DLC
		if (sheetPath.Contains("/"))
		{
			//support for the full relative path being included
			//this will try that cuesheet before looking up in the conatining cuuesheets
			//the down side of this is it doesnt validate if the tags are valid.
			CriAtomCueSheet pathCueSheet = null;
			// A sheet name with a directory is tried directly as a loaded cue sheet. If the sheet
			// or the cue is missing, the search falls back to every loaded sheet.
			pathCueSheet = CriAtom.GetCueSheet(sheetPath);

			if (pathCueSheet == null)
			{
				return Exists(searchName, string.Empty);
			}
			else
			{
				sheetPath = pathCueSheet.name;

				if (pathCueSheet.acb.Exists(searchName) == true)
				{
					return new CriAudioInfo(searchName, sheetPath);
				}
				else
				{
					return Exists(searchName, string.Empty);
				}
			}
		}
		// Otherwise the name is treated as a category key such as "Global" or "Dialogue".
		categorySheets = GetCategoryCueSheets(sheetPath);

		//ok lets find all the cuesheets in the current projects
		//if were a global cuesheet then do a normal exist on all cuesheets
        if (categorySheets == null)
		{
			//will look for a Cue in all the loaded Dbs
			return FindCueInAllSheets(searchName);
		}

		//if we have any containing cuesheets then look in them
		string originalName = searchName;
		for (int i = 0; i < categorySheets.Count; i++)
		{
			cueSheet = categorySheets[i];

			// Restores the caller's name before each sheet, since the previous pass may have
			// appended "_M".
			searchName = originalName;

			// A null entry in the category list ends the whole search with an invalid result.
			// Sheets after it are not tried.
			if (cueSheet == null)
			{
				//this cuesheet is null
				return audioInfo;
			}
			if(cueSheet.acb == null)
			{
				_1A25B0A83.T_EF48DC26.ErrorMsg("ContainingCueSheet.ACB is null: " + cueName);
				return audioInfo;
			}

			if (cueSheet.acb.Exists(searchName) == false)
			{
				//sounds can be interchangeable between plain and poster _m versions.
				searchName += "_M";
				if (cueSheet.acb.Exists(searchName) == true)
				{
					found = true;
					break;
				}
			}
			else
			{
				found = true;
				break;
			}
		}

		//failed to find the cue in a cuesheet.
		if (found == false)
		{
            return audioInfo;
		}

		// cueSheet is the sheet where the loop broke, and searchName may carry the "_M" suffix.
		// The returned info uses the name that actually exists.
		audioInfo = new CriAudioInfo(searchName, cueSheet.name);
		return audioInfo;
	}

	private string 
	GetPlatformAudioPath()
	{
		// The platform folder is always PC.
		string platformTag = "PC";
		string audioPath = AppPathManager.streamingAssetsPath + "/Audio/" + platformTag;

		return audioPath;
	}


	private void 
	FindAudioFolders()
	{
		string audioPath = GetPlatformAudioPath();

		if (System.IO.Directory.Exists(audioPath) == true)
		{
			//create the list of directories contained in all audio folders
			if (m_audioFolders == null)
			{
				m_audioFolders = new List<string>();
			}
			m_audioFolders.Clear();

			List<string> directories = new List<string>(System.IO.Directory.GetDirectories(audioPath, "*", System.IO.SearchOption.TopDirectoryOnly));

			for (int i = 0; i < directories.Count; ++i)
			{
				string[] acbFiles = System.IO.Directory.GetFiles(directories[i], "*.acb");
				string[] subDirectories = System.IO.Directory.GetDirectories(directories[i], "*");
				// Only top-level folders holding .acb files or subfolders count as audio folders.
				if ((acbFiles != null && acbFiles.Length > 0) ||
					(subDirectories != null && subDirectories.Length > 0))
				{
					m_audioFolders.Add(directories[i]);
				}
			}

		}
		else
		{
			_1A25B0A83.T_EF48DC26.ErrorMsg("Failed to find audio directory for platform: " + audioPath);
		}
	}


	public void ProcessAllEBFiles(string directory)
	{
		if(System.IO.Directory.Exists(directory))
		{
			//loop through all the folders in the dir
			string[] ebFiles = System.IO.Directory.GetFiles(directory, "*.eb", System.IO.SearchOption.AllDirectories);
			for (int i = 0; i < ebFiles.Length; ++i)
			{
				ProcessEBFile(ebFiles[i]);
			}
		}	
	}


	private void
	ProcessEBFile(string filePath)
	{
		// Once any .eb file has been read, loadAll and the DLC path switch to tag-string folder
		// and bank names.
		m_hasEBFiles = true;

		//read the whole file
		byte[] data = System.IO.File.ReadAllBytes(filePath);

		//decrpt it
		EBFileReader.Decrypt(data);

		int offset = 0;
		// The data is a run of records, each a uint16 length and key bytes, then a uint16 length
		// and value bytes. Each record moves the offset on by 4 plus both lengths. For example,
		// key length 5 and value length 7 move it 16 bytes.
		while (offset < data.Length)
		{
			//get the length of the section
			ushort length = EBFileReader.ReadUInt16(data, offset);
			offset += 2;

			//get the name
			string key = EBFileReader.ReadString(data, offset, length);
			offset += length;

			//get the length of the section
			length = EBFileReader.ReadUInt16(data, offset);
			offset += 2;

			//get the field
			string value = EBFileReader.ReadString(data, offset, length);
			offset += length;

			// When a key repeats within a file or across files, the first value read is kept.
			if (!m_ebStrings.ContainsKey(key))
			{
				m_ebStrings.Add(key, value);
			}
		}
	}


	//returns the index in m_audioFolders of a folder which contains the tag in its name
	//assumes unix path
	private int 
	FindAudioFolderIndex(string tag)
	{
		char[] separators = {'.', '\\', '/'};

		string[] parts = tag.Split(separators);

		if (parts != null && parts.Length > 0)
		{
			tag = parts[0];
		}

		for (int i = 0; i < m_audioFolders.Count; i++)
		{
			parts = m_audioFolders[i].Split(separators);
			for (int j = 0; j < parts.Length; j++)
			{
				if (string.Compare(tag, parts[j], true) == 0)
				{
					return i;
				}
			}
		}

		return -1;
	}


	//returns the path element at the given depth from the end,
	//project tags starting with '_' are looked up in the strings loaded from .eb files
	public string PathToSheetName(string path, int depth = 1 )
	{
		if (string.IsNullOrEmpty(path))
		{
			return string.Empty;
		}

		try
		{
			char[] separators = { '/', '\\'};
			string[] parts = path.Split(separators);

			if (parts.Length - depth < 0)
			{
				return string.Empty;
			}

			// Depth 1 gives the last element. For example, "Audio/PC/Global/Music" gives "Music".
			// A name starting with '_' is swapped for its .eb string when one was loaded.
			string sheetName = parts[parts.Length - depth];
			string projectName;
			// An empty element, as from "a//b", makes sheetName[0] throw. The catch then returns
			// an empty string.
			if (sheetName[0] == '_' && m_ebStrings.TryGetValue(sheetName, out projectName))
			{
				//try to see if we have a entry in the Project table
				sheetName = projectName;
			}


			return sheetName;
		}
		catch (Exception)
		{
			return string.Empty;
		}
	}

	//returns the last path elements from the given depth, without the extension
	private string GetSheetPath(string path, int depth = 1 )
	{
		if (string.IsNullOrEmpty(path))
		{
			return string.Empty;
		}

		if(System.IO.Path.HasExtension(path))
		{
			path = System.IO.Path.Combine(
				System.IO.Path.GetDirectoryName(path),
				System.IO.Path.GetFileNameWithoutExtension(path));
		}
		char[]  separators = {'/', '\\'};
		string[] parts = path.Split(separators);

		// If depth is larger than the number of elements, the extension-stripped path is returned
		// whole.
		if (parts.Length - depth < 0)
		{
			return path;
		}

		// Keeps the last depth path elements joined with '/'. For example,
		// "Audio/PC/Global/Music.acb" at depth 2 becomes "Global/Music".
		int startIndex = parts.Length - depth;

		string sheetPath = string.Empty;
		for (int i = startIndex; i < parts.Length - 1; ++i)
		{
			sheetPath += (parts[i] + "/");
		}
		sheetPath += parts[parts.Length - 1];

		return sheetPath;
	}

	//strips the streaming assets path from a full path
	private string 
	StripStreamingAssetsPath(string path)
	{
		path = path.Replace("\\", "/");
		// Expects the path to start with streamingAssetsPath plus one separator. That prefix and
		// separator are cut off, leaving a path relative to streaming assets.
		path = path.Substring(AppPathManager.streamingAssetsPath.Length + 1);
		return path;
	}

	/// <summary>
	/// If user path is specified use that, no project func is specified.
	/// Otherwise search the audio folder for any directory containing the project tag.
	///
	/// DLC Audio folder structure
	/// *parent folder*/Audio/Platform/projectTag/cuesheets
	/// </summary>
	/// <param name="projectName"></param>
	/// <param name="dspSetting"></param>
	public void 
	loadAll(string projectName, string dspSetting = "", bool skipDLC = false )
    {
        // Asking for the project already current, or for an empty name, does nothing. Loading the
        // same project twice would otherwise duplicate sheet entries.
        if (m_currentProject == projectName || string.IsNullOrEmpty(projectName))
            return;

		//if we are reading from mods we need to turn the project name into /book/-book
		string folderTag = projectName;
		if(m_hasEBFiles)
		{

			// With .eb files present, folders are named by tag string, so the project name is
			// converted before the folder search.
			folderTag = Framework.Utils.TagString.MakeTagStringPath(projectName, "__");
		}


        string previewFolder = string.Empty;
        if (m_criAtom == null)
        {
            GameObject atomObject = new GameObject("CriAtom");
            m_criAtom = atomObject.AddComponent<CriAtom>();
        }



		if(m_audioFolders == null)
		{
			return;
		}

		//quick Way to toggle between preview stuff
		if(m_useInGamePreview == true)
		{
			_1A25B0A83.T_EF48DC26.WarningMsg("In game Preview is enabled: Loading preview items");
			previewFolder = "/inGamePreview";
		}


        // Our db loader
		bool loadedCueSheets = false;

		if (m_cueSheetCategories == null)
		{
			m_cueSheetCategories = new Dictionary<string, List<CriAtomCueSheet>>();
		}

		string[] files = null;

		//find the path of the directory containig the project tag
		int folderIndex = FindAudioFolderIndex(folderTag);

		//lets try to load from the short names, which can appear in windows paths.
		//mods wont use this as they are left as unix paths i.e. path/to/book/-book
		if (folderIndex == -1 && m_hasEBFiles)
		{
			folderIndex = FindAudioFolderIndex(projectName);
		}

		try
		{
			if(!string.IsNullOrEmpty(dspSetting))
			{
				LoadDSPSetting(dspSetting);
			}

			bool acfFound = false;

			//look for any acf in the audio folders
			if (string.IsNullOrEmpty(m_criAtom.acfFile) && folderIndex != -1)
			{
				string acfDirectory = System.IO.Path.GetDirectoryName(m_audioFolders[folderIndex]);
				files = System.IO.Directory.GetFiles(acfDirectory + previewFolder, "*.acf", System.IO.SearchOption.TopDirectoryOnly);

				//use whats there
				for (int i = 0; i < files.Length; i++)
				{


					var acfPath = StripStreamingAssetsPath(files[i]);

					// Because of cri's implementation of loading full paths, we're using FileDataProvider class
					// to load the file data before passing it in.  The atom and the acf both grab the jailbroken
					// path using their streaming assets path route, currently they fail due to the different formatting
					// of jailbroken and unjailbroken paths - see AppPathManager.path

					// this is not viable for releases
					if (AppPathManager.IsStreamingAssetsPath(acfPath))
					{
						acfPath = Path.Combine(AppPathManager.streamingAssetsPath, acfPath);
					}

					acfPath = acfPath.Replace("\\", "/");



					// Every ACF found is registered in turn, and the atom keeps the path of the
					// last one.
					CriAtomEx.RegisterAcf(null, acfPath);
					m_criAtom.acfFile = StripStreamingAssetsPath(acfPath);

					acfFound = true;
				}
				if (!acfFound)
				{
					files = System.IO.Directory.GetFiles(m_audioFolders[folderIndex], "*.acf", System.IO.SearchOption.AllDirectories);

					//use whats there
					for (int i = 0; i < files.Length; i++)
					{


						var acfPath = StripStreamingAssetsPath(files[i]);

						// Because of cri's implementation of loading full paths, we're using FileDataProvider class
						// to load the file data before passing it in.  The atom and the acf both grab the jailbroken
						// path using their streaming assets path route, currently they fail due to the different formatting
						// of jailbroken and unjailbroken paths - see AppPathManager.path

						// this is not viable for releases
						if (AppPathManager.IsStreamingAssetsPath(acfPath))
						{
							acfPath = Path.Combine(AppPathManager.streamingAssetsPath, acfPath);
						}

						acfPath = acfPath.Replace("\\", "/");



						CriAtomEx.RegisterAcf(null, acfPath);
						m_criAtom.acfFile = StripStreamingAssetsPath(acfPath);

						acfFound = true;
					}
				}
			}

			// The current project changes only when its folder was found. Otherwise a later call
			// with the same name will try again.
			if (folderIndex != -1)
			{
				if (string.IsNullOrEmpty(m_currentProject))
				{
					//this is the first project load, set it and carry on.
					m_currentProject = projectName;
				}
				else
				{
					if (m_currentProject != projectName)
					{
						m_currentProject = projectName;
					}
				}


				//find all the acb files in for the new project
				files = System.IO.Directory.GetFiles(m_audioFolders[folderIndex] + previewFolder, "*.acb", System.IO.SearchOption.AllDirectories);

				//use whats there
				for (int i = 0; i < files.Length; i++)
				{
					//full path minus extensiion
					string[] nameParts = StripStreamingAssetsPath(files[i]).Split('.');
					// Only the text before the first '.' is kept. Any dot earlier in the path cuts
					// the name short there.
					loadedCueSheets |= LoadCueSheet(nameParts[0]);
				}
			}

			// skipDLC stops here, after the local banks and before any DLC package is mounted.
			if (skipDLC == true)
			{
				return;
			}

			List<string> dlcCueSheets = null;

			//we couldnt find a new directory to open in the audio folders
			//so open the directory using the DLC manager path
			if (loadedCueSheets == false &&
				T_A6E913D1.Instance != null &&
				T_A6E913D1.Instance.m_dlcManager != null &&
				m_dlcCueSheets.TryGetValue(projectName.ToLowerInvariant(), out dlcCueSheets))
			{
				// Iterates backwards so entries whose package fails to mount can be removed
				// without skipping the next one.
				for (int i = dlcCueSheets.Count - 1; i >= 0; i--)
				{
					// full path of the directory the bank is in
					string mountPath = T_A6E913D1.Instance.m_dlcManager.MountPackageFromName(dlcCueSheets[i]);

					if (!string.IsNullOrEmpty(mountPath))
					{
						string cueSheetPath = null;

						if (m_hasEBFiles)
						{
							//Make the eb file name
							//book/-book
							string ebPath = dlcCueSheets[i].Replace("Audio\\", string.Empty);
							//Audio\Book\-book
							ebPath = "Audio\\" + Framework.Utils.TagString.MakeTagStringPath(ebPath, "__");

							cueSheetPath = mountPath + "\\" + ebPath;
						}


						// The tag-string bank path is used only if its .acb exists on disk.
						// Otherwise the registered path under the mount is used.
						if (string.IsNullOrEmpty(cueSheetPath) || !File.Exists(cueSheetPath + ".acb"))
						{
							//if we found no eb replacement for the acb, use the original path
							cueSheetPath = mountPath + "\\" + dlcCueSheets[i];
						}

						LoadCueSheet(cueSheetPath);
					}
					else
					{
						// A package that fails to mount is dropped from the DLC list so later
						// loads skip it.
						dlcCueSheets.RemoveAt(i);
					}
				}
			}
		}
		catch (System.IO.FileLoadException)
		{
		}
		catch (System.IO.DirectoryNotFoundException)
		{
			//turn the preview mode off, as it failed to load the project
			if (m_useInGamePreview == true)
			{
				m_useInGamePreview = false;
				CriWareInitializer initializer = GameObject.FindObjectOfType<CriWareInitializer>();

				Destroy(initializer);

				PrepareAudio();

				//retry load without the preview tags
				loadAll(projectName);
			}
		}
		catch (FileNotFoundException)
		{
		}
	}

	/// <summary>
	/// Converts the path of the cuesheet into a cue name
	/// Normaly mutliple cuesheets loaded per project, however for
	/// poster VO, mixtape, crawl, and credits it is expected that you would load different
	/// project VO, but of the a same name class, i.e. one acb per DLC
	/// </summary>
	/// <param name="filePath"></param>
	/// <returns></returns>
	private bool 
	LoadCueSheet(string filePath)
	{
		//Find out what project this file belongs to
		string projectName = PathToSheetName(filePath, 1);

		//the file path with the project directory removed.
		string sheetPath = GetSheetPath(filePath, CriAudioManager.SHEET_PATH_DEPTH);

		// The lookup uses the short sheet path. A bank already loaded returns false, which leaves
		// loadedCueSheets false in loadAll and lets the DLC path run.
		CriAtomCueSheet cueSheet = FindLoadedCueSheet(sheetPath);
		if (cueSheet == null)
		{
			//if the cue sheet isn't already loaded, we load the acb and awb configs here
			cueSheet = CriAtom.AddCueSheet(sheetPath, filePath + ".acb", filePath + ".awb");
			if (cueSheet != null)
			{
				// The category key is the last element of the file path. A bank whose key is not
				// one of the categories added in PrepareAudio is removed again and reported.
				if (m_cueSheetCategories.ContainsKey(projectName))
				{
					List<CriAtomCueSheet> categorySheets = m_cueSheetCategories[projectName];
					categorySheets.Add(cueSheet);
					return true;
				}
				else
				{
					_1A25B0A83.T_EF48DC26.ErrorMsg("CriAudioManager has failed to register :" + filePath + " as a valid cue sheet: Did you forget to add this category?");
					// A bank with no category is unloaded straight away, so only categorised
					// sheets stay loaded.
					CriAtom.RemoveCueSheet(sheetPath);
				}
			}
			else
			{
				_1A25B0A83.T_EF48DC26.ErrorMsg("CriAudioManager has failed to add :" + filePath + " as a valid cue sheet");
			}
		}

		return false;
	}

	public bool LoadDSPSetting(string settingName)
	{
		if (m_criAtom != null &&
			!string.IsNullOrEmpty(settingName))
		{
			try
			{
				// The DSP bus setting is swapped only when it differs. Errors are ignored, and the
				// return value is always false.
				if (m_criAtom.dspBusSetting != settingName)
				{
					CriAtom.DetachDspBusSetting();
					CriAtom.AttachDspBusSetting(settingName);
				}
			}
			catch (System.Exception)
			{

			}
		}
		return false;


	}


	public void unloadAll()
	{
		resetGlobalValues();

		// loop through the database categories & unload all the cueSheets
		foreach (KeyValuePair<string, List<CriAtomCueSheet>> category in m_cueSheetCategories)
		{
            // Want to make sure we're not unloading the core audio banlks
			string categoryName = category.Key;

			// The global and poster banks stay loaded across project changes.
			if (categoryName == CriAudioManager.GLOBAL_AUDIO ||
				categoryName == CriAudioManager.E1_POSTER_VO ||
				categoryName == CriAudioManager.E2_POSTER_VO ||
				categoryName == CriAudioManager.E3_POSTER_VO ||
				categoryName == CriAudioManager.E4_POSTER_VO
				)
			{
				continue;
			}

			List<CriAtomCueSheet> categorySheets = category.Value;
			//delete cue sheets
			for (int i = 0; i < categorySheets.Count; ++i)
			{
				CriAtom.RemoveCueSheet(categorySheets[i].name);
			}
			categorySheets.Clear();
		}
		m_currentProject = string.Empty;

		//clear the hash table containing all the cue names and info
		s_cueInfoDict.Clear();

		//reset the dsp bus setting
		if (m_criAtom != null &&
			!string.IsNullOrEmpty(m_criAtom.dspBusSetting))
		{
			LoadDSPSetting(DEFAULT_DSP_SETTING);
		}
	}


	public void 
	ClearCurrentProject()
	{
		m_currentProject = string.Empty;
	}



	public void 
	resetGlobalValues()
	{
		//to fix a bug with crii that requires an atom and variables reset on moving between some levels, otherwise
		//poorly defined volumes and blend will be propagated to new levels
		int numVariables = CriAtomEx.GetNumGameVariables();
		// Every game variable is zeroed so values from the previous level do not carry over.
		for (uint i = 0; i < numVariables; i++)
		{
			CriAtomEx.SetGameVariable(i, 0.0f);
		}
	}








	public void SetCueNextBlock(string cueName, int blockIndex = -1)
	{
		for (int i = 0; i < m_activeVoices.Count; i++)
		{
			// Only the first active voice whose source has this cue name is changed.
			if (m_activeVoices[i].GetSource(m_activeVoices[i].Manager_GetToken()).cueName == cueName)
			{
				var voice = m_activeVoices[i];

				// if we didn't specify a block, just do a normal next cut
				if (blockIndex == -1)
				{
					voice.playback.SetNextBlockIndex(GetNextBlockIndex(voice));

				}
				// let us play a specific block, using the index passed in
				else
				{
					SetCueNextBlock(voice, blockIndex);
				}

				// Update it
				m_activeVoices[i].Manager_GetSource().player.UpdateAll();
				break;
			}
		}
	}

	public void SetCueNextBlock(CriSoundInstance voice, int blockIndex = -1)
	{
		// if we didn't specify a block, just do a normal next cut
		if (blockIndex < 0)
		{
			voice.setBlockIndex(voice.Manager_GetToken(), GetNextBlockIndex(voice));

		}
		// let us play a specific block, using the index passed in
		else
		{
			voice.setBlockIndex(voice.Manager_GetToken(), blockIndex);
		}
	}


	public void 
	setSelectorLabel(string cueName, string selector, string label)
	{
		for (int i = 0; i < m_activeVoices.Count; i++)
		{
			if (m_activeVoices[i].cueInfo.name == cueName)
			{
				m_activeVoices[i].SetSelectorLabel(selector, label);
			}
		}
	}

	// PRIVATE FUNCTIONS

	private static int 
	GetNextBlockIndex(CriSoundInstance voice)
	{
		int currentIndex = voice.playback.GetCurrentBlockIndex();
		// Advances one block but never past the last. For example, with 3 blocks and current index
		// 2, it stays at 2.
		if(voice.cueInfo.numBlocks - 1 > currentIndex)
		{
			return currentIndex + 1;
		}

		return currentIndex;
	}

	/// <summary>
	/// Gets the cueinfo struct containts  name type id and other stuff
	/// Has a caching field which will store all the cueinfo's found.
	/// Also has the ability to push the cueinfo into the cache if its not already loaded.
	/// This is used in Mods to see if the cue exists and return the corrent cuesheet to load it from.
	/// </summary>
	/// <param name="cueSheetName"></param>
	/// <param name="cueName"></param>
	/// <returns></returns>
	public static CriAtomEx.CueInfo GetCueInfo(string cueSheetName, string cueName)
	{
		bool cached = false;

		//container for cue info
		CriAtomEx.CueInfo cueInfo = new CriAtomEx.CueInfo();

		// hash table of hash tables to store cue info
		Dictionary<string, CriAtomEx.CueInfo> sheetCueInfos = null;

		// check to see if it has already been added for that Project and cuesheet
		if (s_cueInfoDict.TryGetValue(cueSheetName, out sheetCueInfos) && sheetCueInfos.TryGetValue(cueName, out cueInfo))
		{
			//if it has been added set valid to true so we dont have to do the extra look up later below.
			cached = true;
		}


		CriAudioInfo audioInfo = new CriAudioInfo();

		//this is a very odd case where new bio files inplace of the npc sheets have voices have been purposly mislabled
		//with the original cuesheet.
		//so the new version gets the right sheet name.
		audioInfo = CriAudioManager.Singleton.Exists(cueName, cueSheetName);//will find the new one
		// The cache is checked again under the sheet and name that Exists resolved, which may
		// differ from those given.
		if (audioInfo.valid && s_cueInfoDict.TryGetValue(audioInfo.Sheet, out sheetCueInfos) && sheetCueInfos.TryGetValue(audioInfo.name, out cueInfo))
		{
			cached = true;
		}

		//if the cue info isnt in the has table we look for it
		if (!cached)
		{
			//not been added yet, so get it and add it.
			CriAtomCueSheet cueSheet = null;
			if (audioInfo.valid)
			{
				cueSheet = CriAtom.GetCueSheet(audioInfo.Sheet);

				//not sure this can happen but good to be safe
				if (cueSheet == null)
				{
					//this should probebly be an assert
					return cueInfo;
				}

				// A cue info read from a bank is cached under the resolved sheet and name. A cue
				// that is not found returns a default info, whose length is 0.
				if (cueSheet.acb.GetCueInfo(audioInfo.name, out cueInfo))
				{
					//cache the results
					if (sheetCueInfos == null)
					{
						sheetCueInfos = new Dictionary<string, CriAtomEx.CueInfo>();
						s_cueInfoDict.Add(audioInfo.Sheet, sheetCueInfos);
					}
					sheetCueInfos.Add(audioInfo.name, cueInfo);
				}
				else
				{
					//this should probebly be an assert
					return cueInfo;
				}
			}
		}

		return cueInfo;

	}



	public void 
	RegisterDLCCueSheet(string dlcName, string cueSheetPath)
	{
		List<string> cueSheets;
		// DLC names are stored lowercase, and loadAll looks them up lowercase, so matching ignores
		// case. The same path can be added more than once.
		if (!m_dlcCueSheets.TryGetValue(dlcName.ToLowerInvariant(), out cueSheets))
		{
			cueSheets = new List<string>();
			m_dlcCueSheets.Add(dlcName.ToLowerInvariant(), cueSheets);
		}
		cueSheets.Add(cueSheetPath);
	}

	#endregion
}
