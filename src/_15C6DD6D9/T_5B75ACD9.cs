/*
 * Holds the data for one dialogue choice: its text, localization key, display hints, a target
 * graph object and an optional condition. The localization sheet comes from the owning project
 * when that project is a T_1C4E8E29, and is "global" otherwise. After load, the condition receives
 * this node's owning project and then runs its own late load.
 */
using System;
using _169E4A3E;
using _169E4A3E._165972D5F;
using UnityEngine;

namespace _15C6DD6D9
{
    [Serializable]
    public class T_5B75ACD9 : T_C03E2C0
    {
        public enum eChoicePositions
        {
            kAuto,
            kLeft,
            kRight,
            kUp,
            kDown
        };


        [field: NonSerialized]
        public string text { get; set; }

        [field: NonSerialized]
        public string localizationKey { get; set; }

        public string LocalizationSheet
        {
            get
            {
                if (m_owningProject is T_1C4E8E29)
                {
                    return (m_owningProject as T_1C4E8E29).localizationSheet;
                }
                return "global";
            }
        }

        [field: NonSerialized]
        public bool isMinorChoice { get; set; }

        [field: NonSerialized]
        public bool underlineChoice { get; set; }

        [field: NonSerialized]
        [T_F7663028]
        public T_F21F6473 graphObject { get; set; }

        [field: NonSerialized]
        public T_5B75ACD9.eChoicePositions preferredChoice { get; set; }

        [field: NonSerialized]
        public STConditionalBase conditional { get; set; }


        public override void PostLoadLate()
        {
            base.PostLoadLate();
            if (conditional != null)
            {
                // The owner is assigned before the condition's PostLoadLate, so that call already
                // sees the project.
                conditional.m_owningProject = m_owningProject;
                conditional.PostLoadLate();
            }
        }
    }
}
