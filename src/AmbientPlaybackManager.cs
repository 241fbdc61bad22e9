using System.Collections.Generic;

/// <summary>
/// Keeps every entry in one global list and in per-mode lists. Only one priority entry runs at a
/// time. While it runs, any request without the cancelling flag is queued instead of started.
/// </summary>
public class AmbientPlaybackManager
{
	public bool RunningPriorityAmbient
	{
		get
		{
			return _mIsRunningPriorityAmbient;
		}
	}

	public _15C6DD6D9.T_311FD922 CurrentPriorityAmbient
	{
		get
		{
			// Returns the running priority entry, or null when none has started or the last one
			// has finished.
			return _mPreviousPriorityAmbient;
		}
	}

	private bool _mIsRunningPriorityAmbient;

	private _15C6DD6D9.T_311FD922 _mPreviousPriorityAmbient;
	private _169E4A3E.T_C03E2C0 _mRestoreTriggersMode;
	private readonly List<_15C6DD6D9.T_311FD922> _mAmbients = new List<_15C6DD6D9.T_311FD922>();
	private readonly Dictionary<_169E4A3E.T_C03E2C0, List<_15C6DD6D9.T_311FD922>> _mAmbientsByMode = new Dictionary<_169E4A3E.T_C03E2C0, List<_15C6DD6D9.T_311FD922>>();
	private List<_15C6DD6D9.T_311FD922> _mQueuedAmbients = new List<_15C6DD6D9.T_311FD922>();

	public void PurgeAllAmbients()
	{
		for (int i = 0; i < _mAmbients.Count; i++)
		{
			if (_mAmbients[i] != null)
			{
				_mAmbients[i].StopEntryObject();
			}
		}

		_mAmbients.Clear();
		_mAmbientsByMode.Clear();
		_mQueuedAmbients.Clear();
		_mIsRunningPriorityAmbient = false;
	}

	public void HandleEntryObjectForMode(_15C6DD6D9.T_311FD922 entry_object, _169E4A3E.T_C03E2C0 mode, bool play_canceling_current_priority=false)
	{
		if (!_mAmbientsByMode.ContainsKey(mode))
		{
			_mAmbientsByMode.Add(mode, new List<_15C6DD6D9.T_311FD922>());
		}

		if (!_mAmbientsByMode[mode].Contains(entry_object))
		{
			_mAmbientsByMode[mode].Add(entry_object);

		}

		if (play_canceling_current_priority)
		{
			if (_mPreviousPriorityAmbient != null)
			{
				StopPriorityAmbient();
			}
			_mRestoreTriggersMode = mode;
		}

		ProcessEntryObject(_mAmbientsByMode[mode], entry_object, play_canceling_current_priority);
	}

	public void HandleGenericEntryObject(_15C6DD6D9.T_311FD922 entry_object, bool play_canceling_current_priority = false, _169E4A3E.T_C03E2C0 mode = null)
	{
		if (mode != null)
		{
			if (!_mAmbientsByMode.ContainsKey(mode))
			{
				_mAmbientsByMode.Add(mode, new List<_15C6DD6D9.T_311FD922>());
			}

			// This adds without a Contains check, so a repeated call lists the entry twice for the
			// mode.
			_mAmbientsByMode[mode].Add(entry_object);
		}

		if (play_canceling_current_priority == true)
		{
			if (_mPreviousPriorityAmbient != null)
			{
				StopPriorityAmbient();
			}
			// A null mode here makes the priority finish callback resume all entries instead of
			// one mode.
			_mRestoreTriggersMode = mode;
		}

		// Passes the global list, so a priority start from here pauses every known entry except
		// this one.
		ProcessEntryObject(_mAmbients, entry_object, play_canceling_current_priority);
	}

	protected void ProcessEntryObject(List<_15C6DD6D9.T_311FD922> ambient_list, _15C6DD6D9.T_311FD922 entry_object, bool play_canceling_current_priority = false)
	{
		// Queued entries are not started here; they are resumed in bulk when the priority entry
		// finishes.
		if (_mIsRunningPriorityAmbient && !play_canceling_current_priority)
		{
			_mQueuedAmbients.Add(entry_object);
			return;
		}
		
		// Stopping the old priority entry runs its finish callback, which clears the queue and
		// flags before the new one takes over.
		if (_mPreviousPriorityAmbient != null && play_canceling_current_priority)
		{
			StopPriorityAmbient();
		}

		if (!_mAmbients.Contains(entry_object))
		{
			_mAmbients.Add(entry_object);
		}

		if (play_canceling_current_priority)
		{
			PauseTriggeredObjectsForMode(ambient_list, entry_object);
		}

		if (entry_object.isActive)
		{
			entry_object.ResumeEntryObject();
			// Drops earlier handlers so the entry ends up with exactly one. The -= before += keeps
			// that handler from being added twice.
			entry_object.m_callback = null;

			if (play_canceling_current_priority)
			{
				entry_object.m_callback -= PriorityPlaybackFinishedCallback;
				entry_object.m_callback += PriorityPlaybackFinishedCallback;
				_mPreviousPriorityAmbient = entry_object;
				_mIsRunningPriorityAmbient = true;
			}
			else
			{
				entry_object.m_callback -= CleanupFinishedAmbients;
				entry_object.m_callback += CleanupFinishedAmbients;
			}
		}
		else
		{
			if (play_canceling_current_priority)
			{
				entry_object.m_callback -= PriorityPlaybackFinishedCallback;
				entry_object.m_callback += PriorityPlaybackFinishedCallback;

				_mPreviousPriorityAmbient = entry_object;
				_mIsRunningPriorityAmbient = true;
			}
			else
			{
				entry_object.m_callback -= CleanupFinishedAmbients;
				entry_object.m_callback += CleanupFinishedAmbients;
			}

			entry_object.Trigger();
		}
	}
	private void PriorityPlaybackFinishedCallback()
	{
		CleanupFinishedAmbients();
		_mIsRunningPriorityAmbient = false;
		// A null restore mode means no mode was given, so everything paused is resumed.
		if(_mRestoreTriggersMode != null)
		{
			ResumeTriggeredObjectsForMode(_mRestoreTriggersMode);
		}
		else
		{
			ResumeAllTriggeredObjects();
		}
		
		// Entries still paused or finished after resuming are not re-listed. The whole queue is
		// cleared either way.
		for(int i = _mQueuedAmbients.Count - 1; i >- 1; i--)
		{
			var queued_object = _mQueuedAmbients[i];
			queued_object.ResumeEntryObject();

			if (!queued_object.isPaused && !queued_object.Finished && !_mAmbients.Contains(queued_object))
			{
				_mAmbients.Add(queued_object);
			}
		}

		_mQueuedAmbients.Clear();
		_mRestoreTriggersMode = null;
		_mPreviousPriorityAmbient = null;
	}

	public void RemoveFromTriggerOnFinished(_15C6DD6D9.T_311FD922 remove)
	{
		_mQueuedAmbients.Remove(remove);

	}



	public void CleanupFinishedAmbients()
	{
		bool change_made = false;

		// Walks backwards so RemoveAt does not skip the element after a removed one.
		for (int i = _mAmbients.Count - 1; i >= 0; i--)
		{
			if (!_mAmbients[i].isActive)
			{
				change_made = true;
				_mAmbients.RemoveAt(i);
			}
		}

		if (change_made)
		{
			foreach (var kvp in _mAmbientsByMode)
			{
				if (kvp.Value != null)
				{
					for (int i = kvp.Value.Count - 1; i >= 0; i--)
					{
						if (!_mAmbients.Contains(kvp.Value[i]))
						{
							// Per-mode lists keep queued entries even though they are not yet in
							// the global list.
							if (!_mQueuedAmbients.Contains(kvp.Value[i]))
							{
								kvp.Value.RemoveAt(i);
							}
						}
					}
				}
				
			}
		}
	}

	public void PauseAllTriggeredObjects()
	{
		PauseTriggeredObjectsForMode(_mAmbients);
	}


	public void PauseTriggeredObjectsForMode(_169E4A3E.T_C03E2C0 mode, _15C6DD6D9.T_311FD922 exclude = null)
	{
		if (!_mAmbientsByMode.ContainsKey(mode))
		{
			return;
		}

		PauseTriggeredObjectsForMode(_mAmbientsByMode[mode], exclude);
	}

	protected void PauseTriggeredObjectsForMode(List<_15C6DD6D9.T_311FD922> ambient_list, _15C6DD6D9.T_311FD922 exclude = null)
	{
		for (int i = 0; i < ambient_list.Count; i++)
		{
			if (exclude == null || exclude != ambient_list[i])
			{
				if (!ambient_list[i].isPaused)
				{
					ambient_list[i].Pause();
				}
			}
		}
	}

	public void ResumeAllTriggeredObjects()
	{
		// If the priority entry itself is paused, only it resumes. Other entries wait for its
		// finish callback.
		if (_mIsRunningPriorityAmbient && _mPreviousPriorityAmbient != null && _mPreviousPriorityAmbient.isPaused)
		{
			_mPreviousPriorityAmbient.m_callback -= PriorityPlaybackFinishedCallback;
			_mPreviousPriorityAmbient.m_callback += PriorityPlaybackFinishedCallback;
			_mPreviousPriorityAmbient.ResumeEntryObject();
		}
		else
		{
			ResumeTriggeredObjectsForMode(_mAmbients);
		}
	}

	public void ResumeTriggeredObjectsForMode(_169E4A3E.T_C03E2C0 mode)
	{
		if (!_mAmbientsByMode.ContainsKey(mode))
		{
			return;
		}

		if (_mIsRunningPriorityAmbient && _mPreviousPriorityAmbient != null && _mPreviousPriorityAmbient.isPaused)
		{
			// Records the mode so that finishing the priority entry resumes this mode, not
			// everything.
			_mRestoreTriggersMode = mode;
			_mPreviousPriorityAmbient.m_callback -= PriorityPlaybackFinishedCallback;
			_mPreviousPriorityAmbient.m_callback += PriorityPlaybackFinishedCallback;
			_mPreviousPriorityAmbient.ResumeEntryObject();
		}
		else
		{
			ResumeTriggeredObjectsForMode(_mAmbientsByMode[mode]);
		}
	}

	protected void ResumeTriggeredObjectsForMode(List<_15C6DD6D9.T_311FD922> ambient_list)
	{
		for (int i = 0; i < ambient_list.Count; i++)
		{
			if (ambient_list[i].isPaused)
			{
				ambient_list[i].ResumeEntryObject();
			}
		}
	}

	public void EntryObjectStopped(_15C6DD6D9.T_311FD922 finished_entry)
	{
		foreach (var kvp in _mAmbientsByMode)
		{
			kvp.Value.Remove(finished_entry);
		}

		_mAmbients.Remove(finished_entry);
		_mQueuedAmbients.Remove(finished_entry);
	}

	public void StopPriorityAmbient()
	{
		if (_mIsRunningPriorityAmbient && _mPreviousPriorityAmbient != null)
		{
			_mPreviousPriorityAmbient.StopEntryObject();
			PriorityPlaybackFinishedCallback();
		}

		// Runs even when no priority entry was active, so audio entries are always paused by this
		// call.
		PauseAudioAmbients();
	}

	public void PauseAudioAmbients()
	{
		foreach (var ambient in _mAmbients)
		{
			if (!ambient.paused && !ambient.Finished && ambient.CheckCurrentTriggerableType<_15C6DD6D9.T_3CA13950>())
			{
				ambient.PauseEntryObject();

			}
		}
	}

	public void EnsureAttachedToMode(_15C6DD6D9.T_311FD922 ambient_object, _169E4A3E.T_C03E2C0 mode)
	{
		if (_mAmbientsByMode.ContainsKey(mode))
		{
			if (!_mAmbientsByMode[mode].Contains(ambient_object))
			{
				_mAmbientsByMode[mode].Add(ambient_object);
			}
		}
		else
		{
			_mAmbientsByMode.Add(mode, new List<_15C6DD6D9.T_311FD922> { ambient_object });
		}

		if (!_mAmbients.Contains(ambient_object))
		{
			_mAmbients.Add(ambient_object);
		}
	}
}
