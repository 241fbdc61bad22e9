using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test runs on EngineTest's stepped player loop, so Frames(n) is the only way time passes for
/// components.
/// </summary>
public class CoreJobTests : EngineTest
{
	// BOOT-9
	[Fact]
	public void ModeManagerTracksModesAndCallsBack()
	{
		var modes = new T_6B664603();
		var changes = new List<(eGameMode, eGameMode)>();
		var reEntered = new List<eGameMode>();
		// Both callbacks are registered before the first SetMode, so the change out of kNone is
		// recorded too.
		modes.RegisterOnModeChanged((now, before) => changes.Add((now, before)));
		modes.RegisterOnModeReEnter(reEntered.Add);
		Assert.True(modes.SetMode(eGameMode.kFreeRoam));
		Assert.True(modes.SetMode(eGameMode.kDialog));
		// Going back to the previous mode counts as a change and also as a re-entry of kFreeRoam.
		Assert.True(modes.SetModeToPrevious());
		Assert.Equal(eGameMode.kFreeRoam, modes.CurrentMode);
		// Setting the mode that is already current returns false and fires no callback, so changes
		// keeps three entries.
		Assert.False(modes.SetMode(eGameMode.kFreeRoam));
		Assert.Equal(new[] { (eGameMode.kFreeRoam, eGameMode.kNone), (eGameMode.kDialog, eGameMode.kFreeRoam), (eGameMode.kFreeRoam, eGameMode.kDialog) }, changes);
		// Only the return through SetModeToPrevious counts as a re-entry; the first entry from
		// kNone does not.
		Assert.Equal(new[] { eGameMode.kFreeRoam }, reEntered);
		modes.SetExecuteModeHeader(true);
		Assert.True(modes.ShouldExecuteModeHeader());
	}

	// SAVE-8
	[Fact]
	public void CheckpointLoggerRestoresTheValuesOfTheLastCheckpoint()
	{
		var go = new GameObject("door");
		int restored = -1;
		// The logger is static, so it is cleared first to drop entries left by other tests.
		CheckpointEventLogger.OnLevelUnload();
		CheckpointEventLogger.LogEvent(go, v => restored = v, 3, null);
		CheckpointEventLogger.PerformCheckpoint();
		CheckpointEventLogger.LogEvent(go, v => restored = v + 100, 7, null);
		CheckpointEventLogger.LogEvent(go, v => restored = v, 9, "late");
		// Events logged after the checkpoint (7 and 9) are discarded, and the value held at the
		// checkpoint, 3, is restored.
		CheckpointEventLogger.LoadLastCheckpoint();
		Assert.Equal(3, restored);
		// Entries are kept per object: three logs on one object leave a single "door" entry.
		Assert.Equal(new[] { "door" }, CheckpointEventLogger.s_currentEntryValues.Select(e => e.objectID));
		// After an unload there is no checkpoint, so loading restores nothing and restored stays
		// -1.
		CheckpointEventLogger.OnLevelUnload();
		restored = -1;
		CheckpointEventLogger.LoadLastCheckpoint();
		Assert.Equal(-1, restored);
	}

	// CHAR-19
	[Fact]
	public void DemoRenderContainerAppliesThePoseOnce()
	{
		var root = new GameObject("render").transform;
		var container = Place<DemoRenderContainer>(new GameObject("demo"), c => c.SetRootTransform(root));
		container.ApplyAnimationPosition(new Vector3(1, 2, 3), Quaternion.Euler(0, 90, 0));
		Frames(1);
		Assert.Equal(new Vector3(1, 2, 3), root.localPosition);
		// The pose is applied on the next frame, and then the component disables itself.
		Assert.False(container.enabled);
		root.localPosition = Vector3.zero;
		// Because the component is disabled, this frame does not apply the pose again.
		Frames(1);
		Assert.Equal(Vector3.zero, root.localPosition);
	}

	// UI-26
	[Fact]
	public void ReminderCardKeepsItsTextureAndSetsOnlyAlpha()
	{
		var renderer = new GameObject("card").AddComponent<MeshRenderer>();
		renderer.sharedMaterial = new Material(Shader.Find("Unlit/Card"));
		var card = Place<T_81803C2C>(renderer.gameObject, c => c.m_reminderRenderer = renderer);
		var texture = new Texture2D();
		// The colour is set before the reminder calls, so the check below shows SetAlpha keeps RGB
		// 0.2, 0.4, 0.6 and replaces only alpha.
		renderer.material.color = new Color(0.2f, 0.4f, 0.6f, 1f);
		card.SetReminder(texture);
		// A null reminder leaves the texture set by the previous call in place.
		card.SetReminder(null);
		card.SetAlpha(0.3f);
		Assert.Same(texture, renderer.material.mainTexture);
		Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 0.3f), renderer.material.GetColor("_Color"));
	}

	// INP-5
	[Fact]
	public void VirtualJoystickFollowsTheKeysAndCountsTaps()
	{
		var stick = Place<T_79E54BFE>(new GameObject("stick"));
		Frames(1);
		PlayerLoop.PressKey(KeyCode.W);
		Frames(1);
		Assert.Equal(new Vector2(0, 1), stick.position);
		PlayerLoop.PressKey(KeyCode.A);
		Frames(1);
		Assert.Equal(new Vector2(-1, 1), stick.position);
		// Each key press counts as a tap, so W and then A make two.
		Assert.Equal(2, stick.tapCount);
		PlayerLoop.ReleaseKey(KeyCode.W);
		PlayerLoop.ReleaseKey(KeyCode.A);
		Frames(1);
		Assert.Equal(Vector2.zero, stick.position);
	}

	// LVL-11
	[Fact]
	public void LightmapPiecesAreCombinedAndRenumbered()
	{
		// The manager is a singleton, so lightmaps combined by earlier tests are cleared first.
		LightmapManager.Singleton.Reset();
		LevelLightmaps Piece(int count, params int[] rendererIndices)
		{
			var piece = new GameObject("piece").AddComponent<LevelLightmaps>();
			piece.m_textures = Enumerable.Range(0, count).Select(_ => new Texture2D()).ToArray();
			foreach (int index in rendererIndices)
			{
				var r = new GameObject("r").AddComponent<MeshRenderer>();
				r.lightmapIndex = index;
				r.transform.SetParent(piece.transform);
			}
			return piece;
		}
		LightmapManager.AddLightmaps(Piece(2, 0, 1));
		LevelLightmaps second = Piece(3, 0, 1, 2);
		// The second piece's textures are appended after the first piece's two. Its renderer
		// indices 0, 1, 2 become 2, 3, 4, and its texture 1 lands in slot 3.
		LightmapManager.AddLightmaps(second);
		// 2 + 3 textures = 5 lightmaps.
		Assert.Equal(5, LightmapSettings.lightmaps.Length);
		Assert.Equal(new[] { 2, 3, 4 }, second.GetComponentsInChildren<MeshRenderer>().Select(r => r.lightmapIndex));
		Assert.Same(second.m_textures[1], LightmapSettings.lightmaps[3].lightmapLight);
	}

	// EYE-6
	[Fact]
	public void TobiiLinkOpensTheWebsite()
	{
		Place<TobiiURLOpener>(new GameObject("link")).OpenTobiiURL();
		Assert.Contains("Application.OpenURL: http://www.tobiigaming.com/discover", PlayerLoop.Log);
	}
}
