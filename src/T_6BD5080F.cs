/*
 * Shows text messages grouped by contact in a journal tab, with a contact list (the selection
 * view) and one contact's thread (the specific view). LoadData fills the static s_smsByContact
 * once, from three pairs of data files. SetupSelection builds the contact buttons and the matching
 * key list in _193A34549. SelectInSelection stores the chosen index, and SetupSpecific turns it
 * into the contact key that SetupPage reads. When SetSMSContact has marked a new SMS, AddMessage
 * gathers that SMS's entries into _activeMessages, and CR_ActiveMessages reveals them one at a
 * time with typing dots and sounds. Each filter uses the current-scene rule from IsInDreamScene
 * when that scene is listed in _dreamScenes, and the ShouldShow rule otherwise.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class T_6BD5080F : T_87122939
{
	//Fields
	public T_EF99895D m_contact;
	public UIGrid m_contactGrid;
	public UIDraggablePanel m_contactScrollView;
	
	/// <summary>
	/// Template for message entries; Init adds it to the message pool and then hides it.
	/// </summary>
	public JournalSMSEntry m_message;
	public UITable m_messageTable;
	public UIDraggablePanel m_messageScrollView;
	public PanelInputHandler m_arrowUp;
	public PanelInputHandler m_arrowDown;
	
	private bool _initialized;
	private T_6324229 _contactPool;
	private T_6324229 _messagePool;
	/// <summary>
	/// Entries of _newSMS in the order AddMessage received them; the first is visible at once and
	/// CR_ActiveMessages reveals the others.
	/// </summary>
	private List<JournalSMSEntry> _activeMessages = new List<JournalSMSEntry>();
	/// <summary>
	/// Contacts with at least one unread message; they are listed before _oldContacts, which holds
	/// contacts with none.
	/// </summary>
	private List<T_EF99895D> _newContacts = new List<T_EF99895D>();
	private List<T_EF99895D> _oldContacts = new List<T_EF99895D>();
	private bool _freshlyActivated = true;
	/// <summary>
	/// Pan delta applied on each hold callback of an arrow; OnPan scales it by c_panMultiplier, so
	/// a hold moves 0.036 per call.
	/// </summary>
	public Vector2 s_scrollAmt = new Vector2(0f, 0.03f);
	private Coroutine _activeMessagesRoutine;
	private int _messageCount;
	private float _contactScrollStartY;
	/// <summary>
	/// Set by SetSMSContact for non-special messages and cleared by SetupSelection; AddMessage
	/// compares each line's parent SMS against it.
	/// </summary>
	private _15C6DD6D9.T_BFD9C065 _newSMS;
	/// <summary>
	/// Static, so every instance shares it: outer key is the lowercase contact, inner key the
	/// lowercase SMS node name.
	/// </summary>
	public static Dictionary<string, Dictionary<string, _15C6DD6D9.T_BFD9C065>> s_smsByContact = new Dictionary<string, Dictionary<string, _15C6DD6D9.T_BFD9C065>>();
	/// <summary>
	/// Lowercase scene names taken from the dreamScene of any loaded SMS.
	/// </summary>
	private static List<string> _dreamScenes = new List<string>();
	// The contact keys in the order of the selection's buttons, the one shown and its index.
	private List<string> _193A34549 = new List<string>();
	private string _1F396521E;
	private int _1FFADF57A;
	private const int c_contactPoolSize = 10;
	private const int c_messagePoolSize = 20;
	private const float c_panMultiplier = 1.2f;
	private const float c_typingStepDelay = 0.6f;
	private const float c_initialDelay = 0.5f;
	/// <summary>
	/// Row height that ContactHighlighted uses to find where a contact sits in the scroll view.
	/// </summary>
	private const float c_contactHeight = 111f;
	private CriAudioManager.PlayToken _typingSoundGroup;
	private uint _typingSoundId;
	/// <summary>
	/// Game-state key holding the next order number handed to a special SMS when it is first
	/// recorded.
	/// </summary>
	public const string c_burnerSMSIndex = "BurnerSMSIndex";
	/// <summary>
	/// Prefix of the per-SMS game-state key; the SMS name is appended, and the value is that SMS's
	/// order number.
	/// </summary>
	public const string c_burnerSMSSeen = "BurnerSMSOrder_";
	
	//Properties
	private bool IsInDreamScene
	{
		get
		{
			// Without a current scene this is false; otherwise the scene's lowercase node name is
			// checked against _dreamScenes.
			if (T_A6E913D1.Instance.m_gameDataManager.currentScene != null)
			{
				return _dreamScenes.Contains(T_A6E913D1.Instance.m_gameDataManager.currentScene.nodeName.ToLowerInvariant());
			}
			return false;
		}
	}
	
	//Methods
	public override void Init()
	{
		// Runs once per instance. Pools must exist before any Setup call, because AddContact and
		// AddMessage draw from them.
		if (!_initialized)
		{
			m_arrowUp.m_clickedCallback = UpArrowClicked;
			m_arrowDown.m_clickedCallback = DownArrowClicked;
			m_arrowUp.m_holdCallback = UpArrowPressed;
			m_arrowDown.m_holdCallback = DownArrowPressed;
			m_contactScrollView.onMomentumMove += UpdateArrows;
			m_messageScrollView.onMomentumMove += UpdateArrows;
			m_contactScrollView.onStoppedMoving += UpdateArrows;
			m_messageScrollView.onStoppedMoving += UpdateArrows;
			// Ten copies are made under the grid. The scene's template is then added to the pool
			// too and hidden, so it is reused rather than shown as a stray row.
			_contactPool = new T_6324229(m_contact.gameObject, m_contactGrid.transform, c_contactPoolSize, 0);
			_contactPool.AddObjects(c_contactPoolSize);
			_contactPool.Add(m_contact);
			m_contact.gameObject.SetActive(false);
			
			_messagePool = new T_6324229(m_message.gameObject, m_messageTable.transform, c_messagePoolSize, 0);
			_messagePool.AddObjects(c_messagePoolSize);
			_messagePool.Add(m_message);
			m_message.gameObject.SetActive(false);
			LoadData();
			base.Init();
			_initialized = true;
		}
	}
	
	public void LoadData()
	{
		// The data is loaded only while the dictionary is empty, so later tabs reuse it. If no
		// file yields a contact, every call tries again.
		if (T_6BD5080F.s_smsByContact.Count == 0)
		{
			string text = Application.streamingAssetsPath + "/Data/DataScripts/";
			LoadSMSProject(text + "SMSs_DIALOG.et.bytes", text + "SMS.et.bytes");
			LoadSMSProject(text + "E2_SMSs_DIALOG.et.bytes", text + "E2_SMS.et.bytes");
			LoadSMSProject(text + "E3_SMSs_DIALOG.et.bytes", text + "E3_SMS.et.bytes");
		}
	}
	
	private void LoadSMSProject(string dialogPath, string smsPath)
	{
		_169E4A3E.T_1C4E8E29 dialogProject = GameDataManager.LoadDataProject(dialogPath, true);
		_169E4A3E.T_1C4E8E29 smsProject = GameDataManager.LoadDataProject(smsPath, true);
		
		if (smsProject != null)
		{
			for (int i = 0; i < smsProject.m_children.Count; i++)
			{
				// Only children of this SMS type are read, and any SMS without a contact is
				// skipped.
				if (smsProject.m_children[i] is _15C6DD6D9.T_BFD9C065)
				{
					_15C6DD6D9.T_BFD9C065 sms = smsProject.m_children[i] as _15C6DD6D9.T_BFD9C065;
					if (sms.contact != null)
					{
						if (!T_6BD5080F.s_smsByContact.ContainsKey(sms.contact.ToLowerInvariant()))
						{
							T_6BD5080F.s_smsByContact.Add(sms.contact.ToLowerInvariant(), new Dictionary<string, _15C6DD6D9.T_BFD9C065>());
						}
						if (!string.IsNullOrEmpty(sms.dreamScene) && !_dreamScenes.Contains(sms.dreamScene.ToLowerInvariant()))
						{
							_dreamScenes.Add(sms.dreamScene.ToLowerInvariant());
						}
						// Dictionary.Add throws if two SMS for the same contact share a lowercase
						// node name.
						T_6BD5080F.s_smsByContact[sms.contact.ToLowerInvariant()].Add(sms.nodeName.ToLowerInvariant(), sms);
					}
				}
			}
		}
	}
	
	public override void ActivateTab()
	{
		base.ActivateTab();
		// Pan input reaches OnPan only while subscribed; DeactivateTab and UpdateAcceptingInput
		// remove it.
		UICamera.onPan += OnPan;
		_freshlyActivated = true;
	}
	
	public override void OpenToTab()
	{
		base.gameObject.SetActive(true);
		m_activeSprite.gameObject.SetActive(true);
		m_inactiveSprite.gameObject.SetActive(false);
		m_window.ShowOptions(false, false, false, true, "Global_UI_Select", true);
		UICamera.onPan += OnPan;
		base.SetupSpecific();
	}
	
	public override void UpdateAcceptingInput(bool accepting)
	{
		base.UpdateAcceptingInput(accepting);
		m_arrowDown.UpdateAcceptingInput(accepting);
		m_arrowUp.UpdateAcceptingInput(accepting);
		// In the contact list, panning is unhooked and nothing is selected. In a thread, panning
		// is hooked and the message scroll view takes controller focus.
		if (accepting)
		{
			if (m_selection.gameObject.activeInHierarchy)
			{
				UICamera.onPan -= OnPan;
				UICamera.selectedObject = null;
				UICamera.selectedObject = null;
			}
			else if (m_specific.gameObject.activeInHierarchy)
			{
				UICamera.onPan += OnPan;
				UICamera.selectedObject = m_messageScrollView.gameObject;
				UICamera.selectedObject = m_messageScrollView.gameObject;
			}
		}
		else
		{
			UICamera.onPan -= OnPan;
			UICamera.selectedObject = null;
			UICamera.selectedObject = null;
		}
	}
	
	public override void SetupSelection()
	{
		base.SetupSelection();
		// Pooled rows, buttons and key lists are emptied first, so indexes restart at zero.
		ResetObjects();
		if (IsInDreamScene)
		{
			string sceneName = T_A6E913D1.Instance.m_gameDataManager.currentScene.nodeName.ToLowerInvariant();
			foreach (KeyValuePair<string, Dictionary<string, _15C6DD6D9.T_BFD9C065>> contact in T_6BD5080F.s_smsByContact)
			{
				bool hasMessages = false;
				int unreadCount = 0;
				string contactName = contact.Key;
				foreach (KeyValuePair<string, _15C6DD6D9.T_BFD9C065> sms in contact.Value)
				{
					// Dream rule: the SMS's dreamScene matches the current scene, and special SMS
					// are excluded.
					if (!string.IsNullOrEmpty(sms.Value.dreamScene) && !sms.Value.specialSMS && sms.Value.dreamScene.ToLowerInvariant().Equals(sceneName))
					{
						// The label uses the contact spelling of the last matching SMS; if none
						// matches, the contact is not added.
						contactName = sms.Value.contact;
						hasMessages = true;
						if (!sms.Value.Seen)
						{
							unreadCount++;
						}
					}
				}
				
				if (hasMessages)
				{
					AddContact(contactName, unreadCount);
				}
			}
		}
		else
		{
			foreach (KeyValuePair<string, Dictionary<string, _15C6DD6D9.T_BFD9C065>> contact in T_6BD5080F.s_smsByContact)
			{
				bool hasMessages = false;
				int unreadCount = 0;
				string contactName = contact.Key;
				foreach (KeyValuePair<string, _15C6DD6D9.T_BFD9C065> sms in contact.Value)
				{
					// Normal rule: the SMS has no dreamScene, is not special, and has been marked
					// ShouldShow.
					if (string.IsNullOrEmpty(sms.Value.dreamScene) && !sms.Value.specialSMS && sms.Value.ShouldShow)
					{
						contactName = sms.Value.contact;
						hasMessages = true;
						if (!sms.Value.Seen)
						{
							unreadCount++;
						}
					}
				}
				
				if (hasMessages)
				{
					AddContact(contactName, unreadCount);
				}
			}
		}
		// Buttons, m_index and _193A34549 share one order, so a button index maps straight to a
		// contact key. With 2 new and 3 old contacts, the old ones get indexes 2, 3 and 4.
		m_selection.m_buttons.Clear();
		for (int j = 0; j < _newContacts.Count; j++)
		{
			_newContacts[j].m_index = j;
			m_selection.AddButton(_newContacts[j].m_button, -1);
			_193A34549.Add(_newContacts[j].m_name.textKey.ToLowerInvariant());
		}
		
		for (int k = 0; k < _oldContacts.Count; k++)
		{
			_oldContacts[k].m_index = k + _newContacts.Count;
			m_selection.AddButton(_oldContacts[k].m_button, -1);
			_193A34549.Add(_oldContacts[k].m_name.textKey.ToLowerInvariant());
		}
		
		m_contactGrid.Reposition();
		_newSMS = null;
		m_window.ShowOptions(false, false, true, false, "Global_UI_Select", true);
		m_contactScrollView.ResetPosition();
		// Starting Y after the reset; ContactHighlighted measures rows from it.
		_contactScrollStartY = m_contactScrollView.transform.localPosition.y;
		m_arrowUp.gameObject.SetActive(false);
		// After ResetPosition the list is at its top, so only the down arrow can apply.
		m_arrowDown.gameObject.SetActive(m_contactScrollView.shouldMoveDown);
		_freshlyActivated = false;
		UICamera.selectedObject = null;
		UICamera.selectedObject = null;
		m_selection.ResetMenu();
	}
	
	public override void SetupSpecific()
	{
		// Needs SetupSelection to have filled _193A34549 and _1FFADF57A to be set first; an index
		// past the list throws.
		_1F396521E = _193A34549[_1FFADF57A];
		base.SetupSpecific();
		m_window.ShowOptions(false, false, false, true, "Global_UI_Select", true);
		UICamera.selectedObject = m_messageScrollView.gameObject;
	}
	
	public override void SetupPage()
	{
		base.SetupPage();
		// An unknown contact key leaves the page empty. The count and active list are reset before
		// the traversal, because AddMessage numbers entries from _messageCount.
		if (!T_6BD5080F.s_smsByContact.ContainsKey(_1F396521E))
		{
			return;
		}
		_messageCount = 0;
		_activeMessages.Clear();
		if (IsInDreamScene)
		{
			string sceneName = T_A6E913D1.Instance.m_gameDataManager.currentScene.nodeName.ToLowerInvariant();
			foreach (KeyValuePair<string, _15C6DD6D9.T_BFD9C065> sms in T_6BD5080F.s_smsByContact[_1F396521E])
			{
				if (!string.IsNullOrEmpty(sms.Value.dreamScene) && !sms.Value.specialSMS && sms.Value.dreamScene.ToLowerInvariant().Equals(sceneName))
				{
					// Each matching SMS is traversed at once and then marked Seen. This order lets
					// AddMessage still read the unseen state while entries are built.
					sms.Value.InstantTraversal();
					sms.Value.Seen = true;
				}
			}
		}
		else
		{
			foreach (KeyValuePair<string, _15C6DD6D9.T_BFD9C065> sms in T_6BD5080F.s_smsByContact[_1F396521E])
			{
				if (string.IsNullOrEmpty(sms.Value.dreamScene) && !sms.Value.specialSMS && sms.Value.ShouldShow)
				{
					sms.Value.InstantTraversal();
					sms.Value.Seen = true;
				}
			}
		}
		
		SetupMessageScrollView();
		// A scrollable thread is pinned to the bottom by SetupMessageScrollView, so only the up
		// arrow can apply.
		m_arrowUp.gameObject.SetActive(m_messageScrollView.shouldMoveUp);
		m_arrowDown.gameObject.SetActive(false);
		// The reveal routine and the typing sound start only when the traversal gathered entries
		// of the new SMS.
		if (_activeMessages.Count > 0)
		{
			_activeMessagesRoutine = this.StartCoroutine(CR_ActiveMessages());
			
			if (CriAudioManager.Singleton)
			{
				_typingSoundId = CriAudioManager.Singleton.PlaySound(T_7F8868E.s_TypingParams, ref _typingSoundGroup, _typingSoundId, 0L, -1f, false);
			}
		}
	}
	
	public override void UpdateUnread()
	{
		base.UpdateUnread();
		// Shows the unread sprite at the first unseen SMS that passes the current filter and stops
		// there; this method never hides it.
		if (IsInDreamScene)
		{
			string sceneName = T_A6E913D1.Instance.m_gameDataManager.currentScene.nodeName.ToLowerInvariant();
			foreach (KeyValuePair<string, Dictionary<string, _15C6DD6D9.T_BFD9C065>> contact in T_6BD5080F.s_smsByContact)
			{
				foreach (KeyValuePair<string, _15C6DD6D9.T_BFD9C065> sms in contact.Value)
				{
					if (!string.IsNullOrEmpty(sms.Value.dreamScene) && !sms.Value.specialSMS && sms.Value.dreamScene.ToLowerInvariant().Equals(sceneName) && !sms.Value.Seen)
					{
						m_unreadSprite.gameObject.SetActive(true);
						return;
					}
				}
			}
		}
		else
		{
			foreach (KeyValuePair<string, Dictionary<string, _15C6DD6D9.T_BFD9C065>> contact in T_6BD5080F.s_smsByContact)
			{
				foreach (KeyValuePair<string, _15C6DD6D9.T_BFD9C065> sms in contact.Value)
				{
					if (string.IsNullOrEmpty(sms.Value.dreamScene) && !sms.Value.specialSMS && sms.Value.ShouldShow && !sms.Value.Seen)
					{
						m_unreadSprite.gameObject.SetActive(true);
						return;
					}
				}
			}
		}
	}
	
	public override void SelectInSelection()
	{
		// The index has to be stored before SetupSpecific reads it. The contact rows are released
		// only after that.
		_1FFADF57A = m_selection.SelectedButtonIndex;
		SetupSpecific();
		_contactPool.ReleaseAllObjects();
		CriAudioManager.Singleton.Play(T_408CFC35.GetCurrentSelectSound(), 0L, -1f, false);
	}
	
	public override void BackInSpecific()
	{
		// SetupSelection rebuilds the contact list before the message rows go back to the pool.
		SetupSelection();
		_messagePool.ReleaseAllObjects();
		if (_activeMessagesRoutine != null)
		{
			this.StopCoroutine(_activeMessagesRoutine);
			// CR_ActiveMessages forces timeScale to 1, so a stopped routine would leave a paused
			// game running; 0 is set back here.
			if (T_A6E913D1.Instance.Paused)
			{
				Time.timeScale = 0f;
			}
		}
		
		if (_typingSoundGroup != null && _typingSoundGroup.GetVoice(_typingSoundId) != null)
		{
			_typingSoundGroup.GetVoice(_typingSoundId).Stop(_typingSoundId, -1f);
		}
		
		CriAudioManager.Singleton.Play(T_408CFC35.GetCurrentBackSound(), 0L, -1f, false);
	}
	
	public override void LeftInSpecific()
	{
	}
	
	public override void RightInSpecific()
	{
	}
	
	public void AddContact(string contactName, int unreadCount)
	{
		GameObject gameObject = _contactPool.GetGameObject(true);
		T_EF99895D component = gameObject.GetComponent<T_EF99895D>();
		component.Setup(contactName, unreadCount);
		if (unreadCount > 0)
		{
			// The object name holds the position in its group as two digits, e.g. New00, New01,
			// Old00.
			component.gameObject.name = ("New" + _newContacts.Count.ToString("00"));
			_newContacts.Add(component);
			return;
		}
		component.gameObject.name = ("Old" + _oldContacts.Count.ToString("00"));
		_oldContacts.Add(component);
	}
	
	/// <summary>
	/// Finds the first contact whose dictionary holds this lowercase SMS name, with ShouldShow
	/// still false, and sets ShouldShow to true. It returns that contact in lowercase, or null when
	/// no such SMS exists or it was already shown.
	/// </summary>
	public string SetSMSContact(string smsName)
	{
		smsName = smsName.ToLowerInvariant();
		foreach (KeyValuePair<string, Dictionary<string, _15C6DD6D9.T_BFD9C065>> current in T_6BD5080F.s_smsByContact)
		{
			if (current.Value.ContainsKey(smsName) && !current.Value[smsName].ShouldShow)
			{
				current.Value[smsName].ShouldShow = true;
				if (!current.Value[smsName].specialSMS)
				{
					// A normal SMS becomes the one to animate, and its contact becomes the one
					// SetupPage opens.
					_newSMS = current.Value[smsName];
					_1F396521E = _newSMS.contact.ToLowerInvariant();
				}
				else
				{
					// The -1 default means not yet recorded. With BurnerSMSIndex at 3, this SMS is
					// stored as 3 and the index becomes 4; later calls leave it alone.
					if (T_A6E913D1.Instance.m_gameStateManager.GetFloatValue(c_burnerSMSSeen + smsName, -1f) < 0f)
					{
						SMSWindow.s_newSMS = current.Value[smsName];
						int num = (int)T_A6E913D1.Instance.m_gameStateManager.GetFloatValue(c_burnerSMSIndex, 0f);
						T_A6E913D1.Instance.m_gameStateManager.SetFloatValue(c_burnerSMSSeen + smsName, (float)num);
						T_A6E913D1.Instance.m_gameStateManager.SetFloatValue(c_burnerSMSIndex, num + 1);
					}
				}
				
				return current.Value[smsName].contact.ToLowerInvariant();
			}
		}
		return null;
	}
	
	public void AddMessage(Game.SMSMessageAction line)
	{
		GameObject gameObject = _messagePool.GetGameObject(true);
		JournalSMSEntry component = gameObject.GetComponent<JournalSMSEntry>();
		// The flag passed to Setup is true only for the first entry gathered while the parent SMS
		// is still unseen.
		component.Setup(line, _messageCount, !line.SMSParent.Seen && _activeMessages.Count == 0);
		gameObject.name = ("TextMessage" + _messageCount.ToString("00"));
		if (_newSMS == line.SMSParent)
		{
			// Only the first entry of the new SMS is shown here; the rest stay hidden until
			// CR_ActiveMessages reveals them.
			component.gameObject.SetActive(_activeMessages.Count == 0);
			_activeMessages.Add(component);
		}
		_messageCount++;
	}
	
	public IEnumerator CR_ActiveMessages()
	{
		// Time scale is forced to 1 during the reveal, and set back to 0 at the end if the game is
		// paused.
		Time.timeScale = 1f;
		yield return T_DAEEFD72.Seconds(0.5f);
		// Starts at 1 because entry 0 is already visible. Each further entry takes about a frame
		// plus four steps of 0.6 s, so three entries take about 0.5 + 2 × 2.4 = 5.3 s.
		for (int i = 1; i < _activeMessages.Count; i++)
		{
			yield return new WaitForEndOfFrame();
			_activeMessages[i].gameObject.SetActive(true);
			// New entries copy the first entry's tween progress, so all of them appear in the same
			// tween state.
			_activeMessages[i].SetTweenFactor(_activeMessages[0].m_tween.m_tweens[0].tweenFactor, true);
			
			_activeMessages[i].ShowMinBG();
			_activeMessages[i].m_messageLabel.text = ".";
			SetupMessageScrollView();
			
			// The typing sound plays during the dots only when the sender contains "chloe";
			// otherwise it is paused.
			PauseTypingSound(!_activeMessages[i].sender.ToLower().Contains("chloe"));
			yield return T_DAEEFD72.Seconds(c_typingStepDelay);
			_activeMessages[i].m_messageLabel.text = "..";
			yield return T_DAEEFD72.Seconds(c_typingStepDelay);
			_activeMessages[i].m_messageLabel.text = "...";
			yield return T_DAEEFD72.Seconds(c_typingStepDelay);
			PauseTypingSound(true);
			_activeMessages[i].ShowFullMessage();
			if (CriAudioManager.Singleton && _activeMessages[i].sender != null)
			{
				// The sent sound needs an exact, case-insensitive "chloe"; any other sender plays
				// the received sound.
				if (_activeMessages[i].sender.ToLowerInvariant().Equals("chloe"))
				{
					CriAudioManager.Singleton.Play(T_7F8868E.s_SendPerams, 0L, -1f, false);
				}
				else
				{
					CriAudioManager.Singleton.Play(T_7F8868E.s_RecievedPerams, 0L, -1f, false);
				}
			}
			
			SetupMessageScrollView();
			yield return T_DAEEFD72.Seconds(c_typingStepDelay);
		}
		
		if (_typingSoundGroup != null && _typingSoundGroup.GetVoice(_typingSoundId) != null)
		{
			_typingSoundGroup.GetVoice(_typingSoundId).Stop(_typingSoundId, -1f);
		}
		
		if (T_A6E913D1.Instance.Paused)
		{
			Time.timeScale = 0f;
		}
		
		yield break;
	}
	
	public void PauseTypingSound(bool pause)
	{
		// Does nothing when no voice is playing for the stored id.
		if (_typingSoundGroup != null && _typingSoundGroup.GetVoice(_typingSoundId) != null)
		{
			if (pause)
			{
				_typingSoundGroup.GetVoice(_typingSoundId).Pause(_typingSoundId);
				return;
			}
			
			_typingSoundGroup.GetVoice(_typingSoundId).Unpause(_typingSoundId);
		}
	}
	
	public void SetupMessageScrollView()
	{
		m_messageTable.Reposition();
		// A thread longer than the panel is pinned to its bottom so the newest entry shows. A
		// shorter one is pinned to its top.
		if (m_messageScrollView.shouldMoveVertically)
		{
			m_messageScrollView.contentPivot = UIWidget.Pivot.Bottom;
			m_messageScrollView.ResetPosition();
			return;
		}
		
		m_messageScrollView.contentPivot = UIWidget.Pivot.Top;
		m_messageScrollView.ResetPosition();
	}
	
	/// <summary>
	/// Holding pans a little on each callback; a click moves a whole cell.
	/// </summary>
	public void UpArrowPressed(PanelInputHandler button)
	{
		OnPan(base.gameObject, s_scrollAmt);
	}
	
	public void UpArrowClicked(PanelInputHandler button)
	{
		// A click that ends a hold is ignored, since the hold already scrolled.
		if (!button.IsHeld)
		{
			if (m_selection.gameObject.activeInHierarchy)
			{
				m_contactScrollView.MoveRelative(new Vector2(0f, -m_contactGrid.cellHeight));
				m_contactScrollView.RestrictWithinBounds(true, false, true);
			}
			else
			{
				if (m_specific.activeInHierarchy)
				{
					// The message view also moves by the contact grid's cell height; either view
					// is then clamped to its bounds.
					m_messageScrollView.MoveRelative(new Vector2(0f, -m_contactGrid.cellHeight));
					m_messageScrollView.RestrictWithinBounds(true, false, true);
				}
			}
			UpdateArrows();
		}
	}
	
	public void DownArrowPressed(PanelInputHandler button)
	{
		OnPan(base.gameObject, -s_scrollAmt);
	}
	
	public void DownArrowClicked(PanelInputHandler button)
	{
		if (!button.IsHeld)
		{
			if (m_selection.gameObject.activeInHierarchy)
			{
				m_contactScrollView.MoveRelative(new Vector2(0f, m_contactGrid.cellHeight));
				m_contactScrollView.RestrictWithinBounds(true, false, true);
			}
			else
			{
				if (m_specific.activeInHierarchy)
				{
					m_messageScrollView.MoveRelative(new Vector2(0f, m_contactGrid.cellHeight));
					m_messageScrollView.RestrictWithinBounds(true, false, true);
				}
			}
			UpdateArrows();
		}
	}
	
	public void OnDisable()
	{
		// Stops the typing voice when the object is disabled, so it does not keep playing.
		if (_typingSoundGroup != null && _typingSoundGroup.GetVoice(_typingSoundId) != null)
		{
			_typingSoundGroup.GetVoice(_typingSoundId).Stop(_typingSoundId, -1f);
		}
	}
	
	public void OnPan(GameObject sender, Vector2 delta)
	{
		// The contact list takes precedence; only when it is hidden does a visible thread receive
		// the pan, scaled by 1.2.
		if (m_selection.gameObject.activeInHierarchy)
		{
			m_contactScrollView.OnPan(delta * c_panMultiplier);
			return;
		}
		
		if (m_specific.activeInHierarchy)
		{
			m_messageScrollView.OnPan(delta * c_panMultiplier);
		}
	}
	
	/// <summary>
	/// Each arrow shows only when its view can still scroll that way.
	/// </summary>
	public void UpdateArrows()
	{
		if (m_selection.gameObject.activeInHierarchy)
		{
			m_arrowUp.gameObject.SetActive(m_contactScrollView.shouldMoveUp);
			m_arrowDown.gameObject.SetActive(m_contactScrollView.shouldMoveDown);
			return;
		}
		
		if (m_specific.activeInHierarchy)
		{
			m_arrowUp.gameObject.SetActive(m_messageScrollView.shouldMoveUp);
			m_arrowDown.gameObject.SetActive(m_messageScrollView.shouldMoveDown);
		}
	}
	
	public void ContactHighlighted(int index)
	{
		try
		{
			// Row top and bottom in scroll space. With start Y 0 and index 3, these are 333 and
			// 444. At a view Y of 400, 333 < 400, so the view moves by −67.
			float y = index * c_contactHeight + _contactScrollStartY;
			float num = (index + 1) * c_contactHeight + _contactScrollStartY;
			if (y < m_contactScrollView.transform.localPosition.y)
			{
				Vector2 zero = Vector2.zero;
				zero.y = y - m_contactScrollView.transform.localPosition.y;
				m_contactScrollView.MoveRelative(zero);
				m_contactScrollView.RestrictWithinBounds(true);
				m_arrowUp.gameObject.SetActive(m_contactScrollView.shouldMoveUp);
				m_arrowDown.gameObject.SetActive(m_contactScrollView.shouldMoveDown);
			}
			else
			{
				// Otherwise, if the row's bottom is past the view Y plus the panel height, the
				// view moves by the overshoot and is clamped.
				if (num > m_contactScrollView.transform.localPosition.y + m_contactScrollView.panel.height)
				{
					Vector2 zero2 = Vector2.zero;
					zero2.y = num - (m_contactScrollView.transform.localPosition.y + m_contactScrollView.panel.height);
					m_contactScrollView.MoveRelative(zero2);
					m_contactScrollView.RestrictWithinBounds(true);
					m_arrowUp.gameObject.SetActive(m_contactScrollView.shouldMoveUp);
					m_arrowDown.gameObject.SetActive(m_contactScrollView.shouldMoveDown);
				}
			}
		}
		catch (Exception)
		{
		}
	}
	
	public override void UpdateControlType()
	{
		// Mouse input changes nothing; for a controller, focus is cleared in the contact list or
		// given to the message scroll view.
		switch (T_408CFC35.CurrentScheme)
		{
			case UICamera.ControlScheme.Mouse:
				break;
			case UICamera.ControlScheme.Controller:
				if (m_selection.gameObject.activeInHierarchy)
				{
					UICamera.selectedObject = null;
					UICamera.selectedObject = null;
				}
				else
				{
					if (m_specific.gameObject.activeInHierarchy)
					{
						UICamera.selectedObject = m_messageScrollView.gameObject;
						UICamera.selectedObject = m_messageScrollView.gameObject;
					}
				}
				break;
		}
	}
	
	public override void DeactivateTab()
	{
		base.DeactivateTab();
		// Unhooks panning, stops the reveal and restores a paused time scale, as BackInSpecific
		// does, then stops the typing voice.
		UICamera.onPan -= OnPan;
		if (_activeMessagesRoutine != null)
		{
			this.StopCoroutine(_activeMessagesRoutine);
			if (T_A6E913D1.Instance.Paused)
			{
				Time.timeScale = 0f;
			}
		}
		
		if (_typingSoundGroup != null && _typingSoundGroup.GetVoice(_typingSoundId) != null)
		{
			_typingSoundGroup.GetVoice(_typingSoundId).Stop(_typingSoundId, -1f);
		}
	}
	
	public void ResetObjects()
	{
		// The pools exist only after Init, so ResetTab before Init just clears the lists and
		// buttons.
		if (_initialized)
		{
			_contactPool.ReleaseAllObjects();
			_messagePool.ReleaseAllObjects();
		}
		m_selection.ClearButtons();
		_193A34549.Clear();
		_newContacts.Clear();
		_oldContacts.Clear();
	}
	
	public override void ResetTab()
	{
		base.ResetTab();
		ResetObjects();
	}
}
