/*
 * Loads a menu scene additively from an asset bundle and switches the active scene and main camera
 * between that menu and the game. MenuBundleLoaded runs LoadMenuScene as a coroutine on
 * T_A6E913D1.Instance. LoadMenuScene loads the bundle's first scene, silences its audio listeners,
 * and keeps the root that carries IMScene inactive in bundleObject.instantiated. Show(true) makes
 * the menu scene and its camera current and disables the saved game camera; Show(false) reverses
 * this. The static s_loadingScene flag makes an unload wait for a running load before freeing
 * unused assets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
public class MenuLevel
{
	public static Action s_menuLevelLoaded = null;
	public static bool s_menuLevelUnloaded;
	private static bool s_loadingScene;
	public T_A657315E bundleObject 
	{
		get;
		set;
	}
	public string sceneName 
	{
		get;
		set;
	}
	private Camera menuCamera 
	{
		get;
		set;
	}
	private static Camera s_gameCamera 
	{
		get;
		set;
	}
	public bool MenuBundleLoaded(AssetBundle bundle, object userData)
	{
		T_A6E913D1.Instance.StartCoroutine(LoadMenuScene(bundle));
		return true;
	}
	private IEnumerator LoadMenuScene(AssetBundle bundle)
	{
		// Read by UnloadSceneRoutine, which waits until this is false again.
		s_loadingScene = true;
		if (bundle != null)
		{
			bundleObject.assetBundle = bundle;
			string[] scenesInBundle = bundle.GetAllScenePaths();
			if (scenesInBundle.Length > 0)
			{
				sceneName = Path.GetFileNameWithoutExtension(scenesInBundle[0]);
				AsyncOperation sceneLoadRequest = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
				yield return sceneLoadRequest;
				Scene s = SceneManager.GetSceneByName(sceneName);
				if (s.IsValid())
				{
					// Captured once, before the menu camera replaces MainCameraUtility.main. Being
					// static, it is shared by every MenuLevel.
					if (s_gameCamera == null)
					{
						s_gameCamera = MainCameraUtility.main;
					}
					GameObject[] rootObjs = s.GetRootGameObjects();
					for (int i = 0; i < rootObjs.Length; i++)
					{
						// Disabled so the menu scene adds no second active listener.
						AudioListener listener = rootObjs[i].GetComponentInChildren<AudioListener>();
						if (listener != null)
						{
							listener.enabled = false;
						}
						if (rootObjs[i].GetComponent<IMScene>() != null)
						{
							bundleObject.instantiated = rootObjs[i];
							bundleObject.instantiated.SetActive(false);
							Camera[] cams = bundleObject.instantiated.GetComponentsInChildren<Camera>(true);
							// The first camera, inactive ones included, becomes the menu camera;
							// every other camera under that root is deactivated.
							menuCamera = cams[0];
							for (int j = 1; j < cams.Length; j++)
							{
								cams[j].gameObject.SetActive(false);
							}
						}
					}
					// Shown right away only when no level is loaded.
					if (T_A6E913D1.Instance.m_levelManager.CurrentLoadedLevel == null)
					{
						Show(true);
					}
					Opt_GraphicsPrefs.Video.ResetAllSettingsFromPrefs();
					if (s_menuLevelLoaded != null)
					{
						s_menuLevelLoaded();
					}
				}
			}
			// Unload(false) frees the bundle data but keeps the objects already loaded from it.
			bundleObject.assetBundle.Unload(false);
			s_menuLevelUnloaded = false;
		}
		s_loadingScene = false;
	}
	public void UnloadScene()
	{
		if (T_A6E913D1.Instance.m_levelManager.CurrentLoadedLevel == null)
		{
			Show(false);
		}
		s_menuLevelUnloaded = true;
		Scene scene = SceneManager.GetSceneByName(sceneName);
		if (scene.IsValid())
		{
			T_A6E913D1.Instance.StartCoroutine(UnloadSceneRoutine(scene));
		}
		else
		{
			_1A25B0A83.T_EF48DC26.ErrorMsg("Error in MenuLevel.UnloadScene - unable to find scene to unload: " + sceneName);
		}
	}
	private IEnumerator UnloadSceneRoutine(Scene scene)
	{
		yield return SceneManager.UnloadSceneAsync(scene);
		// A load started after the unload began must finish before unused assets are released.
		while (s_loadingScene)
		{
			yield return null;
		}
		Resources.UnloadUnusedAssets();
	}
	public void Show(bool show)
	{
		if (bundleObject.instantiated != null)
		{
			bundleObject.instantiated.SetActive(show);
		}
		if (show)
		{
			Scene s = SceneManager.GetSceneByName(sceneName);
			if (!s.IsValid())
			{
				Debug.LogError("Invalid Menu Scene: " + sceneName + "  scene: " + s);
				return;
			}
			SceneManager.SetActiveScene(s);
			if (menuCamera != null)
			{
				menuCamera.gameObject.tag = "MainCamera";
				MainCameraUtility.main = menuCamera;
				if (s_gameCamera != null)
				{
					s_gameCamera.enabled = false;
					// The menu camera takes over the game camera's viewport rect.
					menuCamera.rect = s_gameCamera.rect;
				}
			}
		}
		else
		{
			if (s_gameCamera != null)
			{
				s_gameCamera.enabled = true;
				s_gameCamera.gameObject.tag = "MainCamera";
				MainCameraUtility.main = s_gameCamera;
			}
			// The entry scene becomes active again when the menu is hidden.
			Scene entryScene = SceneManager.GetSceneByName("StoryTellerEntry");
			SceneManager.SetActiveScene(entryScene);
		}
	}
}
