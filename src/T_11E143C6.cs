using System.Collections.Generic;

/// <summary>
/// The asset whose data is being deserialized, set by the level and project loaders before they
/// load a project; and the teardown of an unloaded project's objects.
/// </summary>
public static class T_11E143C6
{
	public static AssetData m_currentLoadedAsset;

	/// <summary>
	/// Destroys the scene instances the project's objects still hold and detaches its object tree.
	/// </summary>
	public static void DestroyObjects(_169E4A3E.T_1C4E8E29 project)
	{
		if (project == null)
		{
			return;
		}

		List<_169E4A3E.T_4B84CB26> sceneObjects = new List<_169E4A3E.T_4B84CB26>();
		project.GetChildrenOfTypeRecursively(sceneObjects);
		for (int i = 0; i < sceneObjects.Count; i++)
		{
			if (sceneObjects[i].Instance != null)
			{
				UnityEngine.Object.Destroy(sceneObjects[i].Instance);
			}
		}
		project.m_children.Clear();
	}
}
