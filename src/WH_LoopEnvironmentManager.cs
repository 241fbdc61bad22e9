/*
 * Keeps static lists of the EnvironmentCamera activators and LoopingEnvironmentController
 * components found under a given root, and tracks one controller as the active looping
 * environment. UpdateCurrentControllers should run before UpdateCurrentActivators, because the
 * second compares its own pick with the controller found by the first and replaces it when they
 * differ. The activate and turn-on/off calls work only on the cached activator list and match
 * names exactly, while the time, pause and resume calls act on the tracked controller. Clear
 * empties all of this state.
 */
using UnityEngine;
using System.Collections.Generic;
using _1A25B0A83;

public class WH_LoopEnvironmentManager {
	/// <summary>
	/// Includes inactive objects, so hidden environments can still be switched on by name.
	/// </summary>
	private static List<EnvironmentCamera> m_activatorReference = new List<EnvironmentCamera>();
	private static List<LoopingEnvironmentController> m_controllerReference = new List<LoopingEnvironmentController>();
	private static LoopingEnvironmentController m_activeLoopingEnvironment = null;
	
	public static void UpdateCurrentControllers( _15C6DD6D9.T_23E75CD1 _core )
	{
		//reset
		m_controllerReference.Clear();
		
		//refill
		if (_core.Instance != null)
        {
			// The true argument includes inactive children, and this overload fills the given list
			// instead of making a new one.
			_core.Instance.GetComponentsInChildren<LoopingEnvironmentController>( true, m_controllerReference );
		}

		//find enabled
		m_activeLoopingEnvironment = null;
		// If several controllers are active, the last one in hierarchy order is kept.
		for( int i = 0; i < m_controllerReference.Count; i++ )
		{
			if(m_controllerReference[i].gameObject.activeInHierarchy)
				m_activeLoopingEnvironment = m_controllerReference[i];
		}
	}

	public static void UpdateCurrentActivators( _15C6DD6D9.T_23E75CD1 _core )
	{
		//reset
		m_activatorReference.Clear();
		
		//refill
		if (_core.Instance != null)
        {
			_core.Instance.GetComponentsInChildren<EnvironmentCamera>( true, m_activatorReference );
		}

		//find enabled
		LoopingEnvironmentController enabled = null;
		List<string> uniqueNameCheck = new List<string>();
		for( int i = 0; i < m_activatorReference.Count; i++ )
		{
			// An activator counts only if it is active in the hierarchy and has a primary control;
			// with several, the last one wins after a warning.
			if( m_activatorReference[i].gameObject.activeInHierarchy && m_activatorReference[i].m_primaryControl != null )
			{
				if( enabled != null )
					_1A25B0A83.T_EF48DC26.WarningMsg( "Looping Environment Manager: Multiple Looping Environment Activators were found to be currently active in the Unity Scene." );
				enabled = m_activatorReference[i].m_primaryControl;
			}

			// Duplicate names are reported but kept, and lookups by name stop at the first match,
			// so a later duplicate can't be reached by name.
			if( uniqueNameCheck.Contains( m_activatorReference[i].m_environmentName ) )
				_1A25B0A83.T_EF48DC26.ErrorMsg( string.Format( "Multiple Activators in the current scene share the same Environment Name: {0}", m_activatorReference[i].m_environmentName ) );
			else
				uniqueNameCheck.Add( m_activatorReference[i].m_environmentName );
		}

		//debug
		if( enabled != m_activeLoopingEnvironment )
		{
			_1A25B0A83.T_EF48DC26.WarningMsg( "Looping Environment Manager: Dissonance detected between found active Controller and found active Activator. Please check the bundled Unity Scene.");
			// The activator's pick wins, including null when no active activator has a primary
			// control.
			m_activeLoopingEnvironment = enabled;
		}
	}
	
	public static bool ActivateEnvironment( string _environmentName )
	{
		for( int i = 0; i < m_activatorReference.Count; i++ )
		{
			// string.Equals here is an ordinal, case-sensitive comparison.
			if( m_activatorReference[i].m_environmentName.Equals( _environmentName ) )
			{
				//First set all off
				for( int j = 0; j < m_activatorReference.Count; j++ )
				{
					// Every activator, the chosen one included, is turned off first, so exactly
					// one in the list ends up active.
					m_activatorReference[j].gameObject.SetActive(false);
				}

				//Then set selected on
				m_activatorReference[i].gameObject.SetActive(true);

				// Without a primary control, the previously tracked controller stays tracked.
				if( m_activatorReference[i].m_primaryControl != null )
					m_activeLoopingEnvironment = m_activatorReference[i].m_primaryControl;
				else
					_1A25B0A83.T_EF48DC26.WarningMsg( string.Format( "Looping Environment Manager: There is no primary control set on the activated Activator: {0}", _environmentName ) );

				return true;
			}
		}

		// When nothing matches, it logs every valid name so the caller can see what was available.
		_1A25B0A83.T_EF48DC26.ErrorMsg( string.Format( "Looping Environment Manager: Attempted to activate Looping Environment Activator that does not exist: {0}", _environmentName ) );
		_1A25B0A83.T_EF48DC26.Msg( "Valid Environment Activator Names" );
		for( int i = 0; i < m_activatorReference.Count; i++ )
		{
			_1A25B0A83.T_EF48DC26.Msg( m_activatorReference[i].m_environmentName );
		}
		return false;
	}
	
	public static void TurnOnSpecificEnvironment( string _environmentName )
	{
		for( int i = 0; i < m_activatorReference.Count; i++ )
		{
			if( m_activatorReference[i].m_environmentName.Equals( _environmentName ) )
			{
				// Turns on only the first match and leaves the tracked controller unchanged,
				// unlike ActivateEnvironment.
				m_activatorReference[i].gameObject.SetActive(true);
				return;
			}
		}

		//None found
		_1A25B0A83.T_EF48DC26.ErrorMsg( string.Format( "Looping Environment Manager: Attempted to turn on a Looping Environment Activator that does not exist: {0}", _environmentName ) );
	}

	public static void TurnOffSpecificEnvironment( string _environmentName )
	{
		for( int i = 0; i < m_activatorReference.Count; i++ )
		{
			if( m_activatorReference[i].m_environmentName.Equals( _environmentName ) )
			{
				m_activatorReference[i].gameObject.SetActive(false);
				return;
			}
		}

		//None found
		_1A25B0A83.T_EF48DC26.ErrorMsg( string.Format( "Looping Environment Manager: Attempted to turn off a Looping Environment Activator that does not exist: {0}", _environmentName ) );
	}
	
	public static void TurnOnAllEnvironments()
	{
		for( int i = 0; i < m_activatorReference.Count; i++ )
		{
			m_activatorReference[i].gameObject.SetActive(true);
		}
	}
	
	public static void TurnOffAllEnvironments()
	{
		for( int i = 0; i < m_activatorReference.Count; i++ )
		{
			m_activatorReference[i].gameObject.SetActive(false);
		}

		// TurnOnAllEnvironments does not restore this; it stays null until an Update method or
		// ActivateEnvironment sets it again.
		m_activeLoopingEnvironment = null;
	}
	
	/// <summary>
	/// Returns false instead of driving a missing or disabled controller; otherwise the time is
	/// passed straight to SetDrivenValue.
	/// </summary>
	public static bool SetNTimeOnCurrent( float _targetTime )
	{

		//Sanity check
		if( m_activeLoopingEnvironment == null || m_activeLoopingEnvironment.enabled == false )
		{
			_1A25B0A83.T_EF48DC26.ErrorMsg( "Looping Environment Manager: Attempted to set normalized time on Looping Environment that Doesn't Exist or is Disabled" );
			return false;
		}
		
		//Set N time on current
		m_activeLoopingEnvironment.SetDrivenValue( _targetTime );
		return true;
	}
	
	public static void PauseActiveEnvironment()
	{
		if( m_activeLoopingEnvironment != null )
	   	{
      		// Speed 0 pauses and ResumeActiveEnvironment's speed 1 resumes; unlike
      		// SetNTimeOnCurrent, these don't check whether the controller is enabled.
      		m_activeLoopingEnvironment.SetSpeed( 0 );
	   	}
	}
	
	public static void ResumeActiveEnvironment()
	{
		if( m_activeLoopingEnvironment != null )
	   	{
      		m_activeLoopingEnvironment.SetSpeed( 1 );
	   	}
	}

    /// <summary>
    /// Tied to clear static variable containers because mono behavior won't call singletons unloaded methods during shutdown
    /// </summary>
    public static void Clear()
    {
        m_activatorReference.Clear();
        m_controllerReference.Clear();
        m_activeLoopingEnvironment = null;
    }
}
