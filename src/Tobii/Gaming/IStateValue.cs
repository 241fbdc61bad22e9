/*
 * Internal generic interface pairing a value with a validity flag.
 */
namespace Tobii.Gaming
{
    namespace Internal
    {
        interface IStateValue<T>
        {
            T Value { get; }
            bool IsValid { get; }
        }
    }
}
