using System;
using System.Collections.Generic;

/// <summary>
/// Snapshot of a GameStateModel's variables, item owners, flags, objective and float values,
/// taken at a checkpoint. Variables on the model's checkpoint ignore list are left out, so a
/// restore keeps their current values.
/// </summary>
public class CheckpointModel
{
	public string pointIdentifier { get; set; }

	/// <summary>
	/// uniqueId of the graph node the checkpoint was taken at.
	/// </summary>
	public string nodeUID { get; set; }

	public string currentObjective { get; set; }

	public List<string> flags { get; set; }

	public List<GameStateItemModel> items { get; set; }

	public List<GameStateVariableModel> variables { get; set; }

	public Dictionary<string, float> floatValuesDict { get; set; }

	public CheckpointModel()
	{
		flags = new List<string>();
		items = new List<GameStateItemModel>();
		variables = new List<GameStateVariableModel>();
		floatValuesDict = new Dictionary<string, float>();
	}

	public CheckpointModel(GameStateModel model, string identifier, string nodeId)
	{
		pointIdentifier = identifier;
		nodeUID = nodeId;
		currentObjective = model.currentObjective;
		flags = (model.flags != null) ? new List<string>(model.flags) : new List<string>();
		items = new List<GameStateItemModel>();
		if (model.items != null)
		{
			for (int i = 0; i < model.items.Count; i++)
			{
				// Items are cloned, so later changes to the model do not reach the snapshot.
				items.Add(model.items[i].Clone());
			}
		}
		variables = new List<GameStateVariableModel>();
		if (model.variables != null)
		{
			for (int i = 0; i < model.variables.Count; i++)
			{
				// Ignored variables are left out here, so a restore leaves their current values
				// alone.
				if (!model.m_checkpointIgnoreVariables.Contains(model.variables[i]))
				{
					// A new variable holds the value and uniqueId as they are now, and later
					// changes to the model's variable are not seen.
					GameStateVariableModel variable = new GameStateVariableModel(model.variables[i].storyVariable, model.variables[i].currentValue);
					variable.uniqueId = model.variables[i].uniqueId;
					variables.Add(variable);
				}
			}
		}
		floatValuesDict = (model.floatValuesDict != null) ? new Dictionary<string, float>(model.floatValuesDict) : new Dictionary<string, float>();
	}

	/// <summary>
	/// Puts the snapshot back: variables and owners are matched by name, ignoring case, and
	/// reported as changed; the flags become exactly the saved ones.
	/// </summary>
	public void ApplyToGameState(GameStateModel model)
	{
		// Without a manager, values are still restored but no change is reported.
		Core.StoryData.GameStateManager manager = (T_A6E913D1.Instance != null) ? T_A6E913D1.Instance.m_gameStateManager : null;
		if (variables != null && model.variables != null)
		{
			Dictionary<string, GameStateVariableModel> saved = new Dictionary<string, GameStateVariableModel>(StringComparer.InvariantCultureIgnoreCase);
			for (int i = 0; i < variables.Count; i++)
			{
				// Names that differ only in case share one key, and the later variable wins.
				saved[variables[i].Name()] = variables[i];
			}
			for (int i = 0; i < model.variables.Count; i++)
			{
				GameStateVariableModel savedVariable;
				// Model variables with no saved entry keep their current values.
				if (saved.TryGetValue(model.variables[i].Name(), out savedVariable))
				{
					model.variables[i].CurrentValueSet(savedVariable.currentValue);
					if (manager != null)
					{
						manager.InternalTriggerValueChanged(model, model.variables[i]);
					}
				}
			}
		}
		if (items != null && model.items != null)
		{
			Dictionary<string, GameStateItemModel> saved = new Dictionary<string, GameStateItemModel>(StringComparer.InvariantCultureIgnoreCase);
			for (int i = 0; i < items.Count; i++)
			{
				saved[items[i].Name()] = items[i];
			}
			for (int i = 0; i < model.items.Count; i++)
			{
				GameStateItemModel savedItem;
				if (saved.TryGetValue(model.items[i].Name(), out savedItem))
				{
					model.items[i].CurrentOwnedBySet(savedItem.currentOwnedBy);
					if (manager != null)
					{
						manager.InternalTriggerValueChanged(model, model.items[i]);
					}
				}
			}
		}
		if (model.flags != null)
		{
			// The loop runs over a copy because SetFlag can change model.flags while it runs.
			List<string> currentFlags = new List<string>(model.flags);
			for (int i = 0; i < currentFlags.Count; i++)
			{
				if (flags == null || !flags.Contains(currentFlags[i]))
				{
					// Flags set since the snapshot are cleared first, and then every saved flag is
					// set again.
					model.SetFlag(currentFlags[i], false);
				}
			}
		}
		if (flags != null)
		{
			for (int i = 0; i < flags.Count; i++)
			{
				model.SetFlag(flags[i], true);
			}
		}
		model.SetCurrentObjective(currentObjective);
		// The dictionary is rebuilt with case-insensitive keys whether or not the saved one had
		// them.
		model.floatValuesDict = (floatValuesDict != null) ? new Dictionary<string, float>(floatValuesDict, StringComparer.InvariantCultureIgnoreCase) : new Dictionary<string, float>(StringComparer.InvariantCultureIgnoreCase);
	}
}
