using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Skeleton helpers.
/// </summary>
public static class T_86C67928
{
	/// <summary>
	/// Names of every transform under the object, the object itself excluded, depth first.
	/// </summary>
	public static List<string> GetBoneList(GameObject root)
	{
		List<string> bones = new List<string>();
		foreach (Transform bone in root.GetComponentsInChildren<Transform>(true))
		{
			if (bone != root.transform)
			{
				bones.Add(bone.name);
			}
		}
		return bones;
	}
}
