/*
 * Drives a dresser-and-mirror customization node whose next sequence depends on public flags that
 * this class only reads and clears. ShouldExit leaves once a choice is made, the player is done,
 * or back is pressed; GetNext then maps those flags to one of the configured sequences and clears
 * them. OnEnter also handles returning from a DLC outfit selection and binds the customization
 * window to a container found on the hotspot or the animated prop. Leaving the node clears
 * nothing, so re-entering while at the mirror goes straight to the mirror loop.
 */
using _1A25B0A83;
using _169E4A3E;
using _169E4A3E._165972D5F;
using _15C6DD6D9;
using JALVEVIA;
using _15C6DD6D9._14FDF87F1;
using UnityEngine;

namespace JALVEVIA._14FDF87F1
{
    public class T_425E4DF5 : T_F21F6473
    {
        [T_F7663028]
        public T_F45060BF sequenceChanging { get; set; }
        [T_F7663028]
        public T_F45060BF sequenceExitDresser { get; set; }
        [T_F7663028]
        public T_F45060BF sequenceExitMirror { get; set; }
        [T_F7663028]
        public T_F45060BF sequenceBackFromMirror { get; set; }
        [T_F7663028]
        public T_F45060BF sequenceToMirror { get; set; }
        [T_F7663028]
        public T_F45060BF sequenceToMirrorLoop { get; set; }
        [T_F7663028]
        public Actors.ActorInstance mainCharacter { get; set; }
        [T_F7663028]
        public T_4B84CB26 animatedPropObject { get; set; }
        [T_F7663028]
        public T_244D769F Hotspot { get; set; }
        [T_F7663028]
        public CameraTimelineObject FreeLookCam { get; set; }
        public Vector4 CameraAimLimits { get; set; }
        public Vector2 MouseSensitivityOverride { get; set; }
        public Vector2 JoystickSensitivityOverride { get; set; }
        public float MomentumCarrythroughOverride { get; set; }
        public bool ReverseLinearControls { get; set; }
        public bool FlattenLinearControls { get; set; }

        [T_F7663028]
        public T_74A043F9 DLCDialogChoice01 { get; set; }
        [T_F7663028]
        public T_74A043F9 DLCDialogChoice02 { get; set; }
        [T_F7663028]
        public T_74A043F9 DLCDialogChoice03 { get; set; }

        public bool m_bChoiceMade;
        public bool m_bIsDone;
        public bool m_bIsAtMirror;
        public bool m_bBackPressed;
        public bool m_bStraightToMirror;

        protected bool m_skipToMirrorLoop;

        public override bool ShouldExit()
        {
            return m_bChoiceMade || m_bIsDone || m_bBackPressed;
        }

        /// <summary>
        /// While at the mirror and not done, a skip is allowed but routed: m_skipToMirrorLoop makes
        /// the next GetNext return sequenceToMirrorLoop.
        /// </summary>
        public override bool SkipNode()
        {
            if (m_bIsAtMirror && !m_bIsDone)
            {
                m_skipToMirrorLoop = true;
                return true;
            }
            return base.SkipNode();
        }

        protected override bool OnEnter()
        {
            CustomizationWindow customizationWindow = T_E7B3064D.Singleton.GetWindow<CustomizationWindow>("CustomizationWindow");

            // With a DLC outfit selection pending, any choice value except 3 hands entry to the
            // window's OnDLCSelect (or returns true when there is no window) and skips the rest.
            // The value 3 ends the DLC selection, marks a return and continues with normal entry.
            if (CustomizationWindow.s_DLCOutfitSelect)
            {
                if (CustomizationWindow.s_DLCChoiceValue != 3)
                {
                    if (customizationWindow != null)
                    {
                        return customizationWindow.OnDLCSelect();
                    }
                    return true;
                }
                else
                {
                    if (customizationWindow != null)
                    {
                        customizationWindow.OnDLCReturn();
                    }
                    CustomizationWindow.s_DLCOutfitSelect = false;
                    CustomizationWindow.s_returnedFromDLC = true;
                }
            }

            m_bChoiceMade = false;
            m_skipToMirrorLoop = false;

            // Re-entry while still at the mirror jumps straight to the mirror loop sequence and
            // reports false, without switching to customization mode.
            if (m_bIsAtMirror && !m_bIsDone)
            {
                T_A6E913D1.Instance.m_graphManager.SetNextAndExitCurrent(sequenceToMirrorLoop);
                CustomizationWindow.s_returnedFromDLC = false;
                return false;
            }

            T_A6E913D1.Instance.m_gameModeManager.SetMode(eGameMode.kCustomization);

            if (customizationWindow != null)
            {
                // The container is looked for first on the hotspot's own component, then on an
                // object found through the tag manager. Only if both fail is the animated prop's
                // container used, and only if that prop has one.
                ST_Hotspot componentForHotSpot = Hotspot.stHotspot;
                if (componentForHotSpot == null)
                {
                    TagComponent tag = T_A6E913D1.Instance.m_tagManager.GetTag(new T_4B84CB26(), Hotspot, Hotspot.tagReference);
                    if (tag)
                    {
                        componentForHotSpot = tag.GetComponent<ST_Hotspot>();
                    }
                }

                if (componentForHotSpot == null)
                {
                    CustomizationContainer mirrorObject = animatedPropObject.Instance.gameObject.GetComponent<CustomizationContainer>();
                    if (mirrorObject != null)
                    {
                        customizationWindow.SetCustomizationContainerObj(mirrorObject, animatedPropObject);
                    }
                }
                else
                {
                    customizationWindow.SetCustomizationContainerObj(componentForHotSpot.gameObject.GetComponent<CustomizationContainer>(), animatedPropObject);
                }
            }

            CustomizationWindow.s_returnedFromDLC = false;

            return base.OnEnter();
        }

        public void ResetInternalValues()
        {
            m_bChoiceMade = false;
            m_bIsDone = false;
            m_bIsAtMirror = false;
            m_bBackPressed = false;
            m_bStraightToMirror = false;
        }

        public override T_F21F6473 GetNext(bool consume)
        {
            // Checks run in priority order: skip to the mirror loop; a choice, giving
            // sequenceToMirror when m_bStraightToMirror is set and sequenceChanging otherwise;
            // done, giving the mirror or dresser exit and resetting every flag; back from the
            // mirror; then the base result. Each flag is cleared when it is used, whatever consume
            // is.
            if (m_skipToMirrorLoop)
            {
                m_skipToMirrorLoop = false;
                return sequenceToMirrorLoop;
            }

            if (m_bChoiceMade)
            {
                m_bChoiceMade = false;
                if (!m_bStraightToMirror)
                {
                    return sequenceChanging;
                }
                m_bStraightToMirror = false;
                return sequenceToMirror;
            }
            else if (m_bIsDone)
            {
                m_bIsDone = false;
                if (m_bIsAtMirror)
                {
                    m_bIsAtMirror = false;
                    ResetInternalValues();
                    return sequenceExitMirror;
                }
                else
                {
                    ResetInternalValues();
                    return sequenceExitDresser;
                }
            }
            else if (m_bBackPressed)
            {
                m_bBackPressed = false;
                return sequenceBackFromMirror;
            }

            return base.GetNext(consume);
        }

        /// <summary>
        /// Left empty, so no flag is cleared on exit; GetNext and ResetInternalValues do that.
        /// </summary>
        protected override void _191A4D8E6()
        {

        }
    }
}
