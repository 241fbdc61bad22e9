using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

public class EyeTrackingTests : EngineTest
{
	// EYE-6: the settings button opens the tracker maker's page through the engine.
	[Fact]
	public void UrlButtonOpensTheTobiiPage()
	{
		Debug.logger.logEnabled = true;
		var opener = new GameObject("settings").AddComponent<TobiiURLOpener>();
		opener.OpenTobiiURL();
		Assert.Contains("Application.OpenURL: http://www.tobiigaming.com/discover", PlayerLoop.Log);
	}

	// EYE-7: the interop structs keep their native layout (timestamp first, then the values).
	[Fact]
	public void InteropStructsKeepTheirNativeLayout()
	{
		Assert.Equal(16, Marshal.SizeOf<Tobii.GameIntegration.GazePoint>());
		Assert.Equal(32, Marshal.SizeOf<Tobii.GameIntegration.HeadPose>());
		Assert.Equal(8, (int)Marshal.OffsetOf<Tobii.GameIntegration.GazePoint>("X"));
		Assert.Equal(20, (int)Marshal.OffsetOf<Tobii.GameIntegration.HeadPose>("Position"));
	}
}
