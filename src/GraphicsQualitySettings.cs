/*
 * Holds one shared set of graphics quality choices and turns each quality tier into concrete
 * renderer values. The fxQuality setter picks a sun-shaft resolution. The shadowQuality setter
 * picks per-light shadow resolutions and also writes Unity's global shadow resolution. Both
 * setters act only when the tier actually changes.
 */
using UnityEngine;

using UnityStandardAssets.ImageEffects;

public class GraphicsQualitySettings {
	/// <summary>
	/// Shared instance created when the class is first used; callers read and write settings
	/// through it.
	/// </summary>
	public static GraphicsQualitySettings s_imGraphicsSettings = new GraphicsQualitySettings();

	/// <summary>
	/// Written only by the fxQuality setter, where kLow and kMed both map to Low.
	/// </summary>
	public SunShafts.SunShaftsResolution m_sunshaftResolution;

	/// <summary>
	/// Shadow resolution for the main directional light, set by shadowQuality; it sits one step
	/// below m_defaultShadowQuality except at kHigh, where both are High.
	/// </summary>
	public UnityEngine.Rendering.LightShadowResolution m_mainDirectionalshadowQuality = UnityEngine.Rendering.LightShadowResolution.Medium;
	public UnityEngine.Rendering.LightShadowResolution m_defaultShadowQuality = UnityEngine.Rendering.LightShadowResolution.High;
	public UnityEngine.Rendering.LightShadowResolution m_lowerShadowQuality = UnityEngine.Rendering.LightShadowResolution.Medium;

	QualitySetting _fxQuality = QualitySetting.kHigh;
	QualitySetting _shadowQuality = QualitySetting.kHigh;
	OnOffQualitySetting _aaQuality = OnOffQualitySetting.kHigh;
	public int m_textureQuality;
	public bool m_supports4K;

	public bool m_isNewConsole;

	public QualitySetting fxQuality {
		get { return _fxQuality; }
		
		set {
			// Assigning the current tier returns early, so the mapped fields are not rewritten.
			if (_fxQuality != value) {
				_fxQuality = value;
				
				switch (_fxQuality) {
				case QualitySetting.kLow:
					m_sunshaftResolution = SunShafts.SunShaftsResolution.Low;
					break;
					
				case QualitySetting.kMed:
					m_sunshaftResolution = SunShafts.SunShaftsResolution.Low;
					break;
					
				case QualitySetting.kHigh:
					m_sunshaftResolution = SunShafts.SunShaftsResolution.Normal;
					break;
					
				case QualitySetting.kHighest:
					m_sunshaftResolution = SunShafts.SunShaftsResolution.High;
					break;
				}
			}			
		}
	}
	
	public OnOffQualitySetting aaQuality {
		get { return _aaQuality; }
		
		set {
			if (_aaQuality != value) {
				_aaQuality = value;
			}			
		}
	}

	public QualitySetting shadowQuality {
		get { return _shadowQuality; }
		
		set {
			if (_shadowQuality != value) {
				_shadowQuality = value;
				
				// Each tier sets both per-light fields and QualitySettings.shadowResolution; for
				// example, kMed gives High for default lights and Medium for the main directional
				// light.
				switch (_shadowQuality) {
				case QualitySetting.kLow:
					m_defaultShadowQuality = UnityEngine.Rendering.LightShadowResolution.Medium;
					m_mainDirectionalshadowQuality = UnityEngine.Rendering.LightShadowResolution.Low;
					QualitySettings.shadowResolution = ShadowResolution.Medium;
					break;
					
				case QualitySetting.kMed:
					m_defaultShadowQuality = UnityEngine.Rendering.LightShadowResolution.High;
					m_mainDirectionalshadowQuality = UnityEngine.Rendering.LightShadowResolution.Medium;
					QualitySettings.shadowResolution = ShadowResolution.High;
					break;
					
				case QualitySetting.kHigh:
					m_defaultShadowQuality = UnityEngine.Rendering.LightShadowResolution.High;
					m_mainDirectionalshadowQuality = UnityEngine.Rendering.LightShadowResolution.High;
					QualitySettings.shadowResolution = ShadowResolution.High;
					break;
					
				case QualitySetting.kHighest:
					m_defaultShadowQuality = UnityEngine.Rendering.LightShadowResolution.VeryHigh;
					m_mainDirectionalshadowQuality = UnityEngine.Rendering.LightShadowResolution.High;
					QualitySettings.shadowResolution = ShadowResolution.VeryHigh;
					break;
				}
			}			
		}
	}

	public enum FourKSet
	{
		kForceOn,
		kForceOff,
		kUseSettings
	}

	/// <summary>
	/// kOff equals 4 and kHella is an alias with value 3, so it compares equal to kHighest.
	/// </summary>
	public enum OnOffQualitySetting
	{
		kLow,
		kMed,
		kHigh /* default */,
		kHighest	
		, kOff	
		, kInvalid	= 100
		, kHella	= kHighest
	}

	/// <summary>
	/// kLowest and kHella are aliases, so a switch reaches the kLow and kHighest cases for them.
	/// </summary>
	public enum QualitySetting
	{
		kLow,
		kMed,
		kHigh /* default */,
		kHighest		
		, kInvalid	= 100
		, kLowest	= kLow
		, kHella	= kHighest
	}

	public enum TextureQualitySetting
	{
		kLow,
		kMed
	}

	/// <summary>
	/// The frame-cap preference: kOff is uncapped, kOn caps at 60 fps.
	/// </summary>
	public enum VSyncPref
	{
		kOff,
		kOn
	}

	public enum DisplayMode
	{
		kFullScreen,
		kWindowed
	}

}
