/// <summary>
/// Per-build-target tool object; GameMaster creates it in Awake and starts it once the UI scene has
/// loaded.
/// </summary>
public class T_D9AB79CD
{
	public void Start()
	{
	}

	public void Update()
	{
	}
}
