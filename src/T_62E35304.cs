using Steamworks;

/// <summary>
/// The Steam network manager: online while the Steam client is logged on to its servers, and
/// signed in while that user is logged on.
/// </summary>
public class T_62E35304 : T_4CC5666A
{
	public override void Init()
	{
		Update();
	}

	public override void Update()
	{
		NetworkState state = T_BED54664.Initialized && SteamUser.BLoggedOn() ? NetworkState.Online : NetworkState.Offline;
		SetNetworkState(state);
		SetSignInState(state);
	}
}
