/*
 * Lets other code change the texture and the alpha of the material on the assigned reminder
 * renderer.
 */
using UnityEngine;
public class T_81803C2C : MonoBehaviour
{
    // Var(s)
    public Renderer m_reminderRenderer;
    // SetReminder
    public void SetReminder(Texture texture)
    {
        if (m_reminderRenderer.material.mainTexture == texture)
        {
            return;
        }
        // A null texture is ignored, so the current texture stays.
        if (texture != null)
        {
            m_reminderRenderer.material.mainTexture = texture;
        }
    }
    // SetAlpha
    public void SetAlpha(float alpha)
    {
        Color color = m_reminderRenderer.material.color;
        color.a = alpha;
        m_reminderRenderer.material.SetColor("_Color", color);
    }
}
