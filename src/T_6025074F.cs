/*
 * Plays a scrolling credits sequence for one of four episodes, with its music. An episode entry
 * point calls StartCredits, which requests that episode's credits bundle asynchronously, builds a
 * pool of credit UI objects under m_UIQueue and turns scrolling on. The bundle callback splits the
 * bundle into textures and one data document, groups the document's entries into Credit records
 * and queues them. Each Update then moves at most one queued record into a free pooled object,
 * returns the oldest active object to the pool once its end marker rises above m_UIQueue, and
 * closes the window when nothing is active. _Close runs StopCredits, which stops the music, raises
 * OnDoneScrolling and releases the bundle, queues and pooled objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class T_6025074F : T_7D0B406F {
  /// <summary>
  /// Raised once by StopCredits, which then runs CleanUp; CleanUp sets the event to null, so
  /// subscribers are dropped after every run and must resubscribe.
  /// </summary>
  public event Action OnDoneScrolling;
  public string m_FileDirectory = string.Empty;
  public string localizationKey = string.Empty;

  /////////////////////////////////
  // Core
  /////////////////////////////////
  public override void Awake() {
    base.Awake();
    m_blockPause = true;
  }

  /// <summary>
  /// CleanUp destroys the pooled credit objects first; the two containers they were parented under
  /// are destroyed after.
  /// </summary>
  void OnDestroy() {
    CleanUp();
    Destroy (m_UIQueue);
    Destroy (m_UIActive);
  }

  /// <summary>
  /// Can run more than once: each collection is released only when non-null and is then set to
  /// null. The next StartCredits rebuilds the pool, and the next load rebuilds the queues.
  /// </summary>
  public void CleanUp() {
    OnDoneScrolling = null;
    m_lastActiveCredit = null;
    m_TestTexture = null;
    // Runs before the collections are nulled. Unload(true) inside it also destroys textures that
    // queued Credit records still reference.
    UnloadCredits();
    m_creditsRoot = null;
    if ((object)m_creditEntries != null) {
      m_creditEntries.Clear();
      m_creditEntries = null;
    }
    if ((object)m_creditQueue != null) {
      m_creditQueue.Clear();
      m_creditQueue = null;
    }
    if ((object)m_inactiveCredits != null) {
      if (m_inactiveCredits.Count > 0) {
        while (m_inactiveCredits.Count > 0) {
          GameObject inactiveCredit = m_inactiveCredits.Dequeue();
          Destroy(inactiveCredit);
        }
      }
      m_inactiveCredits = null;
    }
    if ((object)m_activeCredits != null) {
      if (m_activeCredits.Count > 0) {
        while (m_activeCredits.Count > 0) {
          GameObject activeCredit = m_activeCredits.Dequeue();
          Destroy(activeCredit);
        }
      }
      m_activeCredits = null;
    }
  }

  /////////////////////////////////
  // Creation and Destruction
  /////////////////////////////////

  void CreateCreditObjects() {
    // The pool is built only while m_inactiveCredits is null, so it is rebuilt after each CleanUp.
    // If m_UIQueue is null, the pool stays empty: Update can then activate nothing, and its empty
    // active queue closes the window.
    if ((object)m_inactiveCredits == null) {
      m_inactiveCredits = new Queue<GameObject>();
      GameObject creditPrefab = Resources.Load("UI/CreditsObject") as GameObject;
      if (m_UIQueue != null) {
        for (int i = 0; i < m_poolSize; i++) {
          GameObject creditObject 
           = Instantiate(creditPrefab,m_UIQueue.transform) as GameObject;
          // With the pool size of 20, the objects are named Credits0 to Credits19.
          creditObject.name = "Credits" +i;
          m_inactiveCredits.Enqueue(creditObject);
        }
      }
    }
    // Active objects stay in on-screen order, oldest at the front, which is the only one Update
    // checks for retirement.
    if ((object)m_activeCredits == null) {
      m_activeCredits = new Queue<GameObject>();
    }
  }

  /// <summary>
  /// Caps how many credits can be on screen at once; once all are active, queued records wait until
  /// one is recycled.
  /// </summary>
  private int m_poolSize = 20;
  public GameObject m_UIQueue;
  public GameObject m_UIActive;
  private bool m_isScrolling;
  private Queue<GameObject> m_inactiveCredits;
  private Queue<GameObject> m_activeCredits;
  /// <summary>
  /// The most recently activated object. It is passed into the next activate call and reset to null
  /// when the active queue empties.
  /// </summary>
  private GameObject m_lastActiveCredit;

  /////////////////////////////////
  // Public Methods
  /////////////////////////////////
  public override void OnOpen() {
    base.OnOpen();
  }

  /// <summary>
  /// Indices 0 to 3 select the four episode paths; any other index leaves the path empty.
  /// </summary>
  private bool StartCredits(int episodeIndex) {
    string creditsPath = string.Empty;
    switch(episodeIndex) {
    case 0:
     creditsPath = "Credits/ep1credits.dpf_ex";
      break;
    case 1:
      creditsPath = "Credits/ep2credits.dpf_ex";
      break;
    case 2:
      creditsPath = "Credits/ep3credits.dpf_ex";
      break;
    case 3:
      creditsPath = "Credits/ep4credits.dpf_ex";
      break;
    }
    // Returns true as soon as the file exists; parsing finishes later in OnCreditsBundleLoaded, so
    // scrolling may start before any credit is queued.
    bool loaded = LoadCreditsBundle(creditsPath);
    if (loaded == false) {
      // On a missing file, closes the window and tears down audio and state at once.
      Close();
      StopCredits();
      return false;
    }
    CreateCreditObjects();
    bool start = true;
    StartScrolling(start);
    OpenWindow(false);
    this.gameObject.SetActive(true);
    return true;
  }

  private void Update() {
    // Pushes the inspector values into statics shared by every credit item, only when they change.
    // The last values start at 0, so a speed of 0 is never pushed, while a speed of 3 is pushed on
    // the first frame.
    if (m_lastCreditSpeed != m_creditSpeed) {
      T_6AFCB1DC.s_CreditsSpeed = m_creditSpeed;
      m_lastCreditSpeed = m_creditSpeed;
    }
    if (m_lastCreditsOffset != m_creditsOffset) {
       T_6AFCB1DC.s_offset = m_creditsOffset;
      m_lastCreditsOffset = m_creditsOffset;
    }

    // Input is read only while UpdateAcceptingInput has enabled it.
    if (_113C1A8F5 == true) {
      if (T_A6E913D1.Instance != null) {
        // Back closes the credits only once they have loaded, and also clears any prompt on
        // screen.
        if (T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kZenMomentBack) == eInputState.kDown) {
          if (m_creditsLoaded == true) {
            Close();
            T_859A152B.Clear();
          }
        }

        float triggerValue = T_A6E913D1.Instance.m_inputManager.GetAxisAndKeyValue(eGameInput.kZenAxisTriggers);

        // Any other press, or a trigger pushed past 0.1 either way, shows an exit prompt tagged
        // for the device. Xbox pads get [XAR], PlayStation pads [PAR], keyboard and mouse [SPACE];
        // any other combination shows nothing.
        if (T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kZenMomentBack) != eInputState.kDown) {
          if (T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kAny) == eInputState.kDown || Mathf.Abs(triggerValue) > 0.1f) {
            if (m_creditsLoaded == true) {
              string exitText = T_A7F32A9D.Get("GLOBAL_UI_EXIT");
              // While a prompt is running, its text is replaced instead of a second prompt being
              // started.
              if (T_859A152B.InformMessageRunning() == false) {
                if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller &&
                   (T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kXbox360 || T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kXboxOne)) {
                  T_859A152B.ShowInformMessage("[XAR] " + exitText, 5F, T_A6E913D1.Instance.m_graphManager.CurrentGraphNode, eGameInput.kSkipCutscene);
                }
                else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller &&
                   (T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS3 || T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS4)) {
                  T_859A152B.ShowInformMessage("[PAR] " + exitText, 5F, T_A6E913D1.Instance.m_graphManager.CurrentGraphNode, eGameInput.kSkipCutscene);
                } else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.KeyboardMouse) {
                  T_859A152B.ShowInformMessage("[SPACE] " + exitText, 5F, T_A6E913D1.Instance.m_graphManager.CurrentGraphNode, eGameInput.kSkipCutscene);
                }
              } else {
                //Give update for key presses
                if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller &&
                   (T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kXbox360 || T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kXboxOne)) {
                  T_859A152B.UpdateInformMessage("[XAR] " + exitText);
                }
                else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller &&
                   (T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS3 || T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS4)) {
                  T_859A152B.UpdateInformMessage("[PAR] " + exitText);
                } else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.KeyboardMouse) {
                  T_859A152B.UpdateInformMessage("[SPACE] " + exitText);
                }
              }
            }
          }
        }
      }
    }

    if (m_isScrolling == true) {
      // Loading is asynchronous: until the bundle callback has built the credits, scrolling waits
      // here rather than closing on an empty active queue. A load that built none has dropped the
      // bundle info, so the empty queue below closes the window.
      if (m_creditsLoaded == false && m_bundleInfo != null) {
        return;
      }
      // Activates at most one record per frame, and only while a pooled object is free.
      if ((object)m_creditQueue != null && 
          m_creditQueue.Count > 0 && m_inactiveCredits.Count != 0) {
          ActivateCredit(m_creditQueue.Dequeue());
      }
      if (m_activeCredits.Count > 0) {
        GameObject oldestCredit = m_activeCredits.Peek();
        if (oldestCredit != null) {
          T_6AFCB1DC oldestCreditItem = oldestCredit.GetComponent<T_6AFCB1DC>();
          // Only the front of the queue is tested, so at most one credit is retired per frame, in
          // the order they entered.
          if (oldestCreditItem.getEnd().transform.position.y > m_UIQueue.transform.position.y) {
            oldestCredit = m_activeCredits.Dequeue();
            T_6AFCB1DC creditItem = oldestCredit.GetComponentInChildren<T_6AFCB1DC>();
            creditItem.deactivate(m_UIQueue.transform);
            m_inactiveCredits.Enqueue(oldestCredit);

            //Close
            if (m_activeCredits.Count == 0) {
              m_lastActiveCredit = null;
              Close();
            }
          }
        }
      } else {
        // Reached when loading finished but nothing was activated, for example with an empty pool
        // or a failed load.
        Close();
      }
    } else {
      // With scrolling off, returns one active object to the pool per frame. When none are left,
      // or CleanUp has released the queue, Close is called.
      if ((object)m_activeCredits != null && m_activeCredits.Count > 0) {
        GameObject creditObject = m_activeCredits.Dequeue();
        T_6AFCB1DC creditItem = creditObject.GetComponentInChildren<T_6AFCB1DC>();
        creditItem.deactivate(m_UIQueue.transform);
        m_inactiveCredits.Enqueue(creditObject);
      } else {
        m_lastActiveCredit = null;
        Close();
      }
    }
  }

  /// <summary>
  /// Audio is started only if the credits started. The returned id is kept so StopCredits can stop
  /// this voice.
  /// </summary>
  public void Episode1Selected() {
    if (StartCredits(0) == true) {
      if (CriAudioManager.Singleton != null) {
        CriAudioManager.Singleton.startAllSounds();
        CriAudioManager.Singleton.PauseAllSounds(false, false);
        CriAudioManager.Singleton.loadAll("E1Credits", string.Empty, false);
        m_playParams = new CriAudioManager.CriPlayParams("E1Credits", "E1Credits", null, CriAudioManager.ePriorityLevel.High, 1.0f, 0, 1.0f, false, null, 0, string.Empty, string.Empty, null);
        m_soundId = CriAudioManager.Singleton.PlaySound(m_playParams, ref m_soundHandle, m_soundId, 0);
      }
    }
  }

  public void Episode2Selected() {
    if (StartCredits(1) == true) {
      if (CriAudioManager.Singleton != null) {
        CriAudioManager.Singleton.startAllSounds();
        CriAudioManager.Singleton.PauseAllSounds(false, false);
        CriAudioManager.Singleton.loadAll("E2Credits", string.Empty, false);
        m_playParams = new CriAudioManager.CriPlayParams("E2Credits", "E2Credits", null, CriAudioManager.ePriorityLevel.High, 1.0f, 0, 1.0f, false, null, 0, string.Empty, string.Empty, null);
        m_soundId = CriAudioManager.Singleton.PlaySound(m_playParams, ref m_soundHandle, m_soundId, 0);
      }
    }
  }

  public void Episode3Selected() {
    if (StartCredits(2) == true) {
      if (CriAudioManager.Singleton != null) {
        CriAudioManager.Singleton.startAllSounds();
        CriAudioManager.Singleton.PauseAllSounds(false, false);
        CriAudioManager.Singleton.loadAll("E3Credits", string.Empty, false);
        m_playParams = new CriAudioManager.CriPlayParams("E3Credits", "E3Credits", null, CriAudioManager.ePriorityLevel.High, 1.0f, 0, 1.0f, false, null, 0, string.Empty, string.Empty, null);
        m_soundId = CriAudioManager.Singleton.PlaySound(m_playParams, ref m_soundHandle, m_soundId, 0);
      }
    }
  }

  public void Episode4Selected() {
    if (StartCredits(3) == true) {
      if (CriAudioManager.Singleton != null) {
        CriAudioManager.Singleton.startAllSounds();
        CriAudioManager.Singleton.PauseAllSounds(false, false);
        CriAudioManager.Singleton.loadAll("E4_Credits", string.Empty, false);
        m_playParams = new CriAudioManager.CriPlayParams("E4Credits", "E4Credits", null, CriAudioManager.ePriorityLevel.High, 1.0f, 0, 1.0f, false, null, 0, string.Empty, string.Empty, null);
        m_soundId = CriAudioManager.Singleton.PlaySound(m_playParams, ref m_soundHandle, m_soundId, 0);
      }
    }
  }

  /// <summary>
  /// If the given handle still has a voice for voiceId, that voice is unpaused and the credits
  /// music waits for it to finish; otherwise the music starts at once.
  /// </summary>
  public void Episode3End(CriAudioManager.PlayToken soundHandle, uint voiceId) {
    if (StartCredits(2) == true) {
      if (CriAudioManager.Singleton != null) {
        CriAudioManager.Singleton.startAllSounds();
        CriAudioManager.Singleton.PauseAllSounds(false, false);
        CriAudioManager.Singleton.loadAll("E3Credits", string.Empty, false);
        if (soundHandle != null && soundHandle.GetVoice(voiceId) != null) {
          CriSoundInstance voice = soundHandle.GetVoice(voiceId);
          voice.Unpause(voiceId);
          StartCoroutine(PlayCreditsAfterVoice(voice, voiceId));
        } else {
          m_playParams = new CriAudioManager.CriPlayParams("E3Credits", "E3Credits", null, CriAudioManager.ePriorityLevel.High, 1.0f, 0, 1.0f, false, null, 0, string.Empty, string.Empty, null);
          m_soundId = CriAudioManager.Singleton.PlaySound(m_playParams, ref m_soundHandle, m_soundId, 0);
        }
      }
    }
  }

  /// <summary>
  /// Polls once per frame. Unity stops coroutines when the GameObject is deactivated, so closing
  /// before the voice ends means the credits music never plays.
  /// </summary>
  IEnumerator PlayCreditsAfterVoice(CriSoundInstance voice,uint voiceId){
    while (CriSoundInstance.isDonePlaying(voice) == false) {
      yield return null;
    }
    m_playParams = new CriAudioManager.CriPlayParams("E3Credits", "E3Credits", null, CriAudioManager.ePriorityLevel.High, 1.0f, 0, 1.0f, false, null, 0, string.Empty, string.Empty, null);
    m_soundId = CriAudioManager.Singleton.PlaySound(m_playParams, ref m_soundHandle, m_soundId, 0);
  }

  public T_6025074F() {
  }

  public Texture m_TestTexture;
  private CriAudioManager.CriPlayParams m_playParams;
  private CriAudioManager.PlayToken m_soundHandle;
  private uint m_soundId;
  private JALVEVIA.T_7F2FF8AA m_creditsRoot;
  private List<JALVEVIA.T_429B21AA> m_creditEntries;
  /// <summary>
  /// Records waiting for a free pooled object, in document order.
  /// </summary>
  private Queue<Credit> m_creditQueue;
  /// <summary>
  /// One on-screen block; any field may be null or empty. Being a struct, QueueCredits fills a
  /// local copy, and the queue receives a copy.
  /// </summary>
  public struct Credit {
    public string Header;
    public string Header2;
    public string Title;
    public string BodyText;
    public Texture CreditImage;
 }

  /// <summary>
  /// Non-null from the file check until UnloadCredits. Together with m_creditsLoaded, it lets
  /// Update tell a load still in progress from one that failed.
  /// </summary>
  private T_A657315E m_bundleInfo;
  private List<Texture2D> m_creditTextures = new List<Texture2D>();
      
  public float m_creditSpeed;
  [Tooltip("This divider is division. Smaller number = more distance")]
  public float m_creditsOffset;
  /// <summary>
  /// The values last pushed to the shared statics; both start at 0.
  /// </summary>
  private float m_lastCreditSpeed;
  private float m_lastCreditsOffset;
  /// <summary>
  /// True only when the callback built at least one entry.
  /// </summary>
  private bool m_creditsLoaded;

  /// <summary>
  /// Appends the bundle postfix, then requests the load with OnCreditsBundleLoaded as the callback.
  /// True means the request was made, not that the credits were built.
  /// </summary>
  private bool LoadCreditsBundle(string creditsPath) {
      string path = creditsPath + T_317B260D.BUNDLE_POSTFIX;
      if (SimpleBundleLoader.FileExists(path, false, true)) {
        m_bundleInfo = new T_A657315E();
        m_bundleInfo.bundleName = path;
        SimpleBundleLoader.LoadDLCBundle(m_bundleInfo.bundleName, OnCreditsBundleLoaded, null);
        return true;
      }
    return false;
  }

  /// <summary>
  /// A null bundle calls UnloadCredits, which clears m_bundleInfo, so Update stops waiting and
  /// closes on its empty queue. Any non-null bundle returns true, even if no credits were built.
  /// </summary>
  protected bool OnCreditsBundleLoaded(AssetBundle bundle,
      object userData) {
    if (bundle == null) {
      UnloadCredits();
      return false;
    }
    m_bundleInfo.assetBundle = bundle;
    UnityEngine.Object[] assets = bundle.LoadAllAssets();
    object creditsData = null;

    m_creditTextures.Clear();
    // Every non-texture asset overwrites creditsData, so with several such assets the last one is
    // used.
    for (int i = 0; i < assets.Length; i++) {
      Texture2D texture = assets[i] as Texture2D;
      if (texture != null) {
        m_creditTextures.Add(texture);
      } else {
        creditsData = assets[i];
      }
    }

    if (creditsData != null) {
      _15C6DD6D9.T_8BE82202 creditsDocument = AssetData.DeserializeProto(creditsData) as _15C6DD6D9.T_8BE82202;

      m_creditsRoot = creditsDocument.GetChildRecursive(typeof(JALVEVIA.T_7F2FF8AA)) as JALVEVIA.T_7F2FF8AA;
    }

    if (m_creditsRoot != null) {
      m_creditsLoaded = BuildCredits(m_creditsRoot);
    }
    // A document that yields no entries unloads the bundle at once, which also clears
    // m_bundleInfo.
    if (m_creditsLoaded == false) {
      UnloadCredits();
    }

  return true;
}
  /// <summary>
  /// Unload(true) also destroys objects loaded from the bundle, including textures held by queued
  /// records. Clearing the entries and the queue keeps those destroyed textures out of later
  /// activations.
  /// </summary>
  private void UnloadCredits() {
    if (m_bundleInfo != null && m_bundleInfo.assetBundle != null) {
        m_bundleInfo.assetBundle.Unload(true);
      }
      m_creditsRoot = null;
      m_bundleInfo = null;
      m_creditsLoaded = false;
      m_creditTextures.Clear();
    if ((object)m_creditEntries != null) {
      m_creditEntries.Clear();
    }
    if ((object)m_creditQueue != null) {
      m_creditQueue.Clear();
    }
  }

  /// <summary>
  /// Reuses the entry list, refills it from the root and queues records from it; succeeds only with
  /// at least one entry.
  /// </summary>
  private bool BuildCredits(JALVEVIA.T_7F2FF8AA creditsRoot) {
    if ((object)m_creditEntries == null) {
      m_creditEntries = new List<JALVEVIA.T_429B21AA>();
    }
    m_creditEntries.Clear();
    creditsRoot.GetChildrenOfType(m_creditEntries);
    if (m_creditEntries.Count > 0) {
      QueueCredits();
      return true;
    }
    return false;
  }

  /// <summary>
  /// The font check runs first, so text with full glyph coverage is returned unchanged. For each
  /// character other than whitespace that lacks a glyph, the text is split on it and every
  /// occurrence is wrapped in double braces. Example: with only # missing, x#y#z splits into x, y,
  /// z and becomes x{{#}}y{{#}}z. Each pass rebuilds the result from the original text.
  /// </summary>
  private string EscapeMissingCharacters(UIFont font,string text) {
    bool hasMissingCharacters = T_20054F35.HasMissingCharacters(font, text);
    string result = text;
    if (hasMissingCharacters == true) {
      for (int i = 0; i < text.Length; i++) {
         BMGlyph glyph = font.bmFont.GetGlyph(text[i]);
         if (glyph == null) {
          if (text[i] == '\n' || text[i] == '\t' || text[i] == '\r' || text[i] == ' ') {
            continue;
          }
          Debug.Log("This key does not exist " + text[i] + " keycode " + (int)text[i]);
            string[] parts = text.Split(text[i]);
           result = string.Empty;
            for (int j = 0; j < parts.Length-1; j++) {
              parts[j] += "{{" + text[i] + "}}";
              result += parts[j];
            }
            if (parts != null && parts.Length > 0)
              result += parts[parts.Length - 1];
        }
      }
    }
    return result;
  }

  /// <summary>
  /// Headers, subheaders and images always start a new record. A title does so only if the current
  /// record already has a title, subheader or header, so a header followed by a title ends up in
  /// two records. A body line does so only after an image.
  /// </summary>
  private bool ShouldStartNewCredit(JALVEVIA.T_429B21AA entry, Credit credit) {
    switch (entry.creditsType) {
      case JALVEVIA.T_429B21AA.CreditType.kHeader:
        return true;
      case JALVEVIA.T_429B21AA.CreditType.kSubheader:
        return true;
      case JALVEVIA.T_429B21AA.CreditType.kTitle:
        if (!string.IsNullOrEmpty(credit.Title) || !string.IsNullOrEmpty(credit.Header2) || !string.IsNullOrEmpty(credit.Header)) {
          return true;
        }
        break;
      case JALVEVIA.T_429B21AA.CreditType.kBody:
        if (credit.CreditImage != null) {
          return true;
        }
        break;
      case JALVEVIA.T_429B21AA.CreditType.kImage:
        return true;

    }
    return false;
  }

  /// <summary>
  /// Entries accumulate into one record until ShouldStartNewCredit ends it. A document that opens
  /// with a header first queues the initial empty record.
  /// </summary>
  private void QueueCredits() {
    Credit credit = new Credit();
    if ((object)m_creditQueue == null) {
      m_creditQueue = new Queue<Credit>();
    }

    if ((object)m_creditEntries == null || m_creditEntries.Count == 0) {
      return;
    }

    if ((object)m_creditEntries != null) {
      for (int i = 0; i < m_creditEntries.Count; i++) {
        JALVEVIA.T_429B21AA entry = m_creditEntries[i];
        bool startNewCredit = ShouldStartNewCredit(entry, credit);
        switch (entry.creditsType) {
          case JALVEVIA.T_429B21AA.CreditType.kHeader:
            if (startNewCredit == true) {
              m_creditQueue.Enqueue(credit);
              credit = new Credit();
            }
            credit.Header = EscapeMissingCharacters(T_6AFCB1DC.s_HeaderFont,entry.text);
            break;
          case JALVEVIA.T_429B21AA.CreditType.kSubheader:
            if (startNewCredit == true) {
              m_creditQueue.Enqueue(credit);
              credit = new Credit();
            }
            credit.Header2 = EscapeMissingCharacters(T_6AFCB1DC.s_SubHeaderFont,entry.text);
            break;
          case JALVEVIA.T_429B21AA.CreditType.kTitle:
            if (startNewCredit == true) {
              m_creditQueue.Enqueue(credit);
              credit = new Credit();    
            }
            credit.Title = EscapeMissingCharacters(T_6AFCB1DC.s_TitleFont,entry.text);
            break;
          case JALVEVIA.T_429B21AA.CreditType.kBody:
            if (startNewCredit == true) {
              m_creditQueue.Enqueue(credit);
              credit = new Credit();
            }
            // Body lines are joined with newlines: A then B gives the text A, newline, B.
            if (!string.IsNullOrEmpty(credit.BodyText)) {
              credit.BodyText = credit.BodyText + "\n" + EscapeMissingCharacters(T_6AFCB1DC.s_BodyFont,entry.text); 
            } else {
                credit.BodyText += EscapeMissingCharacters(T_6AFCB1DC.s_BodyFont,entry.text);
            }
            break;
          // The image is matched by texture name against the entry text. An unmatched name leaves
          // the image null, but the record is still queued and a new one begun.
          case JALVEVIA.T_429B21AA.CreditType.kImage:
            Texture creditImage = null;

            if ((object)m_creditTextures != null) {
              for (int j = 0; j < m_creditTextures.Count; j++) {
                if (m_creditTextures[j].name == entry.text) {
                  creditImage = m_creditTextures[j];
                  break;
                }
              }
            }
            if (creditImage != null) {
              credit.CreditImage = creditImage;
            }
            m_creditQueue.Enqueue(credit);
            credit = new Credit();
            break;
        }
      }
      // Flushes the record in progress, even if it is empty.
      m_creditQueue.Enqueue(credit);
    }
  }

  /// <summary>
  /// A pooled object with no credit item child leaves the inactive queue without joining the active
  /// one, and its record is not shown.
  /// </summary>
  private void ActivateCredit(Credit credit) {
    if (m_inactiveCredits.Count > 0) {
      GameObject creditObject = m_inactiveCredits.Dequeue();
      T_6AFCB1DC creditItem = creditObject.GetComponentInChildren<T_6AFCB1DC>();
      if (creditItem != null) {
        m_activeCredits.Enqueue(creditObject);
        creditItem.activate(m_UIActive.transform, credit.Header, credit.Header2, credit.Title, credit.BodyText, credit.CreditImage, m_lastActiveCredit);
        m_lastActiveCredit = creditObject;
      }
    }
  }

  private void StartScrolling(bool start) {
    m_isScrolling = true;
  }

  /////////////////////////////////
  // Data and Event Management

  public void UpdateAcceptingInput(bool acceptingInput) {
    // Gates all input handling in Update.
    _113C1A8F5 = acceptingInput;
  }

  /// <summary>
  /// Deactivating the GameObject also stops Update and any running coroutine, including one waiting
  /// to start the credits music.
  /// </summary>
  public override void Back() {
    base.Back();
    if (gameObject.activeInHierarchy == true) {
      gameObject.SetActive(false);
    }
  }

  /////////////////////////////////
  // Event Handling

  public void Close() {
    // Close only routes through Back; the teardown in StopCredits runs from _Close.
    Back();
  }

  /// <summary>
  /// Scrolling is switched off before StopCredits tears down audio and state.
  /// </summary>
  public override void _Close() {
    base._Close();
    m_isScrolling = false;
    StopCredits();
  }

  private void StopCredits() {
    m_isScrolling = false;

    // Stops only the voice that this class started, found by its stored id.
    if (m_soundHandle != null && m_soundHandle.GetVoice(m_soundId) != null) {
      m_soundHandle.GetVoice(m_soundId).Stop(m_soundId);
    }
    if (CriAudioManager.Singleton) {
      CriAudioManager.Singleton.UnpauseAllSounds();
    }
    // Raised before CleanUp, because CleanUp sets the event to null and subscribers would not be
    // reached afterwards.
    if (OnDoneScrolling != null) {
      OnDoneScrolling();
    }
    CleanUp();
    if (CriAudioManager.Singleton) {
      CriAudioManager.Singleton.unloadAll();
    }
  }
}
