using UnityEngine;

namespace Utilities
{
	public static class ComponentUtils
	{
		/// <summary>
		/// Returns the object's component of this type, adding one when it has none.
		/// </summary>
		public static T AddMissingComponent<T>(GameObject go) where T : Component
		{
			T component = go.GetComponent<T>();
			if (component == null)
			{
				component = go.AddComponent<T>();
			}

			return component;
		}
	}
}
