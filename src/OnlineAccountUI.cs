using OSuite;
using UnityEngine;

/// <summary>
/// Main menu panel that links the player's online account: Setup shows it with the current link
/// state; Accept sends the e-mail typed in m_emailInput and checks the link again once the server
/// has taken it.
/// </summary>
public class OnlineAccountUI : MonoBehaviour
{
	public UIInput m_emailInput;
	public GameObject m_linkedRoot;
	public GameObject m_unlinkedRoot;
	public UISprite m_acceptButton;

	private bool m_acceptingInput = true;
	private bool m_submitPending;

	public void Setup()
	{
		m_submitPending = false;
		gameObject.SetActive(true);
		UpdateLinkState();
		SetControlType();
	}

	void Update()
	{
		UpdateLinkState();
	}

	public void AcceptPressed()
	{
		if (!m_acceptingInput || m_submitPending || OLSManager.GetSEMLinkStatus() || m_emailInput == null || string.IsNullOrEmpty(m_emailInput.value))
		{
			return;
		}

		m_submitPending = true;
		OLSManager.SubmitEmail(m_emailInput.value, OnEmailSubmitted);
	}

	private void OnEmailSubmitted(ResponseContext response)
	{
		m_submitPending = false;
		if (StatusCode.IsSuccessful(response.StatusCode))
		{
			OLSManager.CheckLinkStatus();
		}
		else
		{
			T_7240AD8F.Singleton.EnablePopup(string.Empty, T_A7F32A9D.Get("MAINMENU_UI_SEA_ERROR").Replace("[Network]", T_408CFC35.GetNetworkString()), T_A7F32A9D.Get("GLOBAL_CODE_CONTINUE"), null, eGameInput.kMenuSelect);
		}
		UpdateLinkState();
	}

	private void UpdateLinkState()
	{
		bool linked = OLSManager.GetSEMLinkStatus();
		if (m_linkedRoot != null)
		{
			m_linkedRoot.SetActive(linked);
		}
		if (m_unlinkedRoot != null)
		{
			m_unlinkedRoot.SetActive(!linked);
		}
	}

	public void SetControlType()
	{
		if (m_acceptButton != null)
		{
			T_408CFC35.SetSprite(m_acceptButton, eGameInput.kMenuSelect, true);
		}
	}

	public void UpdateAcceptingInput(bool acceptingInput)
	{
		m_acceptingInput = acceptingInput;
	}
}
