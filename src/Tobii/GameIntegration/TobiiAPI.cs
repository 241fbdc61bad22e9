/*
 * Enums for the game integration layer: user presence states, tracking capabilities, subscription
 * kinds with power-of-two values 0x0002 to 0x0020, and units, where NumberOfUnitTypes counts the
 * four units before it.
 */
namespace Tobii.GameIntegration
{
    public enum UserPresence
    {
        Unknown = 0,
        Away = 1,
        Present = 2
    }

    public enum TrackingCapabilities
    {
        GazeTracking,
        HeadTracking
    }

    public enum TobiiSubscription
    {
        TobiiSubscriptionUserPresence = 0x0002,
        TobiiSubscriptionStandardGaze = 0x0004,
        TobiiSubscriptionFoveatedGaze = 0x0008,
        TobiiSubscriptionHeadTracking = 0x0010,
        TobiiSubscriptionWearableData = 0x0020,
        TobiiSubscriptionForce32 = 0x7FFFFFFF
    }

    public enum UnitType
    {
        SignedNormalized,
        Normalized,
        Mm,
        Pixels,
        NumberOfUnitTypes
    }
}
