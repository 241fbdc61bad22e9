using UnityEngine;
using Xunit;

public class SettingsTests : EngineTest
{
	// SET-3 (per-light shadow resolution under the process-wide shadow quality)
	[Fact]
	public void LightsFollowTheShadowQualityUnlessSetToTheLowerResolution()
	{
		GraphicsQualitySettings settings = GraphicsQualitySettings.s_imGraphicsSettings;
		var main = new GameObject("main");
		main.AddComponent<Light>();
		Place<T_5A67CFF9>(main);
		var side = new GameObject("side");
		side.AddComponent<Light>();
		Place<T_5A67CFF9>(side, l => l.m_shadowResolution = T_5A67CFF9.ShadowResolution.kLower);
		try
		{
			settings.shadowQuality = GraphicsQualitySettings.QualitySetting.kHighest;
			Frames(1);
			Assert.Equal(UnityEngine.Rendering.LightShadowResolution.VeryHigh, main.GetComponent<Light>().shadowResolution);
			Assert.Equal(settings.m_lowerShadowQuality, side.GetComponent<Light>().shadowResolution);
			Assert.Equal(ShadowResolution.VeryHigh, QualitySettings.shadowResolution);
			settings.shadowQuality = GraphicsQualitySettings.QualitySetting.kLow;
			Frames(1);
			Assert.Equal(UnityEngine.Rendering.LightShadowResolution.Medium, main.GetComponent<Light>().shadowResolution);
			Assert.Equal(UnityEngine.Rendering.LightShadowResolution.Low, settings.m_mainDirectionalshadowQuality);
		}
		finally
		{
			settings.shadowQuality = GraphicsQualitySettings.QualitySetting.kHigh;
		}
	}
}
