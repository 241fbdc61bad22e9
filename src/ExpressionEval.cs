using System;

using UnityEngine;

[System.Serializable]
public class ExpressionEval
{
    /// <summary>
    /// Accepted operators.
    /// </summary>
    public enum eOperator
    {
        Equals,
        LessThanEqualTo,
        LessThan,
        GreaterThanEqualTo,
        GreaterThan,
        Truth,
        NotEqual        
    };

    /// <summary>
    /// LHS value for our operation, this is a key stored in service
    /// </summary>
    [SerializeField]
    string m_left;

    /// <summary>
    /// RHS value for our operation
    /// </summary>
    [SerializeField]
    int m_right = -1;

    /// <summary>
    /// operator for our operation
    /// </summary>
    [SerializeField]
    eOperator      opVal = eOperator.Truth;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="_left"></param>
    /// <param name="_right"></param>
    /// <param name="_operator"></param>
    public ExpressionEval(string _left, int _right, eOperator _operator)
    {
        // m_left is a key into the current game-state model, not a literal value.
        m_left = _left;
        m_right = _right;
        opVal = _operator;
    }
    
    /// <summary>
    /// Evaluate an expression using left, operator and right triple
    /// </summary>
    /// <returns></returns>
    public bool Eval()
    {
        // the Truth operator always passes
        if ( eOperator.Truth == opVal)
        {
            // Truth passes even when m_left is empty or no game state exists.
            return true;
        }

        // other operators need a value on the LHS
        if ( false == String.IsNullOrEmpty(m_left))
        {
            // ensure there is an instance of service, and a game state manager
            if (T_A6E913D1.Instance)
            {
                // With no game state manager or current model every comparison fails, so NotEqual
                // is false here too.
                if (T_A6E913D1.Instance.m_gameStateManager == null
                    || T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel() == null)
                {
                    return false;
                }

                // get our LHS value from game state manager
                int leftVal = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal(m_left);
                switch(opVal)
                {
                    case eOperator.Equals:
                        if ( m_right == leftVal) return true;
                        break;
                    case eOperator.LessThanEqualTo:
                        if ( leftVal <= m_right) return true;
                        break;
                    case eOperator.LessThan:
                        if ( leftVal < m_right) return true;
                        break;
                    case eOperator.GreaterThanEqualTo:
                        if ( leftVal >= m_right) return true;
                        break;
                    case eOperator.GreaterThan:
                        if ( leftVal > m_right) return true;
                        break;
                    case eOperator.NotEqual:
                        if ( leftVal != m_right) return true;
                        break;
                }
            }
        }
        // Reached when the key is empty, the service is missing, or the comparison fails.
        return false;
    }
};
