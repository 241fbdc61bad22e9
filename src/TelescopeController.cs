/*
 * Rotates m_bottle about its local z axis, either from player input or from scripted moves
 * requested through the "telescope" event string. PlaytestUpdate wires up the input manager, the
 * free-roam window and the event callback, and claims the static singleton if none exists; Awake
 * and MoveTelescope retry it until SafeSingleton holds. A scripted move takes the input lock,
 * blocks the free-roam window's input in each LateUpdate, and is interpolated in UpdateTransform
 * until its time runs out, with the motion sound started and stopped around it. Each Update runs
 * VerifyInput before UpdateTransform.
 */
using System;
using System.Globalization;
using UnityEngine;

public class TelescopeController : MonoBehaviour
{
	public static TelescopeController Singleton
	{
		get
		{
			return TelescopeController.m_singleton;
		}
	}

	public static GameObject Scope
	{
		get
		{
			if (TelescopeController.m_singleton != null)
			{
				return TelescopeController.m_singleton.m_bottle;
			}
			return null;
		}
	}

	private bool SafeSingleton
	{
		get
		{
			return this.m_inputManager != null && this.m_freeRoamWindow != null && TelescopeController.m_singleton != null;
		}
	}

	private void Awake()
	{
		if (!this.SafeSingleton)
		{
			this.PlaytestUpdate();
		}
		// The idle pose keeps only the z of the bottle's starting rotation, or -180 without a
		// bottle, and StopMoveTelescope(true) snaps the bottle to it.
		this.m_idlePosition = ((!(this.m_bottle != null)) ? new Vector3(0f, 0f, -180f) : new Vector3(0f, 0f, this.m_bottle.transform.rotation.eulerAngles.z));
		this.StopMoveTelescope(true);
	}

	private void PlaytestUpdate()
	{
		// Returns at once if everything is already wired or T_A6E913D1.Instance is missing. The
		// first controller to get past this check becomes the singleton.
		if (this.SafeSingleton || T_A6E913D1.Instance == null)
		{
			return;
		}
		if (this.m_inputManager == null)
		{
			this.m_inputManager = T_A6E913D1.Instance.m_inputManager;
		}
		if (T_A6E913D1.Instance.m_eventManager != null)
		{
			T_A6E913D1.Instance.m_eventManager.RegisterCallback("telescope", new T_4E03EF4E.EventCallback(this.ParseTelescopeStateEventString));
		}
		this.m_freeRoamWindow = T_E7B3064D.Singleton.GetWindow<T_F8FE3E1C>("FreeRoamWindow");
		if (TelescopeController.m_singleton == null)
		{
			TelescopeController.m_singleton = this;
		}
	}

	private void Update()
	{
		this.VerifyInput();
		this.UpdateTransform();
	}

	private void LateUpdate()
	{
		// Reasserted every frame while a scripted move holds the lock.
		if (this.m_lockPlayerInput && this.m_freeRoamWindow != null)
		{
			this.m_freeRoamWindow.AcceptingInput = false;
		}
	}

	private void ParseTelescopeStateEventString(string eventString)
	{
		// Tokens are split on spaces and handled left to right. Unknown words are skipped, and the
		// first recognised command ends parsing.
		string[] array = eventString.Split(new char[]
		{
			' '
		});
		if (array == null || array.Length == 0)
		{
			return;
		}
		for (int i = 0; i < array.Length; i++)
		{
			float angle = 0f;
			float time = 0f;
			bool flag = false;
			switch (array[i].ToLowerInvariant())
			{
			// "rotate <angle> [seconds]" takes the angle as relative and negates it, so "rotate 45
			// 2" calls MoveTelescope(-45, 2). A missing or unparsable time falls back to 3
			// seconds, and an angle of 0 or one that fails to parse moves nothing.
			case REQUEST_EVENT_ROTATE:
				if (i < array.Length - 1)
				{
					i++;
					float.TryParse(array[i], NumberStyles.Float, CultureInfo.InvariantCulture, out angle);
				}
				if (i < array.Length - 1)
				{
					i++;
					if (float.TryParse(array[i], NumberStyles.Float, CultureInfo.InvariantCulture, out time))
					{
						flag = true;
					}
				}
				angle *= -1f;
				if (angle != 0f)
				{
					if (flag)
					{
						this.MoveTelescope(angle, time);
					}
					else
					{
						this.MoveTelescope(angle, 3f);
					}
				}
				return;
			case REQUEST_EVENT_ROTATE_ABSOLUTE:
			{
				if (i < array.Length - 1)
				{
					i++;
					float.TryParse(array[i], NumberStyles.Float, CultureInfo.InvariantCulture, out angle);
				}
				if (i < array.Length - 1)
				{
					i++;
					if (float.TryParse(array[i], NumberStyles.Float, CultureInfo.InvariantCulture, out time))
					{
						flag = true;
					}
				}
				Quaternion localRotation = this.m_bottle.transform.localRotation;
				Vector3 eulerAngles = localRotation.eulerAngles;
				// The target angle is reduced against the current z by T_D3A1C202 and passed on as
				// a relative offset, because MoveTelescope adds it to the current z.
				angle = T_D3A1C202.MinimumAngle(T_D3A1C202.NormalizeAngle(eulerAngles.z, 360f), T_D3A1C202.NormalizeAngle(angle, 360f), 360f);
				if (angle != 0f)
				{
					if (flag)
					{
						this.MoveTelescope(angle, time);
					}
					else
					{
						this.MoveTelescope(angle, 3f);
					}
				}
				return;
			}
			case REQUEST_EVENT_RESET:
				this.StopMoveTelescope(true);
				this.StopSFXForMovingTelescope();
				return;
			// "control ST" turns player input off and "control User" turns it back on, both
			// matched case-insensitively; any other word leaves m_useInput as it was.
			case REQUEST_EVENT_CONTROL:
				if (i + 1 <= array.Length - 1)
				{
					string text = array[i + 1];
					if (string.Equals(text, TYPE_STORY_CONTROL, StringComparison.InvariantCultureIgnoreCase))
					{
						this.m_useInput = false;
					}
					else if (string.Equals(text, TYPE_AUTO_CONTROL, StringComparison.InvariantCultureIgnoreCase))
					{
						this.m_useInput = true;
					}
				}
				return;
			default:
				break;
			}
		}
	}

	private void MoveTelescope(float angle, float duration = 3f)
	{
		if (angle != 0f && this.m_bottle != null && !this.m_lockPlayerInput)
		{
			if (!this.SafeSingleton)
			{
				this.PlaytestUpdate();
			}
			// m_targetRotation holds the start pose and m_moveTargetAngle the absolute end z. A
			// new move is ignored while another one holds the lock.
			this.m_targetRotation = this.m_bottle.transform.localRotation.eulerAngles;
			this.m_lockPlayerInput = true;
			this.m_moveTargetAngle = this.m_targetRotation.z + angle;
			// A move starts only with the lock clear, and every path that clears the lock also
			// zeroes the elapsed time, so both fields become duration here. A duration of 0 is
			// applied at once below.
			this.m_moveDuration = (this.m_moveElapsedTime = this.m_moveElapsedTime + duration);
			if (duration == 0f)
			{
				this.UpdateTransform();
			}
		}
	}

	private void UpdateTransform()
	{
		if (!this.m_lockPlayerInput)
		{
			return;
		}
		this.PlayMovingSFX();
		Vector3 localEulerAngles = this.m_bottle.transform.localEulerAngles;
		// A zero duration snaps straight to the target angle and ends the move.
		if (this.m_moveDuration == 0f || this.m_bottle == null)
		{
			if (this.m_moveDuration == 0f && this.m_bottle != null)
			{
				localEulerAngles.z = this.m_moveTargetAngle;
				this.m_bottle.transform.localRotation = Quaternion.Euler(localEulerAngles);
			}
			this.StopMoveTelescope(false);
			this.StopSFXForMovingTelescope();
			return;
		}
		this.m_moveElapsedTime -= Time.deltaTime;
		if (this.m_moveElapsedTime < 0.0)
		{
			this.m_moveElapsedTime = 0f;
		}
		// Interpolates linearly from start to target by the share of time used. Start 10, target
		// -20, duration 3 and 1.5 seconds left give -30 * 0.5 + 10 = -5.
		float z = (this.m_moveTargetAngle - this.m_targetRotation.z) * (1f - this.m_moveElapsedTime / this.m_moveDuration) + this.m_targetRotation.z;
		localEulerAngles.z = z;
		this.m_bottle.transform.localRotation = Quaternion.Euler(localEulerAngles);
		if (this.m_moveElapsedTime == 0f)
		{
			this.StopMoveTelescope(false);
			if (this.m_freeRoamWindow != null)
			{
				this.m_freeRoamWindow.AcceptingInput = true;
				this.StopSFXForMovingTelescope();
			}
		}
	}

	private void StopMoveTelescope(bool resetToIdle = false)
	{
		// Input goes back to the window only if a move had taken it.
		if (this.m_lockPlayerInput && this.m_freeRoamWindow != null)
		{
			this.m_freeRoamWindow.AcceptingInput = true;
		}
		this.m_lockPlayerInput = false;
		this.m_moveElapsedTime = (this.m_moveDuration = 0f);
		if (resetToIdle && this.m_bottle != null)
		{
			this.m_targetRotation = this.m_idlePosition;
			this.m_bottle.transform.localRotation = Quaternion.Euler(this.m_targetRotation);
			this.m_moveTargetAngle = 0f;
		}
	}

	private void PlayMovingSFX()
	{
		if (CriAudioManager.Singleton)
		{
			// A new sound starts only when there is no token or its voice has ended, and only
			// while the object is active in the hierarchy.
			if (this.m_ccp == null || this.m_ccp.GetVoice(this.m_vcH) == null)
			{
				if (base.gameObject.activeInHierarchy)
				{
					this.m_vcH = CriAudioManager.Singleton.PlaySound(this.PLAY_TELESCOPE_MOTION_SOUND, ref this.m_ccp, this.m_vcH, 0L, -1f, false);
				}
			}
		}
	}

	private void StopSFXForMovingTelescope()
	{
		if (this.m_ccp != null)
		{
			CriSoundInstance voice = this.m_ccp.GetVoice(this.m_vcH);
			if (voice != null)
			{
				voice.Stop(this.m_vcH, -1f);
				this.m_ccp = null;
				this.m_vcH = 0U;
			}
		}
	}

	private void VerifyInput()
	{
		if (this.m_inputManager != null && this.m_useInput)
		{
			float axisAndKeyValue = this.m_inputManager.GetAxisAndKeyValue(eGameInput.kTelescopeLeft, 1f, 1f, 1f);
			float axisAndKeyValue2 = this.m_inputManager.GetAxisAndKeyValue(eGameInput.kTelescopeRight, 1f, 1f, 1f);
			// Holding both directions at once does nothing this frame.
			if (axisAndKeyValue != 0f && axisAndKeyValue2 != 0f)
			{
				return;
			}
			// Left gives -value and right gives value, and the sign flips again below. Holding
			// left at 1 with m_speed 10 over a 0.02-second frame adds 0.2 degrees to z.
			float num = (axisAndKeyValue == 0f) ? axisAndKeyValue2 : (-1f * axisAndKeyValue);
			float num2 = 0f;
			num2 = -1f * num * this.m_speed * Time.deltaTime;
			Vector3 vector;
			if (this.m_bottle != null)
			{
				vector = this.m_bottle.transform.localEulerAngles;
			}
			else
			{
				vector = Vector3.zero;
			}
			if (num2 != 0f)
			{
				this.PlayMovingSFX();
			}
			else
			{
				this.StopSFXForMovingTelescope();
			}
			vector.z += num2;
			if (this.m_bottle != null)
			{
				this.m_bottle.transform.localRotation = Quaternion.Euler(vector);
			}
			// Ends any scripted move in every frame that input is in use. Because this runs before
			// UpdateTransform, a scripted move cannot advance while m_useInput is true.
			this.StopMoveTelescope(false);
		}
	}

	private static TelescopeController m_singleton = null;

	public GameObject m_bottle;

	public bool m_useInput;

	public float m_speed = 10f;

	private Vector3 m_idlePosition = Vector3.zero;

	private Vector3 m_targetRotation = Vector3.zero;

	public const string c_telescope = "telescope";

	private const string REQUEST_EVENT_ROTATE = "rotate";

	private const string REQUEST_EVENT_ROTATE_ABSOLUTE = "rotateabsolute";

	private const string REQUEST_EVENT_RESET = "reset";

	private const string REQUEST_EVENT_CONTROL = "control";

	private const string TYPE_STORY_CONTROL = "ST";

	private const string TYPE_AUTO_CONTROL = "User";

	private float m_moveElapsedTime;

	private float m_moveDuration;

	private float m_moveTargetAngle;

	private bool m_lockPlayerInput;

	private InputManager m_inputManager;

	private T_F8FE3E1C m_freeRoamWindow;

	private CriAudioManager.CriPlayParams PLAY_TELESCOPE_MOTION_SOUND = new CriAudioManager.CriPlayParams("FreelookRotate", "SFX", null, CriAudioManager.ePriorityLevel.High, 1f, 0, 1f, false, string.Empty, 0f, string.Empty, string.Empty, null);

	private CriAudioManager.PlayToken m_ccp;

	private uint m_vcH;
}
