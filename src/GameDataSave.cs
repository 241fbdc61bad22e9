/*
 * A save header that holds current episode and scene labels, a day/month/year date, a cached state
 * per episode and the game state model, and converts to and from bytes. WriteToBuffer refreshes
 * these fields from stateModel and serializes the whole object as ASCII. ReadFromBuffer uses
 * ValidatePBLData to choose between a JSON path and a byte-deserializer path, and passes cached
 * states through TryUpgradeState after a JSON read. HasCurrentEpisodeBeenCompleted reads only the
 * cached states, so it reflects the last write or read, not the live model.
 */
using _169E4A3E;
using _19480244B;
using _1A25B0A83;
using System;
using System.Collections.Generic;
using System.Text;

public class GameDataSave : T_78CE2E9C
{
    /// <summary>
    /// 5,242,880 bytes is 5 × 1024 × 1024.
    /// </summary>
    public static int c_saveDataMaxSize;

    /// <summary>
    /// Not anchored, so it matches any identifier containing "Episode", at least one more
    /// character, then "End", such as "Episode3End".
    /// </summary>
    private static System.Text.RegularExpressions.Regex s_episodeCompletedMetaRegex;

    public string currentEpisode
    {
        get;
        set;
    }

    public string currentScene
    {
        get;
        set;
    }

    public GameStateModel stateModel;

    public List<EpisodePlaythroughModel.eEpisodePlayState> cachedEpisodes
    {
        get;
        set;
    }

    public int[] saveDate
    {
        get;
        set;
    }

    public bool m_wasFoundCorrupt;

    static GameDataSave()
    {
        GameDataSave.c_saveDataMaxSize = 5242880;
        GameDataSave.s_episodeCompletedMetaRegex = new System.Text.RegularExpressions.Regex("Episode.+End");
    }

    public GameDataSave()
    {
    }
    
    /// <summary>
    /// Stores local time as [day, month, year]; both date-string methods depend on this order.
    /// </summary>
    public void SetSaveDateToNow()
    {
        this.saveDate = new int[3];
        this.saveDate[0] = DateTime.Now.Day;
        this.saveDate[1] = DateTime.Now.Month;
        this.saveDate[2] = DateTime.Now.Year;
    }

    /// <summary>
    /// Needs at least three stored parts; otherwise it returns the invalid-date marker instead of
    /// throwing.
    /// </summary>
    public string GetDateStringDayFirst()
    {
        if (this.saveDate != null && (int)this.saveDate.Length >= 3)
        {
            return string.Format("{0} / {1} / {2}", this.saveDate[0], this.saveDate[1], this.saveDate[2]);
        }
        return "!!INVALID DATE SAVED!!";
    }

    /// <summary>
    /// Same check as the day-first form, with the first two parts swapped.
    /// </summary>
    public string GetDateStringMonthFirst()
    {
        if (this.saveDate != null && (int)this.saveDate.Length >= 3)
        {
            return string.Format("{0} / {1} / {2}", this.saveDate[1], this.saveDate[0], this.saveDate[2]);
        }
        return "!!INVALID DATE SAVED!!";
    }

    /// <summary>
    /// Refreshes the unique id and the date on every call. When stateModel is set, it also rebuilds
    /// the cached states and labels, then serializes the whole object.
    /// </summary>
    public byte[] WriteToBuffer()
    {
        base.GenerateUniqueId();
        this.SetSaveDateToNow();
        if (this.stateModel != null)
        {
            List<EpisodePlaythroughModel> episodePlaythroughModels = new List<EpisodePlaythroughModel>();
            // Cached states follow the order of the episode list, and index 3 is treated as
            // episode 4 throughout.
            this.stateModel.GetEpisodeListCopy(ref episodePlaythroughModels);
            if (this.cachedEpisodes == null)
            {
                this.cachedEpisodes = new List<EpisodePlaythroughModel.eEpisodePlayState>();
            }
            this.cachedEpisodes.Clear();
            for (int i = 0; i < episodePlaythroughModels.Count; i++)
            {
                // cachedEpisodes is emptied first, so Insert fills it with the current states
                // only.
                this.cachedEpisodes.Insert(i, episodePlaythroughModels[i].episodeState);
            }

            // With at least four episodes, checkpoints override index 3: reaching E4_S01 sets it
            // in progress and Episode4End sets it finished. The second check runs later, so it
            // wins when both checkpoints exist.
            if (this.cachedEpisodes.Count >= 4)
            {
                if (this.cachedEpisodes[3] != EpisodePlaythroughModel.eEpisodePlayState.kInProgress || this.cachedEpisodes[3] != EpisodePlaythroughModel.eEpisodePlayState.kFinished)
                {
                    if (this.stateModel.HasCheckpoint("E4_S01"))
                    {
                        this.cachedEpisodes[3] = EpisodePlaythroughModel.eEpisodePlayState.kInProgress;
                    }
                    if (this.stateModel.HasCheckpoint("Episode4End"))
                    {
                        this.cachedEpisodes[3] = EpisodePlaythroughModel.eEpisodePlayState.kFinished;
                    }
                }
            }
            
            // A current checkpoint matching the episode-end pattern gives "story complete" if
            // Episode3End was reached, otherwise "ready to start episode". Any other checkpoint
            // supplies its own episode and scene.
            if (this.stateModel.HasCurrentCheckpoint(true))
            {
                if (GameDataSave.s_episodeCompletedMetaRegex.IsMatch(this.stateModel.currentCheckpoint.stateCheckpoint.pointIdentifier))
                {
                    if (this.stateModel.HasCheckpoint("Episode3End"))
                    {
                        this.currentEpisode = "GLOBAL_CODE_STORYCOMPLETE";
                        this.currentScene = "GLOBAL_CODE_STORYCOMPLETE";
                    }
                    else
                    {
                        this.currentEpisode = "GLOBAL_CODE_READYTOSTARTEPISODE";
                        this.currentScene = "GLOBAL_CODE_READYTOSTARTEPISODE";
                    }
                }
                else
                {
                    this.currentEpisode = this.stateModel.GetCurrentCheckpointEpisode(true);
                    this.currentScene = this.stateModel.GetCurrentCheckpointScene(true);
                }
            }
            else if (episodePlaythroughModels != null && episodePlaythroughModels.Count > 0)
            {
                // Any finished episode gives "ready to start". If none is finished, the last pass
                // sets "just started". Example: [kInProgress, kFinished] gives ready to start, and
                // [kInProgress, kInProgress] gives just started.
                for (int j = 0; j < episodePlaythroughModels.Count; j++)
                {
                    if (episodePlaythroughModels[j].episodeState == EpisodePlaythroughModel.eEpisodePlayState.kFinished)
                    {
                        this.currentEpisode = "GLOBAL_CODE_READYTOSTARTEPISODE";
                        this.currentScene = "GLOBAL_CODE_READYTOSTARTEPISODE";
                        break;
                    }
                    else if (j >= episodePlaythroughModels.Count - 1)
                    {
                        this.currentEpisode = "GLOBAL_CODE_SAVEJUSTSTARTED";
                        this.currentScene = "GLOBAL_CODE_SAVEJUSTSTARTED";
                    }
                }
            }
            else
            {
                this.currentEpisode = "GLOBAL_CODE_SAVEJUSTSTARTED";
                this.currentScene = "GLOBAL_CODE_SAVEJUSTSTARTED";
            }
        }
        // Encoding.ASCII replaces any character outside ASCII with '?'.
        return Encoding.ASCII.GetBytes(T_637DB83B.SerializeObject(this, T_30B8C6F6.eSerializeFormat.kStreamlined));
    }

    /// <summary>
    /// If ValidatePBLData fails, the buffer is read as ASCII JSON; if it passes, it is read by
    /// T_E1035FC4's byte deserializer. The result is null when JSON parsing throws or yields
    /// nothing, or when the bytes do not give a GameDataSave.
    /// </summary>
    public static GameDataSave ReadFromBuffer(byte[] buffer)
    {
        if (buffer == null)
        {
            T_EF48DC26.ErrorMsg("GameDataSave.ReadFromBuffer: Could not read, passed buffer is null.");
        }
        GameDataSave gameDataSave = null;
        if (!_13CE7116D.T_D5BEB1FC.ValidatePBLData(buffer))
        {
            try
            {
                char[] chars = new char[(int)buffer.Length + 1];
                Encoding.ASCII.GetChars(buffer, 0, (int)buffer.Length, chars, 0);
                gameDataSave = T_637DB83B.DeserializeJsonObject<GameDataSave>(new string(chars));
                if (gameDataSave != null && gameDataSave.cachedEpisodes != null)
                {
                    for (int i = 0; i < gameDataSave.cachedEpisodes.Count; i++)
                    {
                        // Each cached state goes through TryUpgradeState before the header is
                        // returned.
                        gameDataSave.cachedEpisodes[i] = EpisodePlaythroughModel.TryUpgradeState(gameDataSave.cachedEpisodes[i]);
                    }
                }
                if (gameDataSave == null)
                {
                    T_EF48DC26.ErrorMsg(string.Concat("GameDataSave: Bad JSON Header data: \n", new string(chars)));
                }
            }
            catch (Exception exception)
            {
                T_EF48DC26.ErrorMsg("GameDataSave: Could not Deserialize Header: ");
                T_EF48DC26.ErrorMsg(exception.Message);
            }
        }
        else
        {
            gameDataSave = T_E1035FC4.DeserializeFromBytes(buffer) as GameDataSave;
        }
        return gameDataSave;
    }

    /// <summary>
    /// For E1 to E4, the method checks that episode's own index (E1 is index 0) and is true only if
    /// that state is kFinished. A missing list or too few entries gives false.
    /// </summary>
    public bool HasCurrentEpisodeBeenCompleted()
    {
        switch (this.currentEpisode)
        {
            case "E1":
                {
                    if (this.cachedEpisodes == null || this.cachedEpisodes.Count <= 0 || this.cachedEpisodes[0] != EpisodePlaythroughModel.eEpisodePlayState.kFinished)
                    {
                        break;
                    }
                    return true;
                }
            case "E2":
                {
                    if (this.cachedEpisodes == null || this.cachedEpisodes.Count <= 1 || this.cachedEpisodes[1] != EpisodePlaythroughModel.eEpisodePlayState.kFinished)
                    {
                        break;
                    }
                    return true;
                }
            case "E3":
                {
                    if (this.cachedEpisodes == null || this.cachedEpisodes.Count <= 2 || this.cachedEpisodes[2] != EpisodePlaythroughModel.eEpisodePlayState.kFinished)
                    {
                        break;
                    }
                    return true;
                }
            case "E4":
                {
                    if (this.cachedEpisodes == null || this.cachedEpisodes.Count <= 3 || this.cachedEpisodes[3] != EpisodePlaythroughModel.eEpisodePlayState.kFinished)
                    {
                        break;
                    }
                    return true;
                }
            // For any other label, the first state that is not kFinished decides: kInProgress
            // gives false and any other state gives true. An all-finished or empty list gives
            // false. Example: [kFinished, kInProgress] gives false.
            default:
                {
                    if (this.cachedEpisodes == null)
                    {
                        return false;
                    }
                    for (int i = 0; i < this.cachedEpisodes.Count; i++)
                    {
                        if (this.cachedEpisodes[i] == EpisodePlaythroughModel.eEpisodePlayState.kFinished)
                        {
                            continue;
                        }
                        else if (this.cachedEpisodes[i] == EpisodePlaythroughModel.eEpisodePlayState.kInProgress)
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    break;
                }
        }
        return false;
    }
}
