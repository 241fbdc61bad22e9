using System.Collections.Generic;
using UnityEngine;
using XInputDotNetPure;
using Xunit;

public class InputTests : EngineTest
{
	/// <summary>
	/// Control scheme, pad connection and motor levels are static, so all four pads are reset to
	/// keep them from reaching the next test.
	/// </summary>
	public override void Dispose()
	{
		UICamera.currentScheme = UICamera.ControlScheme.Mouse;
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

	private static T_A6E913D1 Boot()
	{
		return BootGameMaster();
	}

	// INP-1
	[Fact]
	public void InputManagerReadsBoundKeysAxesAndBlocks()
	{
		PlayerLoop.SetJoystickNames("Xbox 360 Controller");
		T_A6E913D1 gm = Boot();
		Place<T_7642E9D5>(new GameObject("keyboard"));
		InputManager input = gm.m_inputManager;

		PlayerLoop.PressKey(KeyCode.W);
		Assert.Equal(eInputState.kDown, input.GetInputState(eGameInput.kMovementYPositive));
		// A bound key's axis ramps: 0.5 on the frame it goes down, 1 on the next.
		Assert.Equal(0.5f, input.GetAxis(eGameInput.kMovementYPositive));
		Frames(1);
		Assert.Equal(eInputState.kHeld, input.GetInputState(eGameInput.kMovementYPositive));
		Assert.Equal(1f, input.GetAxis(eGameInput.kMovementYPositive));
		Assert.Equal(eInputState.kNone, input.GetInputState(eGameInput.kMovementYPositive, true, true, false));
		PlayerLoop.PressKey(KeyCode.S);
		Frames(1);
		// W and S held together cancel, so the axis is 0.
		Assert.Equal(0f, input.GetAxis(eGameInput.kMovementYPositive));
		PlayerLoop.ReleaseKey(KeyCode.W);
		// Releasing the key reads kUp at once, before any frame passes.
		Assert.Equal(eInputState.kUp, input.GetInputState(eGameInput.kMovementYPositive));

		PlayerLoop.PressKey(KeyCode.Escape);
		Assert.Equal(eInputState.kDown, input.GetInputState(eGameInput.kOpenPause));
		Assert.Equal(eInputState.kDown, input.GetInputState(eGameInput.kAny));

		// The jog trigger's pad axis and its key add up: half a trigger with the key held is 1.5.
		UICamera.currentScheme = UICamera.ControlScheme.Controller;
		PlayerLoop.SetAxis("Joystick10", 0.5f);
		PlayerLoop.PressKey(KeyCode.LeftShift);
		Frames(1);
		Assert.Equal(1.5f, input.GetAxisAndKeyValue(eGameInput.kJog));
		Assert.Equal(eInputState.kHeld, input.GetAxisAndKeyState(eGameInput.kJog));
		Assert.Equal(eControlType.kXbox360, input.GetControlType());

		// Blocking makes every state kNone and every axis 0, and it disables the UI camera.
		// Unblocking restores the held state without waiting a frame.
		input.BlockInput(true);
		Assert.Equal(eInputState.kNone, input.GetInputState(eGameInput.kJog));
		Assert.Equal(0f, input.GetAxisAndKeyValue(eGameInput.kJog));
		Assert.False(T_7240AD8F.s_uiCamera.enabled);
		input.BlockInput(false);
		Assert.Equal(eInputState.kHeld, input.GetInputState(eGameInput.kJog));

		Assert.Null(input.GetKeyBinding(eGameInput.kDebugDisplay));
		Assert.Equal(0f, input.GetAxis(eGameInput.kDebugDisplay));
		input.SetNewKeyBinding(eGameInput.kDebugDisplay, new T_9005A419(null, new List<KeyCode> { KeyCode.F1 }, null));
		// kDebugDisplay has no binding, and SetNewKeyBinding does not create one for it.
		Assert.Null(input.GetKeyBinding(eGameInput.kDebugDisplay));
	}

	// INP-1: bindings compare by their first key; a binding built with a missing list has none.
	[Fact]
	public void KeyBindingClashesAreFoundByTheFirstKey()
	{
		T_A6E913D1 gm = Boot();
		InputManager input = gm.m_inputManager;
		Assert.False(input.MappingAlreadyUsed(eGameInput.kOpenBurner));
		// Tab is already used by another binding, so giving it to kOpenBurner produces a clash.
		// RestoreDefaults removes it.
		input.GetKeyBinding(eGameInput.kOpenBurner).m_key = new List<KeyCode> { KeyCode.Tab };
		Assert.True(input.MappingAlreadyUsed(eGameInput.kOpenBurner));
		Assert.False(input.MappingAlreadyUsed(eGameInput.kCameraXMouse));
		input.RestoreDefaults();
		Assert.False(input.MappingAlreadyUsed(eGameInput.kOpenBurner));
	}

	// INP-2
	[Fact]
	public void PadsAreMappedByNameAndRemappedWhenTheListChanges()
	{
		PlayerLoop.SetJoystickNames("Xbox 360 Controller", "Wireless Controller");
		T_A6E913D1 gm = Boot();
		ControllerManager pads = ControllerManager.Singleton;
		// Before any press, the control type comes from the last listed name.
		Assert.Equal(eControlType.kPS4, pads.m_lastControlType);

		PlayerLoop.PressKey(KeyCode.Joystick1Button7);
		Assert.Equal(eInputState.kDown, pads.GetButtonState(eJoystickKey.kStart));
		// A button press switches the last control type to that pad's type.
		Assert.Equal(eControlType.kXbox360, pads.m_lastControlType);
		PlayerLoop.ReleaseKey(KeyCode.Joystick1Button7);
		Frames(1);
		PlayerLoop.PressKey(KeyCode.Joystick1Button0);
		Assert.Equal(eInputState.kDown, gm.m_inputManager.GetInputState(eGameInput.kMenuSelect));
		PlayerLoop.ReleaseKey(KeyCode.Joystick1Button0);
		Frames(1);
		// The second pad's buttons sit 20 key codes further on.
		KeyCode secondStart = (KeyCode)((int)KeyCode.Joystick1Button9 + 20);
		PlayerLoop.PressKey(secondStart);
		Assert.Equal(eInputState.kDown, pads.GetButtonState(eJoystickKey.kStart));
		Assert.Equal(eControlType.kPS4, pads.m_lastControlType);

		// The game master polls the pads once a second.
		PlayerLoop.SetJoystickNames("Xbox 360 Controller");
		// Eleven 0.1 s frames pass the one-second poll. The dropped pad then reads no start press,
		// and the singleton is kept rather than rebuilt.
		Frames(11, 0.1f);
		Assert.Equal(eInputState.kNone, pads.GetButtonState(eJoystickKey.kStart));
		Assert.Same(pads, ControllerManager.Singleton);

		pads.Shutdown();
		// After Shutdown the manager can no longer be read, and the lookup throws.
		Assert.Throws<System.NullReferenceException>(() => pads.GetButtonState(eJoystickKey.kStart));
	}

	// INP-4: a timeline rumble event starts a pulsing rumble on the game master's rumble manager.
	[Fact]
	public void RumbleEventPulsesForItsPulseDurationThenPauses()
	{
		GamePad.SetStateForTest(PlayerIndex.One, true);
		T_71CD6AAB manager = Boot().m_rumbleManager;
		var rumble = new _15C6DD6D9.T_A797A44A { Duration = 5f, LeftMotorStrength = 0.6f, RightMotorStrength = 0.6f, Pulse = true, PulseDuration = 0.5f, PulsePauseDuration = 0.25f };
		rumble.Started();
		float left;
		// Pulse is 0.5 s on and 0.25 s off, in 0.125 s steps: on at 0.375 s, off at 0.5 s and 0.75
		// s, on again at 0.875 s.
		for (int i = 0; i < 3; i++) manager.Update(0.125f);
		Motors(PlayerIndex.One, out left, out _);
		Assert.Equal(0.6f, left, 3);
		manager.Update(0.125f);
		Motors(PlayerIndex.One, out left, out _);
		Assert.Equal(0f, left);
		manager.Update(0.125f);
		manager.Update(0.125f);
		Motors(PlayerIndex.One, out left, out _);
		Assert.Equal(0f, left);
		manager.Update(0.125f);
		Motors(PlayerIndex.One, out left, out _);
		Assert.Equal(0.6f, left, 3);

		// A StopAll event silences the motors at once, without an Update.
		new _15C6DD6D9.T_A797A44A { StopAll = true }.Started();
		Motors(PlayerIndex.One, out left, out _);
		Assert.Equal(0f, left);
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
		// The frame the button goes down reads "down" but not "held".
		Assert.True(MouseManager.IsMouseButtonDown(eMouseButton.kLeft));
		Assert.False(MouseManager.IsMouseButtonHeld(eMouseButton.kLeft));
		Frames(3, 0.05f);
		Assert.False(MouseManager.IsMouseButtonHeld(eMouseButton.kLeft));
		Frames(1, 0.05f);
		// Held starts on the fifth frame after the press, which is 0.25 s at 0.05 s frames.
		Assert.True(MouseManager.IsMouseButtonHeld(eMouseButton.kLeft));
		PlayerLoop.ReleaseKey(KeyCode.Mouse0);
		Frames(1, 0.05f);
		Assert.False(MouseManager.IsMouseButtonDown(eMouseButton.kLeft));
		// An event fires only when the mode changes. The frame before the press fires nothing.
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
		// Toward a new target the cursor moves half the 100-pixel gap in one frame, giving 150 and
		// a delta of 50. It arrives on the next frame.
		Assert.Equal(150f, mouse.GetMousePosition().x, 3);
		Assert.Equal(50f, MouseManager.GetMouseDeltas().x, 3);
		Frames(1, 0.05f);
		Assert.Equal(200f, mouse.GetMousePosition().x, 3);
		Frames(1, 0.05f);
		// Once the cursor has stopped, the delta is zero.
		Assert.Equal(0f, MouseManager.GetMouseDeltas().x, 3);

		PlayerLoop.PressKey(KeyCode.Mouse1);
		Frames(1, 0.05f);
		mouse.MouseInputSuspended = true;
		Frames(1, 0.05f);
		// Suspending input centres the cursor, zeroes the deltas and clears the held right button.
		Assert.Equal(new Vector2(Screen.width / 2, Screen.height / 2), mouse.GetMousePosition());
		Assert.Equal(Vector3.zero, MouseManager.GetMouseDeltas());
		Assert.False(MouseManager.IsMouseButtonDown(eMouseButton.kRight));
	}

	// INP-4
	[Fact]
	public void RumbleDrivesTheLastConnectedPadAndStopsAfterItsTime()
	{
		// Only pad two is connected, so the rumble is sent to it.
		GamePad.SetStateForTest(PlayerIndex.Two, true);
		var rumble = new T_65ACB6BA();
		rumble.CreateRumble(1f, 0.5f, 0.25f, 0f, 0f, false, 0f, 0f, false);
		rumble.Update(0.1f);
		Motors(PlayerIndex.Two, out float left, out float right);
		Assert.Equal(0.5f, left, 3);
		Assert.Equal(0.25f, right, 3);
		// 1.1 s of updates exceed the 1 s time, so both motors stop.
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
		// Rumbles add up and are clamped: 0.8 + 0.6 = 1.4 gives 1, and 0.2 + 0.2 gives 0.4.
		Assert.Equal(1f, left, 3);
		Assert.Equal(0.4f, right, 3);

		// A one-second fade holds for its time, then scales each rumble down from where it was.
		rumble.ClearAllRumbles(1f);
		rumble.Update(0.5f);
		Motors(PlayerIndex.One, out left, out right);
		Assert.Equal(1f, left, 3);
		rumble.Update(0.5f);
		Motors(PlayerIndex.One, out left, out right);
		// Halfway through the scaling each rumble is halved: 0.4 + 0.3 = 0.7 and 0.1 + 0.1 = 0.2.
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
		// A continuous rumble still runs after 15 s.
		for (int i = 0; i < 30; i++) rumble.Update(0.5f);
		Motors(PlayerIndex.One, out float left, out _);
		Assert.Equal(0.3f, left, 3);

		rumble.PauseRumbles = true;
		// Pausing zeroes the motors at once; after unpausing, one Update is needed to drive them
		// again.
		Motors(PlayerIndex.One, out left, out _);
		Assert.Equal(0f, left);
		rumble.PauseRumbles = false;
		rumble.Update(0.1f);
		Motors(PlayerIndex.One, out left, out _);
		Assert.Equal(0.3f, left, 3);

		rumble.Disable = true;
		Motors(PlayerIndex.One, out left, out _);
		Assert.Equal(0f, left);
		// While disabled, existing rumbles are dropped and new ones never reach the motors.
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
		// The tap count returns to 0 after three idle frames.
		Assert.Equal(0, stick.tapCount);
	}
}
