/*
 * Describes one interaction entry: its localization key, a position around the target, a tag
 * reference, a story verb, an optional exit target and flags for look-at and activity. The
 * localization sheet is fixed to "global".
 */
using System;
using UnityEngine;
using _169E4A3E;
using _169E4A3E._165972D5F;

namespace _15C6DD6D9
{
    [Serializable]
    public class T_6160F3EF : T_C03E2C0
    {
        public enum eInteractionLoc {kTop, kRight, kBottom, kLeft};


        [field: NonSerialized]
        public string localizationKey { get; set; }

        public string LocalizationSheet
        {
            get
            {
                return "global";
            }
        }

        /// <summary>
        /// Integer view of verbPositionEnum, where 0 to 3 map to top, right, bottom and left. The
        /// setter casts any other value into the enum without a range check.
        /// </summary>
        [field: NonSerialized]
        public int verbPosition {
            get
            {
                return ((int)this.verbPositionEnum);
            }
            set
            {
                this.verbPositionEnum = ((T_6160F3EF.eInteractionLoc)(value));
            }
        }

        [field: NonSerialized]
        public T_6160F3EF.eInteractionLoc verbPositionEnum { get; set; }

        [field: NonSerialized]
        public string tagReference { get; set; }

        [field: NonSerialized]
        [T_F7663028]
        public Core.StoryData.StoryVerb storyVerb { get; set; }

        [field: NonSerialized]
        [T_F7663028]
        public T_F21F6473 exitTarget { get; set; }

        [field: NonSerialized]
        public bool ignoreLookAt { get; set; }

        /// <summary>
        /// Starts true, so an entry is active until something turns it off.
        /// </summary>
        private bool m_active = true;

        [field: NonSerialized]
        public bool active
        {
            get { return m_active; }
            set { m_active = value; }
        }
    }
}
