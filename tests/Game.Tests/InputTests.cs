using System.Collections.Generic;
using UnityEngine;
using XInputDotNetPure;
using Xunit;

public class InputTests : EngineTest
{
	public override void Dispose()
	{
		for (int i = 0; i < 4; i++)
		{
			GamePad.SetStateForTest((PlayerIndex)i, false);
			GamePad.SetVibration((PlayerIndex)i, 0f, 0f);
		}
		base.Dispose();
	}

	private static void Motors(PlayerIndex pad, out float left, out float right)
	{
		GamePad.GetVibrationForTest(pad, out left, out right);
	}

	// INP-3
	[Fact]
	public void MouseButtonGoesUpPressHoldUpWithChangeEvents()
	{
		var mouse = Place<MouseManager>(new GameObject("mouse"));
		var changes = new List<(eMouseButton, eMouseMode, eMouseMode)>();
		mouse.OnMouseChanged += (b, now, before) => changes.Add((b, now, before));
		Frames(1, 0.05f);
		PlayerLoop.PressKey(KeyCode.Mouse0);
		Frames(1, 0.05f);
		Assert.True(MouseManager.IsMouseButtonDown(eMouseButton.kLeft));
		Assert.False(MouseManager.IsMouseButtonHeld(eMouseButton.kLeft));
		Frames(3, 0.05f);
		Assert.False(MouseManager.IsMouseButtonHeld(eMouseButton.kLeft));
		Frames(1, 0.05f);
		Assert.True(MouseManager.IsMouseButtonHeld(eMouseButton.kLeft));
		PlayerLoop.ReleaseKey(KeyCode.Mouse0);
		Frames(1, 0.05f);
		Assert.False(MouseManager.IsMouseButtonDown(eMouseButton.kLeft));
		Assert.Equal(new[]
		{
			(eMouseButton.kLeft, eMouseMode.kPress, eMouseMode.kUp),
			(eMouseButton.kLeft, eMouseMode.kHold, eMouseMode.kPress),
			(eMouseButton.kLeft, eMouseMode.kUp, eMouseMode.kHold),
		}, changes);
	}

	[Fact]
	public void MouseCursorMovesLinearlyToANewTargetAndCentresWhenSuspended()
	{
		var mouse = Place<MouseManager>(new GameObject("mouse"));
		PlayerLoop.SetMousePosition(new Vector3(100f, 40f, 0f));
		Frames(5, 0.05f);
		Assert.Equal(new Vector2(100f, 40f), mouse.GetMousePosition());
		PlayerLoop.SetMousePosition(new Vector3(200f, 40f, 0f));
		Frames(1, 0.05f);
		Assert.Equal(150f, mouse.GetMousePosition().x, 3);
		Assert.Equal(50f, MouseManager.GetMouseDeltas().x, 3);
		Frames(1, 0.05f);
		Assert.Equal(200f, mouse.GetMousePosition().x, 3);
		Frames(1, 0.05f);
		Assert.Equal(0f, MouseManager.GetMouseDeltas().x, 3);

		PlayerLoop.PressKey(KeyCode.Mouse1);
		Frames(1, 0.05f);
		mouse.MouseInputSuspended = true;
		Frames(1, 0.05f);
		Assert.Equal(new Vector2(Screen.width / 2, Screen.height / 2), mouse.GetMousePosition());
		Assert.Equal(Vector3.zero, MouseManager.GetMouseDeltas());
		Assert.False(MouseManager.IsMouseButtonDown(eMouseButton.kRight));
	}

	// INP-4
	[Fact]
	public void RumbleDrivesTheLastConnectedPadAndStopsAfterItsTime()
	{
		GamePad.SetStateForTest(PlayerIndex.Two, true);
		var rumble = new T_65ACB6BA();
		rumble.CreateRumble(1f, 0.5f, 0.25f, 0f, 0f, false, 0f, 0f, false);
		rumble.Update(0.1f);
		Motors(PlayerIndex.Two, out float left, out float right);
		Assert.Equal(0.5f, left, 3);
		Assert.Equal(0.25f, right, 3);
		for (int i = 0; i < 10; i++) rumble.Update(0.1f);
		Motors(PlayerIndex.Two, out left, out right);
		Assert.Equal(0f, left);
		Assert.Equal(0f, right);
	}

	[Fact]
	public void RumblesAddUpClampAndFadeOut()
	{
		GamePad.SetStateForTest(PlayerIndex.One, true);
		var rumble = new T_65ACB6BA();
		rumble.CreateRumble(2f, 0.8f, 0.2f, 0f, 0f, false, 0f, 0f, false);
		rumble.CreateRumble(2f, 0.6f, 0.2f, 0f, 0f, false, 0f, 0f, false);
		rumble.Update(0.1f);
		Motors(PlayerIndex.One, out float left, out float right);
		Assert.Equal(1f, left, 3);
		Assert.Equal(0.4f, right, 3);

		// A one-second fade holds for its time, then scales each rumble down from where it was.
		rumble.ClearAllRumbles(1f);
		rumble.Update(0.5f);
		Motors(PlayerIndex.One, out left, out right);
		Assert.Equal(1f, left, 3);
		rumble.Update(0.5f);
		Motors(PlayerIndex.One, out left, out right);
		Assert.Equal(0.7f, left, 3);
		Assert.Equal(0.2f, right, 3);
		rumble.Update(0.5f);
		Motors(PlayerIndex.One, out left, out right);
		Assert.Equal(0f, left, 3);
		Assert.Equal(0f, right, 3);
	}

	[Fact]
	public void RumbleWithoutTimeIsContinuousAndDisableDropsIt()
	{
		GamePad.SetStateForTest(PlayerIndex.One, true);
		var rumble = new T_65ACB6BA();
		rumble.CreateRumble(-1f, 0.3f, 0.3f, 0f, 0f, false, 0f, 0f, false);
		Assert.Contains("RumbleEvent: negative time value supplied, Continuous mode will be used.", PlayerLoop.Log);
		for (int i = 0; i < 30; i++) rumble.Update(0.5f);
		Motors(PlayerIndex.One, out float left, out _);
		Assert.Equal(0.3f, left, 3);

		rumble.PauseRumbles = true;
		Motors(PlayerIndex.One, out left, out _);
		Assert.Equal(0f, left);
		rumble.PauseRumbles = false;
		rumble.Update(0.1f);
		Motors(PlayerIndex.One, out left, out _);
		Assert.Equal(0.3f, left, 3);

		rumble.Disable = true;
		Motors(PlayerIndex.One, out left, out _);
		Assert.Equal(0f, left);
		rumble.CreateRumble(1f, 0.9f, 0.9f, 0f, 0f, false, 0f, 0f, false);
		rumble.Update(0.1f);
		Motors(PlayerIndex.One, out left, out _);
		Assert.Equal(0f, left);
	}

	// INP-5
	[Fact]
	public void VirtualJoystickFollowsWasdAndCountsTaps()
	{
		var go = new GameObject("stick");
		go.AddComponent<GUITexture>();
		var stick = Place<T_79E54BFE>(go);
		Frames(1);
		PlayerLoop.PressKey(KeyCode.W);
		Frames(1);
		Assert.Equal(1f, stick.position.y, 3);
		Assert.Equal(0f, stick.position.x, 3);
		Assert.Equal(1, stick.tapCount);
		PlayerLoop.PressKey(KeyCode.A);
		Frames(1);
		Assert.Equal(-1f, stick.position.x, 3);
		Assert.Equal(2, stick.tapCount);
		PlayerLoop.ReleaseKey(KeyCode.W);
		PlayerLoop.ReleaseKey(KeyCode.A);
		Frames(1);
		Assert.Equal(Vector2.zero, stick.position);
		Frames(3);
		Assert.Equal(0, stick.tapCount);
	}
}
