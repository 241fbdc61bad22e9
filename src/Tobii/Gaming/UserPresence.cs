using UnityEngine;

namespace Tobii.Gaming
{
    /// <summary>
    /// Determine if the user is present
    /// </summary>
    public enum UserPresence
    {
        /// <summary>
        /// Presence of the user in front of the tracker.
        /// </summary>
        Unknown,
        Present,
        NotPresent
    }
}
