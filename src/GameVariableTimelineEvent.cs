/*
 * When its timeline node starts, sets a CRI audio game variable to gameVarValue and passes the
 * random flag along. The variable is addressed by numeric ID if the name parses as an integer, and
 * by name otherwise. An empty or null name only logs an error naming the node. The properties just
 * hold the values read at that moment.
 */
using System;
using _169E4A3E;
using _1A25B0A83;

public class GameVariableTimelineEvent : T_5CE5BCCD {
    private bool m_randomValue;
    private float m_gameVarValue;
    private string m_gameVarName = String.Empty;
    public bool randomValue
    {
        get
        {
            return m_randomValue;
        }
        set
        {
            if (value)
            {
                m_randomValue = value;
            }
            else
            {
                m_randomValue = value;
            }

        }
    }

    public string gameVarName
    {
        get
        {
            return m_gameVarName;
        }
        set
        {
            m_gameVarName = value;
        }

    }

    public float gameVarValue
    {
        get
        {
            return m_gameVarValue;
        }
        set
        {
            m_gameVarValue = value;
        }

    }

    public override void Started()
    {
        base.Started();
        int varString = 0;
        // Numeric text takes priority: a name of "12" uses the ID overload and returns, while
        // "12a" fails the parse and is sent as a name.
        if (Int32.TryParse(m_gameVarName, out varString)) {
            CriAudioManager.SetCriwareGameVariable(varString, m_gameVarValue, m_randomValue);
            return;
        } else if (!String.IsNullOrEmpty(m_gameVarName))
        {
            CriAudioManager.SetCriwareGameVariable(m_gameVarName, m_gameVarValue, m_randomValue);
        }
        else // Log an error since we didn't have an active game variable name to be set from the UI.
        {
            T_EF48DC26.ErrorMsg("The game variable for " + nodeName + " is empty.");
        }


    }
}
