using _1A25B0A83;
using _169E4A3E;

/// <summary>
/// Saved value of one story variable; the variable itself is shared, not copied.
/// </summary>
public class GameStateVariableModel : Core.StoryData.StoryValue {
	public GameStateVariableModel() {
		storyVariable = null;
		currentValue = 0;
	}

	public GameStateVariableModel(Core.StoryData.StoryVariable variable) {
		storyVariable = variable;
		currentValue = variable.initialValue;
	}

	public GameStateVariableModel(Core.StoryData.StoryVariable variable, int value) {
		storyVariable = variable;
		currentValue = value;
	}

	[T_F7663028]
	public Core.StoryData.StoryVariable storyVariable {
		get;
		set;
	}

	public int currentValue {
		get;
		set;
	}

	public void CurrentValueSet(int value) {
		currentValue = value;
	}

	public void SetFromExisting(GameStateVariableModel other) {
		// Differences are only logged, never rejected; the assignment below always happens.
		if (GameStateModel.s_PrintLoadedDifferences && (Name() != other.Name() || currentValue != other.currentValue)) {
			T_EF48DC26.Msg(string.Format("Found Difference in Loaded File for StoryVariable: {0} = {1} -> {2} = {3}", Name(), currentValue,
				other.Name(), other.currentValue));
		}

		// uniqueId and the variable are kept; only the value is taken from other.
		currentValue = other.currentValue;
	}

	public string Name() {
		if (storyVariable != null) {
			return storyVariable.nodeName;
		}

		return string.Empty;
	}

	public int InitialValue() {
		if (storyVariable != null) {
			return storyVariable.initialValue;
		}

		return 0;
	}
}
