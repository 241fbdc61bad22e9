/*
 * Keeps the scene's timelines in one static registry that is driven each frame. The registry holds
 * a main timeline made in Awake, a pool of per-sequence timelines that StartTimelineFor hands out
 * and EndTimeline takes back, an optional continuous timeline, and a registered list stepped
 * alongside the main one. UpdateCurrentTimelinesForFrame and UpdateLateCurrentTimelinesForFrame
 * step the main, continuous and registered timelines in that order, then run the post-update
 * callbacks. UpdateTimelines pushes a scene time into the main timeline and advances the
 * per-sequence ones by the main timeline's step. All state is static, so until Awake runs
 * GetTimeline returns null.
 */
using System;
using System.Collections.Generic;
using _15C6DD6D9;
using _167702734;
using _169E4A3E;
using _1A25B0A83;
using UnityEngine;

public class T_14474339 : MonoBehaviour
{
	/// <summary>
	/// Called after each frame's timeline update with the main timeline's current time, or with the
	/// time passed to PostTimelineUpdatesForTime.
	/// </summary>
	public delegate void PostUpdateFunc(float time);

	/// <summary>
	/// Called after the late update with the main timeline's current time.
	/// </summary>
	public delegate void PostLateUpdateFunc(float time);

	/// <summary>
	/// Pool of idle timelines. StartTimelineFor takes from its end and immediate ends put timelines
	/// back, so timeline objects are reused rather than created for each sequence.
	/// </summary>
	private static List<T_156BDACC> s_freeTimelines = new List<T_156BDACC>();

	/// <summary>
	/// Maps each running sequence to its timeline. A sequence has at most one entry, so starting it
	/// again reuses the same timeline.
	/// </summary>
	private static Dictionary<T_F53DDC15, T_156BDACC> s_activeTimelines = new Dictionary<T_F53DDC15, T_156BDACC>();

	/// <summary>
	/// Scratch list that UsedTimelines refills on each read.
	/// </summary>
	private static List<T_156BDACC> s_usedTimelines = new List<T_156BDACC>();

	private static List<PostUpdateFunc> s_postUpdateFuncs = new List<PostUpdateFunc>();

	private static List<PostLateUpdateFunc> s_postLateUpdateFuncs = new List<PostLateUpdateFunc>();

	/// <summary>
	/// Timelines stepped every frame beside the main one. Awake keeps the main timeline out of this
	/// list so the frame loops do not update it twice.
	/// </summary>
	private static List<T_156BDACC> s_registeredTimelines = new List<T_156BDACC>();

	/// <summary>
	/// Snapshot of the active timelines for UpdateTimelines. Ending a timeline inside the loop
	/// removes it from s_activeTimelines, and changing a dictionary while enumerating it throws.
	/// </summary>
	private static List<T_156BDACC> s_timelinesToUpdate = new List<T_156BDACC>();

	private static T_14474339 s_instance;

	private static T_156BDACC s_mainTimeline;

	private static T_7ACC9EC4 s_timelineComponent;

	/// <summary>
	/// At most one timeline plays continuously. The registered loops skip it, and UpdateTimelines
	/// does not add the main step to it.
	/// </summary>
	protected static T_156BDACC s_continuousTimeline = null;

	public static List<T_156BDACC> UsedTimelines
	{
		get
		{
			// The same list object is returned on every call, so a caller's earlier result changes
			// on the next read.
			s_usedTimelines.Clear();
			foreach (KeyValuePair<T_F53DDC15, T_156BDACC> item in s_activeTimelines)
			{
				s_usedTimelines.Add(item.Value);
			}
			return s_usedTimelines;
		}
	}

	public static List<T_156BDACC> RegisteredTimelines
	{
		get
		{
			return s_registeredTimelines;
		}
	}

	public static T_156BDACC continuousTimeline
	{
		get
		{
			return s_continuousTimeline;
		}
		set
		{
			// Assigning the current value does nothing. Assigning a new one ends the old
			// continuous run on its sequence and returns the old timeline to the pool, but only
			// when it still has an owning sequence.
			if (s_continuousTimeline != value)
			{
				if (s_continuousTimeline != null && s_continuousTimeline.OwningSequence != null)
				{
					s_continuousTimeline.OwningSequence.EndContinuous();
					EndTimeline(s_continuousTimeline, true);
				}
				s_continuousTimeline = value;
			}
		}
	}

	private void Awake()
	{
		// Only the first instance sets up the shared state; later instances leave it untouched.
		if (s_instance == null)
		{
			s_instance = this;
			if (s_timelineComponent == null)
			{
				s_timelineComponent = s_instance.gameObject.AddComponent<T_7ACC9EC4>();
			}
			if (s_mainTimeline == null)
			{
				s_mainTimeline = new T_156BDACC(s_timelineComponent);
			}
			s_mainTimeline.ResetInfo();
			// The main timeline is updated on its own in every frame loop, so it is removed from
			// the registered list in case it was added there.
			UnregisterTimeline(s_mainTimeline);
		}
	}

	/// <summary>
	/// Returns false and leaves the list unchanged when the timeline is already registered.
	/// </summary>
	public static bool RegisterNewTimeline(T_156BDACC timeline)
	{
		if (!s_registeredTimelines.Contains(timeline))
		{
			s_registeredTimelines.Add(timeline);
			return true;
		}
		return false;
	}

	public static bool UnregisterTimeline(T_156BDACC timeline)
	{
		if (s_registeredTimelines.Contains(timeline))
		{
			s_registeredTimelines.Remove(timeline);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Duplicates are allowed, so a delegate added twice runs twice. Each Unregister call removes
	/// one occurrence.
	/// </summary>
	public static void RegisterPostTimelineUpdate(PostUpdateFunc func)
	{
		s_postUpdateFuncs.Add(func);
	}

	public static void RegisterPostLateTimelineUpdate(PostLateUpdateFunc func)
	{
		s_postLateUpdateFuncs.Add(func);
	}

	public static void UnRegisterPostTimelineUpdate(PostUpdateFunc func)
	{
		s_postUpdateFuncs.Remove(func);
	}

	public static void UnRegisterPostLateTimelineUpdate(PostLateUpdateFunc func)
	{
		s_postLateUpdateFuncs.Remove(func);
	}

	public static void UpdateTimelines(TimelineGamePlayState playState, float time = -1f, bool mainOnly = false)
	{
		// A time of -1 means keep the main timeline's current time.
		float mainTime = ((time == -1f) ? GetTimeline().CurrentTime : time);
		GetTimeline().UpdateSceneTime(mainTime, playState);
		if (!mainOnly)
		{
			s_timelinesToUpdate.Clear();
			s_timelinesToUpdate.AddRange(s_activeTimelines.Values);
			for (int i = 0; i < s_timelinesToUpdate.Count; i++)
			{
				T_156BDACC timeline = s_timelinesToUpdate[i];
				float timelineTime = timeline.CurrentTime;
				// Each sequence timeline except the continuous one moves forward by the main
				// timeline's step. For example, with a main TimeDelta of 0.1, a timeline at 0.5 is
				// set to 0.6.
				if (mainTime > -1f && timeline != s_continuousTimeline)
				{
					timelineTime += GetTimeline().TimeDelta;
				}
				// A true result ends the timeline at once, but only while its sequence still maps
				// to an active timeline.
				if (timeline.UpdateSceneTime(timelineTime, playState) && timeline.OwningSequence != null && s_activeTimelines.ContainsKey(timeline.OwningSequence))
				{
					EndTimeline(timeline, true);
				}
			}
		}
		s_timelinesToUpdate.Clear();
	}

	public static void UpdateCurrentTimelinesForFrame()
	{
		if (s_mainTimeline != null)
		{
			s_mainTimeline.Update();
		}
		else if (T_A6E913D1.Instance != null && !T_A6E913D1.Instance.IsUnityWalkTestWorld())
		{
			T_EF48DC26.ErrorMsg("TimelineManager.UpdateCurrentTimelinesForFrame(): The main timeline has somehow been destroyed!");
		}
		// The continuous timeline steps only while the graph manager is in continuous play mode.
		// The registered loop skips it, so it never steps twice.
		if (s_continuousTimeline != null && T_A6E913D1.Instance.m_graphManager.m_continuousPlayMode)
		{
			s_continuousTimeline.Update();
		}
		for (int i = 0; i < s_registeredTimelines.Count; i++)
		{
			if (s_registeredTimelines[i] != s_continuousTimeline)
			{
				s_registeredTimelines[i].Update();
			}
		}
		T_7BE56BD9.StartProfile("PostTimelineUpdates", true);
		// Callbacks run after every timeline has stepped, so they see this frame's times.
		PostTimelineUpdates();
		T_7BE56BD9.EndProfile("PostTimelineUpdates");
	}

	/// <summary>
	/// Sets the main and registered timelines to their own current times without advancing them,
	/// then runs the post-update callbacks.
	/// </summary>
	public static void ReEvaluateTimelinesForFrame()
	{
		if (s_mainTimeline != null)
		{
			s_mainTimeline.SetTime(s_mainTimeline.CurrentTime);
		}
		for (int i = 0; i < s_registeredTimelines.Count; i++)
		{
			if (s_registeredTimelines[i] != s_continuousTimeline)
			{
				s_registeredTimelines[i].SetTime(RegisteredTimelines[i].CurrentTime);
			}
		}
		PostTimelineUpdates();
	}

	public static void PostTimelineUpdates()
	{
		for (int i = 0; i < s_postUpdateFuncs.Count; i++)
		{
			s_postUpdateFuncs[i](GetTimeline().CurrentTime);
		}
	}

	public static void PostTimelineUpdatesForTime(float time)
	{
		for (int i = 0; i < s_postUpdateFuncs.Count; i++)
		{
			s_postUpdateFuncs[i](time);
		}
	}

	public static void UpdateLateCurrentTimelinesForFrame()
	{
		T_7BE56BD9.StartProfile("TimelineManager LateUpdate", true);
		T_7BE56BD9.StartProfile("Timelines LateUpdate", true);
		if (s_mainTimeline != null)
		{
			s_mainTimeline.LateUpdate();
		}
		else if (T_A6E913D1.Instance != null && !T_A6E913D1.Instance.IsUnityWalkTestWorld())
		{
			T_EF48DC26.ErrorMsg("TimelineManager.UpdateCurrentTimelinesForFrame(): The main timeline has somehow been destroyed!");
		}
		if (s_continuousTimeline != null && T_A6E913D1.Instance.m_graphManager.m_continuousPlayMode)
		{
			s_continuousTimeline.LateUpdate();
		}
		for (int i = 0; i < s_registeredTimelines.Count; i++)
		{
			if (s_registeredTimelines[i] != s_continuousTimeline)
			{
				s_registeredTimelines[i].LateUpdate();
			}
		}
		T_7BE56BD9.EndProfile("Timelines LateUpdate");
		PostLateTimelineUpdates();
		T_7BE56BD9.EndProfile("TimelineManager LateUpdate");
		// Cleared at the end of the late pass, so the flag lasts no longer than the frame in which
		// it was set.
		Actors.ActorInstance.s_ForceSampleThisFrame = false;
	}

	/// <summary>
	/// Applies baked animation for each registered timeline's sequence at that timeline's time. It
	/// also applies it for the graph manager's current mode at the main time when that mode is a
	/// T_58A5E6E2. It then runs the late callbacks and calls CheckChangeTimeAfterSet on the main
	/// timeline and on each registered one.
	/// </summary>
	public static void PostLateTimelineUpdates()
	{
		T_7BE56BD9.StartProfile("PostLateTimelineUpdates", true);
		T_7BE56BD9.StartProfile("Apply Animation Bake", true);
		T_8BE82202 activeProject = T_8BE82202.ActiveProject;
		if (activeProject != null && activeProject.m_bakedAnimDataProvider != null)
		{
			for (int i = 0; i < s_registeredTimelines.Count; i++)
			{
				activeProject.m_bakedAnimDataProvider._15C9FCD87(s_registeredTimelines[i].OwningSequence, s_registeredTimelines[i].CurrentTime);
			}
			T_58A5E6E2 currentSequence = T_A6E913D1.Instance.m_graphManager.currentMode as T_58A5E6E2;
			if (currentSequence != null)
			{
				activeProject.m_bakedAnimDataProvider._15C9FCD87(currentSequence, s_mainTimeline.CurrentTime);
			}
		}
		T_7BE56BD9.EndProfile("Apply Animation Bake");
		T_7BE56BD9.StartProfile("RegisteredPostLateUpdateEvents", true);
		for (int j = 0; j < s_postLateUpdateFuncs.Count; j++)
		{
			s_postLateUpdateFuncs[j](GetTimeline().CurrentTime);
		}
		if (s_mainTimeline != null)
		{
			s_mainTimeline.CheckChangeTimeAfterSet();
		}
		for (int k = 0; k < s_registeredTimelines.Count; k++)
		{
			s_registeredTimelines[k].CheckChangeTimeAfterSet();
		}
		T_7BE56BD9.EndProfile("RegisteredPostLateUpdateEvents");
		T_7BE56BD9.EndProfile("PostLateTimelineUpdates");
	}

	public static void StartTimelineFor(T_58A5E6E2 sequence, float startTime, bool startFlag, bool continuous = false, bool forCameraBehavior = false)
	{
		if (sequence == null)
		{
			T_EF48DC26.ErrorMsg("StartTimelineFor() : No sequence to start timeline with!");
			return;
		}
		T_156BDACC timeline = null;
		// Picks a timeline in this order: the one already running the sequence, the last pooled
		// one, or a new one on the shared component.
		if (s_activeTimelines.ContainsKey(sequence))
		{
			timeline = s_activeTimelines[sequence];
		}
		else if (s_freeTimelines.Count > 0)
		{
			timeline = s_freeTimelines[s_freeTimelines.Count - 1];
			s_freeTimelines.Remove(timeline);
			s_activeTimelines.Add(sequence, timeline);
		}
		else
		{
			timeline = new T_156BDACC(s_timelineComponent);
			s_activeTimelines.Add(sequence, timeline);
		}
		// A continuous start replaces any previous continuous timeline through the setter and
		// always plays. A normal start copies the main timeline's play state and records the
		// camera-behaviour flag.
		if (continuous)
		{
			continuousTimeline = timeline;
			s_continuousTimeline.StartTimeline(sequence, TimelineGamePlayState.Play, false, startTime);
		}
		else
		{
			timeline.StartTimeline(sequence, s_mainTimeline.PlayState, startFlag, startTime);
			timeline.IsForActiveCameraBehavior = forCameraBehavior;
		}
	}

	public static void EndTimelineFor(T_58A5E6E2 sequence, bool immediate)
	{
		if (sequence == null)
		{
			T_EF48DC26.ErrorMsg("EndTimelineFor() : Trying to end with null sceneObj.");
		}
		else if (s_activeTimelines.ContainsKey(sequence))
		{
			T_156BDACC timeline = s_activeTimelines[sequence];
			EndTimeline(timeline, immediate);
		}
	}

	public static void EndTimeline(T_156BDACC timeline, bool immediate)
	{
		if (timeline == null)
		{
			T_EF48DC26.ErrorMsg("EndTimeline() : Trying to end with null timeline.");
			return;
		}
		// An immediate end pools the timeline and drops its sequence mapping before OnEndTimeline
		// runs. Otherwise QueueStop only asks the timeline to stop, and the mapping stays.
		if (immediate)
		{
			s_freeTimelines.Add(timeline);
			if (timeline.OwningSequence != null)
			{
				s_activeTimelines.Remove(timeline.OwningSequence);
			}
			else if (s_activeTimelines.ContainsValue(timeline))
			{
				T_EF48DC26.ErrorMsg("Timeline was ended but somehow already had a null sequence");
				foreach (KeyValuePair<T_F53DDC15, T_156BDACC> item in s_activeTimelines)
				{
					if (item.Value == timeline)
					{
						s_activeTimelines.Remove(item.Key);
						break;
					}
				}
			}
			timeline.OnEndTimeline();
			return;
		}
		timeline.QueueStop();
	}

	public static void EndAllNonMainTimelines(bool immediate, bool includeCameraBehavior = false)
	{
		// Works on a copy because EndTimeline removes entries from s_activeTimelines.
		List<T_156BDACC> list = new List<T_156BDACC>(s_activeTimelines.Values);
		for (int i = 0; i < list.Count; i++)
		{
			// Camera-behaviour timelines are kept unless includeCameraBehavior is true.
			if (!list[i].IsForActiveCameraBehavior || includeCameraBehavior)
			{
				EndTimeline(list[i], immediate);
			}
		}
	}

	/// <summary>
	/// Ends at once every active timeline flagged for camera behaviour that is not the main
	/// timeline.
	/// </summary>
	public static void EndCameraBehavior()
	{
		List<T_156BDACC> list = new List<T_156BDACC>(s_activeTimelines.Values);
		for (int i = 0; i < list.Count; i++)
		{
			if (!list[i].IsMainTimeline() && list[i].IsForActiveCameraBehavior)
			{
				EndTimeline(list[i], true);
			}
		}
	}

	public static T_156BDACC GetTimeline(T_F53DDC15 sequence = null)
	{
		T_156BDACC value;
		// A null or unknown sequence falls back to the main timeline.
		if (sequence != null && s_activeTimelines.TryGetValue(sequence, out value))
		{
			return value;
		}
		return s_mainTimeline;
	}

	/// <summary>
	/// Resets every active timeline into the pool, clears callbacks on the registered timelines and
	/// ends the enabled ones, then empties the active map and both callback lists. The continuous
	/// timeline is cleared directly, not through the setter, so EndContinuous is not called. The
	/// main timeline must exist, so Awake must have run.
	/// </summary>
	public static void PurgeTimeChangedEventsFromAll()
	{
		foreach (KeyValuePair<T_F53DDC15, T_156BDACC> item in s_activeTimelines)
		{
			item.Value.ResetInfo();
			s_freeTimelines.Add(item.Value);
		}
		for (int i = 0; i < s_registeredTimelines.Count; i++)
		{
			s_registeredTimelines[i].ClearCallbacks();
			if (s_registeredTimelines[i].Enabled)
			{
				s_registeredTimelines[i].OnEndTimeline();
			}
		}
		s_activeTimelines.Clear();
		s_continuousTimeline = null;
		s_postUpdateFuncs.Clear();
		s_postLateUpdateFuncs.Clear();
		s_mainTimeline.ClearCallbacks();
	}
}
