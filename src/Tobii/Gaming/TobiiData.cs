/*
 * Internal interfaces for timestamped data streams: a provider returns the last point, a
 * frame-consistent point, or the points since a given one, and Start and Stop take a subscriber
 * id.
 */
namespace Tobii.Gaming
{
    namespace Internal
    {
        interface IDataProvider<out T>
        {
            T Last { get; }
            T GetFrameConsistentDataPoint();
            System.Collections.Generic.IEnumerable<T> GetDataPointsSince(ITimestamped dataPoint);
            void Start(int subscriberId);
            void Stop(int subscriberId);
        }

        interface ITimestamped
        {
            bool IsValid { get; }
            float Timestamp { get; }
            long PreciseTimestamp { get; }
        }
    }
}
