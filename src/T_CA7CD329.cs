/*
 * Evaluates a named built-in check instead of a variable comparison. After flag is lower-cased and
 * trimmed, only "ambient_audio_not_active" is recognized, and any other name fails.
 */
using StateMachine;
using Utilities;

public class T_CA7CD329 : STConditionalCommand
{
    public string flag { get; set; }

    protected override bool InternalEvaluateThis(GameStateModel model)
    {
        if (model == null)
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg("Error in STGatedContentConditional->Evaluate(), GameStateModel was null when passed.");
            return false;
        }

        // convert to lower and trim
        var flagMatch = flag.ToLowerInvariant().Trim();

        switch (flagMatch)
        {
            case "ambient_audio_not_active":
                return IsAmbientAudioNotActive();
        }

        return false;
    }

    /// <summary>
    /// Returns false when the current mode is a T_A0855345 whose hint ambient has a current
    /// triggerable of type T_3CA13950, or when the ambient manager holds a priority ambient.
    /// Returns true otherwise, including when no instance exists.
    /// </summary>
    private bool IsAmbientAudioNotActive()
    {
        if (T_A6E913D1.Instance != null)
        {
            if (T_A6E913D1.Instance.m_graphManager != null)
            {
                _15C6DD6D9.T_A0855345 freeroamMode = T_A6E913D1.Instance.m_graphManager.currentMode as _15C6DD6D9.T_A0855345;
                if (freeroamMode != null)
                {
                    if (_15C6DD6D9.T_D5E5C3A6.CurrentHintAmbient != null)
                    {
                        if (_15C6DD6D9.T_D5E5C3A6.CurrentHintAmbient.CheckCurrentTriggerableType<_15C6DD6D9.T_3CA13950>())
                        {
                            return false;
                        }
                    }
                }
            }

            if (T_A6E913D1.Instance.m_ambientManager != null)
            {
                if (T_A6E913D1.Instance.m_ambientManager.CurrentPriorityAmbient != null)
                {
                    return false;
                }
            }
        }

        return true;
    }
}
