/*
 * Data classes read from the exported story graph: a root holding lists of variables, items,
 * characters, locations and verbs, plus the object types inside those lists. The base PostLoad
 * step runs first, and then Init builds a lookup of the characters keyed by their lower-cased
 * names.
 */
using Core;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Core.StoryData
{
	public class StoryObject : _169E4A3E.T_78CE2E9C
	{
		public string comment
		{
			get;
			set;
		}

		public string objectName
		{
			get;
			set;
		}
	}
	public class ExportedStoryGraph : StoryObject
	{
		public List<StoryVariable> variables
		{
			get;
			set;
		}

		public List<StoryItem> items
		{
			get;
			set;
		}

		public List<StoryCharacter> characters
		{
			get;
			set;
		}

		public List<StoryLocation> locations
		{
			get;
			set;
		}

		public List<StoryVerb> verbs
		{
			get;
			set;
		}

		/// <summary>
		/// Stays null until Init runs. Keys are nodeName lower-cased with the invariant culture, so
		/// "Guard" is stored as "guard".
		/// </summary>
		public Dictionary<string, StoryCharacter> characterDictionary;

		/// <summary>
		/// Each list starts out empty rather than null.
		/// </summary>
		public ExportedStoryGraph()
		{
			variables = new List<StoryVariable>();
			items = new List<StoryItem>();
			characters = new List<StoryCharacter>();
			verbs = new List<StoryVerb>();
			locations = new List<StoryLocation>();
		}

		public override void PostLoad(Transform parent)
		{
			base.PostLoad(parent);
			Init();
		}

		public void Init()
		{
			// Init replaces any earlier dictionary, so calling it again rebuilds the lookup from
			// the current list.
			characterDictionary = new Dictionary<string, StoryCharacter>();
			for (int i = 0; i < characters.Count; i++)
			{
				// Dictionary.Add throws on a duplicate key, including two names that differ only
				// by case.
				characterDictionary.Add(characters[i].nodeName.ToLowerInvariant(), characters[i]);
			}
		}
	}
	public class StoryVerb : _169E4A3E.T_78CE2E9C
	{
		/// <summary>
		/// The values can be combined, so kTrigger | kBoundary gives 3.
		/// </summary>
		[Flags]
		public enum StoryVerbFlag
		{
			kNone = 0,
			kTrigger = 1,
			kBoundary = 2
		}

		public enum eInteractionLoc
		{
			kLeft,
			kRight,
			kTop,
			kBottom
		}

		public eInteractionLoc interactionLocation
		{
			get;
			set;
		}

		public StoryVerbFlag flags
		{
			get;
			set;
		}
	}
	public class StoryItem : StoryObject
	{
		/// <summary>
		/// Marked as an object reference, resolved through T_FC8F80C9.FixupPointers after
		/// loading.
		/// </summary>
		[_169E4A3E.T_F7663028]
		public StoryCharacter initalOwnedBy
		{
			get;
			set;
		}

		public string textureName
		{
			get;
			set;
		}
	}
	public class StoryVariable : StoryObject
	{
		public int initialValue
		{
			get;
			set;
		}
	}
}
namespace Core.StoryData
{
	public class StoryLocation : StoryAsset
	{
	}
	public class StoryAsset : StoryObject
	{
		public string assetFilename
		{
			get;
			set;
		}
	}
	public class StoryCharacter : StoryAsset
	{
		public enum eSex
		{
			kFemale,
			kMale
		}

		public eSex sex
		{
			get;
			set;
		}
	}
}
