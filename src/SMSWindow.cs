/*
 * Drives a text-message window with two pages: a contact list built from
 * T_6BD5080F.s_smsByContact, and a message page for one contact. On opening, a pending s_newSMS
 * jumps straight to its contact's page; otherwise the list is built, and selecting a row maps its
 * position through m_contactKeys to a contact key. Back returns from the message page to the list.
 * On the message page, entries are replayed in the order stored in game-state values, and messages
 * added for s_newSMS are revealed one at a time by a coroutine with typing dots and sound. The
 * arrows, pan handling and option bar are shared, and each acts on whichever page is active in the
 * hierarchy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SMSWindow : T_D25B278
{
    #region Public Enums
    /// <summary>
    /// Values are cast to int and used as slot positions in m_options by ShowOptions.
    /// </summary>
    public enum eSMSOption
    {
        kSelect = 0,
        kBack,
        kExit
    }
    #endregion

    #region Public Data Members
    /// <summary>
    /// When set before the window opens, OnOpen skips the contact list and shows this entry's
    /// contact directly. AddMessage queues only messages whose parent is this entry for the staged
    /// reveal. BackInSpecific and _Close clear it.
    /// </summary>
    public static _15C6DD6D9.T_BFD9C065 s_newSMS = null;
    
    public PanelInputHandler m_arrowUp;
    public PanelInputHandler m_arrowDown;
    public MenuButtonBar m_options;

    public T_51AF6A60 m_contactMenu;
    public T_EF99895D m_contact;
    public UIGrid m_contactGrid;
    public UIDraggablePanel m_contactScrollView;
    public GameObject m_messagesParent;
    public JournalSMSEntry m_message;
    public UITable m_messageTable;

    public UIDraggablePanel m_messageScrollView;

    /// <summary>
    /// Per-call pan used while an arrow is held; OnPan multiplies it by kPanScale, so each hold
    /// callback pans by (0, 0.036).
    /// </summary>
    public Vector2 s_scrollAmt = new Vector2( 0, 0.03f );
    #endregion

    #region Private Data Members
    /// <summary>
    /// Filled once in Awake from m_contactMenu; ResetWindow locks each of these buttons.
    /// </summary>
    private List<T_72D90E56> m_contactButtons = new List<T_72D90E56>();
    private List<string> m_buttonNames = new List<string>();
    /// <summary>
    /// Lowercased text keys in the same order as the menu's buttons (new contacts first, then old),
    /// so SetupSpecific can turn m_selectedIndex into a contact key.
    /// </summary>
    private List<string> m_contactKeys = new List<string>();
    /// <summary>
    /// Contacts with at least one unseen message; they are listed before m_oldContacts.
    /// </summary>
    private List<T_EF99895D> m_newContacts = new List<T_EF99895D>();
    private List<T_EF99895D> m_oldContacts = new List<T_EF99895D>();
    /// <summary>
    /// Gates ExitPressed and whether ShowOptions may show the Back option.
    /// </summary>
    private bool m_canGoBack = true;

    /// <summary>
    /// Lowercased key into T_6BD5080F.s_smsByContact for the message page being shown.
    /// </summary>
    private string m_currentContact;
    private int m_selectedIndex;
    private T_6324229 m_contactPool = null;
    private const int kContactPoolSize = 1;

    /// <summary>
    /// Entries for s_newSMS in the order AddMessage received them; the first is shown at once and
    /// CR_ActiveMessages reveals the rest.
    /// </summary>
    private List<JournalSMSEntry> m_pendingMessages = new List<JournalSMSEntry>();
    /// <summary>
    /// Local y of the contact scroll view right after ResetPosition; ContactHighlighted measures
    /// row positions from it.
    /// </summary>
    private float m_contactStartY = 0;
    private T_6324229 m_messagePool = null;
    private const int kMessagePoolSize = 20;
    private Coroutine m_activeMessagesRoutine;
    private int m_messageCount;
    private const float kPanScale = 1.2f;
    /// <summary>
    /// Handle and id of the typing sound started in SetupPage; every pause or stop checks both the
    /// handle and its voice for null first.
    /// </summary>
    private CriAudioManager.PlayToken m_typingSound;
    private uint m_typingPlayingId;
    private const float kTypingDotDelay = 0.6f;
    private const float kInitialMessageDelay = 0.5f;
    /// <summary>
    /// Row height used by ContactHighlighted, which places row i at i * 111 above m_contactStartY.
    /// </summary>
    private const float kContactHeight = 111;
    #endregion

    #region Public Methods
    #region MonoBehavior
    public override void Awake()
    {
        base.Awake();
        // A control-scheme change re-picks the selected object; OnDestroy removes this handler.
        UICamera.onSchemeChange += SetControlType;
        m_blockPause = true;
        // Clicks step by one grid cell, and holds pan continuously.
        m_arrowUp.m_clickedCallback = UpArrowClicked;
        m_arrowDown.m_clickedCallback = DownArrowClicked;
        m_arrowUp.m_holdCallback = UpArrowPressed;
        m_arrowDown.m_holdCallback = DownArrowPressed;
        // Arrow visibility is refreshed while either scroll view drifts and again when it stops.
        m_contactScrollView.onMomentumMove += UpdateArrows;
        m_messageScrollView.onMomentumMove += UpdateArrows;
        m_contactScrollView.onStoppedMoving += UpdateArrows;
        m_messageScrollView.onStoppedMoving += UpdateArrows;

        // The template contact is added to the pool and hidden, so it is reused like any pooled
        // copy instead of showing as an extra row.
        m_contactPool = new T_6324229( m_contact.gameObject, m_contactGrid.transform, kContactPoolSize, 0 );
        m_contactPool.AddObjects( kContactPoolSize );
        m_contactPool.Add( m_contact );
        m_contact.gameObject.SetActive( false );

        // Message entries get the same setup, with 20 prepared.
        m_messagePool = new T_6324229( m_message.gameObject, m_messageTable.transform, kMessagePoolSize, 0 );
        m_messagePool.AddObjects( kMessagePoolSize );
        m_messagePool.Add( m_message );
        m_message.gameObject.SetActive( false );


        // Only buttons of type T_72D90E56 are cached, and a name is recorded only when it is
        // non-empty.
        for( int index = 0; index < m_contactMenu.m_buttons.Count; ++index )
        {
            T_72D90E56 button = m_contactMenu.m_buttons[index] as T_72D90E56;
            if( button != null )
            {
                m_contactButtons.Add( button );

                if( !string.IsNullOrEmpty( button.m_name ) )
                {
                    m_buttonNames.Add( button.m_name );
                }
            }
        }

        // Starts cleared: buttons locked, pools released, no pan handler and no sound.
        ResetWindow();
    }

    public override void OnOpen()
    {
        base.OnOpen();
        // The pause and blur stay on until _Close reverses them.
        T_A6E913D1.Instance.PauseAndBlur( true );

        UICamera.onPan += OnPan;
        // A pending s_newSMS opens its contact's message page directly and never builds the
        // contact list.
        if( s_newSMS != null )
        {
            m_contactMenu.gameObject.SetActive( false );
            m_messagesParent.gameObject.SetActive( true );
            m_currentContact = s_newSMS.contact.ToLowerInvariant();
            SetupPage();
        }
        else
        {
            // From the list, Back is allowed only once BurnerSMSIndex is above 0; a missing value
            // defaults to -1 and gives false.
            m_canGoBack = ( (int)T_A6E913D1.Instance.m_gameStateManager.GetFloatValue( "BurnerSMSIndex", -1 ) > 0 );
            SetupSelection();
        }
    }

    public void Update()
    {
        // Pressing the journal input while this window runs leaves it through ExitPressed, subject
        // to m_canGoBack.
        if( T_A6E913D1.Instance.m_inputManager.GetInputState( eGameInput.kOpenJournal, true, true, true ) == eInputState.kDown )
        {
            ExitPressed();
        }
    }
    #endregion

    /// <summary>
    /// While the window is active, the flag applies as given. While it is inactive, the flag
    /// applies only if no s_newSMS is waiting. Example: inactive with s_newSMS set,
    /// EnableBack(true) still stores false.
    /// </summary>
    public void EnableBack( bool flag )
    {
        m_canGoBack = flag && ( ( !gameObject.activeSelf && s_newSMS == null ) || gameObject.activeSelf );
    }

    /// <summary>
    /// Rebuilds the list from scratch: ResetObjects releases both pools, then one row is added for
    /// each contact that has a showable special SMS.
    /// </summary>
    public void SetupSelection()
    {
        m_contactMenu.gameObject.SetActive( true );
        m_messagesParent.gameObject.SetActive( false );
        ResetObjects();

        //Note: contact is used for the key here, not sender!
        foreach( var keyValue in T_6BD5080F.s_smsByContact )
        {
            // For each contact, this counts showable special entries not yet seen. The displayed
            // sender becomes the contact of the last showable entry visited, and a contact with
            // none is skipped.
            int newSmsCount = 0;
            bool hasUnlocked = false; 
            string senderString = keyValue.Key; //default to key just so it's not null by accident
            
            foreach( var smsEntry in keyValue.Value )
            {
                if (smsEntry.Value.specialSMS && smsEntry.Value.ShouldShow )
                {
                    senderString = smsEntry.Value.contact;
                    hasUnlocked = true;
                    if (!smsEntry.Value.Seen)
                    {
                        ++newSmsCount;
                    }
                }
            }

            if(hasUnlocked)
            {
                AddContact( senderString, newSmsCount );
            }
        }
        
        // Buttons are re-added with new contacts first, and each row's m_index and its
        // m_contactKeys entry follow the same order. Example: two new and three old contacts get
        // indexes 0-1, then 2-4.
        m_contactMenu.m_buttons.Clear();
        for( int index = 0; index < m_newContacts.Count; ++index )
        {
            m_newContacts[index].m_index = index;
            m_contactMenu.AddButton( m_newContacts[index].m_button );
            m_contactKeys.Add( m_newContacts[index].m_name.textKey.ToLowerInvariant() );
        }

        for( int index = 0; index < m_oldContacts.Count; ++index )
        {
            m_oldContacts[index].m_index = index + m_newContacts.Count;
            m_contactMenu.AddButton( m_oldContacts[index].m_button );
            m_contactKeys.Add( m_oldContacts[index].m_name.textKey.ToLowerInvariant() );
        }
        
        m_contactGrid.Reposition();
        ShowOptions( true, true, false );

        m_contactScrollView.ResetPosition();
        // Recorded after ResetPosition, so ContactHighlighted measures rows from the list's top
        // position.
        m_contactStartY = m_contactScrollView.transform.localPosition.y;
        m_arrowUp.gameObject.SetActive( false );
        // The list has just been reset to its top, so only the down arrow can be needed.
        m_arrowDown.gameObject.SetActive( m_contactScrollView.shouldMoveDown );
        UICamera.selectedObject = null;
        UICamera.selectedObject = null;
        m_contactMenu.ResetMenu();
    }

    public void SetupSpecific()
    {
        // m_selectedIndex must be a valid position in m_contactKeys, which SetupSelection filled
        // in button order.
        m_currentContact = m_contactKeys[m_selectedIndex];
        m_contactMenu.gameObject.SetActive( false );
        m_messagesParent.gameObject.SetActive( true );

        SetupPage();

        UICamera.selectedObject = m_messageScrollView.gameObject;
        UICamera.selectedObject = m_messageScrollView.gameObject;
    }

    public void SetupPage()
    {
        // Back is allowed on any message page, even when OnOpen disallowed it for the list.
        m_canGoBack = true;

        // An empty or unknown contact leaves the page unfilled, with options and arrows untouched.
        if( string.IsNullOrEmpty( m_currentContact ) || !T_6BD5080F.s_smsByContact.ContainsKey( m_currentContact ) )
        {
            return;
        }

        m_messageCount = 0;
        m_pendingMessages.Clear();


        // BurnerSMSIndex sets how many ordered slots exist, defaulting to 1.
        int maxOrderIndex = (int)T_A6E913D1.Instance.m_gameStateManager.GetFloatValue( "BurnerSMSIndex", 1 );
        _15C6DD6D9.T_BFD9C065[] ordered = new _15C6DD6D9.T_BFD9C065[maxOrderIndex];
        List<_15C6DD6D9.T_BFD9C065> plot = new List<_15C6DD6D9.T_BFD9C065>();
        // Each showable special entry whose stored BurnerSMSOrder_ value lies in 0..length-1 takes
        // that slot, and a later entry with the same value replaces the earlier one. Entries
        // without a valid slot are kept only if unlockedAtStart.
        foreach( var keyValue in T_6BD5080F.s_smsByContact[m_currentContact] )
        {
            if ( keyValue.Value.specialSMS && keyValue.Value.ShouldShow )
            {
                int index = (int)T_A6E913D1.Instance.m_gameStateManager.GetFloatValue( "BurnerSMSOrder_" + keyValue.Value.nodeName.ToLowerInvariant(), -1 );
                if( 0 <= index && index < ordered.Length )
                {
                    ordered[index] = keyValue.Value;
                }
                else if( keyValue.Value.unlockedAtStart )
                {
                    plot.Add( keyValue.Value );
                }
            }
        }

        // Entries unlocked at start are replayed first and marked seen.
        for( int index = 0; index < plot.Count; index++ )
        {
            if( plot[index] != null )
            {
                plot[index].InstantTraversal();
                plot[index].Seen = true;
            }
        }

        // Ordered slots are replayed from 0, and the walk stops at the first empty slot. Example:
        // with length 3 and slots 0 and 2 filled, only slot 0 is replayed.
        for( int index = 0; index < ordered.Length; index++ )
        {
            if( ordered[index] != null )
            {
                ordered[index].InstantTraversal();
                ordered[index].Seen = true;

            }
            else
            {
                break;
            }
        }

        // The layout is done after the replay. Overflowing content is shown from the bottom, so
        // only the up arrow may be needed.
        SetupMessageScrollView();
        m_arrowUp.gameObject.SetActive( m_messageScrollView.shouldMoveUp );
        m_arrowDown.gameObject.SetActive( false );
        // Pending messages start the staged reveal and the typing sound; the returned id is kept
        // for later pause and stop calls.
        if( m_pendingMessages.Count > 0 )
        {
            m_activeMessagesRoutine = StartCoroutine( CR_ActiveMessages() );

            if( CriAudioManager.Singleton )
            { 
                m_typingPlayingId = CriAudioManager.Singleton.PlaySound( T_7F8868E.s_TypingParams, ref m_typingSound, m_typingPlayingId );
            }

        }
        ShowOptions( false, true, true );
    }

    /// <summary>
    /// Contact rows are released after the page switch, because SetupSelection rebuilds the list on
    /// the way back.
    /// </summary>
    public void SelectPressed()
    {
        m_selectedIndex = m_contactMenu.SelectedButtonIndex;
        SetupSpecific();
        m_contactPool.ReleaseAllObjects();
        CriAudioManager.Singleton.Play( T_408CFC35.GetCurrentSelectSound() );
    }

    /// <summary>
    /// From the message page this returns to the contact list instead of leaving the window.
    /// </summary>
    public override void Back()
    {
        if( m_messagesParent.activeInHierarchy )
        {
            BackInSpecific();
        }
        else
        {
            base.Back();
        }
    }

    public void BackInSpecific()
    {
        // Clearing s_newSMS first stops the list and later openings from targeting that message,
        // then message entries are released.
        s_newSMS = null;
        SetupSelection();
        m_messagePool.ReleaseAllObjects();
        // A coroutine stopped midway never runs its own timeScale restore, so this repeats it for
        // a paused game.
        if( m_activeMessagesRoutine != null )
        {
            StopCoroutine( m_activeMessagesRoutine );
            if( T_A6E913D1.Instance.Paused )
            {
                Time.timeScale = 0.0f;
            }
        }

        if(m_typingSound != null && m_typingSound.GetVoice( m_typingPlayingId ) != null)
        {
            m_typingSound.GetVoice( m_typingPlayingId ).Stop( m_typingPlayingId );
        }

        CriAudioManager.Singleton.Play( T_408CFC35.GetCurrentBackSound() );
    }

    /// <summary>
    /// Calls the base Back directly and skips this class's page-level return; it does nothing while
    /// m_canGoBack is false.
    /// </summary>
    public void ExitPressed()
    {
        if( m_canGoBack )
        {
            base.Back();
        }
    }

    /// <summary>
    /// Rows with unseen messages are named New and the others Old, followed by a two-digit count
    /// from their list. Example: the third new contact is named New02.
    /// </summary>
    public void AddContact( string name, int numNewMessages )
    {
        GameObject obj = m_contactPool.GetGameObject( true );
        T_EF99895D contact = obj.GetComponent<T_EF99895D>();
        contact.Setup( name, numNewMessages );

        if( numNewMessages > 0 )
        {
            contact.name = ( "New" + m_newContacts.Count.ToString( "00" ) );
            m_newContacts.Add( contact );
        }
        else
        {
            contact.name = ( "Old" + m_oldContacts.Count.ToString( "00" ) );
            m_oldContacts.Add( contact );
        }
    }

    public void AddMessage( Game.SMSMessageAction msg )
    {
        GameObject obj = m_messagePool.GetGameObject( true );
        JournalSMSEntry message = obj.GetComponent<JournalSMSEntry>();
        // The running count gives each message its position and name, e.g. TextMessage04 for the
        // fifth. The third Setup argument is true only for an unseen parent when nothing is
        // pending yet.
        message.Setup( msg, m_messageCount, !msg.SMSParent.Seen && m_pendingMessages.Count == 0 );
        obj.name = ( "TextMessage" + m_messageCount.ToString( "00" ) );

        // Only messages of s_newSMS are queued. The first queued one stays visible, and later ones
        // stay hidden until CR_ActiveMessages shows them.
        if( msg.SMSParent == s_newSMS )
        { 
            message.gameObject.SetActive( m_pendingMessages.Count == 0 );
            m_pendingMessages.Add( message );
        }
        m_messageCount++;
    }

    public IEnumerator CR_ActiveMessages()
    {
        // Forces timeScale to 1 so the delays advance even in a paused game; the end of the
        // routine sets it back to 0 if the game is still paused.
        Time.timeScale = 1;
        yield return T_DAEEFD72.Seconds( kInitialMessageDelay );

        // Starts at 1 because the first pending message was shown when it was added. Each step
        // shows the next entry at the first entry's tween progress, types one to three dots 0.6
        // seconds apart, then shows the full text and waits again, about 2.4 seconds per message.
        for( int index = 1; index < m_pendingMessages.Count; ++index )
        {
            yield return new WaitForEndOfFrame();
            m_pendingMessages[index].gameObject.SetActive( true );
            m_pendingMessages[index].SetTweenFactor( m_pendingMessages[0].m_tween.m_tweens[0].tweenFactor, true );
            m_pendingMessages[index].ShowMinBG();
            m_pendingMessages[index].m_messageLabel.text = ( "." );
            SetupMessageScrollView();

            // The typing sound plays while a sender without chloe in its name is typing, and is
            // paused otherwise.
            PauseTypingSound( !( m_pendingMessages[index].sender.ToLower().Contains( "chloe" ) ) );

            yield return T_DAEEFD72.Seconds( kTypingDotDelay );
             
            m_pendingMessages[index].m_messageLabel.text = ( ".." );
            yield return T_DAEEFD72.Seconds( kTypingDotDelay );
             
            m_pendingMessages[index].m_messageLabel.text = ( "..." );
            yield return T_DAEEFD72.Seconds( kTypingDotDelay );


            PauseTypingSound( true );

            m_pendingMessages[index].ShowFullMessage();
            // A sender equal to chloe, ignoring case, plays the send cue; any other non-null
            // sender plays the received cue.
            if( CriAudioManager.Singleton && m_pendingMessages[index].sender != null )
            {
                if( m_pendingMessages[index].sender.ToLowerInvariant().Equals( "chloe" ) )
                { 
                    CriAudioManager.Singleton.Play( T_7F8868E.s_SendPerams );
                }
                else
                {
                    CriAudioManager.Singleton.Play( T_7F8868E.s_RecievedPerams );
                }
            }
            
            // Laid out again after the text grows, so the bottom stays in view once content
            // overflows.
            SetupMessageScrollView();

            yield return T_DAEEFD72.Seconds( kTypingDotDelay );

        }

        // The typing sound stops after every pending message is shown.
        if(m_typingSound != null && m_typingSound.GetVoice(m_typingPlayingId) != null)
        {
            m_typingSound.GetVoice( m_typingPlayingId ).Stop( m_typingPlayingId );
        }

        if( T_A6E913D1.Instance.Paused )
        {
            Time.timeScale = 0.0f;
        }
    }

    /// <summary>
    /// Does nothing when there is no typing sound handle or no voice for the stored id.
    /// </summary>
    public void PauseTypingSound(bool bPause)
    {
        if(m_typingSound != null && m_typingSound.GetVoice(m_typingPlayingId) != null)
        { 
            if(bPause)
            {
                m_typingSound.GetVoice( m_typingPlayingId ).Pause( m_typingPlayingId );
            }
            else
            {
                m_typingSound.GetVoice( m_typingPlayingId ).Unpause( m_typingPlayingId );
            }
        }
    }

    /// <summary>
    /// Overflowing content is anchored at its bottom so the latest messages are visible; shorter
    /// content is anchored at its top.
    /// </summary>
    public void SetupMessageScrollView()
    {
        m_messageTable.Reposition();
        if( m_messageScrollView.shouldMoveVertically )
        {
            m_messageScrollView.contentPivot = UIWidget.Pivot.Bottom;
            m_messageScrollView.ResetPosition();
        }
        else
        {
            m_messageScrollView.contentPivot = UIWidget.Pivot.Top;
            m_messageScrollView.ResetPosition();
        }
    }

    /// <summary>
    /// Hold callback: pans the active page upward by s_scrollAmt each time it fires.
    /// </summary>
    public void UpArrowPressed( PanelInputHandler button )
    {
        OnPan( gameObject, s_scrollAmt );
    }

    public void UpArrowClicked( PanelInputHandler button )
    {
        // Ignored while held, so a hold does not also step. The active view moves by one
        // contact-grid cell height and is clamped to its bounds.
        if( !button.IsHeld)
        { 
            if( m_contactMenu.gameObject.activeInHierarchy )
            {
                m_contactScrollView.MoveRelative( new Vector2( 0, -m_contactGrid.cellHeight ) );
                m_contactScrollView.RestrictWithinBounds( true, false, true );
            }
            else if( m_messagesParent.activeInHierarchy )
            {

                m_messageScrollView.MoveRelative( new Vector2( 0, -m_contactGrid.cellHeight ) );
                m_messageScrollView.RestrictWithinBounds( true, false, true );
            }
            UpdateArrows();
        }
    }

    public void DownArrowPressed( PanelInputHandler button )
    {
        OnPan( gameObject, -s_scrollAmt );
    }

    public void DownArrowClicked( PanelInputHandler button )
    {
        // Works like UpArrowClicked, with the step in the opposite direction.
        if( !button.IsHeld)
        { 
            if( m_contactMenu.gameObject.activeInHierarchy )
            {
                m_contactScrollView.MoveRelative( new Vector2( 0, m_contactGrid.cellHeight ) );
                m_contactScrollView.RestrictWithinBounds( true, false, true );
            }
            else if( m_messagesParent.activeInHierarchy )
            {

                m_messageScrollView.MoveRelative( new Vector2( 0, m_contactGrid.cellHeight ) );
                m_messageScrollView.RestrictWithinBounds( true, false, true );
            }
            UpdateArrows();
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();

        // Stops the typing sound so it does not go on after the window is disabled.
        if(m_typingSound != null && m_typingSound.GetVoice( m_typingPlayingId ) != null)
        {
            m_typingSound.GetVoice( m_typingPlayingId ).Stop( m_typingPlayingId );
        }
    }

    /// <summary>
    /// Scales the pan by 1.2 and passes it to whichever page is active; does nothing if neither
    /// page is active.
    /// </summary>
    public void OnPan( GameObject go, Vector2 delta )
    {
        if( m_contactMenu.gameObject.activeInHierarchy )
        {
            m_contactScrollView.OnPan( delta * kPanScale );
        }
        else if( m_messagesParent.activeInHierarchy )
        {
            m_messageScrollView.OnPan( delta * kPanScale );
        }
    }

    public void UpdateArrows()
    {
        if( m_contactMenu.gameObject.activeInHierarchy )
        {
            m_arrowUp.gameObject.SetActive( m_contactScrollView.shouldMoveUp );
            m_arrowDown.gameObject.SetActive( m_contactScrollView.shouldMoveDown );
        }
        else if( m_messagesParent.activeInHierarchy )
        {
            m_arrowUp.gameObject.SetActive( m_messageScrollView.shouldMoveUp );
            m_arrowDown.gameObject.SetActive( m_messageScrollView.shouldMoveDown );
        }
    }

    /// <summary>
    /// Scrolls the contact list just enough to bring the row into view. Example: with
    /// m_contactStartY 0, index 2 gives top 222 and bottom 333. At y 300 the view moves by -78, and
    /// at y 100 with panel height 200 it moves by 33.
    /// </summary>
    public void ContactHighlighted( int index )
    {
        try
        {
        float top = ( index * (kContactHeight) ) + m_contactStartY;
        float bottom = ( ( index + 1 ) * (kContactHeight) ) + m_contactStartY;

        if( top < m_contactScrollView.transform.localPosition.y )
        {
            Vector2 amt = Vector2.zero;
            amt.y = top - m_contactScrollView.transform.localPosition.y;
            m_contactScrollView.MoveRelative( amt );
            m_contactScrollView.RestrictWithinBounds( true );
            m_arrowUp.gameObject.SetActive( m_contactScrollView.shouldMoveUp );
            m_arrowDown.gameObject.SetActive( m_contactScrollView.shouldMoveDown );
        }
        else if( bottom > ( m_contactScrollView.transform.localPosition.y + m_contactScrollView.panel.height ) )
        {
            Vector2 amt = Vector2.zero;
            amt.y = bottom - ( m_contactScrollView.transform.localPosition.y + m_contactScrollView.panel.height );
            m_contactScrollView.MoveRelative( amt );
            m_contactScrollView.RestrictWithinBounds( true );
            m_arrowUp.gameObject.SetActive( m_contactScrollView.shouldMoveUp );
            m_arrowDown.gameObject.SetActive( m_contactScrollView.shouldMoveDown );
            }
        }
        catch(System.Exception)
        { 
        }
    }

    /// <summary>
    /// Back shows only when m_canGoBack also allows it, so this reads the current m_canGoBack when
    /// called.
    /// </summary>
    public void ShowOptions( bool bSelect, bool bBack = true, bool bExit = true )
    {
        m_options.SetVisible( (int)eSMSOption.kSelect, bSelect );
        m_options.SetVisible( (int)eSMSOption.kBack, bBack && m_canGoBack );
        m_options.SetVisible( (int)eSMSOption.kExit, bExit );
    }

    public void SetControlType()
    {
        // On a switch to controller, this clears the selection on the list page or selects the
        // message scroll view on the message page; a switch to mouse changes nothing.
        switch( T_408CFC35.CurrentScheme )
        {
            case UICamera.ControlScheme.Mouse:
                break;
            case UICamera.ControlScheme.Controller:
                if( m_contactMenu.gameObject.activeInHierarchy )
                {
                    UICamera.selectedObject = null;
                    UICamera.selectedObject = null;
                }
                else if( m_messagesParent.gameObject.activeInHierarchy )
                {
                    UICamera.selectedObject = m_messageScrollView.gameObject;
                    UICamera.selectedObject = m_messageScrollView.gameObject;
                }
                break;
        }
    }

    public override void UpdateAcceptingInput()
    {
        // Forwards the base input flag to the menu and both arrows.
        m_contactMenu.UpdateAcceptingInput( m_acceptingInput );
        m_arrowDown.UpdateAcceptingInput( m_acceptingInput );
        m_arrowUp.UpdateAcceptingInput( m_acceptingInput );

        // UICamera panning is wired only while input is accepted on the message page. On the list
        // page, or when input is off, the handler is removed and the selection cleared.
        if( m_acceptingInput )
        {
            if( m_contactMenu.gameObject.activeInHierarchy )
            {
                UICamera.onPan -= OnPan;
                UICamera.selectedObject = null;
                UICamera.selectedObject = null;
            }
            else if( m_messagesParent.gameObject.activeInHierarchy )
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

    public override void _Close()
    {
        // Undoes OnOpen's pause and blur and clears rumbles. Clearing s_newSMS makes the next
        // opening show the list.
        base._Close();
        ResetWindow();

        s_newSMS = null;

        T_A6E913D1.Instance.PauseAndBlur( false );
        T_A6E913D1.Instance.m_rumbleManager.ClearAllRumbles();
    }

    public void ResetObjects()
    {
        // Pools are checked for null because Awake creates them.
        if( m_contactPool != null )
        {
            m_contactPool.ReleaseAllObjects();
        }

        if( m_messagePool != null )
        {
            m_messagePool.ReleaseAllObjects();
        }

        m_contactMenu.ClearButtons();
        m_contactKeys.Clear();
        m_newContacts.Clear();
        m_oldContacts.Clear();
    }

    public override void ResetWindow()
    {
        // Returns to a blank state: cached contact buttons locked, pools and lists cleared, pan
        // handler removed, and any reveal coroutine and typing sound stopped. Awake and _Close
        // both call it.
        base.ResetWindow();
        m_contactKeys.Clear();

        for( int index = 0; index < m_contactButtons.Count; ++index )
        {
            m_contactButtons[index].Lock();
        }

        ResetObjects();

        UICamera.onPan -= OnPan;

        if( m_activeMessagesRoutine != null )
        {
            StopCoroutine( m_activeMessagesRoutine );
        }

        if(m_typingSound != null && m_typingSound.GetVoice( m_typingPlayingId ) != null)
        {
            m_typingSound.GetVoice( m_typingPlayingId ).Stop( m_typingPlayingId );
        }

    }

    private void OnDestroy()
    {
        // Removes the scheme-change handler added in Awake.
        UICamera.onSchemeChange -= SetControlType;
    }
#endregion
}
