/*
 * Drives XInput gamepad vibration for the abstract rumble manager. Each rumble hook sends the left
 * and right totals, clamped to 0..1, to one gamepad, and the stop hook sends zeros. The pad is
 * chosen in CheckForAnyOtherMsgs. The base Update calls that method each frame while rumbles are
 * active, before it calls any output hook.
 */
using UnityEngine;
using XInputDotNetPure;


public class T_65ACB6BA : T_71CD6AAB {

    bool playerIndexSet = false;
    PlayerIndex playerIndex;
    GamePadState state;
    GamePadState prevState;

    protected override void DoRumble( T_5E6EF0BE rumble, float overallStrL, float overallStrR )
    {
	    GamePad.SetVibration( playerIndex, 
                              Mathf.Clamp( overallStrL, 0f, 1f ),
	                          Mathf.Clamp( overallStrR, 0f, 1f ) );
    }

    protected override void ChangeRumble( T_5E6EF0BE rumble, float overallStrL, float overallStrR )
    {
        GamePad.SetVibration(playerIndex,
                              Mathf.Clamp(overallStrL, 0f, 1f),
                              Mathf.Clamp(overallStrR, 0f, 1f));
    }

    protected override void StopRumbles()
    {
        GamePad.SetVibration(playerIndex, 0, 0);
    }

    protected override void RemoveRumble( T_5E6EF0BE rumble, float overallStrL, float overallStrR )
    {
	    GamePad.SetVibration( playerIndex, 
	                          Mathf.Clamp( overallStrL, 0f, 1f ),
	                          Mathf.Clamp( overallStrR, 0f, 1f ) );
    }

    protected override void CheckForAnyOtherMsgs() {
	    // Rescans only when no pad has been chosen yet, or when the pad polled on the previous
	    // call was disconnected. The loop checks indices 0 to 3 without breaking, so the highest
	    // connected index wins.
	    if ( !playerIndexSet || !prevState.IsConnected ) {
		    for ( int i = 0; i < 4; ++i ) {
			    PlayerIndex testPlayerIndex = (PlayerIndex)i;
                if (GamePad.GetState(testPlayerIndex).IsConnected)
                {

                    UnityEngine.Debug.Log(string.Format("GamePad found {0}", testPlayerIndex));
                    playerIndex = testPlayerIndex;
                    playerIndexSet = true;
                }
		    }
	    }

	    // Keeps the previous poll so the next call's connection check looks one frame back.
	    prevState = state;
        state = GamePad.GetState(playerIndex);
    }

    public override void ControllerChanged( ulong steamHandle )
    {
	
    }
}
