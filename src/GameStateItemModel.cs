/*
 * Holds one story item's runtime state by pairing the static item with the character that
 * currently owns it, and carries that pair through save files. WriteToBuffer emits the value's
 * uniqueId, then the item's uniqueId, then the owner's uniqueId. ReadFromBuffer reads the same
 * three strings in that order and turns each id back into an object through
 * T_FC8F80C9.GetRegisteredObject. SetFromExisting copies a loaded model's item and owner onto this
 * one, and can log where they differ.
 */
using System.IO;
using _1A25B0A83;
using _169E4A3E;

public class GameStateItemModel : Core.StoryData.StoryValue {
	/// <summary>
	/// Scratch holder for the id being resolved during ReadFromBuffer; after a read it holds the
	/// owner id.
	/// </summary>
	string m_fixupId = string.Empty;

	public GameStateItemModel() {
		storyItem = null;
		currentOwnedBy = null;
	}

	public GameStateItemModel(Core.StoryData.StoryItem item) {
		storyItem = item;
		// Dereferences item, so a null item throws; the owner starts at the item's initial owner.
		currentOwnedBy = item.initalOwnedBy;
	}

	public GameStateItemModel(Core.StoryData.StoryItem item, Core.StoryData.StoryCharacter owner) {
		storyItem = item;
		currentOwnedBy = owner;
	}

	[T_F7663028]
	public Core.StoryData.StoryItem storyItem {
		get;
		set;
	}

	[T_F7663028]
	public Core.StoryData.StoryCharacter currentOwnedBy {
		get;
		set;
	}

	public GameStateItemModel CreateFromStoryItem(Core.StoryData.StoryItem item) {
		return new GameStateItemModel(item);
	}

	public void CurrentOwnedBySet(Core.StoryData.StoryCharacter owner) {
		currentOwnedBy = owner;
	}

	/// <summary>
	/// The copy refers to the same item and owner objects as this one and keeps uniqueId.
	/// </summary>
	public GameStateItemModel Clone() {
		return new GameStateItemModel{
			storyItem = storyItem,
			currentOwnedBy = currentOwnedBy,
			uniqueId = uniqueId
		};
	}

	public void SetFromExisting(GameStateItemModel other) {
		// Two values count as different when exactly one is null, or both are set with different
		// nodeName; this check only logs.
		if (GameStateModel.s_PrintLoadedDifferences) {
			if (storyItem != null && other.storyItem == null || storyItem == null && other.storyItem != null ||
			    (storyItem != null && other.storyItem != null && Name() != other.Name())) {
				T_EF48DC26.Msg(string.Format("Found Difference in Loaded File for StoryItem: {0} -> {1}", Name(), other.Name()));
			}

			if (currentOwnedBy != null && other.currentOwnedBy == null || currentOwnedBy == null && other.currentOwnedBy != null ||
			    (currentOwnedBy != null && other.currentOwnedBy != null && currentOwnedBy.nodeName != other.currentOwnedBy.nodeName)) {
				T_EF48DC26.Msg(string.Format("Found Difference in Loaded File for CurrentValue: {0} -> {1}", CurrentOwner(),
					other.CurrentOwner()));
			}
		}

		// uniqueId is left as it is and only the item and owner are taken from other, which must
		// not be null.
		storyItem = other.storyItem;
		currentOwnedBy = other.currentOwnedBy;
	}

	public string Comment() {
		if (storyItem != null) {
			return storyItem.comment;
		}

		return string.Empty;
	}

	public string Name() {
		if (storyItem != null) {
			return storyItem.nodeName;
		}

		return string.Empty;
	}

	public string CurrentOwner() {
		if (currentOwnedBy != null) {
			return currentOwnedBy.nodeName;
		}

		return string.Empty;
	}

	public string InitialOwner() {
		if (storyItem != null && storyItem.initalOwnedBy != null) {
			return storyItem.initalOwnedBy.nodeName;
		}

		return string.Empty;
	}

	public void WriteToBuffer(BinaryWriter writer) {
		GameDataSaveManager.WriteString(uniqueId, writer);
		if (storyItem != null) {
			GameDataSaveManager.WriteString(storyItem.uniqueId, writer);
		}
		else {
			// A missing item or owner is written as an empty string, which ReadFromBuffer turns
			// back into null.
			writer.Write(string.Empty);
		}

		if (currentOwnedBy != null) {
			GameDataSaveManager.WriteString(currentOwnedBy.uniqueId, writer);
		}
		else {
			writer.Write(string.Empty);
		}
	}

	public void ReadFromBuffer(BinaryReader reader) {
		uniqueId = reader.ReadString();
		m_fixupId = reader.ReadString();
		// Because of the as cast, an id that resolves to nothing or to another type leaves the
		// field null and logs an error rather than throwing.
		if (!string.IsNullOrEmpty(m_fixupId)) {
			storyItem = T_FC8F80C9.GetRegisteredObject(m_fixupId) as Core.StoryData.StoryItem;
			if (storyItem == null) {
				T_EF48DC26.ErrorMsg(string.Format("GameStateItemModel: Failed to fixup pointer {0}", m_fixupId));
			}
		}
		else {
			storyItem = null;
		}

		m_fixupId = reader.ReadString();
		if (!string.IsNullOrEmpty(m_fixupId)) {
			currentOwnedBy = T_FC8F80C9.GetRegisteredObject(m_fixupId) as Core.StoryData.StoryCharacter;
			if (currentOwnedBy == null) {
				T_EF48DC26.ErrorMsg(string.Format("GameStateItemModel: Failed to fixup pointer {0}", m_fixupId));
			}
		}
		else {
			currentOwnedBy = null;
		}
	}
}
