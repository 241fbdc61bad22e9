using UnityEngine;
using _1A25B0A83;
using UnityEngine.SceneManagement;

//============================================================================
//	PURPOSE
/// <summary>
///		This class has been created to quickly check and test function within StoryTeller and Unity.
///		Perform functionality tests here. This class is attached to a game object within the build
///		and will allow quick and easy access for developers who would like to use it.
/// <summary>
//============================================================================
public class FunctionalityTester : MonoBehaviour
{
// Update is called once per frame
private void Update()
    {
        // Logs an error every frame while the game master or input manager is missing.
        if ( T_A6E913D1.Instance == null)
        {
            T_EF48DC26.ErrorMsg( $"ERROR! Gamemaster is Null!" );
        }
        else
        {
            if ( T_A6E913D1.Instance.m_inputManager == null )
            {
                T_EF48DC26.ErrorMsg( $"ERROR! Input Manager is Null!" );
            }
            else
            {
                //  TEST STEAM FUNCTIONS
                if ( T_A6E913D1.Instance.m_inputManager.GetInputState( eGameInput.kActionLeft, true, true, true ) == eInputState.kDown )
                {
                    if ( T_745393DF.HasValidUser() == false )
                    {
                        T_EF48DC26.ErrorMsg( $"ERROR! No User Logged In!" );
                        // Returns early, so the journal check below is skipped this frame.
                        return;
                    }
                    else
                    {
                        if( T_A6E913D1.Instance.m_achievementManager != null)
                        {
                            T_EF48DC26.Msg("================================= Getting Achievements! =================================");
							// The achievement test only logs messages; nothing is fetched here.
							T_EF48DC26.ErrorMsg("Not Implemented!");
						}
                    }
                }

                //  TEST JOURNAL QUEST
                if ( T_A6E913D1.Instance.m_inputManager.GetInputState( eGameInput.kOpenJournal, true, true, true ) == eInputState.kDown )
                {
                }
            }
        }
    }
}
