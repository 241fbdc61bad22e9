using System;
using System.Collections.Generic;
using System.Text;
using _169E4A3E;
using _1A25B0A83;

/// <summary>
/// Save data of the bonus episode (episode 4), kept apart from the slot's main save: the episode's
/// state, its mid-level checkpoint and the checkpoints named "E4..." (plus "Episode4End").
/// </summary>
public class FarewellData
{
	/// <summary>
	/// The model WriteToBuffer reads from; not serialized.
	/// </summary>
	public GameStateModel m_stateModel;

	public EpisodePlaythroughModel.eEpisodePlayState episodeState { get; set; }

	public MidLevelCheckpointModel e4Checkpoint { get; set; }

	public List<CheckpointModel> checkpoints { get; set; }

	public FarewellData()
	{
		checkpoints = new List<CheckpointModel>();
	}

	private static bool IsFarewellCheckpoint(string identifier)
	{
		return identifier != null && (identifier.StartsWith("e4", StringComparison.InvariantCultureIgnoreCase) || identifier.Equals("Episode4End"));
	}

	/// <summary>
	/// Takes the bonus episode's part of m_stateModel, then serializes it as ASCII JSON.
	/// </summary>
	public byte[] WriteToBuffer()
	{
		if (m_stateModel != null)
		{
			episodeState = m_stateModel.GetEpisodeStateByNumber(4);
			e4Checkpoint = m_stateModel.GetE4CurrentCheckpoint();
			List<CheckpointModel> allCheckpoints = new List<CheckpointModel>();
			m_stateModel.GetCheckpointListCopy(ref allCheckpoints);
			checkpoints = allCheckpoints.FindAll(delegate (CheckpointModel checkpoint) { return IsFarewellCheckpoint(checkpoint.pointIdentifier); });
		}
		return Encoding.ASCII.GetBytes(T_637DB83B.SerializeObject(this, T_30B8C6F6.eSerializeFormat.kStreamlined));
	}

	/// <summary>
	/// Returns null when the buffer cannot be read.
	/// </summary>
	public static FarewellData ReadFromBuffer(byte[] buffer)
	{
		if (buffer == null)
		{
			T_EF48DC26.ErrorMsg("FarewellData.ReadFromBuffer: Could not read, passed buffer is null.");
			return null;
		}
		if (_13CE7116D.T_D5BEB1FC.ValidatePBLData(buffer))
		{
			return T_E1035FC4.DeserializeFromBytes(buffer) as FarewellData;
		}
		try
		{
			return T_637DB83B.DeserializeJsonObject<FarewellData>(Encoding.ASCII.GetString(buffer));
		}
		catch (Exception ex)
		{
			T_EF48DC26.ErrorMsg("FarewellData: Could not Deserialize Data: " + ex.Message);
		}
		return null;
	}

	/// <summary>
	/// Replaces the live model's bonus episode data with the loaded one. The episode's state is set
	/// only if the model lists the episode. Null changes nothing.
	/// </summary>
	public static void ApplyToGameState(FarewellData data)
	{
		if (data == null)
		{
			return;
		}
		Core.StoryData.GameStateManager manager = T_A6E913D1.Instance.m_gameStateManager;
		GameStateModel model = manager.GetCurrentModel();
		manager.ClearOutE4Data();
		if (data.checkpoints != null)
		{
			for (int i = 0; i < data.checkpoints.Count; i++)
			{
				model.AddModifyCheckpoint(data.checkpoints[i]);
			}
		}
		model.SetE4CurrentCheckpoint(data.e4Checkpoint);
		model.SetEpisodeStateByNumber(4, data.episodeState);
	}
}
