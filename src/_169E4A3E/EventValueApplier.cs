/*
 * Turns one frame's list of timeline events into property values, animation states and motion data
 * on the objects those events affect. ApplyEventValues sends each enabled event to ProcessEvent,
 * ProcessControllerEvent or ProcessAnimationEvent. These use GetProcessor to find or reserve one
 * pooled ObjectProcessor per affected object, and that processor splits the event's keyed
 * properties into per-name PropertyProcessors and passes animation events to its
 * AnimationProcessor. Each of these sorts its events into active, late or early buckets relative
 * to the current time and blends or plays the chosen bucket. The order of application is
 * cross-fade targets, then blend targets, then the remaining processors, then motion data for the
 * target, after which ClearAll empties every pool and list so the shared singleton starts empty on
 * the next call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _15C6DD6D9;
using _1A25B0A83;
using _169E4A3E._157877B0D;
using UnityEngine;

namespace _169E4A3E
{
  //Helper class
  public class EventValueApplier
  {
    /// <summary>
    /// Single shared instance used by the static entry point. All pools, the map and the lists
    /// below are shared state that only holds data during one ApplyEventValues call, because
    /// ClearAll runs at its end.
    /// </summary>
    public static EventValueApplier s_instance = new EventValueApplier();
    private EventValueApplier()
    {
      m_propertyPool = new T_84BBCC44<PropertyProcessor>();
      m_propertyPool.Init(10);

      m_objectPool = new T_84BBCC44<ObjectProcessor>();
      m_objectPool.Init(10);

      // Keys are compared with a T_4155F8A1 instance rather than default equality, so that
      // comparer decides which objects end up sharing one ObjectProcessor within a call.
      m_processingMap = new Dictionary<T_78CE2E9C, ObjectProcessor>(new T_4155F8A1());
      m_crossFadeTargets = new List<ObjectProcessor>();
      m_blendTargets = new List<ObjectProcessor>();
      m_motionDataEvents = new List<TimelineEvent>();

      m_motionDataCollector = new T_AB84DC06();
    }

    private T_84BBCC44<PropertyProcessor> m_propertyPool;
    private T_84BBCC44<ObjectProcessor> m_objectPool;
    private T_AB84DC06 m_motionDataCollector;

    /// <summary>
    /// One ObjectProcessor per affected object for the current call. It is filled lazily by
    /// GetProcessor and emptied by ClearAll.
    /// </summary>
    private Dictionary<T_78CE2E9C, ObjectProcessor> m_processingMap; //Map of all Processing
    /// <summary>
    /// Processors keyed by a controller event that carries a crossFade property. They are applied
    /// before every other processor.
    /// </summary>
    private List<ObjectProcessor> m_crossFadeTargets;
    /// <summary>
    /// Processors keyed by a controller event that carries a blend property but no crossFade
    /// property. They are applied after the cross-fade targets.
    /// </summary>
    private List<ObjectProcessor> m_blendTargets;
    /// <summary>
    /// Events that need motion data on the target: root-motion animations,
    /// localPosition/localRotation keys, and inactive controller events flagged keysMotionData.
    /// ApplyMotionData hands them to the collector.
    /// </summary>
    private List<TimelineEvent> m_motionDataEvents;

    /// <summary>
    /// Each active ObjectProcessor is cleared before the pools free it. ObjectProcessor.Clear also
    /// clears its PropertyProcessors, so a processor reserved again next frame starts with no
    /// events, names or target.
    /// </summary>
    private void ClearAll()
    {
      if (m_objectPool.ActiveObjects.Count > 0)
      {
        // Walks exactly Count nodes from First. This relies on ActiveObjects not changing while
        // the walk is in progress.
        LinkedListNode<ObjectProcessor> n = m_objectPool.ActiveObjects.First;
        for (int i = 0; i < m_objectPool.ActiveObjects.Count; ++i)
        {
          n.Value.Clear();
          n = n.Next;
        }
      }

      m_propertyPool.FreeAll();
      m_objectPool.FreeAll();
      m_processingMap.Clear();
      m_crossFadeTargets.Clear();
      m_blendTargets.Clear();
      m_motionDataEvents.Clear();
      m_motionDataCollector.Clear();
    }

    /// <summary>
    /// Static entry point that forwards to the singleton, so every caller works on the same pools
    /// and lists.
    /// </summary>
    public static void ApplyEventValues( float time, float lastTime, bool isOverrider, T_4B84CB26 target, List<T_198FE454> events, bool forceApply )
    {
      s_instance.ApplyEventValuesInternal( time, lastTime, isOverrider, target, events, forceApply );
    }

    /// <summary>
    /// Apply the given event values to their correct objects. Events which are not "active" will only be considered if forceApply is true.
    /// </summary>
    /// <param name="time"></param>
    /// <param name="lastTime"></param>
    /// <param name="isOverrider"></param>
    /// <param name="target"></param>
    /// <param name="events"></param>
    /// <param name="forceApply"></param>
    private void ApplyEventValuesInternal( float time, float lastTime, bool isOverrider, T_4B84CB26 target, List<T_198FE454> events, bool forceApply )
    {
      // A null target or a null or empty event list returns before any profiling or clearing.
      // Nothing needs clearing here, since the previous call ended with ClearAll.
      if ( target == null || events == null || ( events.Count <= 0 ) ) { return; }

      T_7BE56BD9.StartCumulativeProfile( "SOFU.Apply.ProcessEvents", "GameMaster.Update", true );

      for ( int i = 0; i < events.Count; ++i )
      {
        // Entries that are not TimelineEvents become null here and are skipped, as are disabled
        // events.
        TimelineEvent evt = ( events[i] as TimelineEvent );

        if ( evt != null && ( evt.enabled ) )
        {
          OwnerKeyedTimelineEvent controllerEvent = ( evt as OwnerKeyedTimelineEvent );
          // Without forceApply, an event not active between lastTime and time contributes nothing
          // except motion data. An animation event is still registered with its owner's processor,
          // while a controller event only counts if it is flagged keysMotionData. Any other
          // inactive event is dropped.
          if ( ( forceApply == false ) && ( !evt.ActiveWithin( lastTime, time ) ) )
          {
            // if inactive only add them to attached objects if it a "keys motion data" event
            T_90901777 animEvent = ( evt as T_90901777 );
            if ( animEvent != null )
            {
              // ProcessAnimationEvent registers the animation with its owner's processor even when
              // it returns false. The return value only decides whether the event is queued for
              // motion data (true only for root motion).
              if ( ProcessAnimationEvent( animEvent, time ) )
              {
                m_motionDataEvents.Add( evt );
              }
            }
            else if ( ( ( controllerEvent != null ) && ( controllerEvent.keysMotionData ) ) )
            {
              m_motionDataEvents.Add( controllerEvent );
            }
          }
          else if ( controllerEvent != null )
          {
            // Active controller events go to ProcessControllerEvent, which ignores them unless
            // their owner is this target. All other active events, animation events included, go
            // to ProcessEvent.
            ProcessControllerEvent( controllerEvent, target, time );
          }
          else
          {
            ProcessEvent( evt, time );
          }
        }
      }

      T_7BE56BD9.EndProfile( "SOFU.Apply.ProcessEvents" );

      T_7BE56BD9.StartCumulativeProfile( "SOFU.Apply.Apply", "GameMaster.Update", true );

      // Application order matters. Cross-fade targets come first, then blend targets, then the
      // general pass. Controller-event processors are skipped in the general pass because they
      // were already applied through the two lists above.
      if (m_objectPool.ActiveObjects.Count > 0)
      {
        // A processor keyed by a controller event lands in only one of the two lists.
        // ProcessControllerEvent adds it to the blend list only when the cross-fade branch did not
        // already take the event.
        if (m_crossFadeTargets.Count > 0)
        {
          for (int i = 0; i < m_crossFadeTargets.Count; ++i)
          {
            m_crossFadeTargets[i].Apply(time, isOverrider);
          }
        }

        if (m_blendTargets.Count > 0)
        {
          for (int i = 0; i < m_blendTargets.Count; ++i)
          {
            m_blendTargets[i].Apply(time, isOverrider);
          }
        }

        // Walks exactly Count nodes from First. Apply must not reserve or free pooled processors
        // while this walk runs.
        LinkedListNode<ObjectProcessor> ptr = m_objectPool.ActiveObjects.First;
        for (int i = 0; i < m_objectPool.ActiveObjects.Count; ++i)
        {
          if ( !( ptr.Value.objectToAffect is OwnerKeyedTimelineEvent ) )
          {
            ptr.Value.Apply(time, isOverrider);
          }
          ptr = ptr.Next;
        }
      }

      T_7BE56BD9.EndProfile( "SOFU.Apply.Apply" );

      T_7BE56BD9.StartCumulativeProfile( "SOFU.Apply.MotionData", "GameMaster.Update", true );
      // ApplyMotionData runs even when no motion events were collected, and it calls the
      // collector's Apply in that case too. ClearAll must stay last, because the step above still
      // reads m_motionDataEvents.
      ApplyMotionData( target, time );
      T_7BE56BD9.EndProfile( "SOFU.Apply.MotionData" );
      ClearAll();
    }

    /// <summary>
    /// Splits a controller event across two processors. The target's processor receives its
    /// ordinary keyed properties. A processor keyed by the event itself receives its
    /// crossFade/blend properties and is then listed as a temporary target.
    /// </summary>
    private void ProcessControllerEvent( OwnerKeyedTimelineEvent controllerEvent, T_4B84CB26 target, float time )
    {
      bool needsMotionData = false;

      // only controller events owned by the target are processed
      if ( (object)controllerEvent.owner == (object)target )
      {

        ObjectProcessor processor = GetProcessor( target );
        T_9A08F5D2 crossFadeProperty = null;
        T_9A08F5D2 blendProperty = null;
        // On the target's processor the event is a different object from the one being affected.
        // Its crossFade and blend keys are therefore handed back through the out parameters
        // instead of being processed, while its other keys are added normally.
        processor.AddEvent( controllerEvent, time, out crossFadeProperty, out blendProperty, out needsMotionData );

        if ( needsMotionData )
        {
          // needsMotionData is checked immediately, because the later AddEvent calls overwrite it.
          m_motionDataEvents.Add( controllerEvent );
        }

        // setup temp targets
        if ( crossFadeProperty != null )
        {
          processor = GetProcessor( controllerEvent );
          crossFadeProperty = null;
          // This second call resets all out values. Because the event is now its own processor's
          // target, both its crossFade and blend keys go into that processor and blendProperty
          // comes back null. As a result, an event keyed with both is listed once, under
          // cross-fade, and the blend branch below is skipped.
          processor.AddEvent( controllerEvent, time, out crossFadeProperty, out blendProperty, out needsMotionData );
          m_crossFadeTargets.Add( processor );
        }
        if ( blendProperty != null )
        {
          processor = GetProcessor( controllerEvent );
          blendProperty = null;
          processor.AddEvent( controllerEvent, time, out crossFadeProperty, out blendProperty, out needsMotionData );
          m_blendTargets.Add( processor );
        }
      }
    }

    /// <summary>
    /// Plain events are their own affected object, so the processor is keyed by the event itself.
    /// </summary>
    private void ProcessEvent( TimelineEvent evt, float time )
    {
      bool needsMotionData = false;
      ObjectProcessor processor = GetProcessor( evt );
      T_9A08F5D2 crossFadeProperty = null;
      T_9A08F5D2 blendProperty = null;
      processor.AddEvent( evt, time, out crossFadeProperty, out blendProperty, out needsMotionData );

      // For an animation event, the motion-data flag from AddEvent (set by
      // localPosition/localRotation keys) is replaced by ProcessAnimationEvent's root-motion
      // answer.
      if ( evt is T_90901777 )
      {
        needsMotionData = ProcessAnimationEvent( evt as T_90901777, time );
      }

      if ( needsMotionData )
      {
        m_motionDataEvents.Add( evt );
      }
    }

    /// <summary>
    /// The animation is registered with the processor of the event's owner, not the processor of
    /// the event. It returns true only for an animation whose rootMotion is something other than
    /// kNone, and false for a null event or null animation.
    /// </summary>
    private bool ProcessAnimationEvent( T_90901777 animEvent, float time )
    {
      if ( animEvent == null || animEvent.animation == null ) { return false; }
      ObjectProcessor processor = GetProcessor( animEvent.owner );
      processor.AddAnimationEvent( animEvent, time );
      if ( animEvent.animation.rootMotion != DialogNodes.AnimationNode.RootMotionType.kNone )
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// The collector's target is only assigned when there are events to add. Its Apply is still
    /// called on every pass.
    /// </summary>
    private void ApplyMotionData( T_4B84CB26 target, float time )
    {
      // setup motion data
      if ( m_motionDataEvents.Count > 0 )
      {
        m_motionDataCollector.objectToAffect = target;
        for ( int i = 0; i < m_motionDataEvents.Count; ++i )
        {
          m_motionDataCollector.AddEvent( m_motionDataEvents[i], time );
        }
      }

      m_motionDataCollector.Apply( time );
    }

    //-----------------------
    // Helper
    //-----------------------

    /// <summary>
    /// Retrieve the corresponding processing class for a given object
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    private ObjectProcessor GetProcessor( T_78CE2E9C obj )
    {
      ObjectProcessor processor = null;
      if ( m_processingMap.TryGetValue( obj, out processor ) )
      {
        return processor;
      }

      LinkedListNode<ObjectProcessor> node = m_objectPool.ReserveObject();
      node.Value.objectToAffect = obj;
      m_processingMap.Add( obj, node.Value );
      return node.Value;
    }

    //-----------------------
    // Helper Class
    //-----------------------

    public class EventProcessorBase
    {
      //fields
      protected List<TimelineEvent> m_processEvents = new List<TimelineEvent>();
      /// <summary>
      /// The late, active and early buckets are filled by CategorizeEvent. m_processEvents holds
      /// the subset that Apply chooses from one bucket to blend or play.
      /// </summary>
      protected List<TimelineEvent> m_lateEvents = new List<TimelineEvent>();     //late events
      protected List<TimelineEvent> m_activeEvents = new List<TimelineEvent>();   //active events
      protected List<TimelineEvent> m_earlyEvents = new List<TimelineEvent>();    //early events
      protected T_78CE2E9C m_objectToAffect;

      public EventProcessorBase()
      {
      }

      public T_78CE2E9C objectToAffect
      {
        get { return m_objectToAffect; }
        set { m_objectToAffect = value; }
      }

      /// <summary>
      /// Sorts only the bucket that Apply will use. Active events take priority and need no order.
      /// Otherwise late events are sorted by ascending activeEndTime, so the last one ends latest;
      /// failing that, early events are sorted by ascending activeStartTime, so the first one
      /// starts soonest.
      /// </summary>
      protected void SortEvents()
      {
        if (m_activeEvents.Count > 0)
        {
          return;
        }
        else if (m_lateEvents.Count > 0)
        {
          m_lateEvents.Sort( delegate ( TimelineEvent x, TimelineEvent y )
          {
            return x.activeEndTime.CompareTo( y.activeEndTime );
          } );
          return;
        }
        else if (m_earlyEvents.Count > 0)
        {
          m_earlyEvents.Sort( delegate ( TimelineEvent x, TimelineEvent y )
          {
            return x.activeStartTime.CompareTo( y.activeStartTime );
          } );
          return;
        }
      }

      /// <summary>
      /// Sorts an event into exactly one bucket relative to time. An event that is not active and
      /// neither ends before time nor starts after it is not stored at all. m_blendOverride is
      /// cleared for active events and set for inactive activeOnly events, which are still bucketed
      /// below.
      /// </summary>
      protected void CategorizeEvent( TimelineEvent evt, float time )
      {
        if ( evt.IsActiveAt( time ) )
        {
          m_activeEvents.Add( evt );
          evt.m_blendOverride = false;
          return;
        }
        else if ( evt.activeOnly )
        {
          evt.m_blendOverride = true;
        }

        if ( evt.activeEndTime < time )
        {
          // The check compares against m_lateEvents[0], which is still in insertion order because
          // sorting happens later. Example: the first late event starts at 5.0; a new one ending
          // at 4.98 is dropped because 5.0 > 4.99, while one ending at 4.995 is kept.
          if ( ( m_lateEvents.Count > 0 ) && ( m_lateEvents[0].activeStartTime > evt.activeEndTime + 0.01f ) )
          {
            // ignore very old late events
            return;
          }
          m_lateEvents.Add( evt );
        }
        else if ( evt.activeStartTime > time )
        {
          // Compares against the first early event stored so far. Example: it ends at 7.0; a new
          // event starting at 7.02 is dropped because 7.0 < 7.01, while one starting at 7.005 is
          // kept.
          if ( ( m_earlyEvents.Count > 0 ) && ( m_earlyEvents[0].activeEndTime < evt.activeStartTime - 0.01f ) )
          {
            // ignore very old early events
            return;
          }
          m_earlyEvents.Add( evt );
        }
      }

      /// <summary>
      /// Also nulls the affected object, so a pooled processor must have objectToAffect set again
      /// before it is reused.
      /// </summary>
      protected void ClearEvents()
      {
        m_objectToAffect = null;
        m_lateEvents.Clear();
        m_activeEvents.Clear();
        m_earlyEvents.Clear();
        m_processEvents.Clear();
      }

      /// <summary>
      /// The object's own keyed setter is tried first. Only when it returns false is the value
      /// written through value.Set, and PropertyChanged is then raised for that property name.
      /// </summary>
      protected void SetValue( T_9A08F5D2 keyedProperty, T_9A08F5D2.T_F0F4282F value )
      {
        if ( !m_objectToAffect.SetAttributeKeyed( keyedProperty.property, value, keyedProperty ) )
        {
          value.Set( keyedProperty, m_objectToAffect );
          m_objectToAffect.PropertyChanged( keyedProperty.property );
        }
      }

      //-----------------------
      // Static Helper
      //-----------------------

      protected static bool TryGetOverrideValue<T>( T_9A08F5D2 keyedProperty, T_4B84CB26 target, out T result )
      {
        object temp = null;
        if ( keyedProperty.m_tempOverrideValue != null )
        {
          result = ( T )keyedProperty.m_tempOverrideValue;
          return true;
        }
        else if ( target != null && target.tempPropOverrideDict.TryGetValue( keyedProperty.property, out temp ) )
        {
          result = ( T )temp;
          return true;
        }

        result = default(T);
        return false;
      }

      /// <summary>
      /// Removes both override sources for this property. Removing a missing dictionary key is
      /// harmless, and a null target only clears the per-property value.
      /// </summary>
      protected static void ClearOverrideValue( T_9A08F5D2 keyedProperty, T_4B84CB26 target )
      {
        keyedProperty.m_tempOverrideValue = null;
        if ( target != null )
        {
          target.tempPropOverrideDict.Remove( keyedProperty.property );
        }
      }

      /// <summary>
      /// When not an overrider, any overrides are discarded and the keyframe value is used. When an
      /// overrider, a stored override is returned in place of the keyframe. The typed getters below
      /// follow the same rule.
      /// </summary>
      protected static void GetFrameValue<T>( T_9A08F5D2 keyedProperty, T_4B84CB26 target, float localTime, float fadeIn, bool isOverrider, out T result )
      {
        if ( isOverrider == false ) { ClearOverrideValue( keyedProperty, target ); } // if not an overrider then clear the current values
        else if ( TryGetOverrideValue<T>( keyedProperty, target, out result ) )
        {
          return;
        }
        result = ( T )keyedProperty.GetFrame( localTime, fadeIn );
      }

      /// <summary>
      /// Only the field of result that matches the property's frame type is written. Other fields
      /// keep whatever earlier calls left in the shared value. The Vector3 check must precede the
      /// float check.
      /// </summary>
      protected static void GetKPValueGeneric( float blend, T_9A08F5D2 keyedProperty, T_4B84CB26 target, float localTime, float fadeIn, bool isOverrider, ref T_9A08F5D2.T_F0F4282F result )
      {
        if ( keyedProperty.ImplementsFloatListFrame() )
        {
          result.m_listFloat = GetFloatListValue( keyedProperty, target, localTime, fadeIn, isOverrider );
        }
        else if ( keyedProperty.ImplementsVector3Frame() ) // has to be before float frame
        {
          result.m_vector = GetVector3Value( keyedProperty, target, localTime, fadeIn, isOverrider );
        }
        else if ( keyedProperty.ImplementsFloatFrame() )
        {
          result.m_float = GetFloatValue( keyedProperty, target, localTime, fadeIn, isOverrider );
        }
        else if ( keyedProperty.ImplementsBoolFrame() )
        {
          result.m_bool = GetBoolValue( keyedProperty, target, localTime, fadeIn, isOverrider );
        }
        else if ( keyedProperty.ImplementsQuatFrame() )
        {
          result.m_quat = GetQuatValue( keyedProperty, target, localTime, fadeIn, isOverrider );
        }
        else if ( keyedProperty.ImplementsIntFrame() )
        {
          result.m_int = GetIntValue( keyedProperty, target, localTime, fadeIn, isOverrider );
        }
        else if ( keyedProperty.ImplementsUIntFrame() )
        {
          result.m_uint = GetUIntValue( keyedProperty, target, localTime, fadeIn, isOverrider );
        }
        else if ( keyedProperty.ImplementsColor32Frame() )
        {
          result.m_color = GetColor32Value( keyedProperty, target, localTime, fadeIn, isOverrider );
        }
        else
        {
          // An unhandled frame type is only logged. result keeps its previous contents and no
          // blend weighting is applied.
          T_EF48DC26.ErrorMsg( string.Format( "GetKPValueGeneric for type:\"{0}\" could not be executed, ensure the generic type is handled", keyedProperty.GetType().ToString() ) );
          return;
        }

        // The blend weight only reaches the value through the target's GetValueFromAvailableBlend.
        // With a null target the raw frame value is returned unweighted.
        if ( target != null ) { target.GetValueFromAvailableBlend( blend, keyedProperty, ref result ); } // blend value weighting in to DynamicBlendables
      }

      /// <summary>
      /// The list returned is either the stored override or the keyed property's frame list for
      /// localTime and fadeIn.
      /// </summary>
      protected  static List<float> GetFloatListValue( T_9A08F5D2 keyedProperty, T_4B84CB26 target, float localTime, float fadeIn, bool isOverrider )
      {
        if ( isOverrider == false ) { ClearOverrideValue( keyedProperty, target ); } // if not an overrider then clear the current values
        else
        {
          List<float> result;
          if ( TryGetOverrideValue<List<float>>( keyedProperty, target, out result ) ) { return result; }
        }
        return keyedProperty.GetFloatListFrame( localTime, fadeIn );
      }

      protected static float GetFloatValue( T_9A08F5D2 keyedProperty, T_4B84CB26 target, float localTime, float fadeIn, bool isOverrider )
      {
        if ( isOverrider == false ) { ClearOverrideValue( keyedProperty, target ); } // if not an overrider then clear the current values
        else
        {
          float result;
          if ( TryGetOverrideValue<float>( keyedProperty, target, out result ) ) { return result; }
        }
        return keyedProperty.GetFloatFrame( localTime, fadeIn );
      }

      /// <summary>
      /// Vector3 properties are picked by GetKPValueGeneric before the float getter, so this is the
      /// path for any property that implements both.
      /// </summary>
      protected static Vector3 GetVector3Value( T_9A08F5D2 keyedProperty, T_4B84CB26 target, float localTime, float fadeIn, bool isOverrider )
      {
        if ( isOverrider == false ) { ClearOverrideValue( keyedProperty, target ); } // if not an overrider then clear the current values
        else
        {
          Vector3 result;
          if ( TryGetOverrideValue<Vector3>( keyedProperty, target, out result ) ) { return result; }
        }
        return keyedProperty.GetVector3Frame( localTime, fadeIn );
      }

      protected static bool GetBoolValue( T_9A08F5D2 keyedProperty, T_4B84CB26 target, float localTime, float fadeIn, bool isOverrider )
      {
        if ( isOverrider == false ) { ClearOverrideValue( keyedProperty, target ); } // if not an overrider then clear the current values
        else
        {
          bool result;
          if ( TryGetOverrideValue<bool>( keyedProperty, target, out result ) ) { return result; }
        }
        return keyedProperty.GetBoolFrame( localTime, fadeIn );
      }

      protected static Quaternion GetQuatValue( T_9A08F5D2 keyedProperty, T_4B84CB26 target, float localTime, float fadeIn, bool isOverrider )
      {
        if ( isOverrider == false ) { ClearOverrideValue( keyedProperty, target ); } // if not an overrider then clear the current values
        else
        {
          Quaternion result;
          if ( TryGetOverrideValue<Quaternion>( keyedProperty, target, out result ) ) { return result; }
        }
        return keyedProperty.GetQuatFrame( localTime, fadeIn );
      }

      protected static int GetIntValue( T_9A08F5D2 keyedProperty, T_4B84CB26 target, float localTime, float fadeIn, bool isOverrider )
      {
        if ( isOverrider == false ) { ClearOverrideValue( keyedProperty, target ); } // if not an overrider then clear the current values
        else
        {
          int result;
          if ( TryGetOverrideValue<int>( keyedProperty, target, out result ) ) { return result; }
        }
        return keyedProperty.GetIntFrame( localTime, fadeIn );
      }

      protected static uint GetUIntValue( T_9A08F5D2 keyedProperty, T_4B84CB26 target, float localTime, float fadeIn, bool isOverrider )
      {
        if ( isOverrider == false ) { ClearOverrideValue( keyedProperty, target ); } // if not an overrider then clear the current values
        else
        {
          uint result;
          if ( TryGetOverrideValue<uint>( keyedProperty, target, out result ) ) { return result; }
        }
        return keyedProperty.GetUIntFrame( localTime, fadeIn );
      }

      /// <summary>
      /// Last of the typed getters. GetKPValueGeneric falls back to logging an error only when none
      /// of them matches.
      /// </summary>
      protected static Color32 GetColor32Value( T_9A08F5D2 keyedProperty, T_4B84CB26 target, float localTime, float fadeIn, bool isOverrider )
      {
        if ( isOverrider == false ) { ClearOverrideValue( keyedProperty, target ); } // if not an overrider then clear the current values
        else
        {
          Color32 result;
          if ( TryGetOverrideValue<Color32>( keyedProperty, target, out result ) ) { return result; }
        }
        return keyedProperty.GetColor32Frame( localTime, fadeIn );
      }
    }

    /// <summary>
    /// Contains all keyframes for a given property on a given object and runs them to output a single value
    /// </summary>
    private class PropertyProcessor : EventProcessorBase
    {
      /// <summary>
      /// One instance exists per attribute name per ObjectProcessor. It is reserved from the shared
      /// pool and reset through Clear rather than recreated.
      /// </summary>
      public PropertyProcessor()
      {
        m_objectToAffect = null;
      }

      public string attrName
      {
        get { return m_attrName; }
        set { m_attrName = value; }
      }

      private string m_attrName = string.Empty;
      /// <summary>
      /// Remembers which keyed property each event contributed under this attribute name. The blend
      /// methods look up each selected event here.
      /// </summary>
      private Dictionary<TimelineEvent, T_9A08F5D2> m_eventProperties = new Dictionary<TimelineEvent, T_9A08F5D2>();
      /// <summary>
      /// Scratch value reused for every frame read and blend result. It is written field by field,
      /// so stale fields from other types can remain in it.
      /// </summary>
      private T_9A08F5D2.T_F0F4282F m_value = new T_9A08F5D2.T_F0F4282F();

      /// <summary>
      /// m_processEvents is not emptied here, so Apply relies on ClearAll running between frames.
      /// Calling it twice in one frame would append the same events again.
      /// </summary>
      public void Apply( float time, bool isOverrider )
      {
        if ( attrName == "localRotation" || attrName == "localPosition" ) { return; } // position and rotation are handled through motion data

        SortEvents();

        if ( m_activeEvents.Count > 0 )
        {
          m_processEvents.AddRange( m_activeEvents ); //should always have at least 1

          BlendActiveEvents( time, isOverrider );
        }
        else if ( m_lateEvents.Count > 0 )
        {
          // Starts from the late event that ends latest and walks backwards, adding earlier ones
          // while their end time is within 0.001 of it. Example: sorted ends 1.0, 2.0, 2.0005
          // select 2.0005 and 2.0, then stop at 1.0.
          m_processEvents.Add( m_lateEvents[m_lateEvents.Count - 1] );
          for ( int i = m_lateEvents.Count - 2; i >= 0; --i )
          {
            if (T_EBF8CB7E.FloatEqual(m_lateEvents[i].activeEndTime,m_processEvents[0].activeEndTime,0.001f))
            {
              m_processEvents.Add(m_lateEvents[i]);
            }
            else
            {
              break;
            }
          }
          BlendLateEvents( isOverrider );
        }
        else if ( m_earlyEvents.Count > 0 )
        {
          // Starts from the early event that starts soonest and walks forwards, adding later ones
          // while their start time is within 0.001 of it. The walk stops at the first mismatch.
          m_processEvents.Add( m_earlyEvents[0] );
          for ( int i = 1; i < m_earlyEvents.Count; ++i )
          {
            if (T_EBF8CB7E.FloatEqual(m_earlyEvents[i].activeStartTime,m_processEvents[0].activeStartTime,0.001f))
            {
              m_processEvents.Add(m_earlyEvents[i]);
            }
            else
            {
              break;
            }
          }
          BlendEarlyEvents( isOverrider );
        }
      }

      // ------------------------------------------
      // late Events
      // ------------------------------------------

      private void BlendLateEvents( bool isOverrider )
      {
        T_7BE56BD9.StartCumulativeProfile( "SOFU.BlendEarlierEvents", "GameMaster.Update", true );
        if ( m_processEvents.Count > 0 )
        {
          T_9A08F5D2 keyedProperty = m_eventProperties[m_processEvents[0]];
          Type propertyType = keyedProperty.GetType();
          // The builder is chosen from the first selected event's keyed property type. That
          // property is also the one written by SetValue for the blended result.
          T_F37E1BA3 builder = T_9A08F5D2.GetBuilder( propertyType );

          // The event's crossFade value is used as fadeIn, except for the crossFade and blend
          // properties themselves, which always use 1.
          float fadeIn = 1.0f;
          if ( keyedProperty.property != "crossFade" && keyedProperty.property != "blend" )
          {
            fadeIn = m_processEvents[0].crossFade;
          }
          GetKPValueGeneric( m_processEvents[0].blend, keyedProperty, m_objectToAffect as T_4B84CB26, m_processEvents[0].activeEndTime - m_processEvents[0].startTime, fadeIn, isOverrider, ref m_value );

          //NOTE: IsValidBuilder returns false if the value is a List<float> or similar
          if ( builder.IsValidBuilder() == false )
          {
            SetValue( keyedProperty, m_value );
            T_7BE56BD9.EndProfile( "SOFU.BlendEarlierEvents" );
            return;
          }

          // The first value seeds the builder, each further event's value is added, and GetValue
          // writes the combined result back into m_value.
          builder.Init( m_value );
          for ( int i = 1; i < m_processEvents.Count; ++i )
          {
            fadeIn = 1.0f;
            if ( keyedProperty.property != "crossFade" && keyedProperty.property != "blend" )
            {
              fadeIn = m_processEvents[i].crossFade;
            }
            GetKPValueGeneric( m_processEvents[i].blend, m_eventProperties[m_processEvents[i]], m_objectToAffect as T_4B84CB26, m_processEvents[i].activeEndTime - m_processEvents[i].startTime, fadeIn, isOverrider, ref m_value );
            builder.Add( m_value );
          }

          builder.GetValue( m_value );
          SetValue( keyedProperty, m_value );
        }
        T_7BE56BD9.EndProfile( "SOFU.BlendEarlierEvents" );
      }

      // ------------------------------------------
      // Active Events
      // ------------------------------------------

      private void BlendActiveEvents( float time, bool isOverrider )
      {
        T_7BE56BD9.StartCumulativeProfile( "SOFU.BlendActiveEvents", "GameMaster.Update", true );
        if ( m_processEvents.Count > 0 )
        {
          T_9A08F5D2 keyedProperty = m_eventProperties[m_processEvents[0]];
          Type propertyType = keyedProperty.GetType();
          T_F37E1BA3 builder = T_9A08F5D2.GetBuilder( propertyType );

          float fadeIn = 1.0f;
          if ( keyedProperty.property != "crossFade" && keyedProperty.property != "blend" )
          {
            fadeIn = m_processEvents[0].crossFade;
          }
          GetKPValueGeneric( m_processEvents[0].blend, keyedProperty, m_objectToAffect as T_4B84CB26, time - m_processEvents[0].startTime, fadeIn, isOverrider, ref m_value );

          //NOTE: IsValidBuilder returns false if the value is a List<float> or similar
          if ( builder.IsValidBuilder() == false )
          {
            SetValue( keyedProperty, m_value );
            T_7BE56BD9.EndProfile( "SOFU.BlendActiveEvents" );
            return;
          }

          builder.Init( m_value );
          for ( int i = 1; i < m_processEvents.Count; ++i )
          {
            fadeIn = 1.0f;
            if ( keyedProperty.property != "crossFade" && keyedProperty.property != "blend" )
            {
              fadeIn = m_processEvents[i].crossFade;
            }
            GetKPValueGeneric( m_processEvents[i].blend, m_eventProperties[m_processEvents[i]], m_objectToAffect as T_4B84CB26, time - m_processEvents[i].startTime, fadeIn, isOverrider, ref m_value );
            builder.Add( m_value );
          }

          builder.GetValue( m_value );
          SetValue( keyedProperty, m_value );
        }
        T_7BE56BD9.EndProfile( "SOFU.BlendActiveEvents" );
      }

      // ------------------------------------------
      // Early Events
      // ------------------------------------------

      private void BlendEarlyEvents( bool isOverrider )
      {
        T_7BE56BD9.StartCumulativeProfile( "SOFU.BlendLaterEvents", "GameMaster.Update", true );
        if ( m_processEvents.Count > 0 )
        {
          T_9A08F5D2 keyedProperty = m_eventProperties[m_processEvents[0]];
          Type propertyType = keyedProperty.GetType();
          T_F37E1BA3 builder = T_9A08F5D2.GetBuilder( propertyType );

          float fadeIn = 1.0f;
          if ( keyedProperty.property != "crossFade" && keyedProperty.property != "blend" )
          {
            fadeIn = m_processEvents[0].crossFade;
          }
          GetKPValueGeneric( m_processEvents[0].blend, keyedProperty, m_objectToAffect as T_4B84CB26, m_processEvents[0].activeStartTime - m_processEvents[0].startTime, fadeIn, isOverrider, ref m_value );

          //NOTE: IsValidBuilder returns false if the value is a List<float> or similar
          if ( builder.IsValidBuilder() == false )
          {
            SetValue( keyedProperty, m_value );
            T_7BE56BD9.EndProfile( "SOFU.BlendLaterEvents" );
            return;
          }

          builder.Init( m_value );
          for ( int i = 1; i < m_processEvents.Count; ++i )
          {
            fadeIn = 1.0f;
            if ( keyedProperty.property != "crossFade" && keyedProperty.property != "blend" )
            {
              fadeIn = m_processEvents[i].crossFade;
            }
            GetKPValueGeneric( m_processEvents[i].blend, m_eventProperties[m_processEvents[i]], m_objectToAffect as T_4B84CB26, m_processEvents[i].activeStartTime - m_processEvents[i].startTime, fadeIn, isOverrider, ref m_value );
            builder.Add( m_value );
          }

          builder.GetValue( m_value );
          SetValue( keyedProperty, m_value );
        }
        T_7BE56BD9.EndProfile( "SOFU.BlendLaterEvents" );
      }

      // -----------------
      // Setup
      // -----------------

      public void AddEvent( TimelineEvent evt, float time, T_9A08F5D2 keyedProperty )
      {
        if ( evt == null || keyedProperty == null ) { return; }

        if ( !m_eventProperties.ContainsKey( evt ) )
          m_eventProperties.Add( evt, keyedProperty );

        CategorizeEvent( evt, time );
      }

      /// <summary>
      /// Resets the name, event map and buckets. The pool, not this method, makes the instance
      /// available again.
      /// </summary>
      public void Clear()
      {
        m_attrName = string.Empty;
        m_eventProperties.Clear();
        ClearEvents();
      }
    }

    /// <summary>
    /// Contains all keyframes for a given animation and runs them to output a single value
    /// </summary>
    private class AnimationProcessor : EventProcessorBase
    {
      public AnimationProcessor()
      {
        m_objectToAffect = null;
      }

      /// <summary>
      /// Does nothing unless the affected object implements IAnimationTarget; in that case the
      /// buckets are also left unprocessed. Event selection matches PropertyProcessor.Apply, but
      /// each selected event is played rather than blended into one value.
      /// </summary>
      public void Apply( float time )
      {
        IAnimationTarget a = m_objectToAffect as IAnimationTarget;

        if ( a == null )
        {
          return;
        }

        SortEvents();

        if ( m_activeEvents.Count > 0 )
        {
          m_processEvents.AddRange( m_activeEvents ); //should always have at least 1

          PlayActiveEvents( time );
        }
        else if ( m_lateEvents.Count > 0 )
        {
          m_processEvents.Add( m_lateEvents[m_lateEvents.Count - 1] );
          for ( int i = m_lateEvents.Count - 2; i >= 0; --i )
          {
            if (T_EBF8CB7E.FloatEqual(m_lateEvents[i].activeEndTime,m_processEvents[0].activeEndTime,0.001f))
            {
              m_processEvents.Add(m_lateEvents[i]);
            }
            else
            {
              break;
            }
          }
          PlayLateEvents();
        }
        else if ( m_earlyEvents.Count > 0 )
        {
          m_processEvents.Add( m_earlyEvents[0] );
          for ( int i = 1; i < m_earlyEvents.Count; ++i )
          {
            if (T_EBF8CB7E.FloatEqual(m_earlyEvents[i].activeStartTime,m_processEvents[0].activeStartTime,0.001f))
            {
              m_processEvents.Add(m_earlyEvents[i]);
            }
            else
            {
              break;
            }
          }
          PlayEarlyEvents();
        }
      }

      private static float GetBlend( TimelineEvent evt ) { return evt.blend; }

      // ------------------------------------------
      // late Events
      // ------------------------------------------

      private void PlayLateEvents()
      {
        if ( m_processEvents.Count > 0 )
        {
          IAnimationTarget a = m_objectToAffect as IAnimationTarget;

          for ( int i = 0; i < m_processEvents.Count; ++i )
          {
            IAnimationEvent animEvent = m_processEvents[i] as IAnimationEvent;
            if ( animEvent != null )
            {
              a.SetAnimationState(
                animEvent._18800C9AE(),
                ( m_processEvents[i].activeEndTime - m_processEvents[i].startTime ) * animEvent._14B09EB8C(),
                Mathf.Clamp01(m_processEvents[i].crossFade * GetBlend( m_processEvents[i] ) ),
                animEvent._1465FB6CC(),
                animEvent._1B305245A()
                );
            }
          }
        }
      }

      // ------------------------------------------
      // Active Events
      // ------------------------------------------

      private void PlayActiveEvents( float time )
      {
        if ( m_processEvents.Count > 0 )
        {
          IAnimationTarget a = m_objectToAffect as IAnimationTarget;

          for ( int i = 0; i < m_processEvents.Count; ++i )
          {
            IAnimationEvent animEvent = m_processEvents[i] as IAnimationEvent;
            if ( animEvent != null )
            {
              a.SetAnimationState(
                animEvent._18800C9AE(),
                ( time - m_processEvents[i].startTime ) * animEvent._14B09EB8C(),
                Mathf.Clamp01(m_processEvents[i].crossFade * GetBlend( m_processEvents[i] ) ),
                animEvent._1465FB6CC(),
                animEvent._1B305245A()
              );
            }
          }
        }
      }

      // ------------------------------------------
      // Early Events
      // ------------------------------------------

      private void PlayEarlyEvents()
      {
        if ( m_processEvents.Count > 0 )
        {
          IAnimationTarget a = m_objectToAffect as IAnimationTarget;

          for ( int i = 0; i < m_processEvents.Count; ++i )
          {
            IAnimationEvent animEvent = m_processEvents[i] as IAnimationEvent;
            if ( animEvent != null )
            {
              a.SetAnimationState(
                animEvent._18800C9AE(),
                ( m_processEvents[i].activeStartTime - m_processEvents[i].startTime ) * animEvent._14B09EB8C(),
                Mathf.Clamp01(m_processEvents[i].crossFade * GetBlend( m_processEvents[i] ) ),
                animEvent._1465FB6CC(),
                animEvent._1B305245A()
              );
            }
          }
        }
      }

      // -----------------
      // Setup
      // -----------------

      public void AddEvent( T_90901777 animEvent, float time )
      {
        // Only categorization happens here. The target is set by ObjectProcessor.AddAnimationEvent
        // before each call.
        if ( animEvent == null ) { return; }
        CategorizeEvent( animEvent, time );
      }

      public void Clear()
      {
        ClearEvents();
      }
    }

    /// <summary>
    /// Contains all animations and properties for a given object / hierarchy and runs it to get all values
    /// </summary>
    private class ObjectProcessor
    {
      /// <summary>
      /// Groups one affected object's crossFade and blend processors, its per-name property
      /// processors and its animation processor.
      /// </summary>
      public ObjectProcessor()
      {
        m_objectToAffect = null;
      }

      public T_78CE2E9C objectToAffect
      {
        get { return m_objectToAffect; }
        set { m_objectToAffect = value; }
      }

      private T_78CE2E9C m_objectToAffect;
      /// <summary>
      /// These point at the same instances stored under "crossFade" and "blend" in
      /// m_propertyProcessors, because GetPropertyProcessor registers every name it hands out.
      /// </summary>
      private PropertyProcessor m_crossFadeProcessor;
      private PropertyProcessor m_blendProcessor;
      private Dictionary<string, PropertyProcessor> m_propertyProcessors = new Dictionary<string, PropertyProcessor>();
      private AnimationProcessor m_animationProcessor = new AnimationProcessor();

      public void AddEvent( TimelineEvent evt, float time, out T_9A08F5D2 crossFadeProperty, out T_9A08F5D2 blendProperty, out bool needsMotionData )
      {
        crossFadeProperty = null;
        blendProperty = null;
        needsMotionData = false;
        // The out values are reset before the null check, so callers always receive null/false for
        // an event with no keyed properties.
        if ( evt == null || evt.keyedProperties == null ) { return; }

        if ( evt.keyedProperties.Count > 0 )
        {
          for ( int i = 0; i < evt.keyedProperties.Count; ++i )
          {
            T_9A08F5D2 keyedProperty = evt.keyedProperties[i];

            if ( keyedProperty.property == "crossFade" ) //NOTE: crossFade must be dealt with before blend
            {
              // ignore temp / controller events (these run on the temp objects / controller events and will
              // return the blend values on the original owner and other children events)
              if ( evt is OwnerKeyedTimelineEvent && (object)evt != (object)m_objectToAffect )
              {
                crossFadeProperty = keyedProperty;
              }
              else
              {
                // NOTE: use attrName string instead of keyProperty.property so we can add extra custom names later
                m_crossFadeProcessor = GetPropertyProcessor( "crossFade" );
                m_crossFadeProcessor.AddEvent( evt, time, keyedProperty );
              }
            }
            else if ( keyedProperty.property.Equals( "blend" ) ) //NOTE: crossFade must be dealt with before blend
            {
              // ignore temp / controller events (these run on the temp objects / controller events and will
              // return the blend values on the original owner and other children events)
              if ( evt is OwnerKeyedTimelineEvent && (object)evt != (object)m_objectToAffect )
              {
                blendProperty = keyedProperty;
              }
              else
              {
                m_blendProcessor = GetPropertyProcessor( "blend" );
                m_blendProcessor.AddEvent( evt, time, keyedProperty );
              }
            }
            else if ( !( objectToAffect is OwnerKeyedTimelineEvent ) ) // temp targets of controller events only take crossFade and blend
            {
              // These keys never get a PropertyProcessor. They only raise the flag so the caller
              // queues the event for motion data.
              if ( keyedProperty.property == "localPosition" || keyedProperty.property == "localRotation" )
              {
                // we now need to add motion data to the original target since localTranform will be affected. We will delay this until the pass of our auto updating
                needsMotionData = true;
              }
              else
              {
                PropertyProcessor propertyProcessor = GetPropertyProcessor( keyedProperty.property );
                propertyProcessor.AddEvent( evt, time, keyedProperty );
              }
            }
          }
        }
      }

      /// <summary>
      /// The animation processor's target is set on every call, because ClearEvents nulls it each
      /// frame.
      /// </summary>
      public void AddAnimationEvent( T_90901777 animEvent, float time )
      {
        m_animationProcessor.objectToAffect = objectToAffect;
        m_animationProcessor.AddEvent( animEvent, time );
      }

      /// <summary>
      /// Cross-fade is applied first and blend second. The dictionary loop then skips those two
      /// names so they are not applied twice, and animations are played last.
      /// </summary>
      public void Apply( float time, bool isOverrider )
      {
        if ( m_crossFadeProcessor != null )
          m_crossFadeProcessor.Apply( time, isOverrider );

        if ( m_blendProcessor != null )
          m_blendProcessor.Apply( time, isOverrider );

        if ( m_propertyProcessors.Count > 0 )
        {
          Dictionary<string, PropertyProcessor>.Enumerator iter = m_propertyProcessors.GetEnumerator();
          while ( iter.MoveNext() )
          {
            if ( iter.Current.Value.attrName != "crossFade" && iter.Current.Value.attrName != "blend" ) // done before
            {
              iter.Current.Value.Apply( time, isOverrider );
            }
          }
        }

        m_animationProcessor.Apply( time );
      }

      public void Clear()
      {
        if ( m_propertyProcessors.Count > 0 )
        {
          Dictionary<string, PropertyProcessor>.Enumerator iter = m_propertyProcessors.GetEnumerator();
          while ( iter.MoveNext() )
          {
            // The "crossFade" entry is skipped here because it is cleared through
            // m_crossFadeProcessor below. The blend entry is cleared both in this loop and below.
            if ( iter.Current.Value.attrName != "crossFade" )
            {
              iter.Current.Value.Clear();
            }
          }
        }

        if ( m_crossFadeProcessor != null ) { m_crossFadeProcessor.Clear(); }
        if ( m_blendProcessor != null ) { m_blendProcessor.Clear(); }
        m_animationProcessor.Clear();

        m_propertyProcessors.Clear();

        m_crossFadeProcessor = null;
        m_blendProcessor = null;
        m_objectToAffect = null;
      }

      /// <summary>
      /// Returns the existing processor for this name, or reserves one from the singleton's pool.
      /// objectToAffect must already be set, because the new processor copies it as its target.
      /// </summary>
      private PropertyProcessor GetPropertyProcessor( string attrName )
      {
        PropertyProcessor processor = null;

        if ( m_propertyProcessors.TryGetValue( attrName, out processor ) )
        {
          return processor;
        }

        LinkedListNode<PropertyProcessor> node = EventValueApplier.s_instance.m_propertyPool.ReserveObject();
        node.Value.attrName = attrName;
        node.Value.objectToAffect = objectToAffect;
        m_propertyProcessors.Add( attrName, node.Value );
        return node.Value;
      }
    }
  }
}
