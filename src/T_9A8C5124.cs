/*
 * Fade window: Awake starts it as transparent black, and UpdateFade opens it when alpha is above
 * 0, closes it otherwise, then applies the color and alpha.
 */
using UnityEngine;

public class T_9A8C5124 : T_7D0B406F
{
    public UISprite m_fade;

    public override void Awake()
    {
        base.Awake();
        m_fade.color = Color.black;
        m_fade.alpha = 0.0f;
    }

    public void UpdateFade(float _alpha, Color _color)
    {
        if (_alpha > 0.0f) 
        { 
            if( gameObject.activeInHierarchy == false)
            {
                OpenWindow(false);
            }
        }
        else
        {
            CloseWindow();
        }

        m_fade.color = _color;
        m_fade.alpha = _alpha;
    }
}
