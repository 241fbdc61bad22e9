/*
 * Gathers gameplay, purchase, hardware and story-choice data as named attributes and metrics on
 * DawnWelsalor, then fires named analytics events through T_A6E913D1.Instance.m_analytics, and
 * separately sends profile, friend and choice data to OSuite services. Each event logger works in
 * the same order: it adds its own fields, calls SetDefaultParameters for the shared timestamp,
 * episode, boundary, playthrough, play time and slot fields, and then calls LogEvent. Static flags
 * carry one-shot state from a logger into the next SetDefaultParameters call, and m_svcOp is
 * replaced by every new service request. Story-variable changes enter through OnValueChanged,
 * which records the choice and then sends both an analytics event and a full choice snapshot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System.Text.RegularExpressions;

public class AnalyticsOnlineSuite : MonoBehaviour 
{
	/// <summary>
	/// One-shot flag set by LogSessionStart just before its SetDefaultParameters call. That call
	/// reads it to leave out s_episode and then clears it, so only the sessionStart event is
	/// affected.
	/// </summary>
	public static bool m_sessionStart = false;
	/// <summary>
	/// One-shot flag set by LogGoToShop. The next SetDefaultParameters call sees it, writes
	/// s_episode as "null" and clears it again.
	/// </summary>
	private static bool m_squareAccountLinked = false;
	/// <summary>
	/// Set by LogEpisodeFinished so that the next SetDefaultParameters call writes "End of Episode
	/// N" as s_lastboundaryid instead of a checkpoint id. That call also resets it.
	/// </summary>
	private static bool m_endOfEpisode = false;
	/// <summary>
	/// Payload reused by SendChoicesToServer. After each send its episode dictionaries are set back
	/// to null, so the next request does not carry an earlier episode's entries.
	/// </summary>
	private static Choices m_choices;
	/// <summary>
	/// The service request in flight. InitPlayer, InitPlayerFriends, SendChoicesToServer,
	/// GetFriendChoices and GetWorldChoices each overwrite it with a new SvcOp, so it only ever
	/// refers to the most recently created request.
	/// </summary>
	private static OSuite.SvcOp m_svcOp;
	/// <summary>
	/// Buffers filled by GetMajorChoiceListCopy and GetMinorChoiceListCopy before each choice
	/// upload. They are kept static so the same list objects are passed by ref every time.
	/// </summary>
	private static List<string> m_currMajorChoices = new List<string>();
	private static List<string> m_currMinorChoices = new List<string>();
	
	/// <summary>
	/// Fires each time the state of a variable is changed. This function filters which ones we want and ones we
	/// don't want automatically and logs those that matter.
	/// </summary>
	/// <param name="_sender">Sender.</param>
	public static void OnValueChanged( Core.StoryData.StoryValue _sender )
	{
		// Nothing is recorded while collectableMode is on, so variable changes made in that mode
		// never reach analytics or the choice list.
		if( T_A6E913D1.Instance.m_gameModeManager.collectableMode ) return;
		// Only GameStateVariableModel senders are handled, and only once a level is loaded. Any
		// other StoryValue, or a change made before a level loads, falls through silently.
		GameStateVariableModel model = _sender as GameStateVariableModel;
		if( model != null && T_A6E913D1.Instance.m_levelManager.CurrentLoadedLevel != null  )
		{
			// Look in Major Choice Dictionary
			if(  ChoiceDescriptions.GetCurrentMajorChoicesDict().ContainsKey( model.Name().ToUpper() ) )
			{
				// Names are uppercased before both the lookup and the store, so the choice
				// dictionaries and the model's choice lists are keyed in upper case. If a name is
				// in both dictionaries, it counts only as a major choice because this branch is
				// checked first.
				T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().AddMajorChoice( model.Name().ToUpper() );
				// Logs the full major-choice snapshot, not just the changed variable. That log
				// also uploads both choice lists to the server.
				LogMajorChoices();
			}
			// Look in Minor Choice Dictionary
			else if( ChoiceDescriptions.GetCurrentMinorChoicesDict().ContainsKey( model.Name().ToUpper() ) )
			{
				T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().AddMinorChoice( model.Name().ToUpper() );
				LogMinorChoices();
			}
		}
	}
	
	/// <summary>
	/// Logs the meta data and sends it to the server.
	/// </summary>
	public static void LogMetaData()
	{	
		// Sends no fields of its own, so the metaData event carries only the shared defaults from
		// SetDefaultParameters.
		SetDefaultParameters(string.Empty);
		LogEvent("metaData");
	}

	/// <summary>
	/// Logs the state of the game at the moment we want to start a session and sends it to the server.
	/// </summary>
	public static void LogSessionStart( bool _tutorialSkipped, bool _demoMode )
	{
		// Log DLC and extra Episode purchases
		if( T_A6E913D1.Instance.m_dlcManager != null && T_A6E913D1.Instance.m_gameDataManager.outfits != null && T_A6E913D1.Instance.m_gameDataManager.episodes != null )
		{
			// Log DLC purchases
			foreach( JALVEVIA.T_50C082ED outfit in T_A6E913D1.Instance.m_gameDataManager.outfits )
			{
				// Only outfits flagged as DLC are reported. Each one gets a metric of 1 if
				// installed or purchased and 0 otherwise.
				if( outfit.dlc )
				{
					T_4A7785DA.ContentState state = T_A6E913D1.Instance.m_dlcManager.CheckStateOfContent( outfit.GetOutfitProductID(), false );
					// Whitespace is stripped from the node name to build the metric key. For
					// example, "Summer Outfit" becomes "b_dlc_SummerOutfit".
					string outfitName = Regex.Replace( outfit.nodeName, @"\s+", "" );
					
					if( state == T_4A7785DA.ContentState.Installed || state == T_4A7785DA.ContentState.Purchased )
					{
						DawnWelsalor.AddMetricToEventLog( "b_dlc_" + outfitName, 1 );
					}
					else
					{
						DawnWelsalor.AddMetricToEventLog( "b_dlc_" + outfitName, 0 );
					}
				}
			}
			
			// Log Episode Purchases
			foreach( JALVEVIA.T_3502BF5D episode in T_A6E913D1.Instance.m_gameDataManager.episodes )
			{
				T_4A7785DA.ContentState state = T_A6E913D1.Instance.m_dlcManager.CheckStateOfContent( episode.GetEpisodeProductID(), false );
				string episodeName = Regex.Replace( episode.nodeName, @"\s+", "" );
				
				// An episode whose stripped name is "E1" is always reported as 1, whatever content
				// state the DLC manager returns for it.
				if( state == T_4A7785DA.ContentState.Installed || state == T_4A7785DA.ContentState.Purchased || episodeName.Equals( "E1" ) )
				{
					DawnWelsalor.AddMetricToEventLog( "b_dlc_" + episodeName, 1 );
				}
				else
				{
					DawnWelsalor.AddMetricToEventLog( "b_dlc_" + episodeName, 0 );
				}
			}
		}
		
		// Log Season Pass Purchase
		T_4A7785DA.ContentState seasonPassState = T_4A7785DA.ContentState.Unknown;
		// The season pass state stays Unknown when there is no DLC manager, which reports b_SP as
		// 0.
		if( T_A6E913D1.Instance.m_dlcManager != null )
		{
			seasonPassState = T_A6E913D1.Instance.m_dlcManager.CheckStateOfContent( T_A6E913D1.Instance.m_dlcManager.GetSeasonPassID(false), true );
		}
		if( seasonPassState == T_4A7785DA.ContentState.Installed || seasonPassState == T_4A7785DA.ContentState.Purchased )
		{
			DawnWelsalor.AddMetricToEventLog( "b_SP", 1 );
		}
		else
		{
			DawnWelsalor.AddMetricToEventLog( "b_SP", 0 );
		}
		
		// Log if this is a demo version
		DawnWelsalor.AddMetricToEventLog( "b_Demo", ( _demoMode ) ? 1 : 0 );

		// The flag must be set before SetDefaultParameters, which reads it to leave s_episode out
		// of this one event and then clears it.
		m_sessionStart = true;
		SetDefaultParameters(string.Empty);
		LogEvent("sessionStart");
	}
	
	/// <summary>
	/// Logs the state of the player upon start of the episode.
	/// </summary>
	public static void LogPlayerEnteredGameWorld()
	{
		// Like LogMetaData, this adds no fields of its own; the enterGameworld event holds only
		// the shared defaults.
		SetDefaultParameters(string.Empty);
		LogEvent("enterGameworld");
	}
	
	/// <summary>
	/// Logs the state of the player's major choices in the level and sends it to the server.
	/// </summary>
	public static void LogMajorChoices()
	{
		// Numbers every entry of the current major-choice dictionary as s_choice1, s_choice2 and
		// so on, following the dictionary's enumeration order. A key the player has not reached
		// still uses up its number and is reported as "null".
		int counter = 1;
		foreach(KeyValuePair<string, string[]> key in ChoiceDescriptions.GetCurrentMajorChoicesDict())
		{
			if( T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().HasMajorChoice(key.Key) )
			{
				string[] valueArr;
				ChoiceDescriptions.GetCurrentMajorChoicesDict().TryGetValue(key.Key, out valueArr);
				// Every branch breaks, so this loop runs its body at most once. Its only effect is
				// that a key with an empty label array adds no s_choiceN attribute at all.
				for( int i = 0; i < valueArr.Length; ++i )
				{
					// Maps the stored value to a label: 0 and 1 give label 0, 2 gives label 1, 3
					// gives label 2 and 4 gives label 3. Any other value, or a label index beyond
					// the array, reports "null". For example, a value of 3 with labels
					// ["Stay","Leave","Hide"] gives "Hide".
					if( ( T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal(key.Key) == 0 ||
					    T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal(key.Key) == 1 ) &&  valueArr.Length > 0 )
					{
						DawnWelsalor.AddAttributeToEventLog("s_choice" + counter, valueArr[0]);
						break;
					}
					else if( T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal(key.Key) == 2 &&  valueArr.Length > 1 )
					{
						DawnWelsalor.AddAttributeToEventLog("s_choice" + counter, valueArr[1]);
						break;
					}
					else if( T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal(key.Key) == 3 && valueArr.Length > 2 )
					{
						DawnWelsalor.AddAttributeToEventLog("s_choice" + counter, valueArr[2]);
						break;
					}
					else if( T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal(key.Key) == 4 && valueArr.Length > 3 )
					{
						DawnWelsalor.AddAttributeToEventLog("s_choice" + counter, valueArr[3]);
						break;
					}
					else
					{
						DawnWelsalor.AddAttributeToEventLog("s_choice" + counter, "null");
						break;
					}
				}
			}
			else
			{
				DawnWelsalor.AddAttributeToEventLog("s_choice" + counter, "null");
			}
			counter++;
		}
		
		SetDefaultParameters(string.Empty);
		LogEvent("majorChoices");

		// After the event, both current choice lists are copied into the static buffers and
		// uploaded. Every major-choice change therefore also triggers a full PUT of the episode's
		// choices.
		if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_gameStateManager != null) {
			T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetMajorChoiceListCopy(ref m_currMajorChoices);
			T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetMinorChoiceListCopy(ref m_currMinorChoices);
			SendChoicesToServer (m_currMajorChoices, m_currMinorChoices);
		}
	}
	
	/// <summary>
	/// Logs the state of the player's minor choices in the level and sends it to the server.
	/// </summary>
	public static void LogMinorChoices()
	{
		// Same numbering scheme as LogMajorChoices, and it reuses the s_choiceN attribute names,
		// but over the minor-choice dictionary.
		int counter = 1;
		foreach(KeyValuePair<string, string[]> key in ChoiceDescriptions.GetCurrentMinorChoicesDict())
		{
			if( T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().HasMinorChoice(key.Key) )
			{
				string[] valueArr;
				ChoiceDescriptions.GetCurrentMinorChoicesDict().TryGetValue(key.Key, out valueArr);
				for( int i = 0; i < valueArr.Length; ++i )
				{
					// Unlike major choices, a value of 0 is not mapped here. Values 1 to 5 give
					// labels 0 to 4, and anything else reports "null".
					if( T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal(key.Key) == 1 && valueArr.Length > 0 )
					{
						DawnWelsalor.AddAttributeToEventLog("s_choice" + counter, valueArr[0]);
						break;
					}
					else if( T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal(key.Key) == 2 && valueArr.Length > 1 )
					{
						DawnWelsalor.AddAttributeToEventLog("s_choice" + counter, valueArr[1]);
						break;
					}
					else if( T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal(key.Key) == 3 && valueArr.Length > 2 )
					{
						DawnWelsalor.AddAttributeToEventLog("s_choice" + counter, valueArr[2]);
						break;
					}
					else if( T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal(key.Key) == 4 && valueArr.Length > 3 )
					{
						DawnWelsalor.AddAttributeToEventLog("s_choice" + counter, valueArr[3]);
						break;
					}
					else if( T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal(key.Key) == 5 && valueArr.Length > 4 )
					{
						DawnWelsalor.AddAttributeToEventLog("s_choice" + counter, valueArr[4]);
						break;
					}
					else
					{
						DawnWelsalor.AddAttributeToEventLog("s_choice" + counter, "null");
						break;
					}
				}
			}
			else
			{
				DawnWelsalor.AddAttributeToEventLog("s_choice" + counter, "null");
			}
			counter++;
		}
		
		SetDefaultParameters(string.Empty);
		LogEvent("minorChoices");

		// Uploads both major and minor lists, just as LogMajorChoices does, so either kind of
		// change sends the complete choice state.
		if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_gameStateManager != null) {
			T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetMajorChoiceListCopy(ref m_currMajorChoices);
			T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetMinorChoiceListCopy(ref m_currMinorChoices);
			SendChoicesToServer (m_currMajorChoices, m_currMinorChoices);
		}
	}
	
	/// <summary>
	/// Logs the state of the game at the moment we finish an episode and sends it to the server.
	/// </summary>
	public static void LogEpisodeFinished()
	{
		// Reports each major choice as s_majorN in dictionary order. There is no HasMajorChoice
		// check, so unvisited keys are mapped by whatever GetVal returns. A value outside 0 to 3
		// adds nothing for that number.
		int counter = 1;
		foreach( string key in ChoiceDescriptions.GetCurrentMajorChoicesDict().Keys )
		{
			string[] valueArr;
			if( ChoiceDescriptions.GetCurrentMajorChoicesDict().TryGetValue(key, out valueArr) )
			{
				// The mapping is 0 and 1 to label 0, 2 to label 1, and 3 to label 2. There is no
				// "null" fallback here, unlike the per-choice logs.
				if( ( T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal(key) == 0 ||
					T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal(key) == 1 ) && valueArr.Length > 0 )
				{
					DawnWelsalor.AddAttributeToEventLog("s_major" + counter, valueArr[0]);
				}
				else if( T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal(key) == 2 && valueArr.Length > 1 )
				{
					DawnWelsalor.AddAttributeToEventLog("s_major" + counter, valueArr[1]);
				}
				else if( T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal(key) == 3 && valueArr.Length > 2 )
				{
					DawnWelsalor.AddAttributeToEventLog("s_major" + counter, valueArr[2]);
				}
			}
			counter++;
		}

		if( T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_gameStateManager != null )
		{
			// Each float is read with a default of 0, so a counter that was never set reports 0.
			DawnWelsalor.AddMetricToEventLog("i32_Thints", T_A6E913D1.Instance.m_gameStateManager.GetFloatValue("i32_Thints", 0.0f));
			DawnWelsalor.AddMetricToEventLog("i32_Tbacktalk", T_A6E913D1.Instance.m_gameStateManager.GetFloatValue("i32_Tbacktalk", 0.0f));
			DawnWelsalor.AddMetricToEventLog("i32_Tnpcs", T_A6E913D1.Instance.m_gameStateManager.GetFloatValue("i32_Tnpcs", 0.0f));
			DawnWelsalor.AddMetricToEventLog("i32_Tgraffiti", T_A6E913D1.Instance.m_gameStateManager.GetFloatValue("i32_Tgraffiti", 0.0f));
			DawnWelsalor.AddMetricToEventLog("i32_Trachel_intimacy", T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal("Intimacy_counter"));
			DawnWelsalor.AddMetricToEventLog("i32_Tachievements", T_A6E913D1.Instance.m_gameStateManager.GetFloatValue("i32_Tachievements", 0.0f));
		}

		// Reset this values, they don't have to acummulate through episodes. Add new metrics to this list
		T_A6E913D1.Instance.m_gameStateManager.SetFloatValue( "i32_Thints", 0.0f );
		T_A6E913D1.Instance.m_gameStateManager.SetFloatValue( "i32_Tbacktalk", 0.0f );
		T_A6E913D1.Instance.m_gameStateManager.SetFloatValue( "i32_Tnpcs", 0.0f );
		T_A6E913D1.Instance.m_gameStateManager.SetFloatValue( "i32_Tgraffiti", 0.0f );
		T_A6E913D1.Instance.m_gameStateManager.SetFloatValue( "i32_Tachievements", 0.0f );
		
		// Must be set before SetDefaultParameters so that this event's s_lastboundaryid reads "End
		// of Episode N".
		m_endOfEpisode = true;
		
		SetDefaultParameters(string.Empty);
		LogEvent("episodeFinished");
		
		// The counter is read with a default of 1 and then stored as one more than that. For
		// example, finishing episode 2 for the first time stores 2.0 under "i32_playthrough2", and
		// later events in that episode report 2.
		float currTimes = T_A6E913D1.Instance.m_gameStateManager.GetFloatValue( "i32_playthrough" +  T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber, 1.0f );
		T_A6E913D1.Instance.m_gameStateManager.SetFloatValue( "i32_playthrough" +  T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber, 1.0f + currTimes );
	}
	
	/// <summary>
	/// Logs the state of the game after a level is skipped.
	/// </summary>
	public static void LogEpisodeSkipped( List<Save.Slot> _slots )
	{
		// Only value 1 maps to label 1; every other value, including 0 and 2, maps to label 0.
		// Keys not yet chosen are reported as "null". This uses the same s_choiceN numbering as
		// LogMajorChoices.
		int counter = 1;
		foreach( string key in ChoiceDescriptions.GetCurrentMajorChoicesDict().Keys )
		{
			if( T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().HasMajorChoice(key) )
			{
				string[] valueArr;
				if( ChoiceDescriptions.GetCurrentMajorChoicesDict().TryGetValue(key, out valueArr) )
				{
					if( T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal(key) == 1 )
					{
						DawnWelsalor.AddAttributeToEventLog("s_choice" + counter, valueArr[1]);
					}
					else
					{
						DawnWelsalor.AddAttributeToEventLog("s_choice" + counter, valueArr[0]);
					}
				}
			}
			else
			{
				DawnWelsalor.AddAttributeToEventLog("s_choice" + counter, "null");
			}
			counter++;
		}
		
		SetDefaultParameters(string.Empty);
		LogEvent("episodeSkipped");
	}
	
	/// <summary>
	/// Logs the state of the game upon getting to a checkpoint and sends it to the server.
	/// </summary>
	/// <param name="_checkpointSnumber">Checkpoint snumber.</param>
	/// <param name="_checkpointTboundary">Checkpoint tboundary.</param>
	/// <param name="_checkpointHints">Checkpoint hints.</param>
	/// <param name="_checkpointNpcs">Checkpoint npcs.</param>
	/// <param name="_checkpointGraffiti">Checkpoint graffiti.</param>
	/// <param name="_checkpointBacktalk">Checkpoint backtalk.</param>
	/// <param name="_checkpointOutfit">Checkpoint outfit.</param>
	/// <param name="_name">Name.</param>
	public static void LogBoundary(int _checkpointSnumber, int _checkpointTboundary, int _checkpointHints,
	                               int _checkpointNpcs, int _checkpointGraffiti, int _checkpointBacktalk,
	                               string _checkpointOutfit, string _name)
	{	
		// Checkpoints reached in collectableMode produce no boundary event.
		if(T_A6E913D1.Instance.m_gameModeManager.collectableMode) return;
		
		DawnWelsalor.AddMetricToEventLog ("i32_snumber", _checkpointSnumber);
		
		DawnWelsalor.AddMetricToEventLog ("i32_tboundary", _checkpointTboundary);
		
		DawnWelsalor.AddMetricToEventLog ("i32_hints", _checkpointHints);
		
		DawnWelsalor.AddMetricToEventLog ("i32_npcs", _checkpointNpcs);
		
		DawnWelsalor.AddMetricToEventLog ("i32_graffiti", _checkpointGraffiti);
		
		DawnWelsalor.AddMetricToEventLog ("i32_backtalk", _checkpointBacktalk);
		
		DawnWelsalor.AddAttributeToEventLog ("s_outfit", _checkpointOutfit);
		
		// The variable name is uppercased to match how OnValueChanged keys its choices.
		DawnWelsalor.AddMetricToEventLog ("i32_rachel_intimacy", T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal("Intimacy_counter".ToUpper()));
		
		// Passing the checkpoint name makes it the s_lastboundaryid for this event, unless the
		// end-of-episode flag is still set.
		SetDefaultParameters(_name);
		LogEvent("boundary");
	}
	
	/// <summary>
	/// Logs the state of the game when the player goes to the shop and sends it to the server.
	/// </summary>
	public static void LogGoToShop()
	{
		// Assumes m_currentHeaderSlots has at least three entries. Each slot is classed, in this
		// order, as Not Available (null), Unplayed (currentEpisode is "Just Started"), In Progress
		// (current episode not completed) or Completed.
		if( T_A6E913D1.Instance.m_saveManager.m_currentHeaderSlots[0] == null )
		{
			DawnWelsalor.AddAttributeToEventLog ("s_saveslot1_state", "Not Available");
		}
		else if( T_A6E913D1.Instance.m_saveManager.m_currentHeaderSlots[0].currentEpisode.Equals("Just Started") )
		{
			DawnWelsalor.AddAttributeToEventLog ("s_saveslot1_state", "Unplayed");
		}
		else if( !T_A6E913D1.Instance.m_saveManager.m_currentHeaderSlots[0].HasCurrentEpisodeBeenCompleted() )
		{
			DawnWelsalor.AddAttributeToEventLog ("s_saveslot1_state", "In Progress");
		}
		else
		{
			DawnWelsalor.AddAttributeToEventLog ("s_saveslot1_state", "Completed");
		}
		
		if( T_A6E913D1.Instance.m_saveManager.m_currentHeaderSlots[1] == null )
		{
			DawnWelsalor.AddAttributeToEventLog ("s_saveslot2_state", "Not Available");
		}
		else if( T_A6E913D1.Instance.m_saveManager.m_currentHeaderSlots[1].currentEpisode.Equals("Just Started") )
		{
			DawnWelsalor.AddAttributeToEventLog ("s_saveslot2_state", "Unplayed");
		}
		else if( !T_A6E913D1.Instance.m_saveManager.m_currentHeaderSlots[1].HasCurrentEpisodeBeenCompleted() )
		{
			DawnWelsalor.AddAttributeToEventLog ("s_saveslot2_state", "In Progress");
		}
		else
		{
			DawnWelsalor.AddAttributeToEventLog ("s_saveslot2_state", "Completed");
		}
		
		if( T_A6E913D1.Instance.m_saveManager.m_currentHeaderSlots[2] == null )
		{
			DawnWelsalor.AddAttributeToEventLog ("s_saveslot3_state", "Not Available");
		}
		else if( T_A6E913D1.Instance.m_saveManager.m_currentHeaderSlots[2].currentEpisode.Equals("Just Started") )
		{
			DawnWelsalor.AddAttributeToEventLog ("s_saveslot3_state", "Unplayed");
		}
		else if( !T_A6E913D1.Instance.m_saveManager.m_currentHeaderSlots[2].HasCurrentEpisodeBeenCompleted() )
		{
			DawnWelsalor.AddAttributeToEventLog ("s_saveslot3_state", "In Progress");
		}
		else
		{
			DawnWelsalor.AddAttributeToEventLog ("s_saveslot3_state", "Completed");
		}
		
		// Log the last scenes per save slot
		if( T_A6E913D1.Instance.m_saveManager.m_currentHeaderSlots[0] != null )
		{
			// Records the scene stored in each slot's header, or "null" for an empty slot.
			DawnWelsalor.AddAttributeToEventLog ("s_lb_ss1", T_A6E913D1.Instance.m_saveManager.m_currentHeaderSlots[0].currentScene);
		}
		else
		{
			DawnWelsalor.AddAttributeToEventLog ("s_lb_ss1", "null");
		}
		
		if( T_A6E913D1.Instance.m_saveManager.m_currentHeaderSlots[1] != null )
		{
			DawnWelsalor.AddAttributeToEventLog ("s_lb_ss2", T_A6E913D1.Instance.m_saveManager.m_currentHeaderSlots[1].currentScene);
		}
		else
		{
			DawnWelsalor.AddAttributeToEventLog ("s_lb_ss2", "null");
		}
		
		if( T_A6E913D1.Instance.m_saveManager.m_currentHeaderSlots[2] != null )
		{
			DawnWelsalor.AddAttributeToEventLog ("s_lb_ss3", T_A6E913D1.Instance.m_saveManager.m_currentHeaderSlots[2].currentScene);
		}
		else
		{
			DawnWelsalor.AddAttributeToEventLog ("s_lb_ss3", "null");
		}
		
		// Log the last save slot used
		DawnWelsalor.AddAttributeToEventLog ("s_lss_used", "" + T_A6E913D1.Instance.m_gameStateManager.currentSlot);
		
		// Setting this flag makes the following SetDefaultParameters call write s_episode as
		// "null" for the go_to_shop event and then clear the flag.
		m_squareAccountLinked = true;
		SetDefaultParameters(string.Empty);
		LogEvent("go_to_shop");
	}
	#region Mini-game Analytics
	// Backtalk: backtalkSequence: attempts: responses: success (bool): time: 
	
	/// <summary>
	/// Logs the state of the game after a backtalk is triggered and sends it to the server.
	/// </summary>
	/// <param name="_backtalkSequence">Backtalk sequence.</param>
	/// <param name="_attempts">Attempts.</param>
	/// <param name="_responses">Responses.</param>
	/// <param name="_success">If set to <c>true</c> success.</param>
	/// <param name="_time">Time.</param>
	public static void LogBacktalk(string _backtalkSequence, int _attempts, int _responses, bool _success, float _time)
	{		
		DawnWelsalor.AddAttributeToEventLog ("s_backtalksequence", _backtalkSequence);
		
		DawnWelsalor.AddMetricToEventLog ("i32_attempt", _attempts);
		
		DawnWelsalor.AddMetricToEventLog ("i32_replies", _responses);

		// Booleans are sent as 0 or 1 metrics, following the same b_ prefix convention used
		// elsewhere in this class.
		DawnWelsalor.AddMetricToEventLog ("b_success", ( _success ) ? 1 : 0 );
		
		// The float duration is passed straight through; any rounding depends on
		// AddMetricToEventLog.
		DawnWelsalor.AddMetricToEventLog ("i32_duration", _time );
		
		SetDefaultParameters(string.Empty);
		LogEvent("backtalk");
	}
	#endregion
	
	/// <summary>
	/// Logs the state of the game at the moment some outfit customization was changed and sends it to the server.
	/// </summary>
	/// <param name="_outfit">Outfit.</param>
	public static void LogCustomization(string _outfit)
	{
		// The s_outfit attribute name is shared with LogBoundary.
		DawnWelsalor.AddAttributeToEventLog ("s_outfit", _outfit);
		
		SetDefaultParameters(string.Empty);
		LogEvent("customize");
	}
	
	/// <summary>
	/// Logs the state of the game when a graffitti is popped and sends it to the server.
	/// </summary>
	/// <param name="_graffiti">Graffiti.</param>
	public static void LogGraffiti(string _graffiti)
	{
		DawnWelsalor.AddAttributeToEventLog ("s_graffiti", _graffiti);
		
		SetDefaultParameters(string.Empty);
		LogEvent("graffiti");
	}
	
	/// <summary>
	/// Logs the state of the player after opening SMS.
	/// </summary>
	/// <param name="_sms">If set to <c>true</c> sms.</param>
	/// <param name="_pages">Pages.</param>
	/// <param name="_time">Time.</param>
	public static void LogSMS(bool _sms, int _pages, int _time)
	{
		// The flag is sent as a 1 or 0 metric. Pages and time are sent as given.
		if( _sms )
		{
			DawnWelsalor.AddMetricToEventLog ("b_diary_sms", 1);
		}
		else
		{
			DawnWelsalor.AddMetricToEventLog ("b_diary_sms", 0);
		}

		DawnWelsalor.AddMetricToEventLog ("i32_pages", _pages );
		DawnWelsalor.AddMetricToEventLog ("i32_time", _time );
		
		SetDefaultParameters(string.Empty);
		LogEvent("diary_sms");
	}
	
	/// <summary>
	/// Logs the state of the player upon getting an achievement.
	/// </summary>
	/// <param name="_achievementId">Achievement identifier.</param>
	public static void LogAchievement(string _achievementId)
	{
		DawnWelsalor.AddAttributeToEventLog ("s_achievement_id", _achievementId);
		
		SetDefaultParameters(string.Empty);
		LogEvent("achievement_get");
	}
	
	/// <summary>
	/// Logs whether the player has been asked about his/her account and whether he/she has accepted.
	/// </summary>
	public static void LogSquareAccountLinked(bool _squareAccountLinked)
	{
		// Sends the caller's value directly. It does not touch the m_squareAccountLinked field,
		// which only LogGoToShop sets.
		if( _squareAccountLinked )
		{
			DawnWelsalor.AddMetricToEventLog ("b_squareAccountLinked", 1);
		}
		else
		{
			DawnWelsalor.AddMetricToEventLog ("b_squareAccountLinked", 0);
		}
		
		SetDefaultParameters(string.Empty);
		LogEvent("square_account_linked");
	}
	
	/// <summary>
	/// Records the mixtape name and listening duration as one mixtape_listened event.
	/// </summary>
	public static void LogZenJukebox(string _mixtapeName, int _duration)
	{
		DawnWelsalor.AddAttributeToEventLog ("s_mixtape_name", _mixtapeName);
		DawnWelsalor.AddMetricToEventLog ("i32_mixtape_duration", _duration);
		
		SetDefaultParameters(string.Empty);
		LogEvent("mixtape_listened");
	}
	
	#region Log In-game user properties
	/// <summary>
	/// Logs the player information while in-game.
	/// </summary>
	public static void LogHardware()
	{
		// Collects the OS string, GPU and CPU names, RAM size and desktop resolution. For example,
		// 16384 MB of memory becomes "16384 MB" and a 1920 by 1080 display becomes "1920x1080".
		string osVersion = System.Environment.OSVersion.ToString();
		
		string gpu = SystemInfo.graphicsDeviceName;
		
		string cpu = SystemInfo.processorType;
		
		string memory = SystemInfo.systemMemorySize + " MB";
		
		string screenResolution = Screen.currentResolution.width + "x" + Screen.currentResolution.height;

		DawnWelsalor.AddAttributeToEventLog ("s_osVersion", osVersion);
		
		DawnWelsalor.AddAttributeToEventLog ("s_gpu", gpu);
		
		DawnWelsalor.AddAttributeToEventLog ("s_cpu", cpu);
		
		DawnWelsalor.AddAttributeToEventLog ("s_memory", memory);

		DawnWelsalor.AddAttributeToEventLog ("s_screenResolution", screenResolution);
		
		SetDefaultParameters(string.Empty);
		LogEvent("user_hardware");
	}
	#endregion
	
	#region Helpers
	/// <summary>
	/// Adds the fields every event shares and consumes the one-shot flags. s_episode is written as
	/// "Episode N" only when neither flag is set and the data manager exists. With
	/// m_squareAccountLinked set it is "null" and that flag is cleared. With m_sessionStart set it
	/// is left out and that flag is cleared. An episode number below 1 also gives "null".
	/// </summary>
	static void SetDefaultParameters(string _name = "")
	{
		// Invariant: Time stamp and current episode needed for all analytics
		DawnWelsalor.AddAttributeToEventLog ("d_localtime", System.DateTime.Now.ToString( "yyyy-MM-dd HH:mm:ss" ));
		
		if( T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_gameDataManager != null && !m_squareAccountLinked && !m_sessionStart )
		{
			if( T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber >= 1 )
			{
				DawnWelsalor.AddAttributeToEventLog ("s_episode", "Episode " + T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber );
			}
			else
			{
				DawnWelsalor.AddAttributeToEventLog ("s_episode", "null");
			}
		}
		else if( !m_sessionStart )
		{
			DawnWelsalor.AddAttributeToEventLog ("s_episode", "null");
			m_squareAccountLinked = false;
		}
		else
		{
			m_sessionStart = false;
		}
		
		// Boundary id priority is the end-of-episode label, then the passed name, then the game
		// state's last checkpoint id, then "null checkpoint". If the model has no current
		// checkpoint, it is "No checkpoint defined yet".
		if( m_endOfEpisode )
		{
			DawnWelsalor.AddAttributeToEventLog ("s_lastboundaryid", "End of Episode " + T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber);
			m_endOfEpisode = false;
		}
		else if( T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_gameStateManager != null && T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().HasCurrentCheckpoint(false) )
		{
			if( !string.IsNullOrEmpty(_name) )
			{
				DawnWelsalor.AddAttributeToEventLog ("s_lastboundaryid", _name);
			}
			else if( !string.IsNullOrEmpty(T_A6E913D1.Instance.m_gameStateManager.GetLastCheckpointIdentifier()) )
			{
				DawnWelsalor.AddAttributeToEventLog ("s_lastboundaryid", T_A6E913D1.Instance.m_gameStateManager.GetLastCheckpointIdentifier());
			}
			else
			{
				DawnWelsalor.AddAttributeToEventLog ("s_lastboundaryid", "null checkpoint");
			}
		}
		else
		{
			DawnWelsalor.AddAttributeToEventLog ("s_lastboundaryid", "No checkpoint defined yet");
		}
		
		// An episode number of -1 skips the playthrough metric. Any other value reads the
		// per-episode counter with a default of 1, so a first playthrough reports 1.
		if( T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber != -1 )
		{
			float episodePlayThrough = T_A6E913D1.Instance.m_gameStateManager.GetFloatValue("i32_playthrough" + T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber, 1.0f);

			DawnWelsalor.AddMetricToEventLog ("i32_playthrough", episodePlayThrough);
		}

		DawnWelsalor.AddMetricToEventLog ("i32_stime_ingame", T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetTimeInGame());
		
		if( T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_gameStateManager != null )
		{
			// Slots are reported one-based, so slot index 0 appears as 1.
			DawnWelsalor.AddMetricToEventLog ("i32_saveslot", T_A6E913D1.Instance.m_gameStateManager.currentSlot + 1);
		}
	}

	/// <summary>
	/// All events go through this single call, which forwards only the name. Every field must
	/// already have been added through DawnWelsalor before it is called.
	/// </summary>
	static void LogEvent(string _eventName)
	{
		T_A6E913D1.Instance.m_analytics.LogEvent(_eventName);
	}
	#endregion
	
	#region analytics
	/// <summary>
	/// The request is built first but only sent when a signed-in account returns a non-null UID.
	/// When it is sent, its callback OnCreateUserProfile starts the friend upload.
	/// </summary>
	public static void InitPlayer()
	{
		m_svcOp = new OSuite.SvcOp("CreateUserProfile", OnCreateUserProfile);
		if (OSuite.AuthenticationManager.Instance != null && OSuite.AuthenticationManager.Instance.PlayerAccount != null &&
			OSuite.AuthenticationManager.Instance.PlayerAccount.IsSignedIn())
		{
			string uid = OSuite.AuthenticationManager.Instance.PlayerAccount.GetUID();
			if (uid != null)
			{
				m_svcOp.AddParameter ("s_uid", uid);
				m_svcOp.Execute();
			}
		}
	}
	
	public static void InitPlayerFriends()
	{
		// Only runs when the current user has a friends list and the account is still signed in.
		// The whole list is serialized with Json.NET and sent as the request body.
		if (T_745393DF.s_currentUser != null && T_745393DF.s_currentUser.m_friendsList != null &&
			OSuite.AuthenticationManager.Instance != null && OSuite.AuthenticationManager.Instance.PlayerAccount != null &&
			OSuite.AuthenticationManager.Instance.PlayerAccount.IsSignedIn())
		{
			m_svcOp = new OSuite.SvcOp("SetUserProfileFriends", OnSetUserProfileFriends);
			m_svcOp.AddParameter("s_uid", OSuite.AuthenticationManager.Instance.PlayerAccount.GetUID());

			string jsonFriends = JsonConvert.SerializeObject(T_745393DF.s_currentUser.m_friendsList);
			m_svcOp.SetPostBody(jsonFriends);
			m_svcOp.Execute();
		}
	}

	/// <summary>
	/// Builds one JSON body for the current episode and slot and sends it with PUT. It does nothing
	/// unless signed in. An empty UID skips the s_uid parameter, but the body is still sent.
	/// </summary>
	public static void SendChoicesToServer(List<string> _currMajor, List<string> _currMinor)
	{
		m_svcOp = new OSuite.SvcOp("UpdateUserProfileGameSpecific", OnUpdateUserProfile);
		if (OSuite.AuthenticationManager.Instance != null && OSuite.AuthenticationManager.Instance.PlayerAccount != null &&
		    OSuite.AuthenticationManager.Instance.PlayerAccount.IsSignedIn())
		{
			if (!string.IsNullOrEmpty(OSuite.AuthenticationManager.Instance.PlayerAccount.GetUID()))
			{
				m_svcOp.AddParameter("s_uid", OSuite.AuthenticationManager.Instance.PlayerAccount.GetUID());
			}
			m_choices = new Choices();
			m_choices.episode = T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber;
			m_choices.save = T_A6E913D1.Instance.m_gameStateManager.currentSlot + 1;
			m_choices.statFinal = false;

			// Only the dictionary for the current episode (1 to 4) is filled. For any other
			// episode number, the body carries just episode, save and statFinal.
			if (T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber == 1) {
				m_choices.E1 = new Dictionary<string, bool>();

				// For each major key, the chosen label is marked true and its siblings false. For
				// example, value 2 with labels ["A","B","C"] adds B=true, A=false, C=false. Major
				// keys use up to three labels, and values outside 0 to 3 add nothing.
				foreach (string k in _currMajor)
				{
					var val = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal(k);
					string[] valArr;
					ChoiceDescriptions.GetCurrentMajorChoicesDict().TryGetValue(k, out valArr);
					if (valArr != null) {
						// Labels from every key go into one dictionary, and Dictionary.Add throws
						// on a repeated key, so label strings must be unique across this episode's
						// major and minor choices.
						if (val == 0 || val == 1) 
						{
							if (valArr.Length > 0) m_choices.E1.Add (valArr[0], true);
							if (valArr.Length > 1) m_choices.E1.Add (valArr[1], false);
							if (valArr.Length > 2) m_choices.E1.Add (valArr[2], false);
						}
						else if (val == 2)
						{
							if (valArr.Length > 1) m_choices.E1.Add (valArr[1], true);
							if (valArr.Length > 0) m_choices.E1.Add (valArr[0], false);
							if (valArr.Length > 2) m_choices.E1.Add (valArr[2], false);
						}
						else if (val == 3)
						{
							if (valArr.Length > 2) m_choices.E1.Add (valArr[2], true);
							if (valArr.Length > 0) m_choices.E1.Add (valArr[0], false);
							if (valArr.Length > 1) m_choices.E1.Add (valArr[1], false);
						}
					}
				}
				
				// Minor keys in episode 1 use up to four labels, with values 0 and 1 both
				// selecting the first. Values outside 0 to 4 add nothing.
				foreach (string k in _currMinor)
				{
					var val = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal(k);
					string[] valArr;
					ChoiceDescriptions.GetCurrentMinorChoicesDict().TryGetValue(k, out valArr);
					if (valArr != null) {
						if (val == 0 || val == 1) 
						{
							if (valArr.Length > 0) m_choices.E1.Add (valArr[0], true);
							if (valArr.Length > 1) m_choices.E1.Add (valArr[1], false);
							if (valArr.Length > 2) m_choices.E1.Add (valArr[2], false);
							if (valArr.Length > 3) m_choices.E1.Add (valArr[3], false);
						}
						else if (val == 2)
						{
							if (valArr.Length > 1) m_choices.E1.Add (valArr[1], true);
							if (valArr.Length > 0) m_choices.E1.Add (valArr[0], false);
							if (valArr.Length > 2) m_choices.E1.Add (valArr[2], false);
							if (valArr.Length > 3) m_choices.E1.Add (valArr[3], false);
						}
						else if (val == 3)
						{
							if (valArr.Length > 2) m_choices.E1.Add (valArr[2], true);
							if (valArr.Length > 0) m_choices.E1.Add (valArr[0], false);
							if (valArr.Length > 1) m_choices.E1.Add (valArr[1], false);
							if (valArr.Length > 3) m_choices.E1.Add (valArr[3], false);
						}
						else if (val == 4)
						{
							if (valArr.Length > 3) m_choices.E1.Add (valArr[3], true);
							if (valArr.Length > 0) m_choices.E1.Add (valArr[0], false);
							if (valArr.Length > 1) m_choices.E1.Add (valArr[1], false);
							if (valArr.Length > 2) m_choices.E1.Add (valArr[2], false);
						}
					}
				}
			}else if (T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber == 2) {
				m_choices.E2 = new Dictionary<string, bool>();
				
				foreach (string k in _currMajor)
				{
					var val = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal(k);
					string[] valArr;
					ChoiceDescriptions.GetCurrentMajorChoicesDict().TryGetValue(k, out valArr);
					if (valArr != null) {
						if (val == 0 || val == 1) 
						{
							if (valArr.Length > 0) m_choices.E2.Add (valArr[0], true);
							if (valArr.Length > 1) m_choices.E2.Add (valArr[1], false);
							if (valArr.Length > 2) m_choices.E2.Add (valArr[2], false);
						}
						else if (val == 2)
						{
							if (valArr.Length > 1) m_choices.E2.Add (valArr[1], true);
							if (valArr.Length > 0) m_choices.E2.Add (valArr[0], false);
							if (valArr.Length > 2) m_choices.E2.Add (valArr[2], false);
						}
						else if (val == 3)
						{
							if (valArr.Length > 2) m_choices.E2.Add (valArr[2], true);
							if (valArr.Length > 0) m_choices.E2.Add (valArr[0], false);
							if (valArr.Length > 1) m_choices.E2.Add (valArr[1], false);
						}
					}
				}
				
				foreach (string k in _currMinor)
				{
					var val = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal(k);
					string[] valArr;
					ChoiceDescriptions.GetCurrentMinorChoicesDict().TryGetValue(k, out valArr);
					if (valArr != null) {
						if (val == 0 || val == 1)
						{
							if (valArr.Length > 0) m_choices.E2.Add (valArr[0], true);
							if (valArr.Length > 1) m_choices.E2.Add (valArr[1], false);
							if (valArr.Length > 2) m_choices.E2.Add (valArr[2], false);
							if (valArr.Length > 3) m_choices.E2.Add (valArr[3], false);
						}
						else if (val == 2)
						{
							if (valArr.Length > 1) m_choices.E2.Add (valArr[1], true);
							if (valArr.Length > 0) m_choices.E2.Add (valArr[0], false);
							if (valArr.Length > 2) m_choices.E2.Add (valArr[2], false);
							if (valArr.Length > 3) m_choices.E2.Add (valArr[3], false);
						}
						else if (val == 3)
						{
							if (valArr.Length > 2) m_choices.E2.Add (valArr[2], true);
							if (valArr.Length > 0) m_choices.E2.Add (valArr[0], false);
							if (valArr.Length > 1) m_choices.E2.Add (valArr[1], false);
							if (valArr.Length > 3) m_choices.E2.Add (valArr[3], false);
						}
						else if (val == 4)
						{
							if (valArr.Length > 3) m_choices.E2.Add (valArr[3], true);
							if (valArr.Length > 0) m_choices.E2.Add (valArr[0], false);
							if (valArr.Length > 1) m_choices.E2.Add (valArr[1], false);
							if (valArr.Length > 2) m_choices.E2.Add (valArr[2], false);
						}
					}
				}
			}else if (T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber == 3) {
				m_choices.E3 = new Dictionary<string, bool>();
				
				foreach (string k in _currMajor)
				{
					var val = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal(k);
					string[] valArr;
					ChoiceDescriptions.GetCurrentMajorChoicesDict().TryGetValue(k, out valArr);
					if (valArr != null) {
						if (val == 0 || val == 1) 
						{
							if (valArr.Length > 0) m_choices.E3.Add (valArr[0], true);
							if (valArr.Length > 1) m_choices.E3.Add (valArr[1], false);
							if (valArr.Length > 2) m_choices.E3.Add (valArr[2], false);
						}
						else if (val == 2)
						{
							if (valArr.Length > 1) m_choices.E3.Add (valArr[1], true);
							if (valArr.Length > 0) m_choices.E3.Add (valArr[0], false);
							if (valArr.Length > 2) m_choices.E3.Add (valArr[2], false);
						}
						else if (val == 3)
						{
							if (valArr.Length > 2) m_choices.E3.Add (valArr[2], true);
							if (valArr.Length > 0) m_choices.E3.Add (valArr[0], false);
							if (valArr.Length > 1) m_choices.E3.Add (valArr[1], false);
						}
					}
				}
				
				// Episode 3 minor choices allow a fifth label and a value of 5. The other episodes
				// stop at four labels.
				foreach (string k in _currMinor)
				{
					var val = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal(k);
					string[] valArr;
					ChoiceDescriptions.GetCurrentMinorChoicesDict().TryGetValue(k, out valArr);
					if (valArr != null) {
						if (val == 0 || val == 1)
						{
							if (valArr.Length > 0) m_choices.E3.Add (valArr[0], true);
							if (valArr.Length > 1) m_choices.E3.Add (valArr[1], false);
							if (valArr.Length > 2) m_choices.E3.Add (valArr[2], false);
							if (valArr.Length > 3) m_choices.E3.Add (valArr[3], false);
							if (valArr.Length > 4) m_choices.E3.Add (valArr[4], false);
						}
						else if (val == 2)
						{
							if (valArr.Length > 1) m_choices.E3.Add (valArr[1], true);
							if (valArr.Length > 0) m_choices.E3.Add (valArr[0], false);
							if (valArr.Length > 2) m_choices.E3.Add (valArr[2], false);
							if (valArr.Length > 3) m_choices.E3.Add (valArr[3], false);
							if (valArr.Length > 4) m_choices.E3.Add (valArr[4], false);
						}
						else if (val == 3)
						{
							if (valArr.Length > 2) m_choices.E3.Add (valArr[2], true);
							if (valArr.Length > 0) m_choices.E3.Add (valArr[0], false);
							if (valArr.Length > 1) m_choices.E3.Add (valArr[1], false);
							if (valArr.Length > 3) m_choices.E3.Add (valArr[3], false);
							if (valArr.Length > 4) m_choices.E3.Add (valArr[4], false);
						}
						else if (val == 4)
						{
							if (valArr.Length > 3) m_choices.E3.Add (valArr[3], true);
							if (valArr.Length > 0) m_choices.E3.Add (valArr[0], false);
							if (valArr.Length > 1) m_choices.E3.Add (valArr[1], false);
							if (valArr.Length > 2) m_choices.E3.Add (valArr[2], false);
							if (valArr.Length > 4) m_choices.E3.Add (valArr[4], false);
						}
						else if (val == 5)
						{
							if (valArr.Length > 4) m_choices.E3.Add (valArr[4], true);
							if (valArr.Length > 0) m_choices.E3.Add (valArr[0], false);
							if (valArr.Length > 1) m_choices.E3.Add (valArr[1], false);
							if (valArr.Length > 2) m_choices.E3.Add (valArr[2], false);
							if (valArr.Length > 3) m_choices.E3.Add (valArr[3], false);
						}
					}
				}
			}else if (T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber == 4) {
				m_choices.E4 = new Dictionary<string, bool>();
				
				foreach (string k in _currMajor)
				{
					var val = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal(k);
					string[] valArr;
					ChoiceDescriptions.GetCurrentMajorChoicesDict().TryGetValue(k, out valArr);
					if (valArr != null) {
						if (val == 0 || val == 1) 
						{
							if (valArr.Length > 0) m_choices.E4.Add (valArr[0], true);
							if (valArr.Length > 1) m_choices.E4.Add (valArr[1], false);
							if (valArr.Length > 2) m_choices.E4.Add (valArr[2], false);
						}
						else if (val == 2)
						{
							if (valArr.Length > 1) m_choices.E4.Add (valArr[1], true);
							if (valArr.Length > 0) m_choices.E4.Add (valArr[0], false);
							if (valArr.Length > 2) m_choices.E4.Add (valArr[2], false);
						}
						else if (val == 3)
						{
							if (valArr.Length > 2) m_choices.E4.Add (valArr[2], true);
							if (valArr.Length > 0) m_choices.E4.Add (valArr[0], false);
							if (valArr.Length > 1) m_choices.E4.Add (valArr[1], false);
						}
					}
				}
				
				foreach (string k in _currMinor)
				{
					var val = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal(k);
					string[] valArr;
					ChoiceDescriptions.GetCurrentMinorChoicesDict().TryGetValue(k, out valArr);
					if (valArr != null) {
						if (val == 0 || val == 1)
						{
							if (valArr.Length > 0) m_choices.E4.Add (valArr[0], true);
							if (valArr.Length > 1) m_choices.E4.Add (valArr[1], false);
							if (valArr.Length > 2) m_choices.E4.Add (valArr[2], false);
							if (valArr.Length > 3) m_choices.E4.Add (valArr[3], false);
						}
						else if (val == 2)
						{
							if (valArr.Length > 1) m_choices.E4.Add (valArr[1], true);
							if (valArr.Length > 0) m_choices.E4.Add (valArr[0], false);
							if (valArr.Length > 2) m_choices.E4.Add (valArr[2], false);
							if (valArr.Length > 3) m_choices.E4.Add (valArr[3], false);
						}
						else if (val == 3)
						{
							if (valArr.Length > 2) m_choices.E4.Add (valArr[2], true);
							if (valArr.Length > 0) m_choices.E4.Add (valArr[0], false);
							if (valArr.Length > 1) m_choices.E4.Add (valArr[1], false);
							if (valArr.Length > 3) m_choices.E4.Add (valArr[3], false);
						}
						else if (val == 4)
						{
							if (valArr.Length > 3) m_choices.E4.Add (valArr[3], true);
							if (valArr.Length > 0) m_choices.E4.Add (valArr[0], false);
							if (valArr.Length > 1) m_choices.E4.Add (valArr[1], false);
							if (valArr.Length > 2) m_choices.E4.Add (valArr[2], false);
						}
					}
				}
			}
			// NullValueHandling.Ignore drops the E dictionaries that were never built, so the body
			// contains only the current episode's key next to episode, save and statFinal.
			var json = JsonConvert.SerializeObject(m_choices, Newtonsoft.Json.Formatting.None,
                                        new JsonSerializerSettings
                                        {
                                            NullValueHandling = NullValueHandling.Ignore
                                        });

			m_svcOp.SetPostBody(json);
			m_svcOp.Execute(OSuite.HTTPMethod.PUT);
			// The dictionaries are cleared after Execute so that the next call starts from an
			// empty payload for every episode.
			m_choices.E1 = null;
			m_choices.E2 = null;
			m_choices.E3 = null;
			m_choices.E4 = null;
		}
	}

	/// <summary>
	/// Clears any friend choices gathered earlier, then asks for the friends' stats for the given
	/// episode. The caller supplies the callback that handles the response.
	/// </summary>
	public static void GetFriendChoices(Action<OSuite.ResponseContext> callback, int _episode)
	{
		if (OSuite.AuthenticationManager.Instance != null && OSuite.AuthenticationManager.Instance.PlayerAccount != null &&
		    OSuite.AuthenticationManager.Instance.PlayerAccount.IsSignedIn())
		{
			if (DawnWelsalor.friendsChoices != null) DawnWelsalor.friendsChoices.Clear();
			m_svcOp = new OSuite.SvcOp("GetFriendsProfileStats", callback);
			m_svcOp.AddParameter("s_uid", OSuite.AuthenticationManager.Instance.PlayerAccount.GetUID());
			m_svcOp.AddParameter("i16_episode", _episode.ToString());
			m_svcOp.Execute();
		}
	}

	/// <summary>
	/// Unlike GetFriendChoices, no UID is sent; only the episode number is passed, even though
	/// sign-in is still required.
	/// </summary>
	public static void GetWorldChoices(Action<OSuite.ResponseContext> callback, int _episode)
	{
		if (OSuite.AuthenticationManager.Instance != null && OSuite.AuthenticationManager.Instance.PlayerAccount != null &&
		    OSuite.AuthenticationManager.Instance.PlayerAccount.IsSignedIn())
		{
			m_svcOp = new OSuite.SvcOp("CommunityFactsGetEpisode", callback);
			m_svcOp.AddParameter("i16_episode", _episode.ToString());
			m_svcOp.Execute();
		}
	}
	
	/// <summary>
	/// Whatever the response is, including null, this starts CR_WaitForFriends on
	/// T_A6E913D1.Instance. A static method cannot run a coroutine itself, so it borrows that
	/// object to host it.
	/// </summary>
	private static void OnCreateUserProfile(OSuite.ResponseContext _response)
	{
		if (_response != null)
		{
			Debug.Log(_response.StatusMessage);
		}
		T_A6E913D1.Instance.StartCoroutine(CR_WaitForFriends());
	}

	private static void OnSetUserProfileFriends(OSuite.ResponseContext _response)
	{
		if (_response != null)
		{
			Debug.Log(_response.StatusMessage);
		}
	}

	/// <summary>
	/// Shape of the PUT body built by SendChoicesToServer. save is one-based, and each E dictionary
	/// maps a choice label to whether it was picked. Only one of them is non-null per send.
	/// </summary>
	private struct Choices {
		public int episode;
		public int save;
		public bool statFinal;
		public Dictionary<string, bool> E1;
		public Dictionary<string, bool> E2;
		public Dictionary<string, bool> E3;
		public Dictionary<string, bool> E4;
	}

	private static void OnUpdateUserProfile(OSuite.ResponseContext _response)
	{
		if (_response != null)
		{
			Debug.Log(_response.StatusMessage);
		}
	}

	/// <summary>
	/// A null response returns at once. A null body ends the method without adding anything.
	/// </summary>
	private static void OnGetFriendsProfileStats(OSuite.ResponseContext _response)
	{
		if (_response != null)
		{
			Debug.Log(_response.StatusMessage);
		}
		else
		{
			return;
		}
		if (_response.Body != null)
		{
			
			var d = T_30B8C6F6.jsonDecode(_response.Body.ToString());
			Hashtable c = null;
			Hashtable d1 = null;
			Hashtable e1 = null;
			Hashtable current = null;
			Hashtable faMajorChoices = null;
			
			// Walks the path d, then c_ep_<episode>, then c_save_<slot+1>, then c_facts. A missing
			// level or a value that is not a Hashtable raises an exception, which the catch turns
			// into a null result, so nothing is added.
			try
			{
				c = (Hashtable)d;
				d1 = (Hashtable)c["d"];
				e1 = (Hashtable)d1["c_ep_" + T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber.ToString()];
				current = (Hashtable)e1["c_save_" + (T_A6E913D1.Instance.m_gameStateManager.currentSlot + 1).ToString()];
				faMajorChoices = (Hashtable)current["c_facts"];
			}
			catch
			{
				faMajorChoices = null;
			}
			
			Dictionary<string, bool> choices = new Dictionary<string, bool> ();
			if (faMajorChoices != null)
			{
				foreach (var key in faMajorChoices.Keys)
				{
					// The metadata entry is skipped. A value whose string form is exactly "true"
					// counts as true, and any other string counts as false.
					if (key.Equals("__metadata"))
					{
						continue;
					}
					string val = faMajorChoices[key].ToString();
					if (val.Equals("true")) 
					{
						choices.Add (key.ToString(), true);
					}
					else 
					{
						choices.Add (key.ToString(), false);
					}
                    
				}
				// Results are stored under the response's OS-UID header. This assumes
				// friendsChoices exists and has no entry for that UID yet.
				DawnWelsalor.friendsChoices.Add (_response.Headers["OS-UID"], choices);
			}
		}
	}

	/// <summary>
	/// Polls once per second until DawnWelsalor.ShouldReportEventToOnlineSuite allows reporting,
	/// then logs the session start with both flags false, followed by the hardware event. Because
	/// of this order, the hardware event gets a normal s_episode value.
	/// </summary>
	public static IEnumerator CR_WaitSessionStart()
	{
		while( !DawnWelsalor.ShouldReportEventToOnlineSuite(string.Empty) )
		{
			yield return new WaitForSeconds(1);
		}
		LogSessionStart( false, false );
		LogHardware();
		yield return null;
	}

	/// <summary>
	/// Waits up to 60 one-second steps, about a minute, for the user to have friends and a
	/// signed-in account. Friends are uploaded only if m_hasFriends is true when the wait ends.
	/// InitPlayerFriends checks sign-in again.
	/// </summary>
	private static IEnumerator CR_WaitForFriends () 
	{
		int attempts = 60;

		while ((T_745393DF.s_currentUser.m_hasFriends == false || OSuite.AuthenticationManager.Instance == null || 
				OSuite.AuthenticationManager.Instance.PlayerAccount == null || 
				!OSuite.AuthenticationManager.Instance.PlayerAccount.IsSignedIn())
		       && attempts > 0)
		{
			attempts--;
			yield return new WaitForSeconds(1);
		}
		
		if (T_745393DF.s_currentUser.m_hasFriends)
			InitPlayerFriends();
	}
	#endregion
}
