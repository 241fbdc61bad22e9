using UnityEngine;

namespace Utilities
{
	public static class AnimationUtils
	{
		/// <summary>
		/// Path from root to the first transform (depth first) whose name matches bone, ignoring
		/// case; defaultPath when there is none.
		/// </summary>
		public static string GetTransformPathForName(string bone, GameObject root, string defaultPath)
		{
			string path = FindPath(root.transform, bone, string.Empty);
			return (path != null) ? path : defaultPath;
		}

		private static string FindPath(Transform parent, string bone, string prefix)
		{
			foreach (Transform child in parent)
			{
				string childPath = prefix + child.name;
				if (string.Equals(child.name, bone, System.StringComparison.OrdinalIgnoreCase))
				{
					return childPath;
				}
				string found = FindPath(child, bone, childPath + "/");
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		/// <summary>
		/// World bounds of every renderer under the object; a zero box at its position when it has
		/// none.
		/// </summary>
		public static Bounds GetGameObjectAABB(GameObject gameObject)
		{
			Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
			if (renderers.Length == 0)
			{
				return new Bounds(gameObject.transform.position, Vector3.zero);
			}
			Bounds bounds = renderers[0].bounds;
			for (int i = 1; i < renderers.Length; i++)
			{
				bounds.Encapsulate(renderers[i].bounds);
			}
			return bounds;
		}

		/// <summary>
		/// World position and rotation of the named transform under the animation's object, after
		/// sampling the animation when asked. The transform list is built on first use. A missing
		/// transform gives the origin and identity.
		/// </summary>
		public static void SampleAnimState(Animation animation, AnimationState state, out Vector3 position, out Quaternion rotation, ref Transform[] transforms, string transformName, bool sample)
		{
			if (transforms == null)
			{
				transforms = animation.gameObject.GetComponentsInChildren<Transform>();
			}
			if (sample)
			{
				animation.Sample();
			}
			for (int i = 0; i < transforms.Length; i++)
			{
				if (transforms[i].name == transformName)
				{
					position = transforms[i].position;
					rotation = transforms[i].rotation;
					return;
				}
			}
			position = Vector3.zero;
			rotation = Quaternion.identity;
		}
	}
}
