using System;
using UnityEngine;

public class SlidingPanel : MonoBehaviour 
{
	public Transform m_sliderDistance;				//game object that determines the amount that the panel will slide
	public float m_slideSpeed = 100;		//speet at which the panel will slide
    public eUIDirection m_offScreenDir = eUIDirection.kDown;//direction that the panel will slide when it "hides"
	public Boolean m_showing = true;			//bool determining whether the panel is showing or not
	public Action<GameObject> m_callback;           //callback function to call after sliding
	

	public Boolean m_sliding;				//bool signifying whether the panel is moving or not


	float m_slideGoalX;
	float m_slideGoalY;
	
	float m_lerpT;
	
	public void Update()
	{
		if(m_sliding)
		{
			Vector3 moveGoal = transform.localPosition;
			
			//move the panel dependning on the direction it is set to hide in
			if(Mathf.Abs(m_slideGoalX) > Mathf.Abs(Time.deltaTime * m_lerpT))
			{
				// m_lerpT is signed by SlidePanel, and the same step applies on both axes; only
				// the axis with a nonzero goal is expected to move.
				moveGoal.x += Time.deltaTime * m_lerpT;
				m_slideGoalX -= Time.deltaTime * m_lerpT;
			}
			else
			{
				// The last step snaps the remaining distance, so the panel lands exactly on the
				// goal instead of overshooting.
				moveGoal.x += m_slideGoalX;
				m_slideGoalX = 0;
			}
			
			if(Mathf.Abs(m_slideGoalY) > Mathf.Abs(Time.deltaTime * m_lerpT))
			{
				moveGoal.y += Time.deltaTime * m_lerpT;
				m_slideGoalY -= Time.deltaTime * m_lerpT;
			}
			else
			{
				moveGoal.y += m_slideGoalY;
				m_slideGoalY = 0;
			}
			
			transform.localPosition = moveGoal;
			
			//turn off "sliding" flag when sliding is complete
			if(m_slideGoalX == 0 && m_slideGoalY == 0)
			{
				if(m_callback != null)
				{
					m_callback(gameObject);
				}
				
				m_sliding = false;
			}
		}
	}
	
	public void ToggleHideShow()
	{
		if(m_showing)
		{
			SlidePanel(m_offScreenDir);
		}
		else
		{
			// Showing uses the negated enum value as the opposite direction, so eUIDirection must
			// pair opposite directions as v and -v.
			SlidePanel((eUIDirection)((int)m_offScreenDir * -1));
		}
		
		m_showing = !m_showing;
	}
	
	public void ToggleHideShow(bool show)
	{
		if (show == m_showing)
			return;

        if (!show) {
			SlidePanel(m_offScreenDir);
		}
		else {
			SlidePanel((eUIDirection)((int)m_offScreenDir * -1));
		}
		
		m_showing = show;
	}
	
	//callback to slide the panel to hide/show it
	public void OnHideShowClicked()
	{
		ToggleHideShow();
	}
	
	public void SlidePanel(eUIDirection direction)
	{
		switch(direction)
		{
		case eUIDirection.kUp:
			QueueSlide(0, m_sliderDistance.localScale.y, m_slideSpeed);
			break;
		case eUIDirection.kDown:
			QueueSlide(0, m_sliderDistance.localScale.y * -1, m_slideSpeed * -1);
			break;
		case eUIDirection.kLeft:
			QueueSlide(m_sliderDistance.localScale.x * -1, 0, m_slideSpeed * -1);
			break;
		case eUIDirection.kRight:
			QueueSlide(m_sliderDistance.localScale.x, 0, m_slideSpeed);
			break;
		}
	}

    void QueueSlide(float offsetX, float offsetY, float speed)
    {
        // Goals add up, so a toggle during a slide reverses from the current position instead of
        // restarting.
        m_slideGoalX += offsetX;
        m_slideGoalY += offsetY;
        m_lerpT = speed;
        m_sliding = true;
    }

    //Callback to jump the panel to hide or show it
    public void JumpPanel(Boolean show)
    {
        if (show == m_showing)
        {
            return;
        }
        if (!show)
        {
            JumpPanel(m_offScreenDir);
        }
        else
        {
            JumpPanel((eUIDirection)((int)m_offScreenDir * -1));
        }

        m_showing = show;
    }

    public void JumpPanel(eUIDirection direction)
    {
        switch (direction)
        {
            case eUIDirection.kUp:
                JumpPanel(0, m_sliderDistance.localScale.y);
                break;
            case eUIDirection.kDown:
                JumpPanel(0, m_sliderDistance.localScale.y * -1);
                break;
            case eUIDirection.kLeft:
                JumpPanel(m_sliderDistance.localScale.x * -1, 0);
                break;
            case eUIDirection.kRight:
                JumpPanel(m_sliderDistance.localScale.x, 0);
                break;
        }
    }

    public void JumpPanel(float offsetX, float offsetY)
    {
        Vector3 newPos = transform.localPosition;
        // Any slide still pending is applied in the same jump, so the final position matches what
        // the slide would have reached.
        newPos.x += offsetX + m_slideGoalX;
        newPos.y += offsetY + m_slideGoalY;

        transform.localPosition = newPos;
        m_slideGoalX = 0;
        m_slideGoalY = 0;
        m_sliding = false;

        if (m_callback != null)
        {
            m_callback(gameObject);
        }
    }
}
