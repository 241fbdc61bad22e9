using UnityEngine.PostProcessing;

namespace UnityEngine._1F1547F66
{
	/// <summary>
	/// Keyable profile switch: SetProfile picks which of m_profiles the camera's post-processing
	/// uses.
	/// </summary>
	public class T_4356289F : MonoBehaviour
	{
		public PostProcessingProfile[] m_profiles;

		private int m_profileIndex = -1;

		public int SetProfile
		{
			get
			{
				return m_profileIndex;
			}
			set
			{
				m_profileIndex = value;

				PostProcessingBehaviour postFX = GetComponent<PostProcessingBehaviour>();
				if (postFX != null && m_profiles != null && value >= 0 && value < m_profiles.Length)
				{
					postFX.profile = m_profiles[value];
				}
			}
		}
	}
}
