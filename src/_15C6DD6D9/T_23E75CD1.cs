/*
 * Binds a location scene to this graph object and makes that scene's camera the one the story
 * renders through. Once location is assigned, on create, on late load or on a property change, the
 * scene's root becomes Instance, its cameras are inspected to choose LocationMainCamera, and
 * settings from the base StoryTeller camera are copied onto it. Enable and SetLocationSceneActive
 * then switch the active scene and swap which camera runs, moving the 3D UI camera to follow. The
 * static default structs and s_locationScene are shared by every instance and hold values from
 * whichever location most recently ran its setup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;

using _169E4A3E;
using _1A25B0A83;
using UnityEngine._1F1547F66;
using UnityStandardAssets._1CC59503E;
using UnityStandardAssets._12F4575F2;

namespace _15C6DD6D9
{
	public class T_23E75CD1 : T_4B84CB26
	{
		/// <summary>
		/// Two light sources read from the post-processing profile in
		/// ApplyStoryTellerCameraSettings; both sizes are stored as zero when the profile had color
		/// strokes turned off.
		/// </summary>
		public struct ColorStrokesSettings
		{
			public Vector3 m_colorStroke0Position;
			public Vector3 m_colorStroke0Size;
			public Color32 m_colorStroke0Color;
			
			public Vector3 m_colorStroke1Position;
			public Vector3 m_colorStroke1Size;
			public Color32 m_colorStroke1Color;
		}
		
		/// <summary>
		/// Overwritten each time a location applies camera settings, so it reflects the most
		/// recently set up location rather than any single one.
		/// </summary>
		public static ColorStrokesSettings	s_defaultColorStrokesSettings;
		
		public struct ColorCorrectionSettings
		{
			public float m_colorCorrectionFalloffStart;
			public float m_colorCorrectionFalloffWidth;
			public float m_colorCorrectionWeight;
		}
		
		public static ColorCorrectionSettings	s_defaultColorCorrectionSettings;	
		
		public struct VignetteSettings
		{
			public float m_vignetting;
			public float m_smoothness;
			public float m_chromaticAberration;
		}
		
		/// <summary>
		/// Chromatic aberration intensity is kept here together with the vignette values, all read
		/// from the same profile.
		/// </summary>
		public static VignetteSettings	s_defaultVignetteSettings;	
		
		public struct FogSettings
		{		
			public Color	m_globalFogColor;	
			public float	m_globalFogMinDistance;
			public float	m_globalFogMaxDistance;
		}
			
		/// <summary>
		/// Written only by SetLocationSceneActive for non-additive scenes, and read from
		/// RenderSettings after the active scene has been switched.
		/// </summary>
		public static FogSettings	s_defaultFogSettings;

		/// <summary>
		/// Types removed from the location main camera in ApplyStoryTellerCameraSettings;
		/// GetComponent(Type) returns one component, so only the first of each type on that object
		/// is destroyed.
		/// </summary>
		List<System.Type> _potentiallyOverrideStoryTellerSettings = new List<System.Type>()
		{
			typeof(T_67E60CB0),
			typeof(T_745C80F1),
			typeof(T_6AB120C2),
			typeof(T_428C6D81),
			typeof(T_8999BA9D),
			typeof(T_D4B1EE86),
			typeof(T_180C06E0),
			typeof(T_47EEBD85),
			typeof(T_1E1A6ED1),
			typeof(T_7DF101E2),
			typeof(T_B94E0986)
		};

		[T_F7663028]
		public T_D26D92C7 location { get; set; }

		Camera _locationMainCamera;
		public Camera LocationMainCamera
		{
			get => _locationMainCamera;
			// Also publishes the camera to MainCameraUtility.main and raises
			// LocationCameraChangedEvent, even when the value is null as in Unload, so listeners
			// hear about cleared cameras too.
			private set
			{
				_locationMainCamera = value;
				MainCameraUtility.main = _locationMainCamera;

				if (_locationMainCamera != null)
				{
					_locationMainCamera.nearClipPlane = 0.01f;
				}

				LocationCameraChangedEvent?.Invoke();
			}
		}

		//if user has multiple cameras, user can specify a SunShaftsCaster component, which will have its camera settings used.
		T_4B84CB26 _sunShaftsCaster;
		[T_F7663028]
		public T_4B84CB26 sunShaftsCaster
		{
			get => _sunShaftsCaster;
			// Rewires sun shafts immediately; if the camera is not chosen yet only the
			// back-reference is set, and ApplyStoryTellerCameraSettings repeats the call once it
			// is.
			set
			{
				_sunShaftsCaster = value;
				SetupSunShaftsCaster();
			}
		}

		public event System.Action LocationCameraChangedEvent;
		/// <summary>
		/// Raised at the end of PostLoadLate and then cleared, so each subscriber runs once per
		/// load and must subscribe again for a later load.
		/// </summary>
		public event System.Action FinishedLoading;

		/// <summary>
		/// Setting the location scene binds Instance to the single root object of that scene, once
		/// the scene is loaded.
		/// </summary>
		T_D26D92C7 locationInstanceScene
		{
			set { CreateInstantiated(value); }
		}

		Matrix4x4 m_locationTransform = Matrix4x4.identity;

		/// <summary>
		/// Placement (translation, rotation, scale) of the location scene's root, applied to the
		/// instance whenever it is set and an instance exists.
		/// </summary>
		public Matrix4x4 locationTransform
		{
			get { return m_locationTransform; }
			// Decomposes the matrix: column 3 is position, columns 2 and 1 give forward and up for
			// the rotation, and column lengths give scale; a column 0 of (2,0,0,0) yields an x
			// scale of 2.
			set
			{
				m_locationTransform = value;
				if (null != Instance)
				{
					Instance.transform.localPosition = value.GetColumn(3);
					Instance.transform.localRotation = Quaternion.LookRotation(value.GetColumn(2), value.GetColumn(1));
					Instance.transform.localScale = new Vector3(value.GetColumn(0).magnitude, value.GetColumn(1).magnitude, value.GetColumn(2).magnitude);
				}
			}
		}

			
		/// <summary>
		/// Order matters: the scene must be bound before base.PostLoadLate and the camera setup,
		/// and s_locationScene must be set before the directional light step reads it.
		/// </summary>
		public override void PostLoadLate()
		{
			if(null != location)
			{
				locationInstanceScene = location;
				
				base.PostLoadLate();
					
				CacheCurrentGraphLayerAndCamera();
				LocationCamera();
				SetupLocationSceneObjectComponent();
				
				if(null != Instance)
				{
					s_locationScene = Instance.GetComponent<IMScene>();
				}
				else
				{
					s_locationScene = null;
				}
				
				SetMainDirectionalLightFunctionality();
			}
				
			// Raised even when location is null, so waiting subscribers are released whether or
			// not a scene was bound.
			FinishedLoading?.Invoke();
			FinishedLoading = null;
		}
			
		protected override bool LivesInActiveScene()
		{
			return true;
		}
			
		/// <summary>
		/// Same binding and camera setup as PostLoadLate, but without refreshing s_locationScene,
		/// the light masks or raising FinishedLoading.
		/// </summary>
		public override void PostCreate()
		{
			if(null != location)
			{
				locationInstanceScene = location;
				
				base.PostCreate();
				
				CacheCurrentGraphLayerAndCamera();
				LocationCamera();
				SetupLocationSceneObjectComponent();
			}
		}
			
		void CacheCurrentGraphLayerAndCamera()
		{
		}
		
		/// <summary>
		/// Links the sun shafts effect to the caster only when the caster, the location camera, a
		/// SunShafts component on it and the caster's Instance all exist; otherwise only the
		/// back-reference is set.
		/// </summary>
		public void SetupSunShaftsCaster()
		{
			if (null != sunShaftsCaster)
			{		
				sunShaftsCaster.m_sunShaftsCasterLocation = this;
					
				if(null != LocationMainCamera)
				{
					var sunShaftsPostFX = LocationMainCamera.GetComponent<UnityStandardAssets.ImageEffects.SunShafts>();
					if(null != sunShaftsPostFX)
					{
						if(null != sunShaftsCaster.Instance)
						{
							sunShaftsPostFX.sunTransform = sunShaftsCaster.Instance.transform;
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds the light mask component only when absent, so an existing one and its mask sets are
		/// left untouched.
		/// </summary>
		void SetMainDirectionalLightFunctionality()
		{
			var _directionalLight = s_locationScene?.m_mainDirectionalLight;

			if (_directionalLight != null)
			{
				T_FBE6A913 lightMaskController = _directionalLight.GetComponent<T_FBE6A913>();
				if (lightMaskController == null)
				{
					lightMaskController = _directionalLight.gameObject.AddComponent<T_FBE6A913>();
					lightMaskController.m_maskSets = new List<LayerMask>();

					LayerMask allMask = _directionalLight.cullingMask;
					lightMaskController.m_maskSets.Add(allMask);

					// Index 0 keeps the full culling mask and index 1 clears the three character
					// layers; with an all-layers mask and those layers at 8, 9 and 10, bits 8 to
					// 10 become zero.
					LayerMask exclusiveMask = allMask & ~LayerMask.GetMask("MainCharacter", "Character", "CharacterEye");
					lightMaskController.m_maskSets.Add(exclusiveMask);
				}
			}
		}

		void LocationCamera()
		{
			if(null != Instance)
			{
				SetCameraObjectFunctionality(Instance);
			}
		}
			
		/// <summary>
		/// Reuses an existing component, so repeated setup never stacks duplicates on the scene
		/// root.
		/// </summary>
		void SetCameraObjectFunctionality(GameObject gameObject)
		{
			var locationInstance = gameObject.GetComponent<T_8AE4D881>();
			if(null == locationInstance)
			{
				locationInstance = gameObject.AddComponent<T_8AE4D881>();
			}
				
			locationInstance.SceneObject = this;
		}
			
		public override void PropertyChanged(string propertyName)
		{
			base.PropertyChanged(propertyName);
				
			switch(propertyName)
			{
				// A new location rebinds Instance and re-runs camera discovery straight away
				// instead of waiting for the next load.
				case "location":
					locationInstanceScene = location;
					SetupLocationSceneObjectComponent();
					
					break;
					
				case "active":
					if(null != Instance)
					{
						SetLocationSceneActive(active);
					}
					break;
			}
		}
			
		public override void Enable(bool bEnable, T_156BDACC root = null)
		{
			base.Enable(bEnable, root);
				
			if(bEnable)
			{
				//because location scene wasn't actually loaded until before the graph node updates
				//we must set the scene active now that it is a valid, loaded, scene
				if(null != Instance)
				{
					SetLocationSceneActive(active);
					// Assigning the property to itself reapplies the stored matrix to the
					// now-loaded Instance transform.
					locationTransform = locationTransform;
				}
			}
			else
			{
				// The disable path needs no Instance, since SetLocationSceneActive(false) falls
				// back to the scene at index 0.
				SetLocationSceneActive(false);
			}
		}

			
		public void SetLocationSceneActive(bool bActive)
		{
			// Additive scenes never become the active scene and leave the fog defaults alone; the
			// camera swap below still runs for them.
			if (location != null && !location.additiveScene)
			{
				// Fog is read after the switch, so it captures the RenderSettings of whichever
				// scene just became active.
				SceneManager.SetActiveScene(bActive ? Instance.scene : SceneManager.GetSceneAt(0));

				// save start fog settings
				s_defaultFogSettings.m_globalFogColor = RenderSettings.fogColor;
				s_defaultFogSettings.m_globalFogMinDistance = RenderSettings.fogStartDistance;
				s_defaultFogSettings.m_globalFogMaxDistance = RenderSettings.fogEndDistance;
			}

			SetLocationCameraActive(bActive);

		}

		/// <summary>
		/// Turns the location camera and its child cameras on or off, reparents the 3D UI camera
		/// under whichever camera becomes live with an identity local transform, and sets the base
		/// StoryTeller camera to the opposite state.
		/// </summary>
		void SetLocationCameraActive(bool bActive)
		{
			if (null != LocationMainCamera)
			{
				LocationMainCamera.gameObject.SetActive(bActive);

				//some scenes have multiple cameras. This can happen from post fx cams with render texture targets
				var cams = LocationMainCamera.gameObject.GetComponentsInChildren<Camera>(true);
				// GetComponentsInChildren includes the main camera itself, which is why it is
				// skipped inside the loop.
				if(null != cams && cams.Length > 0)
				{
					for(var i=0; i<cams.Length; i++)
					{
						if(cams[i] != LocationMainCamera)
						{
							cams[i].gameObject.SetActive(bActive);
						}
					}
				}
							
				if(null != T_7240AD8F.s_ui3DCamera)
				{
					if(bActive && null != LocationMainCamera && T_7240AD8F.s_ui3DCamera.transform.parent != LocationMainCamera.transform)
					{
						T_7240AD8F.s_ui3DCamera.transform.SetParent(LocationMainCamera.transform);
						T_7240AD8F.s_ui3DCamera.transform.localPosition = Vector3.zero;
						T_7240AD8F.s_ui3DCamera.transform.localRotation = Quaternion.identity;
						T_7240AD8F.s_ui3DCamera.transform.localScale = Vector3.one;
					}
					else if(!bActive && null != PrototyperClient.s_instance.m_storyTellerBaseCamera && T_7240AD8F.s_ui3DCamera.transform.parent != PrototyperClient.s_instance.m_storyTellerBaseCamera)
					{
						T_7240AD8F.s_ui3DCamera.transform.SetParent(PrototyperClient.s_instance.m_storyTellerBaseCamera.transform);
						T_7240AD8F.s_ui3DCamera.transform.localPosition = Vector3.zero;
						T_7240AD8F.s_ui3DCamera.transform.localRotation = Quaternion.identity;
						T_7240AD8F.s_ui3DCamera.transform.localScale = Vector3.one;	
					}
				}

				if (null != PrototyperClient.s_instance.m_storyTellerBaseCamera)
				{
					if (bActive)
					{
						//hide the original camera if we are activating a location camera, to protect against multiple audio listeners
						//this tag will also cause the original StoryTeller camera to not contribute to visibility while a location camera is running
						PrototyperClient.s_instance.m_storyTellerBaseCamera.gameObject.tag = "Untagged";
					}
					else
					{
						PrototyperClient.s_instance.m_storyTellerBaseCamera.gameObject.tag = "MainCamera";
					}

					// The base camera runs only while the location camera is off, which keeps two
					// cameras and their audio listeners from running together.
					PrototyperClient.s_instance.m_storyTellerBaseCamera.gameObject.SetActive(!bActive);
				}
			}
		}
		
		void SetupLocationSceneObjectComponent()
		{
			if(null != Instance)
			{
				//deal with cameras
				Camera[] cameras = Instance.GetComponentsInChildren<Camera>(true);
				if(null != cameras)
				{
					// Example: with three cameras where the second is tagged MainCamera, the
					// second is chosen and the other two lose their AudioListener components.
					switch(cameras.Length)
					{
					case 0:
						if(!location.additiveScene)
						{
							T_EF48DC26.WarningMsg(string.Format("The {0} location scene contained no cameras. The default StoryTeller camera will be used with this location.", Instance.scene.name));
						}
						//no camera to setup in scene
						break;
							
					case 1:
						LocationMainCamera = cameras[0];
						break;
							
					default:
						//multiple cameras in scene. Look for Tag

						LocationMainCamera = null;
						for(int i=0; i < cameras.Length; ++i)
						{
							if(cameras[i].gameObject.tag == "MainCamera")
							{
								LocationMainCamera = cameras[i];
								break;
							}
						}
							
						if(null == LocationMainCamera)
						{
							LocationMainCamera = cameras[0];
							T_EF48DC26.WarningMsg(string.Format("The {0} location scene contained more than 1 camera. The first camera found will be used as this location's main camera.", Instance.scene.name));
						}
						else
						{
							T_EF48DC26.WarningMsg(string.Format("The {0} location scene contained more than 1 camera. The first camera marked as MainCamera will be used as this location's main camera.", Instance.scene.name));
						}
							
						//find audio listeners and delete them
						for(int i=0; i < cameras.Length; ++i)
						{
							if(cameras[i] != LocationMainCamera)
							{
								AudioListener al = cameras[i].gameObject.GetComponent<AudioListener>();
								if(null != al)
								{
									// DestroyImmediate removes the listeners at once, before the
									// selected camera is activated.
									Object.DestroyImmediate(al);
								}
							}
						}
							
						break;
					}
							
					if(null != LocationMainCamera)
					{
						if(T_A6E913D1.Instance.HasBuildOptions(T_A6E913D1.eBuildOptions.kVR))
						{
							// The new parent is created at the world origin, and assigning
							// transform.parent keeps world poses, so neither object visibly moves
							// when wrapped.
							var parentObject = new GameObject("VR_Camera_Parent");
							parentObject.transform.localPosition = Vector3.zero;
							parentObject.transform.localRotation = Quaternion.identity;
							parentObject.transform.parent = LocationMainCamera.transform.parent;
								
							LocationMainCamera.transform.parent = parentObject.transform;
							
							// The wrapper goes to the entry scene; the scene's camera motion
							// component is disabled and the wrapper is published through
							// T_421B9CDF.cameraParentObject.
							T_A6E913D1.MoveObjectToEntryScene(parentObject);
								
							var cameraMotion = Instance.gameObject.GetComponentInChildren<T_CA4E39BD>();
							if(null != cameraMotion)
							{
								cameraMotion.enabled = false;
							}
							
							T_421B9CDF.cameraParentObject = parentObject;
						}																					
						
						ApplyStoryTellerCameraSettings();
					}
				}
			}
		}
		
		/// <summary>
		/// Copies background, culling mask and viewport rect to the location camera; extra child
		/// cameras receive only the rect.
		/// </summary>
		void ApplyStoryTellerCameraSettings()
		{
			//sync
			
			var storyTellerCamera = PrototyperClient.s_instance.m_storyTellerBaseCamera;
			if(null != storyTellerCamera)
			{
				LocationMainCamera.backgroundColor = storyTellerCamera.backgroundColor;
				LocationMainCamera.cullingMask = storyTellerCamera.cullingMask;
				LocationMainCamera.rect = storyTellerCamera.rect;

				//some scenes have multiple cameras. This can happen from post fx cams with render texture targets
				Camera[] cams = LocationMainCamera.gameObject.GetComponentsInChildren<Camera>(true);
				if(null != cams && cams.Length > 0)
				{
					for(var i=0; i<cams.Length; i++)
					{
						if(cams[i] != LocationMainCamera)
						{
							cams[i].rect = storyTellerCamera.rect;
						}
					}
				}
			}
			else
			{
				T_EF48DC26.WarningMsg("The StoryTeller base camera was not cached on the PrototyperClient, thus copying camera settings to the location camera is being skipped.");
			}
			
			//post effects
			var postFX = LocationMainCamera.GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>();
			if(null != postFX)
			{
				 if(null != postFX.profile) //should always be the case since we create a new one in MainCamera
				{
					postFX.enabled = true;

					//depth of field
					postFX.profile.depthOfField.enabled = false;

					//color lut
					postFX.profile.userLut.enabled = true;				
					
					//color strokes
					s_defaultColorStrokesSettings.m_colorStroke0Position = postFX.profile.colorStrokes.settings.lightSrcPos0;
					s_defaultColorStrokesSettings.m_colorStroke0Size = postFX.profile.colorStrokes.settings.lightSrcSize0;
					s_defaultColorStrokesSettings.m_colorStroke0Color = postFX.profile.colorStrokes.settings.lightSrcColor0;
					
					s_defaultColorStrokesSettings.m_colorStroke1Position = postFX.profile.colorStrokes.settings.lightSrcPos1;
					s_defaultColorStrokesSettings.m_colorStroke1Size = postFX.profile.colorStrokes.settings.lightSrcSize1;
					s_defaultColorStrokesSettings.m_colorStroke1Color = postFX.profile.colorStrokes.settings.lightSrcColor1;
					
					// When strokes were off in the profile, zeroed sizes are written back and the
					// effect is then enabled, so it runs with zero-size sources; settings is a
					// struct copy and must be assigned back.
					if(!postFX.profile.colorStrokes.enabled)
					{
						s_defaultColorStrokesSettings.m_colorStroke0Size = Vector3.zero;
						s_defaultColorStrokesSettings.m_colorStroke1Size = Vector3.zero;
						
						UnityEngine.PostProcessing.ColorStrokesModel.Settings	settings = postFX.profile.colorStrokes.settings;
						settings.lightSrcSize0 = s_defaultColorStrokesSettings.m_colorStroke0Size;
						settings.lightSrcSize1 = s_defaultColorStrokesSettings.m_colorStroke1Size;
						postFX.profile.colorStrokes.settings = settings;
					}
					
					postFX.profile.colorStrokes.enabled = true;

					//color correction
					s_defaultColorCorrectionSettings.m_colorCorrectionWeight = postFX.profile.userLut.settings.weight;
					s_defaultColorCorrectionSettings.m_colorCorrectionFalloffStart = postFX.profile.userLut.settings.falloffStart;
					s_defaultColorCorrectionSettings.m_colorCorrectionFalloffWidth = postFX.profile.userLut.settings.falloffWidth;

					//vignette
					s_defaultVignetteSettings.m_vignetting = postFX.profile.vignette.settings.intensity;
					s_defaultVignetteSettings.m_smoothness = postFX.profile.vignette.settings.smoothness;
					s_defaultVignetteSettings.m_chromaticAberration = postFX.profile.chromaticAberration.settings.intensity;
					// Brightness is applied only once the player has used the brightness setting,
					// leaving the profile's own value otherwise.
					if (T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetFlag("brightness_setting_used"))
					{
						var s = postFX.profile.colorGrading.settings;
						float brightness = Opt_GraphicsPrefs.Universal.GetBrightness();
						s.basic.brightnessAdjust = brightness;
						postFX.profile.colorGrading.settings = s;
					}
				}
				 else
				{
					T_EF48DC26.ErrorMsg("Error in LocationInstance.ApplyStoryTellerCameraSettings - could not find PostProcessingBehaviour on main camera.");
				}
			}		

			
			//disable unsupported effects
			for (int i = 0; i < _potentiallyOverrideStoryTellerSettings.Count; i++)
			{
				var currentTypePostEffect = LocationMainCamera.GetComponent(_potentiallyOverrideStoryTellerSettings[i]) as MonoBehaviour;
				if (null != currentTypePostEffect)
				{
					Object.Destroy(currentTypePostEffect);
				}
			}			
			
			
			SetupSunShaftsCaster();
		}
			
		#region Destroy
		public override void UnloadEarly()
		{
			// Deactivating first restores the base StoryTeller camera and moves the 3D UI camera
			// back before the scene is torn down.
			SetLocationCameraActive(false);
				
			s_locationScene = null;
				
			base.UnloadEarly();
		}
			
		public override void Unload()
		{
			base.Unload();
				
			if(location != null && null != location.m_sceneAsset)
			{
				// The scene name is the bundle name without folder or extension, so
				// "levels/Forest.unity" matches a loaded scene named "Forest"; every valid, loaded
				// scene with that name is unloaded asynchronously.
				string sceneName = Path.GetFileNameWithoutExtension(location.m_sceneAsset.m_bundleGuidName);
				int count = SceneManager.sceneCount;
				for(int i=0; i < count; ++i)
				{
					var scene = SceneManager.GetSceneAt(i);
					if(scene.IsValid() && scene.isLoaded && scene.name == sceneName)
					{
						SceneManager.UnloadSceneAsync(scene);
					}
				}
			}

			// Clearing through the property also nulls MainCameraUtility.main and raises
			// LocationCameraChangedEvent.
			LocationMainCamera = null;
		}
		#endregion
		
		/// <summary>
		/// Shared by all instances: set in PostLoadLate and cleared in UnloadEarly, so it refers to
		/// the last location that finished loading.
		/// </summary>
		public static IMScene s_locationScene = null;
	}
}
