using System.Collections.Generic;
using _169E4A3E;
using _169E4A3E._165972D5F;

/// <summary>
/// The checkpoint the game resumes from: a state snapshot, the episode and scene it belongs to,
/// and, for a checkpoint taken mid-level, the graph nodes visited so far.
/// </summary>
public class MidLevelCheckpointModel
{
	public CheckpointModel stateCheckpoint { get; set; }

	public string currentEpisode { get; set; }

	public string currentScene { get; set; }

	/// <summary>
	/// Resume after the stored node instead of at it.
	/// </summary>
	public bool goToNext { get; set; }

	public bool hasMidLevelData { get; set; }

	public List<string> visitedNodeUIDs { get; set; }

	public MidLevelCheckpointModel()
	{
		visitedNodeUIDs = new List<string>();
	}

	/// <summary>
	/// Mid-level checkpoint at graph node nodeUID. The result is a new model that keeps the episode
	/// and scene of the one passed in, so a queued or shared checkpoint is never changed in place.
	/// </summary>
	public static void MakeMidLevelCheckpointModel(ref MidLevelCheckpointModel model, GameStateModel gameState, string nodeUID, string identifier)
	{
		MidLevelCheckpointModel previous = model;
		model = new MidLevelCheckpointModel();
		if (previous != null)
		{
			model.currentEpisode = previous.currentEpisode;
			model.currentScene = previous.currentScene;
		}
		model.stateCheckpoint = new CheckpointModel(gameState, identifier, nodeUID);
		model.hasMidLevelData = true;
		if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_graphManager != null)
		{
			List<T_F21F6473> visited = T_A6E913D1.Instance.m_graphManager.m_visitedGraphObjects;
			for (int i = 0; i < visited.Count; i++)
			{
				if (visited[i] != null)
				{
					model.visitedNodeUIDs.Add(visited[i].uniqueId);
				}
			}
		}
	}

	/// <summary>
	/// Scene checkpoint: resumes at the checkpoint's own node with no visited path.
	/// </summary>
	public static void MakeMidLevelCheckpointModel(ref MidLevelCheckpointModel model, CheckpointModel checkpoint, string episode, string scene)
	{
		model = new MidLevelCheckpointModel();
		model.stateCheckpoint = checkpoint;
		model.currentEpisode = episode;
		model.currentScene = scene;
		model.hasMidLevelData = false;
	}

	/// <summary>
	/// The visited nodes that are loaded now, in visiting order.
	/// </summary>
	public List<T_F21F6473> GetVisitedGraphNodes()
	{
		List<T_F21F6473> nodes = new List<T_F21F6473>();
		if (visitedNodeUIDs != null)
		{
			for (int i = 0; i < visitedNodeUIDs.Count; i++)
			{
				T_F21F6473 node = T_FC8F80C9.GetRegisteredObject(visitedNodeUIDs[i]) as T_F21F6473;
				if (node != null)
				{
					nodes.Add(node);
				}
			}
		}
		return nodes;
	}

	public T_F21F6473 GetGraphNodeFromStoredUID()
	{
		if (stateCheckpoint == null)
		{
			return null;
		}
		return T_FC8F80C9.GetRegisteredObject(stateCheckpoint.nodeUID) as T_F21F6473;
	}
}
