/// <summary>
/// The loading screen, registered as 'LoadingWindow': shown over the current window while a level
/// or menu loads.
/// </summary>
public class TelltaleLoadingWindow : T_D25B278
{
	public static TelltaleLoadingWindow s_instance;

	public override void Awake()
	{
		base.Awake();
		s_instance = this;
	}

	public void ShowLoading()
	{
		OpenWindow(true);
	}

	public void HideLoading()
	{
		CloseWindow();
	}
}
