using System;

/// <summary>
/// Public wrappers check m_initialized and catch platform exceptions so analytics failures do not
/// reach callers.
/// </summary>
public abstract class Welsalor
{
	// True if initialization is complete.
	public bool m_initialized = false;

	#region abstract functions

	protected abstract void InitAnalyticPlatformsInternal();
	protected abstract void LogEventInternal(string _eventName);
	protected abstract void ApplicationFocusInternal(bool pauseStatus);
	protected abstract void ApplicationPauseInternal(bool isPaused);

	#endregion
	
	// Initialize the Analytic Platforms.
	public void InitAnalyticPlatforms()
	{
		InitAnalyticPlatformsInternal();
		// Set only after the platform init returns. If it throws, the flag stays false and
		// LogEvent only warns.
		m_initialized = true;
	}

	// Log an Event.
	public void LogEvent(string _eventName)
	{
		if (m_initialized == true)
		{
			try
			{
				// Null or empty event names are dropped without a message.
				if (!string.IsNullOrEmpty(_eventName))
				{
					LogEventInternal(_eventName);
				}
			}
			catch (System.Exception e)
			{
				_1A25B0A83.T_EF48DC26.ErrorMsg("Exception caught in Welsalor.LogEvent while reporting an event of type " + _eventName +
					" - Exception: " + e.Message + ", Stack Trace: " + e.StackTrace);
			}
		}
		else
		{
			_1A25B0A83.T_EF48DC26.WarningMsg("Warning in Welsalor.LogEvent - trying to log an event before analytics platforms have been initialized.");
		}
	}

	//NOTE: Unity docs recommend placing anything inside OnApplicationPause in try/catch, due to possibility of
	//      something going terribly wrong while the application is running in background.
	public void ApplicationFocus(bool pauseStatus)
	{
		try
		{
			if (m_initialized == true)
			{
				ApplicationFocusInternal(pauseStatus);
			}
		}
		catch (System.Exception e)
		{
			_1A25B0A83.T_EF48DC26.ErrorMsg("Exception caught in Welsalor.OnApplicationFocus - " + e.Message);
		}
	}

	public void ApplicationPause(bool isPaused)
	{
		// Before initialization the pause is ignored silently, unlike LogEvent, which warns.
		if (m_initialized == true)
		{
			try
			{
				ApplicationPauseInternal(isPaused);
			}
			catch (Exception ex)
			{
				_1A25B0A83.T_EF48DC26.ErrorMsg("Exception caught in Game.OnApplicationPause while logging analytics - " + ex.Message);
			}
		}
	}

} // class Welsalor
