/*
 * Builds a debug window that lists every variable and item of the current game state model as rows
 * in a grid, lets the user edit them in place, and shows the active timelines. Awake subscribes
 * StateChanged to the state manager's change event, so changes made anywhere update the matching
 * row, found by name in m_currentEntriesDictionary. OnOpen builds the rows once through
 * RefreshGameEntries and afterwards only refreshes their values. Typing in a row and pressing
 * Enter calls SetVariableHandler or SetItemHandler, which write back into m_currentModel. The
 * search box and the episode and scene counters hide rows whose key lacks the filter text, while
 * Update rebuilds the timeline list every frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class T_84399BD6 : T_7D0B406F
{
    [Header("Game State")]
    public UIWidget m_labelsWidget;
    /// <summary>
    /// Template labels: new rows copy font, size, pivot and local position from these, so each
    /// column lines up under its header.
    /// </summary>
    public T_A243E23D m_stateNameLabel;
    public T_A243E23D m_stateValueLabel;
    public T_A243E23D m_stateInitialLabel;
    /// <summary>
    /// Search box whose text is the filter applied by UpdateVisibleStateLabels; the episode and
    /// scene methods overwrite it.
    /// </summary>
    public T_B8EBF m_stateSearchLabel;
    /// <summary>
    /// Display the episode and scene counters, with the scene one padded to two digits.
    /// </summary>
    public T_A243E23D m_currentEpisodeFilter;
    public T_A243E23D m_currentSceneFilter;
    [Space(15)]
    public UIGrid m_stateValueGrid;
    public UIDraggablePanel m_stateScrollView;

    /// <summary>
    /// Model that the edit handlers write to; it is null until RefreshGameEntries or
    /// UpdateAllStateValues fetch the current model, and it is replaced on each fetch.
    /// </summary>
    public GameStateModel m_currentModel;
    /// <summary>
    /// One row per key, with variables and items sharing this key space, so a name that already has
    /// a row is not added again; header rows are not in it and so are never hidden by the filter.
    /// </summary>
    public Dictionary<string, DebugDataEntry> m_currentEntriesDictionary;
    /// <summary>
    /// Only their counts are read, to number the row object names.
    /// </summary>
    private List<string> s_variableKeys;
    private List<string> s_itemKeys;
    /// <summary>
    /// Filter counters where 0 means no episode or no scene filter; the decrease methods never take
    /// them below 0.
    /// </summary>
    private int m_currentEpisode;
    private int m_currentScene;

    /// <summary>
    /// Frames left in which Update re-syncs both scroll views; set to 3 each time the filter
    /// changes.
    /// </summary>
    private int m_forcedUpdateReposition;

    [Header("Active Timelines")]
    public T_A243E23D m_timelineNameLabel;
    public T_A243E23D m_timelineTimeLabel;
    public UISprite m_timelineSpriteHighlight;
    /// <summary>
    /// Warning sprite and its tween, started when a timeline other than the first entry modifies
    /// the main character.
    /// </summary>
    public UISprite m_mainCharWarning;
    public TweenAlpha m_mainCharWarningTween;

    [Space(15)]
    public UIGrid m_timelineValueGrid;
    public UIDraggablePanel m_timelineScrollView;

    /// <summary>
    /// Pool of timeline rows that grows as needed; surplus rows are hidden rather than destroyed.
    /// </summary>
    private List<DebugTimelineDisplay> m_timelineDisplays;
    /// <summary>
    /// Rebuilt on each UpdateTimelineInformation call: the main timeline first when there is one,
    /// then each enabled registered timeline.
    /// </summary>
    private List<T_156BDACC> m_timelinesToView;

    /// <summary>
    /// Besides coloring the warning sprite, these act as its state: the red channel is 1 only while
    /// warning and the green channel is 1 only while idle.
    /// </summary>
    private static Color GREEN = new Color(0.0f, 1.0f, 0.3f);
    private static Color RED = new Color(1.0f, 0.0f, 0.0f);

    public override void Awake()
    {
        base.Awake();
        Init();
    }

    public override void OnOpen()
    {
        base.OnOpen();
        // Timelines are refreshed on every open; state rows are built only when none exist, which
        // also covers an earlier build that found no model.
        UpdateTimelineInformation();
        if (m_currentEntriesDictionary.Count == 0)
        {
            RefreshGameEntries();
        }
        else
        {
            // Rows exist already, so only their values are pulled from the current model and the
            // saved search text is re-applied.
            UpdateAllStateValues();
            UpdateVisibleStateLabels(m_stateSearchLabel.value);
        }
    }

    public override void ResetWindow()
    {
        // Rebuilds every row from scratch, picking up variables or items added since the last
        // build, then re-applies the current search text.
        RefreshGameEntries();
        UpdateVisibleStateLabels(m_stateSearchLabel.value);
    }

    private void Init()
    {
        //Subscribe to our newest state change callback, used to update the entry when a change occurs
        T_A6E913D1.Instance.m_gameStateManager.OnValueChange += StateChanged;

        //Init our window collections
        m_currentEntriesDictionary = new Dictionary<string, DebugDataEntry>();
        s_variableKeys = new List<string>();
        s_itemKeys = new List<string>();

        m_timelineDisplays = new List<DebugTimelineDisplay>();
        m_timelinesToView = new List<T_156BDACC>();

        // The warning starts idle, with the tween stopped at its start and the sprite green, which
        // the checks in UpdateTimelineInformation read as the non-warning state.
        m_mainCharWarningTween.ResetToBeginning();
        m_mainCharWarningTween.enabled = false;
        m_mainCharWarning.color = GREEN;
    }

    private void RefreshGameEntries()
    {
        //Destroy our current state entries
        List<Transform> _childList = m_stateValueGrid.GetChildList();
        for (int _indexSA = 0; _indexSA < _childList.Count; ++_indexSA)
        {
            // The header row is kept; every other child, including the item separator, is
            // destroyed at once so the grid sees no stale rows.
            if (_childList[_indexSA].name != "-00Labels")
            {
               GameObject.DestroyImmediate(_childList[_indexSA].gameObject);
            }
        }

        // Key lists are cleared with the dictionary because their counts number the next rows from
        // zero.
        m_currentEntriesDictionary.Clear();
        s_variableKeys.Clear();
        s_itemKeys.Clear();

        m_currentModel = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel();
        // With no model the grid keeps only its header, and because the dictionary stays empty,
        // the next OnOpen tries the build again.
        if (m_currentModel == null) return;

        // Sorts the model's own list in place by name, so rows are created in alphabetical order.
        m_currentModel.variables.Sort((a, b) => { return a.Name().CompareTo(b.Name()); });
        //Create new entries for each state value
        for (int _indexSA = 0; _indexSA < m_currentModel.variables.Count; ++_indexSA)
        {
            AddEntryFromState(m_currentModel.variables[_indexSA].Name(), m_currentModel.variables[_indexSA].currentValue, m_currentModel.variables[_indexSA].InitialValue());
        }

        // Separator row between variables and items; its second label is shifted right by the
        // first label's width, the same layout that item rows use.
        UIWidget _itemSeperator = NGUITools.AddWidget<UIWidget>(m_stateValueGrid.gameObject);
        _itemSeperator.pivot = UIWidget.Pivot.Top;
        _itemSeperator.name ="A-00Item Labels";
        T_A243E23D _itemSeparatorNameLabel = NGUITools.AddChild<T_A243E23D>(_itemSeperator.gameObject);
        AlignStyleFromExistingLabel("Item Name", ref _itemSeparatorNameLabel, ref m_stateNameLabel);
        T_A243E23D _itemSeparatorValueLabel = NGUITools.AddChild<T_A243E23D>(_itemSeperator.gameObject);
        AlignStyleFromExistingLabel("Item Owner", ref _itemSeparatorValueLabel, ref m_stateNameLabel);

        _itemSeparatorValueLabel.transform.localPosition = new Vector3(_itemSeparatorValueLabel.transform.localPosition.x + _itemSeparatorNameLabel.width, _itemSeparatorValueLabel.transform.localPosition.y, _itemSeparatorValueLabel.transform.localPosition.z);

        m_currentModel.items.Sort((a, b) => { return a.Name().CompareTo(b.storyItem.nodeName); });
        //Create new entries for each STS item
        for (int _indexSA = 0; _indexSA < m_currentModel.items.Count; ++_indexSA)
        {
            // Unowned items pass an empty string, so the owner column starts blank until
            // StateChanged writes NONE for them.
            if (m_currentModel.items[_indexSA].currentOwnedBy == null)
            {
                AddEntryFromState(m_currentModel.items[_indexSA].Name(), string.Empty);
            }
            else
            {
                AddEntryFromState(m_currentModel.items[_indexSA].Name(), m_currentModel.items[_indexSA].currentOwnedBy.nodeName);
            }
        }

        m_stateValueGrid.repositionNow = true;
    }

    private void UpdateTimelineInformation()
    {
        // If the main timeline is null it is dropped, so index 0 then holds the first enabled
        // registered timeline.
        m_timelinesToView.Clear();
        m_timelinesToView.Add(T_14474339.GetTimeline());
        if (m_timelinesToView[0] == null)
        {
            m_timelinesToView.Clear();
        }

         for( int _indexSA = 0; _indexSA < T_14474339.RegisteredTimelines.Count; ++_indexSA)
         {
              if (T_14474339.RegisteredTimelines[_indexSA] != null && T_14474339.RegisteredTimelines[_indexSA].Enabled == true)
              {
                   m_timelinesToView.Add(T_14474339.RegisteredTimelines[_indexSA]);
              }
         }

        // Example: a main timeline plus two enabled registered ones shows Timelines 3.
        m_timelineNameLabel.text = string.Format("Timelines {0}", m_timelinesToView.Count);
        bool mainCharMoving = false;

        for (int _indexSA = 0; _indexSA < m_timelinesToView.Count; ++_indexSA)
        {
            // Rows are created lazily, and the grid is repositioned after each new row so it is
            // laid out with the others.
            if (_indexSA >= m_timelineDisplays.Count)
            {
                MakeTimelineDisplayEntry();
                m_timelineValueGrid.Reposition();
            }

            m_timelineDisplays[_indexSA].entry.SetActive(true);
            m_timelineDisplays[_indexSA].name.text = m_timelinesToView[_indexSA].TimelineName;
            // N1 gives one decimal with group separators, e.g. 1234.56 seconds shows as 1,234.6 in
            // an English culture.
            m_timelineDisplays[_indexSA].currentTime.text = m_timelinesToView[_indexSA].CurrentTime.ToString("N1");
            if (m_timelinesToView[_indexSA].m_modifiesMainCharacter == true)
            {
                m_timelineDisplays[_indexSA].highlight.alpha = 1.0f;
                // Index 0 only gets its highlight and never sets the warning; when the main
                // timeline was dropped, that exemption falls to the first registered timeline
                // instead.
                if (_indexSA != 0)
                {
                    mainCharMoving = true;
                }
            }
            else
            {
                m_timelineDisplays[_indexSA].highlight.alpha = 0.0f;
            }
        }

        // Rows beyond the current count are hidden, e.g. with 5 rows and 3 timelines, rows 3 and 4
        // go inactive.
        for (int _indexSA = m_timelinesToView.Count; _indexSA < m_timelineDisplays.Count; ++_indexSA)
        {
            m_timelineDisplays[_indexSA].entry.SetActive(false);
        }

        //A timeline other than the main one moves the main character, so start the warning
        if (mainCharMoving == true)
        {
            // The tween starts only on the switch to red, so it is not restarted every frame while
            // the warning lasts.
            if (m_mainCharWarning.color.r != RED.r)
            {
                m_mainCharWarning.color = RED;
                m_mainCharWarningTween.enabled = true;
                m_mainCharWarningTween.PlayForward();
            }
        }
        else if(m_mainCharWarning.color.g != GREEN.g)
        {
            // The green channel is 0 only after the switch to red, so this reset runs once when
            // the warning ends.
            m_mainCharWarningTween.ResetToBeginning();
            m_mainCharWarningTween.enabled = false;
            m_mainCharWarning.color = GREEN;
        }
    }

    public void Update()
    {
        UpdateTimelineInformation();
        // Counts down from the 3 set by UpdateVisibleStateLabels, re-syncing positions and
        // scrollbars in the three frames after a filter change.
        if (m_forcedUpdateReposition > 0)
        {
            m_stateScrollView.UpdatePosition();
            m_stateScrollView.UpdateScrollbars(true);
            m_timelineScrollView.UpdatePosition();
            m_timelineScrollView.UpdateScrollbars(true);
            --m_forcedUpdateReposition;
        }
    }

    private void SortValuesGrid()
    {
        List<Transform> _childList = m_stateValueGrid.GetChildList();
        _childList.Sort((a, b) => { return a.name.CompareTo(b.name); });
        m_stateValueGrid.Reposition();
    }

    public override void CloseWindow()
    {
        Back();
    }

    //Callback used for updating our debug entries when the state value changes, useful for seeing game logic work in real time
    private void StateChanged(Core.StoryData.StoryValue _childObj)
    {
        // Variables show their integer value; items show the owner's node name, or NONE when
        // unowned. Names without a row, such as values added after the last build, are ignored.
        GameStateVariableModel _childAsVar = _childObj as GameStateVariableModel;
        if (_childAsVar != null)
        {
            if (m_currentEntriesDictionary.ContainsKey(_childAsVar.Name()))
            {
                m_currentEntriesDictionary[_childAsVar.Name()].inputValue.value = _childAsVar.currentValue.ToString();
            }
        }
        else
        {
            GameStateItemModel _childAsItem = _childObj as GameStateItemModel;
            if (_childAsItem != null)
            {
                if (m_currentEntriesDictionary.ContainsKey(_childAsItem.Name()))
                {
                    if (_childAsItem.currentOwnedBy == null)
                    {
                        m_currentEntriesDictionary[_childAsItem.Name()].inputValue.value = "NONE";
                    }
                    else
                    {
                        m_currentEntriesDictionary[_childAsItem.Name()].inputValue.value = _childAsItem.currentOwnedBy.nodeName;
                    }
                }
            }
        }
    }

    public void UpdateAllStateValues()
    {
        //Find the current game state and print its values out if possible
        m_currentModel = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel();
        if (m_currentModel == null) return;
        //Print Variables
        for ( int _indexSA = 0; _indexSA < m_currentModel.variables.Count; ++_indexSA )
        {
            StateChanged( m_currentModel.variables[_indexSA] );
        }
        //Print Items
        for (int _indexSA = 0; _indexSA < m_currentModel.items.Count; ++_indexSA)
        {
            StateChanged(m_currentModel.items[_indexSA]);
        }
    }

    //Functionality to filter for specific content
    public void ShowEntriesForEpisode(int _value)
    {
        // Example: 3 gives the filter E3_, while 0 or less clears it so every row shows.
        if (_value > 0)
        {
            m_stateSearchLabel.value = string.Format("E{0}_", _value);
        }
        else
        {
            m_stateSearchLabel.value = string.Empty;
        }

        // Refreshes the search box text and clears the static selection before filtering.
        m_stateSearchLabel.UpdateLabel();
        T_B8EBF.selection = null;
        UpdateVisibleStateLabels(m_stateSearchLabel.value);
    }

    public void ShowEntriesForScene(int _value)
    {
        if (_value > 0)
        {
            // Scene numbers are padded to two digits, e.g. 4 gives S04_.
            m_stateSearchLabel.value = string.Format("S{0}_", _value.ToString("D2"));
        }
        else
        {
            m_stateSearchLabel.value = string.Empty;
        }
        m_stateSearchLabel.UpdateLabel();
        T_B8EBF.selection = null;
        UpdateVisibleStateLabels(m_stateSearchLabel.value);
    }

    public void ShowEntriesForEpiScene(int _valueEpisode, int _valueScene)
    {
        // Example: episode 2 and scene 7 give E2_S07_; if one of them is 0 or less only the other
        // part is used, and if both are, the filter is cleared.
        if (_valueEpisode > 0 && _valueScene > 0)
        {
            m_stateSearchLabel.value = string.Format("E{0}_S{1}_", _valueEpisode, _valueScene.ToString("D2"));
        }
        else if (_valueEpisode > 0)
        {
            m_stateSearchLabel.value = string.Format("E{0}_", _valueEpisode);
        }
        else if (_valueScene > 0)
        {
            m_stateSearchLabel.value = string.Format("S{0}_", _valueScene.ToString("D2"));
        }
        else
        {
            m_stateSearchLabel.value = string.Empty;
        }
        m_stateSearchLabel.UpdateLabel();
        T_B8EBF.selection = null;
        UpdateVisibleStateLabels(m_stateSearchLabel.value);
    }

    public void UpdateVisibleStateLabels( string _value, T_B8EBF _sender = null )
    {
        // A call that comes from an input also clears the static selection.
        if (_sender != null)
        {
            T_B8EBF.selection = null;
        }

        // Case-insensitive substring test on the key: the filter e1_s02_ keeps E1_S02_DoorOpen
        // visible, and an empty filter shows all rows.
        foreach (KeyValuePair<string, DebugDataEntry> _indexSA in m_currentEntriesDictionary)
        {
            if (string.IsNullOrEmpty(_value) == true)
            {
                _indexSA.Value.entry.SetActive(true);
            }
            else if (_indexSA.Key.ToLowerInvariant().Contains(_value.ToLowerInvariant()) == false)
            {
                _indexSA.Value.entry.SetActive(false);
            }
            else
            {
                _indexSA.Value.entry.SetActive(true);
            }
        }

        // Re-enables the grid and starts the three-frame scroll view re-sync in Update.
        m_stateValueGrid.enabled = true;
        m_forcedUpdateReposition = 3;
    }

    private void AddEntryFromState(string _key, int _value, int _initial)
    {
        // Null keys are dropped, and for a key that already has a row, the first row added is
        // kept.
        if (_key == null) return;
        if (m_currentEntriesDictionary.ContainsKey(_key) == true) return;

        UIWidget _labelHolder = NGUITools.AddWidget<UIWidget>(m_stateValueGrid.gameObject);
        _labelHolder.pivot = UIWidget.Pivot.Top;
        // The row object name is 0, the variable count so far, 0, an underscore and the key, e.g.
        // the fourth variable Gold becomes 030_Gold.
        _labelHolder.name = string.Format("0{0}0_{1}", s_variableKeys.Count, _key);

        T_A243E23D _nameLabel = NGUITools.AddChild<T_A243E23D>(_labelHolder.gameObject);
        AlignStyleFromExistingLabel( _key, ref _nameLabel, ref m_stateNameLabel);

        T_A243E23D _valueLabel = NGUITools.AddChild<T_A243E23D>(_labelHolder.gameObject);
        AlignStyleFromExistingLabel(_value.ToString(), ref _valueLabel, ref m_stateValueLabel);
        // The value label gets an input component so the value can be edited in place, set up by
        // AssignVariableInput.
        T_B8EBF _valueInput = NGUITools.AddMissingComponent<T_B8EBF>(_valueLabel.gameObject);

        AssignVariableInput(_value, _key, _valueInput, _valueLabel);

        // A box collider sized to the label makes the value clickable.
        NGUITools.AddMissingComponent<BoxCollider>(_valueInput.gameObject);
        _valueLabel.autoResizeBoxCollider = true;
        _valueLabel.ResizeCollider( );

        T_A243E23D _initLabel = NGUITools.AddChild<T_A243E23D>(_labelHolder.gameObject);
        AlignStyleFromExistingLabel(_initial.ToString(), ref _initLabel, ref m_stateInitialLabel);

        // Row root, value label and input are stored so the filter can toggle the row and
        // StateChanged can write its value.
        m_currentEntriesDictionary.Add(_key, new DebugDataEntry(_labelHolder.gameObject, _valueLabel, _valueInput));
        s_variableKeys.Add(_key);
    }

    private void AddEntryFromState(string _key, string _value)
    {
        if (_key == null) return;
        // A null owner shows as NONE, which is also the text SetItemHandler accepts to take the
        // item away.
        if (_value == null) _value = "NONE";
        if (m_currentEntriesDictionary.ContainsKey(_key) == true) return;

        UIWidget _labelHolder = NGUITools.AddWidget<UIWidget>(m_stateValueGrid.gameObject);
        _labelHolder.pivot = UIWidget.Pivot.Top;
        // Item rows use the A prefix, e.g. the first item Key becomes A000_Key.
        _labelHolder.name = string.Format( "A0{0}0_{1}", s_itemKeys.Count, _key);

        T_A243E23D _nameLabel = NGUITools.AddChild<T_A243E23D>(_labelHolder.gameObject);
        AlignStyleFromExistingLabel(_key, ref _nameLabel, ref m_stateNameLabel);

        T_A243E23D _valueLabel = NGUITools.AddChild<T_A243E23D>(_labelHolder.gameObject);
        // The owner label uses the name template and is shifted right by the name label's width,
        // matching the Item Owner header.
        AlignStyleFromExistingLabel(_value, ref _valueLabel, ref m_stateNameLabel);
        _valueLabel.transform.localPosition = new Vector3(_valueLabel.transform.localPosition.x + _nameLabel.width, _valueLabel.transform.localPosition.y, _valueLabel.transform.localPosition.z);

        T_B8EBF _ownerInput = NGUITools.AddMissingComponent<T_B8EBF>(_valueLabel.gameObject);
        AssignItemInput(_value, _key, _ownerInput, _valueLabel);

        NGUITools.AddMissingComponent<BoxCollider>(_valueLabel.gameObject);
        _valueLabel.autoResizeBoxCollider = true;
        _valueLabel.ResizeCollider();
        
        m_currentEntriesDictionary.Add(_key, new DebugDataEntry(_labelHolder.gameObject, _valueLabel, _ownerInput));
        s_itemKeys.Add(_key);
    }

    private void MakeTimelineDisplayEntry()
    {
        UIWidget _labelHolder = NGUITools.AddWidget<UIWidget>(m_timelineValueGrid.gameObject);
        _labelHolder.pivot = UIWidget.Pivot.Top;
        // N2 formats the count with two decimals, e.g. the fourth row is named Timeline3.00.
        _labelHolder.name = string.Format("Timeline{0}", m_timelineDisplays.Count.ToString("N2"));

        T_A243E23D _nameLabel = NGUITools.AddChild<T_A243E23D>(_labelHolder.gameObject);
        // Placeholder texts; UpdateTimelineInformation fills in the name and time right after the
        // row is made.
        AlignStyleFromExistingLabel("Timeline", ref _nameLabel, ref m_timelineNameLabel);

        T_A243E23D _valueLabel = NGUITools.AddChild<T_A243E23D>(_labelHolder.gameObject);
        AlignStyleFromExistingLabel("0:00", ref _valueLabel, ref m_timelineTimeLabel);

        UISprite _highlight = NGUITools.AddChild<UISprite>(_labelHolder.gameObject);
        AlignSpriteInfoFromExistingSprite("Highlight", ref _highlight, ref m_timelineSpriteHighlight);
        
        m_timelineDisplays.Add(new DebugTimelineDisplay(_labelHolder.gameObject, _nameLabel, _valueLabel, _highlight));
    }

    //Aligns a newly created label using an old one, matching the size, style and setup options, much easier than doing it every time manually
    private void AlignStyleFromExistingLabel(string _name, ref T_A243E23D _newLabel, ref T_A243E23D _oldLabel)
    {
        // Copies layout and font from the template so the new label sits at the same local offset
        // in its row as the template does in its parent; the name doubles as the initial text, and
        // ShrinkContent fits long text into the copied width.
        _newLabel.name = _name;
        _newLabel.overflowMethod = T_A243E23D.Overflow.ShrinkContent;
        _newLabel.pivot = _oldLabel.pivot;
        _newLabel.bitmapFont = _oldLabel.bitmapFont;
        _newLabel.fontSize = _oldLabel.fontSize;
        _newLabel.height = _oldLabel.height;
        _newLabel.width = _oldLabel.width;
        _newLabel.transform.localPosition = _oldLabel.transform.localPosition;
        _newLabel.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
        _newLabel.text = _name;
        _newLabel.depth = _oldLabel.depth;
    }

    private void AlignSpriteInfoFromExistingSprite(string _name, ref UISprite _newLabel, ref UISprite _oldLabel)
    {
        // Copies the template sprite, including color and atlas; the alpha set in
        // UpdateTimelineInformation decides whether it shows.
        _newLabel.name = _name;
        _newLabel.pivot = _oldLabel.pivot;
        _newLabel.height = _oldLabel.height;
        _newLabel.width = _oldLabel.width;
        _newLabel.transform.localPosition = _oldLabel.transform.localPosition;
        _newLabel.keepAspectRatio = _oldLabel.keepAspectRatio;
        _newLabel.color = _oldLabel.color;
        _newLabel.atlas = _oldLabel.atlas;
        _newLabel.spriteName = _oldLabel.spriteName;
        _newLabel.depth = _oldLabel.depth;
    }

    //Assigns a value input that tells the game state manager the new value
    private void AssignVariableInput( int _value, string _key, T_B8EBF _input, T_A243E23D _label )
    {
        // Integer validation, with Enter submitting the typed text.
        _input.validation = T_B8EBF.Validation.Integer;
        _input.onReturnKey = T_B8EBF.OnReturnKey.Submit;
        _input.label = _label;
        _input.value = _value.ToString();
        
        //Used for changing the value when we enter in new information
        EventDelegate _callback = new EventDelegate();
        _callback.methodName = "SetVariableHandler";
        _callback.target = this;
        _callback.parameters[0].value = _key;
        _callback.parameters[1].obj = _input;
        _callback.parameters[1].field = "value";
        _input.onSubmit.Add(_callback);
    }

    private void AssignItemInput(string _value, string _key, T_B8EBF _input, T_A243E23D _label)
    {
        // No validation, since the owner is a free-text character name or none.
        _input.validation = T_B8EBF.Validation.None;
        _input.onReturnKey = T_B8EBF.OnReturnKey.Submit;
        _input.label = _label;
        _input.value = _value;

        //Used for changing the value when we enter in new information
        EventDelegate _callback = new EventDelegate();
        _callback.methodName = "SetItemHandler";
        _callback.target = this;
        _callback.parameters[0].value = _key;
        _callback.parameters[1].obj = _input;
        _callback.parameters[1].field = "value";
        _input.onSubmit.Add(_callback);
    }

    public void SetVariableHandler(string _key, string _value)
    {
        int _resultSA;
        // Text that is not an integer is dropped and the model is left unchanged.
        if (int.TryParse(_value, out _resultSA) == false)
        {
            return;
        }

        //Update the variable model
        m_currentModel.SetValue(_key, _resultSA, false);
    }

    public void SetItemHandler(string _key, string _value)
    {
        // Any casing of none, e.g. None or the NONE shown in the row, calls Take for the item.
        if (_value.Equals("none", System.StringComparison.InvariantCultureIgnoreCase) == true)
        {
            m_currentModel.Take(_key);
            return;
        }

        // Names the model does not know as a character are ignored, leaving ownership unchanged.
        if (m_currentModel.HasCharacter(_value) == false)
        {
            return;
        }

        //Update the variable model
        m_currentModel.Give(_key, _value);
    }

    public void IncreaseCurrentEpisode()
    {
        // There is no upper bound, and with no scene filter only the episode part is used.
        ++m_currentEpisode;
        m_currentEpisodeFilter.text = m_currentEpisode.ToString();
        if (m_currentScene <= 0)
        {
            ShowEntriesForEpisode(m_currentEpisode);
        }
        else
        {
            ShowEntriesForEpiScene(m_currentEpisode, m_currentScene);
        }
    }

    public void DecreaseCurrentEpisode()
    {
        // Clamped at 0, which drops the episode part: going from 1 to 0 with scene 5 calls
        // ShowEntriesForEpiScene(0, 5), which filters by S05_.
        --m_currentEpisode;
        if (m_currentEpisode < 0)
        {
            m_currentEpisode = 0;
        }
        m_currentEpisodeFilter.text = m_currentEpisode.ToString();
        if (m_currentScene <= 0)
        {
            ShowEntriesForEpisode(m_currentEpisode);
        }
        else
        {
            ShowEntriesForEpiScene(m_currentEpisode, m_currentScene);
        }
    }

    public void IncreaseCurrentScene()
    {
        ++m_currentScene;
        // D2 pads the display, e.g. 5 shows as 05.
        m_currentSceneFilter.text = m_currentScene.ToString("D2");
        if (m_currentEpisode <= 0)
        {
            ShowEntriesForScene(m_currentScene);
        }
        else
        {
            ShowEntriesForEpiScene(m_currentEpisode, m_currentScene);
        }
    }

    public void DecreaseCurrentScene()
    {
        --m_currentScene;
        if (m_currentScene < 0)
        {
            m_currentScene = 0;
        }
        m_currentSceneFilter.text = m_currentScene.ToString("D2");
        if (m_currentEpisode <= 0)
        {
            ShowEntriesForScene(m_currentScene);
        }
        else
        {
            ShowEntriesForEpiScene(m_currentEpisode, m_currentScene);
        }
    }

    /// <summary>
    /// Row handle: entry is toggled by the filter, and inputValue receives values from
    /// StateChanged.
    /// </summary>
    public struct DebugDataEntry
    {
        public GameObject entry;
        public T_A243E23D value;
        public T_B8EBF inputValue;
        public DebugDataEntry(GameObject _entry, T_A243E23D _variable, T_B8EBF _inputValue)
        {
            entry = _entry;
            value = _variable;
            inputValue = _inputValue;
        }
    }

    /// <summary>
    /// Pooled timeline row whose highlight alpha marks timelines that modify the main character.
    /// </summary>
    public struct DebugTimelineDisplay
    {
        public GameObject entry;
        public T_A243E23D name;
        public T_A243E23D currentTime;
        public UISprite highlight;
        public DebugTimelineDisplay(GameObject _entry, T_A243E23D _name, T_A243E23D _currentTime, UISprite _highlight)
        {
            entry = _entry;
            name = _name;
            currentTime = _currentTime;
            highlight = _highlight;
        }
    }
}
