/*
 * Abstract serializable node type derived from T_C03E2C0 that adds no members of its own.
 */
using System;
using _169E4A3E;

namespace _15C6DD6D9
{
    [Serializable]
    public abstract class T_5F9933AE : T_C03E2C0
    {
    }
}
