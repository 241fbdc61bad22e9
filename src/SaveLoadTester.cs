/*
 * Debug component that maps two inputs to save slot 1: ActionDown loads from it and ActionUp saves
 * to it. Each frame it first checks that T_A6E913D1.Instance, its input manager and, before
 * acting, its save manager exist, and logs an error for the first one missing.
 */
using UnityEngine;
using _1A25B0A83;

public class SaveLoadTester : MonoBehaviour
{
    public void SaveToSlot1(  )
    {
        T_A6E913D1.Instance.m_saveManager.SaveToSlot(1);
    }

    public void LoadFromSlot1()
    {
        // The flag is raised only for the duration of this load and lowered straight after it.
        GameStateModel.s_PrintLoadedDifferences = true;
        T_A6E913D1.Instance.m_saveManager.LoadFromSlot(1);
        GameStateModel.s_PrintLoadedDifferences = false;
    }

    // Update is called once per frame
    public void Update()
    {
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
                //  LOAD GAME
                if ( T_A6E913D1.Instance.m_inputManager.GetInputState( eGameInput.kActionDown, true, true, true ) == eInputState.kDown )
                {
                    if ( T_A6E913D1.Instance.m_saveManager == null)
                    {
                        T_EF48DC26.ErrorMsg( $"ERROR! No Save Manager present!" );
                    }
                    else
                    {
                        // Load takes precedence: because of the else-if, no save is attempted in a
                        // frame where the load input reads kDown.
                        LoadFromSlot1();
                    }
                }
                else if( T_A6E913D1.Instance.m_inputManager.GetInputState( eGameInput.kActionUp, true, true, true ) == eInputState.kDown)
                {
                    if (T_A6E913D1.Instance.m_saveManager == null)
                    {
                        T_EF48DC26.ErrorMsg($"ERROR! No Save Manager present!");
                    }
                    else
                    {
                        SaveToSlot1();
                    }
                }
            }
        }
    }
}
