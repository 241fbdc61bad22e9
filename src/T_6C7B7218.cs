/*
 * Holds a single digit on a label that is stepped by up and down buttons, shown only while the
 * control is selected. A click raycasts at the touch position and calls UpPressed or DownPressed
 * for whichever button was hit. Both step methods wrap within 0–9 and play the select sound.
 */
using UnityEngine;

public class T_6C7B7218 : T_9E2FDFCF
{
	//Fields
	public Collider m_upButton;
	public Collider m_downButton;
	public T_A243E23D m_numberLabel;
	private int _currentNumber;
	
	//Properties
	public int CurrentNumber { get { return _currentNumber; } }
	
	//Methods
	public void SetNumber(int number)
	{
		_currentNumber = number;
		m_numberLabel.text = _currentNumber.ToString();
	}
	
	public override void Highlight(bool highlighted, bool instant = false, bool silent = false)
	{
		base.Highlight(highlighted, instant, silent);
		
		if (Selected)
		{
			m_upButton.gameObject.SetActive(true);
			m_downButton.gameObject.SetActive(true);
			return;
		}
		
		m_upButton.gameObject.SetActive(false);
		m_downButton.gameObject.SetActive(false);
	}
	
	public override void OnClick()
	{
		// Both inherited components are off only during the hit test below and are restored
		// afterwards.
		if (_1F7C4B3FD != null)
		{
			_1F7C4B3FD.enabled = false;
		}
		
		if (_1CC9A9E97 != null)
		{
			_1CC9A9E97.enabled = false;
		}
		
		if (UICamera.Raycast(UICamera.currentTouch.pos))
		{
			if (UICamera.lastHit.collider.gameObject == m_upButton.gameObject)
			{
				UpPressed();
			}
			else if (UICamera.lastHit.collider.gameObject == m_downButton.gameObject)
			{
				DownPressed();
			}
		}
		
		if (_1F7C4B3FD != null)
		{
			_1F7C4B3FD.enabled = true;
		}
		
		if (_1CC9A9E97 != null)
		{
			_1CC9A9E97.enabled = true;
		}
		
		// Raycasts again with both components active, so UICamera.lastHit is recomputed.
		UICamera.Raycast(UICamera.currentTouch.pos);
	}
	
	public void UpPressed()
	{
		this._currentNumber++;
		// 9 becomes 10, then 10 % 10 gives 0; a SetNumber value like 15 becomes 6.
		this._currentNumber %= 10;
		this.m_numberLabel.text = this._currentNumber.ToString();
		
		if (CriAudioManager.Singleton != null)
		{
			CriAudioManager.Singleton.Play(T_408CFC35.GetCurrentSelectSound(), 0L, -1f, false);
		}
	}
	
	public void DownPressed()
	{
		this._currentNumber--;
		// 0 becomes -1, then 9.
		if (this._currentNumber < 0)
		{
			this._currentNumber = 9;
		}
		
		this.m_numberLabel.text = this._currentNumber.ToString();
		
		if (CriAudioManager.Singleton != null)
		{
			CriAudioManager.Singleton.Play(T_408CFC35.GetCurrentSelectSound(), 0L, -1f, false);
		}
	}
	
	public override void Clear()
	{
		base.Clear();
		_currentNumber = 0;
		m_numberLabel.text = "0";
	}
}
