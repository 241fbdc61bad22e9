/*
 * Shows the bars on KeepActive and hides them at the first LateUpdate that finds no call since the
 * previous one.
 */
using UnityEngine;

public class LetterboxBars : T_C9B30F6A<LetterboxBars>
{
    private bool m_keepActive;

    public void KeepActive()
    {
        base.gameObject.SetActive(true);
        m_keepActive = true;
    }

    private void LateUpdate()
    {
        if (m_keepActive == false)
        {
            base.gameObject.SetActive(false);
        }

        m_keepActive = false;
    }
}
