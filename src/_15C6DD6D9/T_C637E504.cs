/*
 * An internal type that adds one attributed actor-instance property.
 */
using _169E4A3E;

namespace _15C6DD6D9
{
    internal class T_C637E504 : T_9C3E8EFE
    {
        [T_F7663028]
        public Actors.ActorInstance actor { get; set; }
    }
}
