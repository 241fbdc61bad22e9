/*
 * Keeps a scene-graph node and a Unity GameObject in step and drives that node from timeline
 * playback. The transform, active state and reflected component properties are cached on the node
 * and pushed onto the object held in Instance whenever either side changes. Registration with the
 * timeline from T_14474339.GetTimeline and with the mode manager makes TimeChanged run on each
 * time step; it notifies events, applies their values, runs type-matched handlers and advances
 * behavior components. Keyed values from several timelines are blended per property through
 * parallel lists: they are reset on the main timeline, accumulated by GetValueFromAvailableBlend,
 * and committed in PostTimeChange.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using _15C6DD6D9;
using _1A25B0A83._163338D28;
using _1A25B0A83;
using _19480244B;
using _7A990C6F;
using _16E58E206;
using _169E4A3E;

namespace _169E4A3E{
/// <summary>
/// The lifecycle overrides (PostCreate, PostLoad, PostLoadLate, UnloadEarly) and the attribute
/// setters extend T_DF4651CC. Each one calls the base version and then falls back to it or adds
/// instance-specific work.
/// </summary>
public class
T_4B84CB26
	: T_DF4651CC 
{
  public static bool
  s_initializing = false;

  /// <summary>
  /// When true, EvaluateEventValues treats every evaluation as the first timeline, so the motion
  /// offsets are zeroed before each apply.
  /// </summary>
  public static bool
  s_forceFullEvaluate = false;

  public static bool
  s_forceFullEvaluateNext = false;
  #region Timeline Support
  #region Static Creation Functions
  // constants for naming scene object properties
  public const string c_rotationPropertyName = "localRotation";
  public const string c_positionPropertyName = "localPosition";
  #endregion

  #region Timeline Data Retrieval Functions
  /// <summary>
  /// Starts at the lowest float value, becomes -1 when motionAnimationData is assigned, and becomes
  /// the current time after each TimeChanged. No stored value equals float.MaxValue, so
  /// UpdatePropertiesAtLastTime always evaluates at this stored time and never at the timeline's
  /// current time.
  /// </summary>
  protected float m_lastEventEvaluationTime = -3.4028235E+38f;
  #endregion
  #endregion

  #region Selectible Object
    #region Private Functions
  /// <summary>
  /// Rejects NaN and both infinities; every finite value passes, including zero and negative
  /// numbers.
  /// </summary>
  private bool IsValidFloat( float value ) {
    return !float.IsNaN( value ) && !float.IsInfinity( value );
  }

  /// <summary>
  /// A single bad component fails the whole vector, and the setters then replace the whole value,
  /// not just that component.
  /// </summary>
  private bool IsValidVector( Vector3 value ) {
    return IsValidFloat( value.x ) && IsValidFloat( value.y ) && IsValidFloat( value.z );
  }

  /// <summary>
  /// Only finiteness is checked, not unit length, so a quaternion such as (0,0,0,0) passes.
  /// </summary>
  private bool IsValidQuaternion( Quaternion value ) {
    return IsValidFloat( value.w ) && IsValidFloat( value.x ) && IsValidFloat( value.y ) && IsValidFloat( value.z );
  }
  #endregion
  #endregion
  #region Runtime Data

  private const string c_invalidQuaternionMessage = " value contained invalid Quaternion (NaN or infinity) - value reset to identity";

  private const string c_invalidVector3Message = " value contained invalid Vector3 (NaN or infinity) - value reset to 0/0/0";

  /// <summary>
  /// Supplies the position and rotation tracks that the IsMotionData...PresentBeforeTime queries
  /// inspect.
  /// </summary>
  private _19480244B.T_BB045EEF m_motionAnimationData;

  private Vector3 m_storedPosition;

  private Quaternion m_storedRotation;

  private GameObject m_instance;

  /// <summary>
  /// Guards the parameterless register/unregister pair so each runs once. It is also set true when
  /// ShouldRegisterForTimeChanged returns false, so later calls return early without registering.
  /// </summary>
  private bool m_registeredForTimeChange = false;

  /// <summary>
  /// Backing field for Enabled. While false, TimeChanged and PostTimeChange return immediately.
  /// </summary>
  private bool m_enabled;

  /// <summary>
  /// Created lazily. Keys are event types, and a lookup also collects the handlers registered for
  /// any base class of the event's type.
  /// </summary>
  private Dictionary<Type, List<EventHandler>> m_eventHandlersPerType = null;

  /// <summary>
  /// Zeroed by EvaluateEventValues whenever an evaluation counts as the first timeline, before
  /// EventValueApplier receives this object.
  /// </summary>
  public UnityEngine.Vector3 m_motionLocalPosition = UnityEngine.Vector3.zero;

  /// <summary>
  /// Stored as a Vector3 rather than a Quaternion. It is reset together with m_motionLocalPosition.
  /// </summary>
  public UnityEngine.Vector3 m_motionLocalRotation = UnityEngine.Vector3.zero;

  /// <summary>
  /// When set, SetupSunShaftsCaster runs on every Instance assignment, including assignment to
  /// null.
  /// </summary>
  public _15C6DD6D9.T_23E75CD1 m_sunShaftsCasterLocation;

  /// <summary>
  /// Names of properties that already got a blended value since the last reset. A name is appended
  /// on every call made while not skipping, so it can appear many times until
  /// ResetRemainingKeyWeightPerProperty clears the list.
  /// </summary>
  public System.Collections.Generic.List<string> m_propertiesModifiedThisFrame = new System.Collections.Generic.List<string>();

  /// <summary>
  /// Maps a property name to its slot in the three parallel lists below. Slots are only appended,
  /// so an index stays valid for the life of the object.
  /// </summary>
  public System.Collections.Generic.Dictionary<string, int> m_propertyKeyIndex = new System.Collections.Generic.Dictionary<string, int>();

  /// <summary>
  /// Share of weight still available to later timelines for each slot. A new slot starts at 1, a
  /// reset sets it back to 1, and each commit subtracts the used weight and clamps the result to
  /// 0..1.
  /// </summary>
  public System.Collections.Generic.List<float> m_remainingKeyWeightPerProperty = new System.Collections.Generic.List<float>();

  /// <summary>
  /// Running blended value per slot. The next key for the same property in the same pass is added
  /// onto it, and the result is written back.
  /// </summary>
  public System.Collections.Generic.List<_169E4A3E._157877B0D.T_9A08F5D2.T_F0F4282F> m_priorValuePerProperty = new System.Collections.Generic.List<_169E4A3E._157877B0D.T_9A08F5D2.T_F0F4282F>();

  /// <summary>
  /// Largest effective weight applied to each slot since the last commit. It becomes the amount
  /// subtracted from the remaining weight, then drops back to 0.
  /// </summary>
  public System.Collections.Generic.List<float> m_usedTimelineKeyWeightPerProperty = new System.Collections.Generic.List<float>();

  /// <summary>
  /// Cache keyed by class name. A null lookup result is cached too, so a missing component is not
  /// searched for again until Instance changes to a different object.
  /// </summary>
  private System.Collections.Generic.Dictionary<string, Component> m_componentCache = new System.Collections.Generic.Dictionary<string, Component>();

  /// <summary>
  /// Saved by TimeChanged so that UpdatePropertiesAtLastTime can repeat the evaluation without a
  /// fresh timeline callback.
  /// </summary>
  private T_156BDACC.TimelineInfo m_lastTimelineInfo;

  /// <summary>
  /// Filled once by the static constructor. PropertyChanged uses it to re-apply instance state for
  /// the names it contains.
  /// </summary>
  private static Dictionary<string, SOPropSetFunc> s_simpleGetSetAccessors;

  /// <summary>
  /// A snapshot array that goes stale when behaviors are added. It is refreshed by
  /// ApplyInstanceSettings and UpdateBehaviorComponents, and rebuilt by
  /// UpdateBehaviorComponentsTime when null.
  /// </summary>
  private T_C96F59DF[] m_customBehaviorComponents;

  /// <summary>
  /// Behaviors requested while there was no Instance. SetupBehaviorComponents replays them later,
  /// and the list is never cleared.
  /// </summary>
  private List<T_DFD666E2> m_allBehaviorsThatNeedToBeAdded;

  private bool m_debugMode;

  /// <summary>
  /// Reused buffer for GetComponentsInChildren in FindBehaviorAndDisableOthers. Unity clears and
  /// refills it on each call.
  /// </summary>
  private List<T_C96F59DF> m_allChildrenCustomBehaviorComponents = new List<T_C96F59DF>();

  /// <summary>
  /// The cached transform values below are kept even without an instance, so ApplyInstanceSettings
  /// can restore them onto a new or re-instantiated GameObject.
  /// </summary>
  private Vector3 m_localPosition = Vector3.zero;

  private Quaternion m_localRotation = Quaternion.identity;

  private Vector3 m_localScale = Vector3.one;

  /// <summary>
  /// The node's own active flag. Enable combines it with Enabled, while this property's setter
  /// applies it alone.
  /// </summary>
  private bool m_active = true;

  private bool m_gizmoVisible = true;

  private bool m_debugObjectVisible = true;

  #region SceneObject
        /// <summary>
        /// Assigning null is allowed and still raises the event and runs the sun-shafts setup.
        /// </summary>
        public UnityEngine.GameObject Instance
        {
            get { return m_instance; }
            set {
                // The cache is cleared only when a different object is assigned, so reassigning
                // the same object keeps the cached components.
                if (m_instance != value) {
                    m_componentCache.Clear();
                }

                m_instance = value;

                // Raised on every assignment, including null and the same object. PostLoadLate
                // subscribes UpdateBehaviorComponents here.
                if (InstanceChangedEvent != null)
                    InstanceChangedEvent.Invoke();

                if( Instance != null )
                {
                // The base LivesInActiveScene returns false, so unless a subclass overrides it,
                // each non-null instance is handed to MoveObjectToEntryScene.
                if (false == LivesInActiveScene())
                    T_A6E913D1.MoveObjectToEntryScene(Instance, true);
                }
                if (m_sunShaftsCasterLocation != null)
                {
                    m_sunShaftsCasterLocation.SetupSunShaftsCaster();
                }
            }
        }
        public event Action InstanceChangedEvent;

    /// <summary>
    /// A subclass returning false makes the parameterless RegisterForTimeChange mark itself
    /// registered without subscribing.
    /// </summary>
    public virtual bool ShouldRegisterForTimeChanged() {
        return true;
    }

    /// <summary>
    /// Assigning the property does not itself re-evaluate. Calling
    /// PropertyChanged("motionAnimationData") reaches UpdatePropertiesAtLastTime through the
    /// accessor table.
    /// </summary>
    public _19480244B.T_BB045EEF motionAnimationData {
      get { return m_motionAnimationData; }
      set {
        m_motionAnimationData = value;
        // With -1 stored, a following UpdatePropertiesAtLastTime calls EvaluateEventValues with
        // override time -1. Because -1 is not float.MaxValue, events are evaluated at time -1
        // until the next TimeChanged stores a real time.
        m_lastEventEvaluationTime = -1.0f;
      }
    }

    /// <summary>
    /// Non-finite input is replaced with zero and a warning is logged. The cleaned value is kept
    /// even without an instance.
    /// </summary>
    public Vector3 localPosition{
      get { return m_localPosition; }
      set {
        m_localPosition = value;
        if( !IsValidVector( m_localPosition ) ) {
          m_localPosition = Vector3.zero;
          T_EF48DC26.WarningMsg( "SceneObject.localPosition.set -  value contained invalid Vector3 (NaN or infinity) - value reset to 0/0/0" );
        }

        if( Instance != null ) {
          Instance.transform.localPosition = m_localPosition;
        }
      }
    }

    /// <summary>
    /// Non-finite input becomes identity. The stored value then goes to the instance, if one
    /// exists.
    /// </summary>
    public Quaternion localRotation{
      get { return m_localRotation; }
      set {
        m_localRotation = value;
        if( !IsValidQuaternion( m_localRotation ) ) {
          m_localRotation = Quaternion.identity;
          T_EF48DC26.WarningMsg( "SceneObject.m_internalLocalRotation.set -  value contained invalid Quaternion (NaN or infinity) - value reset to identity" );
        }

        if( Instance != null ) {
          Instance.transform.localRotation = m_localRotation;
        }
      }
    }

    /// <summary>
    /// Non-finite input becomes (1,1,1), not zero, so the object keeps its unit size.
    /// </summary>
    public Vector3 localScale{
      get { return m_localScale; }
      set {
          m_localScale = value;
        if( !IsValidVector( m_localScale ) ) {
            m_localScale = new Vector3( 1.0f, 1.0f, 1.0f );
          T_EF48DC26.WarningMsg( "SceneObject.localScale.set -  value contained invalid Vector3 (NaN or infinity) - value reset to 0/0/0" );
        }

        if( Instance != null ) {
            Instance.transform.localScale = m_localScale;
        }
      }
    }

    public int layer { get; set; }

    /// <summary>
    /// Acts only on an actual change, and passes m_active alone to SetInstanceActive, ignoring
    /// Enabled.
    /// </summary>
    public bool active {
      get { return m_active; }
      set 
        {
            if (m_active != value)
            {
                m_active = value;
            SetInstanceActive( m_active );
            }
        }
    }

    public bool gizmoVisible {
      get { return m_gizmoVisible; }
      set { m_gizmoVisible = value; }
    }

    public bool debugObjectVisible {
      get { return m_debugObjectVisible; }
      set { m_debugObjectVisible = value; }
    }
        /// <summary>
        /// The event tracks of this scene object
        /// </summary>
        public List<T_C89750F> eventTracks { get; set; }

    /// <summary>
    /// Property name to a T_8EA9939C entry carrying the component class name, property name and
    /// value. SetupExtraProperties creates an empty dictionary when it is null.
    /// </summary>
    public Dictionary<string, T_8EA9939C> keyablePropertiesValues{ get; set; }

        /// <summary>
        /// The list of events that run as part of this scene object.
        /// </summary>
        public List<T_198FE454> timelineEvents {
            // Resolved against the current mode on every read, so results differ across modes. The
            // setter discards its value.
            get { return GetTimelineEventsForMode(T_A6E913D1.Instance.m_graphManager.GetCurrentMode<T_F53DDC15>()); }
            set { }
        }

        //Gets list of timeline events for THIS specific scene object for specified mode, more than likely current mode
        public List<T_198FE454> GetTimelineEventsForMode(T_F53DDC15 timelineMode)
        {
            //safety
            if(timelineMode == null || timelineMode.timelineEventsPerSceneObject == null)
                return null;

            // Returns null when this object has no list registered in that mode.
            if (timelineMode.timelineEventsPerSceneObject.ContainsKey(this))
                return timelineMode.timelineEventsPerSceneObject[this];

            return null;
        }

    /// <summary>
    /// Forwards to the name/value/index SetAttribute overload, giving subclasses one point to
    /// intercept keyed updates.
    /// </summary>
    public virtual void UpdateKeyedAttribute( string propertyName, object value, int index ) {
      SetAttribute(propertyName, value, index);
    }
    #endregion
      // This handles properties that have corresponding instances in the game.
      static T_4B84CB26() {
        // Only two property names get extra handling. Any other name just reaches
        // base.PropertyChanged.
        s_simpleGetSetAccessors = new Dictionary<string, SOPropSetFunc>();
        // Re-applies the stored active flag to the instance.
        s_simpleGetSetAccessors.Add( "active", (SOPropSetFunc)ApplyActiveAccessor );
        // Re-evaluates timeline events at the last evaluated time.
        s_simpleGetSetAccessors.Add( "motionAnimationData", (SOPropSetFunc)ApplyMotionAnimationDataAccessor );
      }

      private static void
      ApplyActiveAccessor( T_4B84CB26 i )
      {
          i.SetInstanceActive(i.active);
      }

      private static void
      ApplyMotionAnimationDataAccessor( T_4B84CB26 i )
      {
          i.UpdatePropertiesAtLastTime();
      }

      /// <summary>
      /// The base handler runs first; then any matching accessor runs with this object.
      /// </summary>
      public override void
      PropertyChanged( string propertyName ) {
      base.PropertyChanged( propertyName );
      SOPropSetFunc func = null;
      if( s_simpleGetSetAccessors.TryGetValue( propertyName, out func ) ) {
        func( this );
      }
    }

    /// <summary>
    /// Enable(false) runs first, deactivating and cascading to children, but only if the node was
    /// enabled. The back-reference on the instantiator is cleared before Destroy so the component
    /// no longer points here.
    /// </summary>
    public override void UnloadEarly() {
      Enable( false );
      base.UnloadEarly();
      if( Instance != null )
      {
          var instantiator = Instance.GetComponent<T_8AE4D881>();
          if (instantiator != null)
          {
              instantiator.SceneObject = null;
          }
          GameObject.Destroy( Instance );
      }
      // Enable(false) passes a null timeline, and the timeline-taking overloads do nothing with
      // null, so these parameterless calls are what actually detach from the default timeline.
      UnregisterForPostTimeChange();
      UnregisterForTimeChange();
      UnregisterForModeChanges();

      if( eventTracks != null ) {
        for( int i = 0; i < eventTracks.Count; ++i )
        {
          eventTracks[i].UnloadEarly();
        }
      }
    }

    /// <summary>
    /// The owning project is resolved before the tracks run PostCreate and receive it. InitEnabled
    /// then marks the whole subtree enabled without registering anything, and the two calls below
    /// do the registering.
    /// </summary>
    public override void
    PostCreate() {
      base.PostCreate();
      m_owningProject = GetOwningProject();
      if( eventTracks != null ) {
        for( int i = 0; i < eventTracks.Count; ++i )
        {
          T_C89750F e = eventTracks[i];
          e.PostCreate();
          e.m_owningProject = m_owningProject;
        }
      }
      InitEnabled( true );
      RegisterForTimeChange();

      RegisterForPostTimeChange();
    }

    /// <summary>
    /// Same sequence as PostCreate but without InitEnabled, so Enabled keeps whatever value it had
    /// when loaded.
    /// </summary>
    public override void
    PostLoad( Transform parentTransform ) {
      base.PostLoad( parentTransform );
      m_owningProject = GetOwningProject();
      if( eventTracks != null ) {
        for( int i = 0; i < eventTracks.Count; ++i )
        {
          T_C89750F e = eventTracks[i];
          // need to post load to assets in tracks
          e.PostLoad( parentTransform );
          e.m_owningProject = m_owningProject;
        }
      }
      RegisterForTimeChange();

      RegisterForPostTimeChange();
    }

    /// <summary>
    /// The RegisterForTimeChange call is guarded by m_registeredForTimeChange, so it does nothing
    /// if PostLoad already registered.
    /// </summary>
    public override void PostLoadLate() {
      base.PostLoadLate();
      if( eventTracks != null ) {
        for( int i = 0; i < eventTracks.Count; ++i )
        {
          T_C89750F e = eventTracks[i];
          // need to post load to assets in tracks
          e.PostLoadLate();
          e.m_owningProject = m_owningProject;
        }
      }
      RegisterForTimeChange();

      // Each call to PostLoadLate adds one more subscription.
      InstanceChangedEvent += new Action(UpdateBehaviorComponents);
    }

    protected virtual bool LivesInActiveScene()
    {
        return false;
    }

    /// <summary>
    /// Returns the node's own project when set. Otherwise it walks up the parents and takes the
    /// first non-null project, or null at the root. For example, if this node and its parent have
    /// none and the grandparent has P, the loop stops there with p = P.
    /// </summary>
    private T_C03E2C0 GetOwningProject() {
      T_C03E2C0 p = null;
      p = m_owningProject;
      for( T_C03E2C0 q = this.parent; ( p == null ) && ( q != null ); p = q.m_owningProject, q = q.parent ) {
      }
      return p;
    }

    /// <summary>
    /// The explicit-timeline overloads are used by Enable. They do nothing for a null timeline and
    /// do not touch m_registeredForTimeChange.
    /// </summary>
    private void RegisterForPostTimeChange( T_156BDACC timeline ) {
      if( UsesPostTimeChange && timeline != null ) {
        timeline.RegisterForPostTimeChange( PostTimeChange );
      }
    }

    /// <summary>
    /// Subscribes only to the default timeline returned by GetTimeline(null). If no timeline exists
    /// yet, nothing happens.
    /// </summary>
    private void RegisterForPostTimeChange() {
      if( UsesPostTimeChange ) {
        T_156BDACC t = T_14474339.GetTimeline( null );
        if( t != null ) {
          t.RegisterForPostTimeChange( PostTimeChange );
        }
      }
    }

    private void UnregisterForPostTimeChange( T_156BDACC timeline ) {
      if( UsesPostTimeChange && timeline != null ) {
        timeline.UnregisterForPostTimeChange( PostTimeChange );
      }
    }

    private void UnregisterForPostTimeChange() {
      if( UsesPostTimeChange ) {
        T_156BDACC t = T_14474339.GetTimeline( null );
        if( t != null ) {
          t.UnregisterForPostTimeChange( PostTimeChange );
        }
      }
    }

    /// <summary>
    /// Not guarded by the flag, so repeated calls with the same timeline repeat the registration
    /// calls.
    /// </summary>
    private void RegisterForTimeChange( T_156BDACC timeline ) {
      if( timeline != null ) {
        timeline.RegisterForTimeChange( TimeChanged, this );
        if( UsesLateTimeChange ) {
          timeline.RegisterForLateTimeChange( LateTimeChanged );
        }
      }
    }

    /// <summary>
    /// If no timeline exists yet, the flag stays false, so a later call from PostLoad, PostLoadLate
    /// or CreateEmptyInstance tries again.
    /// </summary>
    private void RegisterForTimeChange() {
      if( m_registeredForTimeChange ) {
        return;
      }
      if ( ShouldRegisterForTimeChanged() == false ) {
        m_registeredForTimeChange = true;
        return;
      }
      T_156BDACC t = T_14474339.GetTimeline( null );
      if( t != null ) {
        t.RegisterForTimeChange( TimeChanged, this );
        if( UsesLateTimeChange ) {
          t.RegisterForLateTimeChange( LateTimeChanged );
        }
        m_registeredForTimeChange = true;
      } else {
        m_registeredForTimeChange = false;
      }
    }

    private void UnregisterForTimeChange( T_156BDACC timeline ) {
      if( timeline != null ) {
        timeline.UnregisterForTimeChange( TimeChanged, this );
        if( UsesLateTimeChange ) {
          timeline.UnregisterForLateTimeChange( LateTimeChanged );
        }
      }
    }

    /// <summary>
    /// The flag is cleared even when no timeline is found, so a later RegisterForTimeChange will
    /// subscribe again.
    /// </summary>
    private void UnregisterForTimeChange() {
      if( false == m_registeredForTimeChange ) {
        return;
      }
      T_156BDACC t = T_14474339.GetTimeline( null );
      if( t != null ) {
        t.UnregisterForTimeChange( TimeChanged, this );
        if( UsesLateTimeChange ) {
          t.UnregisterForLateTimeChange( LateTimeChanged );
        }
      }
      m_registeredForTimeChange = false;
    }

    /// <summary>
    /// Called from Enable(true). InitEnabled does not call it, so objects enabled through
    /// PostCreate receive no mode callbacks until Enable runs.
    /// </summary>
    private void RegisterForModeChanges() {
      T_A6E913D1.Instance.m_gameModeManager.RegisterOnModeChanged( ModeChanged );
      T_A6E913D1.Instance.m_gameModeManager.RegisterOnModeReEnter( ModeReenter );
    }

    private void UnregisterForModeChanges() {
      T_A6E913D1.Instance.m_gameModeManager.UnregisterOnModeChanged( ModeChanged );
      T_A6E913D1.Instance.m_gameModeManager.UnregisterOnModeReEnter( ModeReenter );
    }

    /// <summary>
    /// The value must stay the same between registering and unregistering; otherwise the matching
    /// unregister call is skipped.
    /// </summary>
    protected virtual bool UsesPostTimeChange {
      get { return true; }
    }

    protected virtual bool UsesLateTimeChange {
      get { return false; }
    }

    /// <summary>
    /// Runs after a time change has been applied. It turns this pass's used key weight into the
    /// reduced remaining weight seen by later timelines.
    /// </summary>
    public virtual void PostTimeChange( T_156BDACC.TimelineInfo timelineInfo )
    {
      if (Enabled == false) return;

      CommitRemainingKeyWeightPerProperty();
    }

    public virtual void Selected() {
    }

    public virtual void Unselected() {
    }

    /// <summary>
    /// Names the object after nodeName, pushes the cached settings onto it, and then tries the
    /// guarded time registration.
    /// </summary>
    protected void CreateEmptyInstance() {
      Instance = new GameObject( nodeName );
      ApplyInstanceSettings();
      RegisterForTimeChange();
    }

    /// <summary>
    /// Only the two data types checked below do anything; any other data leaves Instance as it is.
    /// </summary>
    protected void CreateInstantiated( T_DF4651CC data ) {
      if( data is _19480244B.T_E1C2C083 ) {
        _19480244B.T_E1C2C083 prefabData = data as _19480244B.T_E1C2C083;
        if( ( prefabData != null ) && ( prefabData.m_prefabAsset != null ) && ( prefabData.m_prefabAsset.m_asset != null ) ) {
          // A prefab without a usable asset passes null, which destroys any current instance and
          // leaves Instance null.
          CreateInstantiated( prefabData.m_prefabAsset.m_asset as UnityEngine.GameObject );
        } else {
          UnityEngine.GameObject nullGameObject = null;
          CreateInstantiated( nullGameObject );
        }
      } else if( data is _19480244B.T_E5431E8F ) {
        _19480244B.T_E5431E8F locationData = data as _19480244B.T_E5431E8F;
        if( ( locationData != null ) && ( locationData.m_sceneAsset != null ) ) {
          // Scenes are matched by the bundle name without directory or extension; for example,
          // "dir/Name.ext" matches the loaded scene named "Name". Only the first matching scene is
          // used, and the current instance is not destroyed first.
          string unityScene = System.IO.Path.GetFileNameWithoutExtension( locationData.m_sceneAsset.m_bundleGuidName );
          for( int i = 0; i < UnityEngine.SceneManagement.SceneManager.sceneCount; ++i ) {
            UnityEngine.SceneManagement.Scene unityScene_i = UnityEngine.SceneManagement.SceneManager.GetSceneAt( i );
            if( unityScene_i.name == unityScene ) {
              UnityEngine.GameObject[] gos = unityScene_i.GetRootGameObjects();
              if( gos.Length == 1 ) {
                Instance = gos[0];
                ApplyInstanceSettings();
              } else {
                T_EF48DC26.Msg( "Error in SceneObject.CreateInstantiated - tried to instantiate a location instance scene, but the scene did not contain exactly one root GameObject." );
              }
              break;
            }
          }
        }
      }
    }

    /// <summary>
    /// The old instance is destroyed and nulled before cloning. That null assignment clears the
    /// component cache and raises InstanceChangedEvent once more.
    /// </summary>
    protected void CreateInstantiated( UnityEngine.GameObject prefab ) {
      if( Instance != null ) {
        UnityEngine.GameObject.Destroy( Instance );
        Instance = null;
      }
      if( prefab != null ) {
        Instance = UnityEngine.GameObject.Instantiate( prefab ) as UnityEngine.GameObject;
        ApplyInstanceSettings();
      }
    }

    /// <summary>
    /// Pushes the cached transform and active flag onto the instance, links the instance back to
    /// this node, snapshots the behavior components, and applies the extra keyable properties, in
    /// that order.
    /// </summary>
    private void ApplyInstanceSettings() {

      if (Instance != null) {
        Instance.transform.localPosition = localPosition;
        Instance.transform.localScale = localScale;

        Instance.transform.localRotation = localRotation;
        // Uses the node's active flag only; Enable later applies Enabled && active.
        Instance.SetActive(active);

        T_8AE4D881 instantiator = Instance.GetComponent<T_8AE4D881>();
        // Adds the back-link component if the object lacks one, so the object can always reach
        // this node.
        if (instantiator == null) {
          instantiator = Instance.AddComponent<T_8AE4D881>();
        }
        if (instantiator != null) {
          instantiator.SceneObject = this;
        }

        m_customBehaviorComponents = Instance.GetComponentsInChildren<T_C96F59DF>();

        SetupExtraProperties();
      }
    }

        /// <summary>
        /// Makes sure the mode has a list for this object before adding to it. The event is added
        /// to timelineEvent.mode's list, or to the current mode's list when it has no mode.
        /// </summary>
        public void AddEvent(T_198FE454 timelineEvent) {
            // When the event has no mode, it goes into the current mode's list. If that list is
            // also null, the event is not stored anywhere.
            if (timelineEvent.mode != null && timelineEvent.mode.timelineEventsPerSceneObject != null && !timelineEvent.mode.timelineEventsPerSceneObject.ContainsKey(this))
                timelineEvent.mode.timelineEventsPerSceneObject.Add(this, new List<T_198FE454>());

            if (timelineEvent.mode != null && timelineEvent.mode.timelineEventsPerSceneObject != null)
                timelineEvent.mode.timelineEventsPerSceneObject[this].Add(timelineEvent);
            else if (timelineEvents != null)
                timelineEvents.Add(timelineEvent);
        }

    /// <summary>
    /// Looks only in the current mode's list, so an event stored under another mode is reported as
    /// missing. A found event is unloaded before it is removed.
    /// </summary>
    public void RemoveEvent(T_198FE454 timelineEvent) {
      if( ( timelineEvents == null ) || !timelineEvents.Contains( timelineEvent ) ) {
        T_EF48DC26.ErrorMsg( "Error, trying to remove timeline event from object that doesn't contain it " + FullPathName );
        return;
      }
      timelineEvent.Unload();
      timelineEvents.Remove( timelineEvent );
      timelineEvent = null;
    }

        /// <summary>
        /// The track receives the node's current project, which can still be null before PostCreate
        /// or PostLoad.
        /// </summary>
        public T_C89750F AddTrack( T_C89750F track ) {
            if ( eventTracks == null )
            {
                eventTracks = new List<T_C89750F>();
            }
      eventTracks.Add( track );
      track.m_owningProject = m_owningProject;
      return track;
    }

    /// <summary>
    /// Missing tracks and a null list are ignored.
    /// </summary>
    public void RemoveTrack( T_C89750F track ) {
      if( eventTracks == null )
          return;

      eventTracks.Remove( track );
    }

    /// <summary>
    /// The bound editor is told on every assignment, even when the value does not change.
    /// </summary>
    public bool Enabled {
      get { return m_enabled; }
      set
      {
          m_enabled = value;

      if( m_boundEditor != null )
      {
        m_boundEditor.Enable( m_enabled );
      }
      }
    }

    /// <summary>
    /// Subclasses may override this to add behavior around activation. The base version does
    /// nothing without an instance.
    /// </summary>
    protected virtual void SetInstanceActive( bool isActive )
    {
        if( Instance != null )
        {
            Instance.SetActive(isActive);
        }
    }

    /// <summary>
    /// Runs when the state changes or when a timeline is given, so passing a timeline re-registers
    /// an already enabled node on it. Registrations made here use only the given timeline, because
    /// a null timeline makes those overloads do nothing.
    /// </summary>
    public virtual void Enable( bool enable, T_156BDACC timeline = null ) {
      if( ( Enabled != enable ) || ( timeline != null ) ) {
        Enabled = enable;
        // The instance stays active only when both the node is enabled and its own active flag is
        // set.
        SetInstanceActive(Enabled && active);
        if( Enabled ) {
          RegisterForTimeChange( timeline );
          RegisterForPostTimeChange( timeline );
          RegisterForModeChanges();
        } else {
          UnregisterForTimeChange( timeline );
          UnregisterForPostTimeChange( timeline );
          UnregisterForModeChanges();
        }
        // Children receive a null timeline, so each one acts only if its own Enabled differs.
        // Child nodes that are not scene objects are searched only when they are T_878B0075
        // groups.
        if( this.m_children != null ) {
          for( int i = 0; i < this.m_children.Count; i++ ) {
            T_4B84CB26 childSceneObject = this.m_children[ i ] as T_4B84CB26;
            if( childSceneObject != null ) {
              childSceneObject.Enable( enable, null );
            }
            else
            {
              EnableObjectGroup( enable, this.m_children[ i ] );
            }
          }
        }
      }
    }

    /// <summary>
    /// Descends through nested groups to reach scene objects. Any other node type is skipped along
    /// with its subtree.
    /// </summary>
    public static void
    EnableObjectGroup( bool enable, T_C03E2C0 node ) {
      T_878B0075 objectGroup = node as T_878B0075;
      if( objectGroup != null && objectGroup.m_children != null ) {
        for( int i = 0; i < objectGroup.m_children.Count; i++ ) {
          T_4B84CB26 childSceneObject = objectGroup.m_children[ i ] as T_4B84CB26;
          if( childSceneObject != null ) {
            childSceneObject.Enable( enable, null );
          }
          else
          {
            EnableObjectGroup( enable, objectGroup.m_children[ i ] );
          }
        }
      }
    }

    /// <summary>
    /// Empty hooks that receive the mode-manager callbacks after Enable(true) has registered them.
    /// </summary>
    public virtual void ModeChanged( eGameMode oldMode, eGameMode newMode ) {
    }

    public virtual void ModeReenter( eGameMode mode ) {
    }

    /// <summary>
    /// Sets Enabled across the subtree only, with no timeline or mode registration and no change to
    /// instance activity.
    /// </summary>
    public void InitEnabled( bool enabled ) {
      Enabled = enabled;
      if( this.m_children != null ) {
        for( int i = 0; i < this.m_children.Count; i++ ) {
          T_4B84CB26 childSceneObject = this.m_children[ i ] as T_4B84CB26;
          if( childSceneObject != null ) {
            childSceneObject.InitEnabled( enabled );
          }
          else
          {
            InitEnabledObjectGroup( enabled, this.m_children[ i ] );
          }
        }
      }
    }

    /// <summary>
    /// Mirrors EnableObjectGroup but applies InitEnabled to the scene objects it finds.
    /// </summary>
    private static void InitEnabledObjectGroup( bool enabled, T_C03E2C0 node ) {
      T_878B0075 objectGroup = node as T_878B0075;
      if( objectGroup != null && objectGroup.m_children != null ) {
        for( int i = 0; i < objectGroup.m_children.Count; i++ ) {
          T_4B84CB26 childSceneObject = objectGroup.m_children[ i ] as T_4B84CB26;
          if( childSceneObject != null ) {
            childSceneObject.InitEnabled( enabled );
          }
          else
          {
            InitEnabledObjectGroup( enabled, objectGroup.m_children[ i ] );
          }
        }
      }
    }
    #endregion

    #region Renderable Object

    /// <summary>
    /// Weights reset only on the main timeline or while traversal skipping, so other timelines'
    /// keys build on what the main pass left. Events see the new time before their values are
    /// applied. The time and info are stored last for UpdatePropertiesAtLastTime.
    /// </summary>
    public virtual void TimeChanged( T_156BDACC.TimelineInfo timelineInfo ){

    if( Enabled == false )
        return;

      if (timelineInfo.IsMainTimeline() || T_A6E913D1.Instance.m_graphManager.TraversalSkipping)
      {
          ResetRemainingKeyWeightPerProperty();
      }
            NotifyEventsTimeChanged(timelineInfo);
            EvaluateEventValues(timelineInfo);
            DispatchEventHandlers(timelineInfo);
            UpdateBehaviorComponentsTime(timelineInfo);
            m_lastEventEvaluationTime = timelineInfo.CurrentTime;
            m_lastTimelineInfo = timelineInfo;
    }

    public virtual void LateTimeChanged( T_156BDACC.TimelineInfo timelineInfo ){
    }


    /// <summary>
    /// Scales a keyed value by this timeline's weight times the property's remaining weight and
    /// adds it to what earlier keys produced this pass. Example: values 10 and 20 at weights 0.6
    /// and 0.4 with remaining weight 1 give 6, then 8+6=14. Used weight stays max(0.6,0.4)=0.6, so
    /// the commit leaves 0.4 for later timelines.
    /// </summary>
    public virtual void GetValueFromAvailableBlend(float weight, _169E4A3E._157877B0D.T_9A08F5D2 keyedProperty, ref _169E4A3E._157877B0D.T_9A08F5D2.T_F0F4282F  value)
    {
    Type progType = keyedProperty.GetType();

    int propertyKeyIndex = -1;

    // For a known property, the remaining share scales the weight, and the largest scaled weight
    // is kept for the next commit.
    if (m_propertyKeyIndex.TryGetValue(keyedProperty.property, out propertyKeyIndex))
    {
      weight  *= m_remainingKeyWeightPerProperty[propertyKeyIndex];
      m_usedTimelineKeyWeightPerProperty[propertyKeyIndex] = Mathf.Max(m_usedTimelineKeyWeightPerProperty[propertyKeyIndex], weight);
    }
    else
    {
        // A new property gets a slot at the end of every parallel list. Its used weight is the raw
        // weight, taken before clamping.
        m_propertyKeyIndex.Add(keyedProperty.property, m_remainingKeyWeightPerProperty.Count);
        propertyKeyIndex = m_remainingKeyWeightPerProperty.Count;
        m_remainingKeyWeightPerProperty.Add(1.0f);
        m_usedTimelineKeyWeightPerProperty.Add(weight);
        m_priorValuePerProperty.Add(new _169E4A3E._157877B0D.T_9A08F5D2.T_F0F4282F());
    }

    // Clamped to 0..1 after the used weight is recorded. When traversal skipping is on, the key is
    // applied at full weight.
    weight  = Mathf.Clamp01(weight);
    if (T_A6E913D1.Instance.m_graphManager.TraversalSkipping)
        weight = 1;

    if (progType == typeof(_157877B0D.T_A9D5F2ED) || progType == typeof(List<float>))
    {
      for (int i = 0; i < value.m_listFloat.Count; ++i)
      {
        value.m_listFloat[i] *= weight;
      }
      // If the property was already blended this pass, the prior list is added element by element
      // and must be at least as long as the value list. If not, the prior list is replaced by a
      // copy of the value list, either fresh when its length differs or overwritten in place.
      if (m_propertiesModifiedThisFrame.Contains(keyedProperty.property))
      {
        for (int i = 0; i < value.m_listFloat.Count; ++i)
        {
          value.m_listFloat[i] += m_priorValuePerProperty[propertyKeyIndex].m_listFloat[i];
          m_priorValuePerProperty[propertyKeyIndex].m_listFloat[i] = value.m_listFloat[i];
        }
      }
                    else if (m_priorValuePerProperty[propertyKeyIndex].m_listFloat.Count != value.m_listFloat.Count)
                    {
                        m_priorValuePerProperty[propertyKeyIndex].m_listFloat.Clear();
                        for (int i = 0; i < value.m_listFloat.Count; ++i)
                        {
                            m_priorValuePerProperty[propertyKeyIndex].m_listFloat.Add(value.m_listFloat[i]);
                        }
                    }
      else
      {
        for (int i = 0; i < value.m_listFloat.Count; ++i)
        {
          m_priorValuePerProperty[propertyKeyIndex].m_listFloat[i] = value.m_listFloat[i];
        }
      }
    }
    else if (progType == typeof(_157877B0D.T_431E2107) || progType == typeof(Vector3))
    {
      value.m_vector *= weight;
      if (m_propertiesModifiedThisFrame.Contains(keyedProperty.property))
      {
        value.m_vector += m_priorValuePerProperty[propertyKeyIndex].m_vector;
      }
      m_priorValuePerProperty[propertyKeyIndex].m_vector = value.m_vector;
    }
    else if (progType == typeof(_157877B0D.T_B624DE1) || progType == typeof(float))
    {
      value.m_float *= weight;

      if (m_propertiesModifiedThisFrame.Contains(keyedProperty.property))
      {
        value.m_float += m_priorValuePerProperty[propertyKeyIndex].m_float;
      }
      m_priorValuePerProperty[propertyKeyIndex].m_float = value.m_float;
    }
    else if (progType == typeof(_157877B0D.T_C26355D1) || progType == typeof(bool))
    {
      // Booleans don't scale. Below 0.9 the earlier blended value wins; at 0.9 or above, this
      // key's value is kept, so a weight of 0.5 leaves the prior value in place.
      if (weight < 0.9f)
      {
        value.m_bool = m_priorValuePerProperty[propertyKeyIndex].m_bool;
      }

            m_priorValuePerProperty[propertyKeyIndex].m_bool = value.m_bool;
    }
    else if (progType == typeof(_157877B0D.T_97607079) || progType == typeof(Quaternion))
    {
      // Slerp from identity scales the rotation by the weight. Multiplying by the prior then
      // composes rotations instead of adding them.
      value.m_quat = Quaternion.Slerp(Quaternion.identity, value.m_quat, weight);
      if (m_propertiesModifiedThisFrame.Contains(keyedProperty.property))
      {
        value.m_quat *= m_priorValuePerProperty[propertyKeyIndex].m_quat;
      }
      m_priorValuePerProperty[propertyKeyIndex].m_quat = value.m_quat;
    }
    else if (progType == typeof(_157877B0D.T_7AD9DE5C) || progType == typeof(int))
    {
      // Floors after scaling. For example, 5 at weight 0.5 gives 2, and -5 at weight 0.5 gives -3.
      value.m_int = Mathf.FloorToInt(value.m_int * weight);
      if (m_propertiesModifiedThisFrame.Contains(keyedProperty.property))
      {
        value.m_int += m_priorValuePerProperty[propertyKeyIndex].m_int;
      }
      m_priorValuePerProperty[propertyKeyIndex].m_int = value.m_int;
    }
    else if (progType == typeof(_157877B0D.T_2213C725) || progType == typeof(uint))
    {
      // Floors after scaling. The prior is then added as an unsigned value.
      value.m_uint = (uint)Mathf.Floor(value.m_uint * weight);
      if (m_propertiesModifiedThisFrame.Contains(keyedProperty.property))
      {
        value.m_uint += m_priorValuePerProperty[propertyKeyIndex].m_uint;
      }
      m_priorValuePerProperty[propertyKeyIndex].m_uint = value.m_uint;
    }
    else if (progType == typeof(_157877B0D.T_7A74A665) || progType == typeof(Color32))
    {
      // Each channel is floored separately. In the default unchecked context, sums above 255 wrap;
      // for example, 200 plus 100 gives 44.
      value.m_color.r = (byte)Mathf.Floor(value.m_color.r * weight);
      value.m_color.g = (byte)Mathf.Floor(value.m_color.g * weight);
      value.m_color.b = (byte)Mathf.Floor(value.m_color.b * weight);
      value.m_color.a = (byte)Mathf.Floor(value.m_color.a * weight);
      if (m_propertiesModifiedThisFrame.Contains(keyedProperty.property))
      {
        value.m_color.r += m_priorValuePerProperty[propertyKeyIndex].m_color.r;
        value.m_color.g += m_priorValuePerProperty[propertyKeyIndex].m_color.g;
        value.m_color.b += m_priorValuePerProperty[propertyKeyIndex].m_color.b;
        value.m_color.a += m_priorValuePerProperty[propertyKeyIndex].m_color.a;
      }
      m_priorValuePerProperty[propertyKeyIndex].m_color.r = value.m_color.r;
      m_priorValuePerProperty[propertyKeyIndex].m_color.g = value.m_color.g;
      m_priorValuePerProperty[propertyKeyIndex].m_color.b = value.m_color.b;
      m_priorValuePerProperty[propertyKeyIndex].m_color.a = value.m_color.a;
    }

    // While skipping, names are not recorded, so every key replaces the value instead of adding to
    // it.
    if (false == T_A6E913D1.Instance.m_graphManager.TraversalSkipping)
    {
      m_propertiesModifiedThisFrame.Add(keyedProperty.property);
    }
  }

  /// <summary>
  /// Example: remaining 1 and used 0.6 give remaining 0.4. Used 1.3 would give -0.3, clamped to 0.
  /// Used weight then returns to 0 for the next pass.
  /// </summary>
  public virtual void CommitRemainingKeyWeightPerProperty()
  {
    for (int i = 0; i < m_remainingKeyWeightPerProperty.Count; ++i)
    {
      m_remainingKeyWeightPerProperty[i] -= m_usedTimelineKeyWeightPerProperty[i];
      m_remainingKeyWeightPerProperty[i] = Mathf.Clamp01(m_remainingKeyWeightPerProperty[i]);
      m_usedTimelineKeyWeightPerProperty[i] = 0.0f;
    }
  }

  /// <summary>
  /// Clears the modified names and restores full weight to every slot. Prior values are kept and
  /// are simply replaced by the next first key.
  /// </summary>
  public virtual void ResetRemainingKeyWeightPerProperty()
  {
    m_propertiesModifiedThisFrame.Clear();
    for (int i = 0; i < m_remainingKeyWeightPerProperty.Count; ++i)
    {
      m_remainingKeyWeightPerProperty[i] = 1.0f;
      m_usedTimelineKeyWeightPerProperty[i] = 0.0f;
    }
  }

  /// <summary>
  /// Returns null without an instance, even for cached names. A name that is not found is retried
  /// as the name returned by T_EEDA808A.ScrambleClassname, and that result is cached under both
  /// names.
  /// </summary>
  private Component GetCachedComponent( string className ) {
    Component component = null;
    if( ( Instance != null ) && !m_componentCache.TryGetValue( className, out component ) ) {
      component = Instance.GetComponent( className );
      if( component == null ) {
        string b = T_EEDA808A.ScrambleClassname( className );
        component = Instance.GetComponent( b );
        m_componentCache.Add( b, component );
      }
      m_componentCache.Add( className, component );
    }
    return component;
  }

    /// <summary>
    /// Writes through reflection only when the entry exists and is non-null, the component is
    /// found, and the property resolves. Convert.ChangeType coerces the value to the property's
    /// type. Any miss falls back to the base setter.
    /// </summary>
    public override void SetAttributeKeyed( string propertyName, object value ) {
      if( Instance != null ) {
        T_8EA9939C keyableProperty = null;
        if( keyablePropertiesValues.TryGetValue( propertyName, out keyableProperty ) && ( keyableProperty != null ) ) {
          Component component = GetCachedComponent( keyableProperty.className );
          if( component != null ) {
            PropertyInfo propertyInfo = T_78CE2E9C._13CE0A9D8( component.GetType(), propertyName );
            if( propertyInfo != null ) {
              object convertedValue = Convert.ChangeType( value, propertyInfo.PropertyType );
              propertyInfo.SetValue( component, convertedValue, null );
              PropertyChanged( propertyName );
              return;
            }
          }
        }
      }
      base.SetAttributeKeyed( propertyName, value );
    }

  /// <summary>
  /// Returns true once the key value has been applied to the component; otherwise the base decides
  /// the result.
  /// </summary>
  public override bool SetAttributeKeyed(string propertyName, _157877B0D.T_9A08F5D2.T_F0F4282F keyValue, _157877B0D.T_9A08F5D2 keyedProperty)
  {
      if (Instance != null)
      {
        T_8EA9939C keyableProperty = null;
        if (keyablePropertiesValues.TryGetValue(propertyName, out keyableProperty) && keyableProperty != null)
        {
          Component component = GetCachedComponent(keyableProperty.className);
          if (component != null)
          {
            keyValue.SetExtraKeyable(keyedProperty, keyableProperty, component);
            return true;
          }
        }
      }

      return base.SetAttributeKeyed(propertyName, keyValue, keyedProperty);
  }

    /// <summary>
    /// Unlike the keyed setters, this one uses the passed className and only needs the name to be
    /// present as a key, even with a null entry.
    /// </summary>
    public override void SetAttribute( string propertyName, string className, object value, int index ) {
      if( Instance != null ) {
        T_8EA9939C keyableProperty = null;
        if( keyablePropertiesValues.TryGetValue( propertyName, out keyableProperty ) ) {
          Component component = GetCachedComponent( className );
          if( component != null ) {
            PropertyInfo propertyInfo = T_78CE2E9C._13CE0A9D8( component.GetType(), propertyName );
            if( propertyInfo != null ) {
              object convertedValue = Convert.ChangeType( value, propertyInfo.PropertyType );
              propertyInfo.SetValue( component, convertedValue, null );
              PropertyChanged( propertyName );
              return;
            }
          }
        }
      }
      base.SetAttribute( propertyName, className, value, index );
    }

    /// <summary>
    /// Repeats only the value-application step at the stored time and info; it does not send
    /// notifications, run handlers or update behaviors.
    /// </summary>
    public void UpdatePropertiesAtLastTime() {
      EvaluateEventValues(m_lastTimelineInfo, m_lastEventEvaluationTime);
    }

    /// <summary>
    /// An overrideTime of float.MaxValue means use the timeline's current time.
    /// </summary>
    private void EvaluateEventValues( T_156BDACC.TimelineInfo timelineInfo, float overrideTime = float.MaxValue ) {
        List<T_198FE454> timelineEventsForTimeline = GetTimelineEventsForTimeline(timelineInfo);
        if( timelineEventsForTimeline == null ) {
          return;
        }
        float evaluationTime = timelineInfo.CurrentTime;
        if( overrideTime != float.MaxValue ) {
          evaluationTime = overrideTime;
        }

        // First-timeline is forced on, or set for non-main timelines and active-camera-behavior
        // timelines. On the main timeline it is set when the first event's mode is not a
        // T_58A5E6E2, or when evaluation is within 0.001 of that mode's start. It stays false for
        // an empty list.
        bool isFirstTimeline = true;
        if (s_forceFullEvaluate)
        {
          isFirstTimeline = true;
        }
        else if (timelineInfo.IsMainTimeline() == false || T_14474339.GetTimeline(timelineInfo.OwningSeq).IsForActiveCameraBehavior)
        {
          isFirstTimeline = true;
        }
        else
        {
          isFirstTimeline = false;

          if (timelineEventsForTimeline.Count > 0)
          {
            // Example: with sequenceStartTime 5.0, evaluating at 5.0005 counts as the first
            // timeline, while evaluating at 5.2 keeps the accumulated motion offsets.
            T_58A5E6E2 cameraEvent = timelineEventsForTimeline[0].mode as T_58A5E6E2;
            if (cameraEvent != null)
            {
              // Only reset MotionData if the event starts at our current time (but not when continuing scrubbing after the event has started)
              if (T_EBF8CB7E.FloatEqual(evaluationTime, cameraEvent.sequenceStartTime, 0.001f))
              {
                isFirstTimeline = true;
              }
            }
            else
            {
              isFirstTimeline = true;
            }
          }
          }
        if (isFirstTimeline)
        {
          // Zeroing here makes EventValueApplier rebuild the motion offsets from scratch on this
          // pass.
          m_motionLocalPosition = UnityEngine.Vector3.zero;
          m_motionLocalRotation = UnityEngine.Vector3.zero;
        }
        EventValueApplier.ApplyEventValues(evaluationTime, timelineInfo.PreviousTime, timelineInfo.CurrentEqualsPrevious(), this, timelineEventsForTimeline, isFirstTimeline);
    }

    /// <summary>
    /// Checks only the first point. It is true when that point's time is at or before the given
    /// time, so a first point at 2.0 gives false for 1.5 and true for 2.0. It is false when there
    /// is no data, no track or no points.
    /// </summary>
    public bool IsMotionDataPositionPresentBeforeTime(float time)
    {
      bool rvalue = false;
      if ((null != motionAnimationData) &&
        motionAnimationData.HasPositionTrack &&
        (motionAnimationData.PositionTrack.Points.Count > 0))
      {
        if (motionAnimationData.PositionTrack.Points[0].Time > time)
        {
          rvalue = false;
        }
        else
        {
          rvalue = true;
        }
      }
      return rvalue;
    }

    /// <summary>
    /// Same rule as the position check, applied to the rotation track.
    /// </summary>
    public bool IsMotionDataRotationPresentBeforeTime(float time)
    {
      bool rvalue = false;
      if ((null != motionAnimationData) &&
        motionAnimationData.HasRotationTrack &&
        (motionAnimationData.RotationTrack.Points.Count > 0))
      {
        if (motionAnimationData.RotationTrack.Points[0].Time > time)
        {
          rvalue = false;
        }
        else
        {
          rvalue = true;
        }
      }
      return rvalue;
    }

  /// <summary>
  /// Holds one captured value per property name from TempOverrideProperty, with later captures
  /// replacing earlier ones. The public setter discards its value.
  /// </summary>
  private Dictionary<string, object> m_tempPropOverrideDict = new Dictionary<string, object>();
    public Dictionary<string, object> tempPropOverrideDict {
      get { return m_tempPropOverrideDict; }
      set { }
    }

    /// <summary>
    /// Captures the property's resulting value after the base handler has applied it.
    /// </summary>
    public override void ClientSetAttribute( string propertyName ) {
      base.ClientSetAttribute( propertyName );
      TempOverrideProperty( propertyName );
    }

    /// <summary>
    /// Acts only when the current mode has a keyed event for the name. Keyable names read from
    /// their component and store null if it or the property is missing. Other names must resolve to
    /// a property of this object's own type.
    /// </summary>
    public void TempOverrideProperty( string propertyName ) {
      _157877B0D.T_9A08F5D2 keyedProperty = FindKeyedProperty( propertyName );
      if( keyedProperty != null ) {

        object value = null;

        if( keyablePropertiesValues.ContainsKey( propertyName ) == true ) { 
          T_8EA9939C keyableProperty = keyablePropertiesValues[propertyName];
          if ( keyableProperty != null ) {
            Component component = GetCachedComponent( keyableProperty.className );
            if( component != null ) {
              PropertyInfo propertyInfo = T_78CE2E9C._13CE0A9D8( component.GetType(), propertyName );
              if( propertyInfo != null ) {
                  value = ((object)propertyInfo.GetValue( component, null ));
                }
            }
          }
        }
      else 
        {
                    PropertyInfo propertyInfo = T_78CE2E9C._13CE0A9D8(GetType(), propertyName);

                    value = ((object)propertyInfo.GetValue(this, null));            
      }

        if ( false == m_tempPropOverrideDict.ContainsKey( propertyName ) ) {
          m_tempPropOverrideDict.Add( propertyName, value );
        }
        else {
          m_tempPropOverrideDict[propertyName] = value;
        }
      }
    }

    /// <summary>
    /// Returns the first match in the current mode's event order. Only TimelineEvent entries are
    /// searched.
    /// </summary>
    public _157877B0D.T_9A08F5D2 FindKeyedProperty( string propertyName ) {
        List<T_198FE454> timelineEventsFromCurrentMode = GetTimelineEventsForMode(T_A6E913D1.Instance.m_graphManager.GetCurrentMode<T_F53DDC15>());
        if( timelineEventsFromCurrentMode == null ) {
          return null;
        }
        for( int i = 0; i < timelineEventsFromCurrentMode.Count; i++ ) {
        TimelineEvent keyedEvent = timelineEventsFromCurrentMode[ i ] as TimelineEvent;
        if( keyedEvent != null ) {
          _157877B0D.T_9A08F5D2 keyedProperty = keyedEvent.FindKeyedProperty( propertyName );
          if( keyedProperty != null ) {
            return keyedProperty;
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Converts each stored value in place to its property type, then writes it to the matching
    /// component. One try covers the loop, so the first failure stops the remaining entries while
    /// earlier writes stay.
    /// </summary>
    public void SetupExtraProperties() {
      if( keyablePropertiesValues == null ) {
        keyablePropertiesValues = new Dictionary<string, T_8EA9939C>();
      }
      try {
        foreach ( KeyValuePair<string, T_8EA9939C> keyValuePair in keyablePropertiesValues ) {
          keyValuePair.Value.propertyValue = Convert.ChangeType( keyValuePair.Value.propertyValue, keyValuePair.Value.GetPropertyType() );
          Component component = GetCachedComponent( keyValuePair.Value.className );
          if( component != null ) {
            PropertyInfo propertyInfo = T_78CE2E9C._13CE0A9D8( component.GetType(), keyValuePair.Value.propertyName );
            if( propertyInfo != null ) {
              propertyInfo.SetValue( component, keyValuePair.Value.propertyValue, null );
            }
          }
        }
      }
      catch( Exception ex ) {
        T_EF48DC26.ErrorMsg( "Error in SceneObject.SetupExtraProperties - unable to add custom keyable property to dictionary." );
        T_EF48DC26.ErrorMsg( ex.Message );
        T_EF48DC26.ErrorMsg( ex.StackTrace );
      }
    }

    /// <summary>
    /// Accepts every tagged object and does nothing with it.
    /// </summary>
    public override bool LinkUpTaggedObject( T_78CE2E9C taggedObject, UnityEngine.GameObject taggedGameObject ) {
      return true;
    }

    /// <summary>
    /// Handler signature for RegisterEventHandler; handlers get the active event and the timeline
    /// state.
    /// </summary>
    public delegate void
    EventHandler( TimelineEvent keyedEvent,
                  T_156BDACC.TimelineInfo timelineInfo );

    /// <summary>
    /// Handlers run only for enabled events active at the current time. They run in dictionary
    /// order, then in registration order within a type.
    /// </summary>
    protected void InvokeEventHandlers( TimelineEvent keyedEvent,
                              T_156BDACC.TimelineInfo timelineInfo ) {
      if( !keyedEvent.IsActiveAt( timelineInfo.CurrentTime ) || !keyedEvent.enabled ) {
        return;
      }
      List<EventHandler> list = GetEventHandlersForType( keyedEvent.GetType() );
      for( int i = 0; i < list.Count; ++i ) {
        list[i]( keyedEvent, timelineInfo );
      }
    }

    /// <summary>
    /// Only TimelineEvent entries reach handlers; other event kinds in the list are ignored here.
    /// </summary>
    protected void DispatchEventHandlers( T_156BDACC.TimelineInfo timelineInfo ) {
      List<T_198FE454> timelineEventsForTimeline = GetTimelineEventsForTimeline( timelineInfo );
      if( timelineEventsForTimeline == null ) {
        return;
      }
      for( int i = 0; i < timelineEventsForTimeline.Count; ++i ) {
        if( timelineEventsForTimeline[i] is TimelineEvent ) {
          InvokeEventHandlers( ( timelineEventsForTimeline[i] as TimelineEvent ), timelineInfo );
        }
      }
    }

    /// <summary>
    /// The main timeline uses the current mode's list; any other timeline uses its owning
    /// sequence's list.
    /// </summary>
    protected List<T_198FE454> GetTimelineEventsForTimeline( T_156BDACC.TimelineInfo timelineInfo ) {
      if( !timelineInfo.IsMainTimeline() ) {
        return GetTimelineEventsForMode(timelineInfo.OwningSeq);
      }
      return timelineEvents;
    }

    /// <summary>
    /// Every TimelineEvent hears about the time change, as TimeChanged when active and enabled and
    /// as TimeChangedNotActive otherwise. Other event kinds always get TimeChanged.
    /// </summary>
    private void NotifyEventsTimeChanged( T_156BDACC.TimelineInfo timelineInfo ) {
      List<T_198FE454> list = GetTimelineEventsForTimeline( timelineInfo );
      if( list != null ) {
              TimelineEvent keyedEvent = null;
        for( int i = 0; i < list.Count; ++i ) {
          if( list[ i ] is TimelineEvent ) {
            keyedEvent = ( list[ i ] as TimelineEvent );
            if( ! keyedEvent.IsActiveAt( timelineInfo.CurrentTime )
                || ! keyedEvent.enabled ) {
              keyedEvent.TimeChangedNotActive( timelineInfo );
              continue;
            }
            keyedEvent.TimeChanged( timelineInfo );
            continue;
          }
          list[ i ].TimeChanged( timelineInfo );
        }
      }
    }

    /// <summary>
    /// One shared result buffer. Each GetEventHandlersForType call clears and refills it, so a
    /// caller iterating it must not call that method again before finishing.
    /// </summary>
    private List<EventHandler> m_matchingEventHandlers = new List<EventHandler>();

    /// <summary>
    /// Exact-type and base-class keys both match, so a handler registered for a base type also runs
    /// for its subtypes. Interface keys never match through IsSubclassOf.
    /// </summary>
    protected List<EventHandler> GetEventHandlersForType( Type eventType ) {
      if( m_eventHandlersPerType == null ) {
        m_eventHandlersPerType = new Dictionary<Type,List<EventHandler>>();
      }
      m_matchingEventHandlers.Clear();
      foreach( KeyValuePair<Type,List<EventHandler>> keyValuePair in m_eventHandlersPerType ) {
        if( eventType == keyValuePair.Key || eventType.IsSubclassOf( keyValuePair.Key ) ) {
          m_matchingEventHandlers.AddRange( keyValuePair.Value );
        }
      }
      return m_matchingEventHandlers;
    }

    /// <summary>
    /// Registering the same handler twice for a type makes it run twice.
    /// </summary>
    protected void RegisterEventHandler( Type eventType,
                               EventHandler handler ) {
      if( m_eventHandlersPerType == null ) {
        m_eventHandlersPerType = new Dictionary<Type,List<EventHandler>>();
      }
      if( !m_eventHandlersPerType.ContainsKey( eventType ) ) {
        List<EventHandler> list = new List<EventHandler>();
        list.Add( handler );
        m_eventHandlersPerType[ eventType ] = list;
        return;
      }
      List<EventHandler> list2 = m_eventHandlersPerType[ eventType ];
      list2.Add( handler );
      m_eventHandlersPerType[ eventType ] = list2;
    }

    /// <summary>
    /// List.Remove drops only the first occurrence, so one call undoes one registration. An emptied
    /// list stays in the dictionary.
    /// </summary>
    protected void RemoveEventHandler( Type eventType,
                               EventHandler handler ) {
      if( m_eventHandlersPerType == null ) {
        return;
      }
      if( m_eventHandlersPerType.ContainsKey( eventType ) ) {
        List<EventHandler> list = m_eventHandlersPerType[ eventType ];
        list.Remove( handler );
        m_eventHandlersPerType[ eventType ] = list;
      }
    }
    #region Timeline support for instances

    /// <summary>
    /// Without a continuous timeline, behaviors advance by the timeline delta, which is negative
    /// when scrubbing backwards (3.0 after 3.5 gives -0.5). With a continuous timeline, they use
    /// Unity's frame delta instead.
    /// </summary>
    private void UpdateBehaviorComponentsTime( T_156BDACC.TimelineInfo timelineInfo ) {
      if( Instance != null ) {
        if( m_customBehaviorComponents == null ) {
          m_customBehaviorComponents = Instance.GetComponentsInChildren<T_C96F59DF>();
        }
        float deltaTime = timelineInfo.CurrentTime - timelineInfo.PreviousTime;
        for( int i = 0; i < m_customBehaviorComponents.Length; ++i ) {
          if( m_customBehaviorComponents[i].enabled ) {
            if( T_14474339.continuousTimeline == null ) {
              m_customBehaviorComponents[ i ].UpdateTime( deltaTime );
            } else {
              m_customBehaviorComponents[i].UpdateTime(Time.deltaTime);
            }
          }
        }
      }
    }
    #endregion

    #region custom behavior components

    /// <summary>
    /// Replaces the snapshot, so behaviors added under the instance since the last refresh start
    /// receiving time updates.
    /// </summary>
    public void UpdateBehaviorComponents(){
      if( Instance != null ) {
        m_customBehaviorComponents = Instance.GetComponentsInChildren<T_C96F59DF>();
      }
    }

    /// <summary>
    /// Returns true after switching to a found, inactive behavior, or when behavior is null and
    /// every behavior was disabled. It returns false when the behavior is already active or is not
    /// present.
    /// </summary>
    public virtual bool AttemptChangeToBehavior(T_DFD666E2 behavior, float blendTime = 0f, bool immediate = false)
    {
        T_C96F59DF t_OldBehavior = FindBehaviorAndDisableOthers(behavior);

        if (t_OldBehavior != null)
        {
          FinishChangeToBehavior( t_OldBehavior, blendTime, immediate );
          return true;
        }

      return (behavior == null);
    }

    /// <summary>
    /// Matches by name. It returns null at once if the match is already enabled, possibly after
    /// some earlier components were already disabled. With duplicate names, the last match wins.
    /// Every non-matching enabled behavior is disabled, and all of them are disabled when behavior
    /// is null.
    /// </summary>
    private T_C96F59DF FindBehaviorAndDisableOthers(T_DFD666E2 behavior)
    {
      if( Instance == null )
      {
        return null;
      }
      T_C96F59DF t_OldBehavior = null;
      Instance.GetComponentsInChildren<T_C96F59DF>( m_allChildrenCustomBehaviorComponents );
      for ( int i = 0; i < m_allChildrenCustomBehaviorComponents.Count; ++i )
      {
        // the behavior is already active, so we don't need to do anything
        if( behavior != null && m_allChildrenCustomBehaviorComponents[ i ].name == behavior.name && m_allChildrenCustomBehaviorComponents[ i ].enabled )
        {
          return null;
        }
        if( ( behavior != null && behavior.name == m_allChildrenCustomBehaviorComponents[ i ].name ) )
        {
          if( ( t_OldBehavior != null ) )
          {
            T_EF48DC26.WarningMsg("ActorInstance.SwitchToBehavior() found duplicate behaviors (by name), using the last one found");
          }
          t_OldBehavior = m_allChildrenCustomBehaviorComponents[ i ];
        }      
        else
        {            
          // disable all other behaviors
          if( m_allChildrenCustomBehaviorComponents[i].enabled )
          {
            m_allChildrenCustomBehaviorComponents[i].Disable();
          }
        }
      }
      return t_OldBehavior;
    }

    /// <summary>
    /// Hook run after the other behaviors are disabled. The base version does nothing.
    /// </summary>
    protected virtual void FinishChangeToBehavior( T_C96F59DF newBehavior, float blendTime, bool immediate = false ) {
    }

    /// <summary>
    /// A name match against any existing child behavior, enabled or not, prevents a second copy.
    /// The prefab's root must carry a T_C96F59DF. Without an instance, the request is queued for
    /// SetupBehaviorComponents.
    /// </summary>
    public void SetupActorBehaviorComponent(_16E58E206.T_DFD666E2 behavior, bool updateOnStart = true ) {
      if( behavior == null )
      {
        T_EF48DC26.WarningMsg( "ActorInstance.SetupActorBehaviorComponent() behavior to setup is NULL." );
        return;
      }
      if( Instance != null ) {
        var t_AllBehaviors = Instance.GetComponentsInChildren<T_C96F59DF>();
        for( var i = 0; i < t_AllBehaviors.Length; ++i ) {
            if ( behavior.name == t_AllBehaviors[i].name ) {
                return;
            }
        }
        var t_NewBehavior = UnityEngine.Object.Instantiate( behavior.m_prefabAsset.m_asset, Instance.transform ) as GameObject;
        if( t_NewBehavior != null ) {
          var t_BehaviorComponent = t_NewBehavior.GetComponent<T_C96F59DF>();
          // Either flag set to true turns on update-on-start.
          t_BehaviorComponent.SetProperties( behavior.weightDecay, behavior.name, behavior.updateOnStart || updateOnStart );
        }
      }
      else
      {
        if ( m_allBehaviorsThatNeedToBeAdded == null ) {
          m_allBehaviorsThatNeedToBeAdded = new List<T_DFD666E2>();
        }
        m_allBehaviorsThatNeedToBeAdded.Add(behavior);
      }

    }

    /// <summary>
    /// Queued entries are never removed, so repeated calls rely on the name check in
    /// SetupActorBehaviorComponent to avoid duplicates.
    /// </summary>
    protected override void SetupBehaviorComponents() {
      base.SetupBehaviorComponents();

      if ( m_allBehaviorsThatNeedToBeAdded != null )
      {
        for (int i = 0; i < m_allBehaviorsThatNeedToBeAdded.Count; ++i)
        {
          SetupActorBehaviorComponent( m_allBehaviorsThatNeedToBeAdded[i] );
        }
      }
    }
    #endregion

    [T_4AB6F8E1]
    public bool DebugMode{
      get { return m_debugMode; }
      set { m_debugMode = value; }
    }

    /// <summary>
    /// Example: with nodeName "N", indent 2 and message "m", the logged text is "N", three tabs, a
    /// space, then "m".
    /// </summary>
    protected void DebugLog( string message, int indent = 0 ) {
      if( !DebugMode ) {
        return;
      }
      string text = this.nodeName + "\t";
      for( int i = 0; i < indent; ++i ) {
        text += "\t";
      }
      text = text + " " + message;
      T_EF48DC26.Msg( text );
    }
    #endregion

    /// <summary>
    /// Signature of the entries in s_simpleGetSetAccessors; each receives the node whose property
    /// changed.
    /// </summary>
    private delegate void SOPropSetFunc( T_4B84CB26 sceneObject );
}
}
