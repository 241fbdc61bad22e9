// Stand-in for XInputDotNetPure (XInput gamepads): no pad is connected unless a test connects one; vibration is stored per pad.
namespace XInputDotNetPure
{
	public enum PlayerIndex { One = 0, Two, Three, Four }

	public enum ButtonState { Pressed, Released }

	public struct GamePadDPad
	{
		// kept as bools so that default(GamePadDPad), a disconnected pad's, reads all released
		private readonly bool m_up, m_down, m_left, m_right;

		public GamePadDPad(ButtonState up, ButtonState down, ButtonState left, ButtonState right)
		{
			m_up = up == ButtonState.Pressed; m_down = down == ButtonState.Pressed;
			m_left = left == ButtonState.Pressed; m_right = right == ButtonState.Pressed;
		}

		public ButtonState Up { get { return m_up ? ButtonState.Pressed : ButtonState.Released; } }
		public ButtonState Down { get { return m_down ? ButtonState.Pressed : ButtonState.Released; } }
		public ButtonState Left { get { return m_left ? ButtonState.Pressed : ButtonState.Released; } }
		public ButtonState Right { get { return m_right ? ButtonState.Pressed : ButtonState.Released; } }
	}

	public struct GamePadState
	{
		private readonly bool m_isConnected;
		private readonly uint m_packetNumber;
		private readonly GamePadDPad m_dPad;

		public GamePadState(bool isConnected, uint packetNumber, GamePadDPad dPad)
		{
			m_isConnected = isConnected; m_packetNumber = packetNumber; m_dPad = dPad;
		}

		public bool IsConnected { get { return m_isConnected; } }
		public uint PacketNumber { get { return m_packetNumber; } }
		public GamePadDPad DPad { get { return m_dPad; } }
	}

	public static class GamePad
	{
		private static readonly GamePadState[] s_states = new GamePadState[4];
		private static readonly float[,] s_vibration = new float[4, 2];

		public static GamePadState GetState(PlayerIndex playerIndex) { return s_states[(int)playerIndex]; }

		public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
		{
			s_vibration[(int)playerIndex, 0] = leftMotor;
			s_vibration[(int)playerIndex, 1] = rightMotor;
		}

		// Test hooks (no game or host code calls them): connect a pad with a d-pad state (or disconnect it),
		// and read the last motor values sent to it.
		public static void SetStateForTest(PlayerIndex playerIndex, bool connected, GamePadDPad dPad = default(GamePadDPad))
		{
			int i = (int)playerIndex;
			s_states[i] = new GamePadState(connected, s_states[i].PacketNumber + 1, connected ? dPad : default(GamePadDPad));
		}

		public static void GetVibrationForTest(PlayerIndex playerIndex, out float leftMotor, out float rightMotor)
		{
			leftMotor = s_vibration[(int)playerIndex, 0];
			rightMotor = s_vibration[(int)playerIndex, 1];
		}
	}
}
