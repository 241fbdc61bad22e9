/*
 * Defines an achievement entry: its key, trophy and achievement indices, an unlock condition, and
 * the game-state names relevant to it. CheckAchievementAgainstGameState returns true only when the
 * changed value is a variable or item whose lowercased name is listed and the unlock condition
 * evaluates true. A missing condition or list returns false.
 */
using System;
using System.Collections.Generic;
using _15C6DD6D9;
using _169E4A3E;

namespace JALVEVIA
{
	public class T_B29E3980 : T_5F9933AE
	{
		public T_B29E3980()
		{

		}

		public string idKey { get; set; }
		public STConditionalBase UnlockCondition { get; set; }
		public int TrophyIndex { get; set; }
		public int AchievementIndex { get; set; }
		public List<string> UnlockRelevantValues { get; set; }

		private bool IsRelevantUpdate(Core.StoryData.StoryValue model)
		{
			if (model is GameStateVariableModel)
			{
				// Names are lowercased before lookup, so listed entries must be lowercase to
				// match.
				return UnlockRelevantValues.Contains((model as GameStateVariableModel).Name().ToLowerInvariant());
			}

			if (model is GameStateItemModel)
			{
				return UnlockRelevantValues.Contains((model as GameStateItemModel).Name().ToLowerInvariant());
			}

			return false;
		}

		public bool CheckAchievementAgainstGameState(Core.StoryData.StoryValue model)
		{
			if (UnlockCondition == null)
			{
				return false;
			}

			if (UnlockRelevantValues == null || !IsRelevantUpdate(model))
			{
				return false;
			}

			if (T_A6E913D1.Instance.m_gameStateManager.EvaluateConditional(UnlockCondition))
			{
				return true;
			}

			return false;
		}
	}
}
