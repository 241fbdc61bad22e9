/*
 * Maps a checkpoint name to a number for the episode currently being played. Each episode has an
 * ordered name list, and the number is the name's position in it plus one. List order therefore
 * matters: inserting or reordering names shifts the numbers of later entries. A name missing from
 * the current episode's list, or an episode other than 1 to 4, yields 2.
 */
using System.Collections.Generic;

namespace _15C6DD6D9
{
    public static class T_DEAA561E
    {
        /// <summary>
        /// The two leading entries take numbers 1 and 2, so E1_S01_A is numbered 3.
        /// </summary>
        private static List<string> s_episode1Checkpoints = new List<string>()
    {
            "No checkpoint defined yet",
            "null checkpoint",
            "E1_S01_A",
            "E1S01A_BikerBacktalkFailed",
            "E1_S01_B",
            "E1S01B_CrowdEncounterEnd",
            "E1_S02_BUILD_AB",
            "E1_S02_BUILD_ABB",
            "E1_S02_BUILD_CD",
            "E1_S02_C_EndJoyceTalk",
            "E1_S02_BUILD_CDD",
            "E1_S02_D_EnterCar",
            "E1_S03",
            "E1_S04_A",
            "E1_S04_A_GetDVD",
            "E1_S04A_FinishedTabletopGame",
            "E1_S04_A_DrewBacktalkEnd",
            "E1_S04_D",
            "E1_S05",
            "E1_S06",
            "E1_S06_GotQuarter",
            "E1_S06_ExitViewfinder",
            "E1_S08",
            "E1_S08_RachelLeaves",
            "E1_S08_SmashEverything",
            "E1_S09",
            "E1_S10_A",
            "E1_S10_B"
        };

        private static List<string> s_episode2Checkpoints = new List<string>()
    {
            "No checkpoint defined yet",
            "null checkpoint",
            "E2_S01_ABC",
            "E2_S01_ABCB",
            "E2_S01_ABCC",
            "E2_S01_D",
            "E2_S02_A",
            "E2_S02_A_BatteryDone",
            "E2_S02_A_CabFixed",
            "E2_S02_B",
            "E2_S02_C",
            "E2_S03",
            "E2_S03_GaveNotebook",
            "E2_S04_A",
            "E2_S04_A_GetKeys",
            "E2_S04_B",
            "E2_S04_B_DrewsRoom",
            "E2_S05_A",
            "E2_S05_A_EnterTent",
            "E2_S05_A_InCostume",
            "E2_S05_B",
            "E2_S05_B_TempestLines",
            "E2_S06",
            "E2_S06_AfterDestination",
            "E2_S07",
            "E2_S07_SetPlates",
            "E2_S07_SetGlass"
        };

        private static List<string> s_episode3Checkpoints = new List<string>()
    {
            "No checkpoint defined yet",
            "null checkpoint",
            "E3_S01A_StoryEnd",
            "E3_S01B_FreeroamEntry",
            "E3_S01B_StarProjector",
            "E3_S01_C",
            "E3_S02_A",
            "E3_S02A_ExitChloeRoom",
            "E3_S02A_EnterCustomization",
            "E3_S02A_EnterCustomization_Searched",
            "E3_S02_B",
            "E3_S02B_HaveToGo",
            "E3_S03_EnterJunkShack",
            "E3_S03_RachelEntry",
            "E3_S04_AEBC",
            "E3_S04E_Steph_HOS_Main",
            "E3_S04B_Drews_Room",
            "E3_S04B_Mikeys_Room",
            "E3_S04E_Return_HOS_Main",
            "E3_S04_D",
            "E3_S05",
            "E3_S05_FoundPhone",
            "E3_S05_BurnGlove",
            "E3_S05_DemandMoney",
            "E3_S05_EliotArrival",
            "E3_S06",
            "E3_S07_B",
            "E3_S07B_ExitFreeroam",
            "E3_S07B_WakeUp",
            "E3_S08",
            "Episode3End"
        };

        /// <summary>
        /// Unlike the first three lists, this one has no two leading entries, so E4_S01 maps to 1
        /// and Episode4End to 6.
        /// </summary>
        private static List<string> s_episode4Checkpoints = new List<string>()
    {
            "E4_S01",
            "E4_S02_A",
            "E4_S02_B",
            "E4_S03",
            "E4_S04",
            "Episode4End"
        };

        /// <summary>
        /// Contains is checked before IndexOf, so IndexOf never returns -1 here. IndexOf gives the
        /// first position of a name.
        /// </summary>
        public static int GetCheckpointNumber(string checkpointName)
        {
            // For episodes 1 to 3 the default of 2 equals the number of the second leading entry.
            // For example, in episode 2, E2_S01_ABC gives 3, while E1_S03 is not found and gives
            // 2.
            int num = 2;
            // Only the current episode's list is searched, so a name from another episode falls
            // through to the default.
            if (T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber == 1 && s_episode1Checkpoints.Contains(checkpointName))
            {
                num = s_episode1Checkpoints.IndexOf(checkpointName) + 1;
            }
            else if (T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber == 2 && s_episode2Checkpoints.Contains(checkpointName))
            {
                num = s_episode2Checkpoints.IndexOf(checkpointName) + 1;
            }
            else if (T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber == 3 && s_episode3Checkpoints.Contains(checkpointName))
            {
                num = s_episode3Checkpoints.IndexOf(checkpointName) + 1;
            }
            else if (T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber == 4 && s_episode4Checkpoints.Contains(checkpointName))
            {
                num = s_episode4Checkpoints.IndexOf(checkpointName) + 1;
            }
            return num;
        }
    }
}
