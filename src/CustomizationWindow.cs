/*
 * Drives the outfit customization screen. It gathers the container's visible CustomizationObjects,
 * sorts them left to right along the character's right axis, and locks the follow camera to a line
 * between the first and last of them. Each frame it highlights the item closest to the camera's
 * forward direction. Selecting a regular item sends the graph to the mirror or outfit-changing
 * sequence, while a DLC item jumps to a dialog choice node, after which OnDLCSelect applies the
 * chosen variable. Static DLC fields carry that state across graph transitions, and OnDone
 * restores the camera before calling Back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Narrative.Flow;
using Utilities;

public class CustomizationWindow : T_D25B278
{
    //Menu variables
    public T_9E2FDFCF m_backButton;
    public T_9E2FDFCF m_selectButton;
    public T_9E2FDFCF m_doneButton;
    public UITable m_buttonTable;
    public HoverEffect m_hoverEffect;

    //Private Variables
    private CustomizationContainer m_container;
    /// <summary>
    /// The current graph node, captured when a container is first set. Its flags and sequence
    /// references steer every transition this window makes.
    /// </summary>
    private JALVEVIA._14FDF87F1.T_425E4DF5 m_currentNode;
    /// <summary>
    /// True while browsing items. It is set false by a regular or DLC selection (the mirror view)
    /// and set back to true by OnBackToCustomizationObject.
    /// </summary>
    private bool m_returningFromMirror = true;
    /// <summary>
    /// Index into CustomizableNodes of the highlighted item, with -1 meaning none. It also keys
    /// m_DLCOcclusionAreas.
    /// </summary>
    private int m_currentIndex;
    private T_884A92DB m_followCamera;

    /// <summary>
    /// Kept sorted by each item's projection on the character's right axis, so index 0 is the
    /// leftmost item and the last index is the rightmost.
    /// </summary>
    private List<CustomizationObject> CustomizableNodes = new List<CustomizationObject>();

    /// <summary>
    /// The main camera's transform is saved at the start of Update and restored at its end, so the
    /// gaze override only affects the highlight check made within that frame.
    /// </summary>
    private Quaternion pauseRotation;
    private Vector3 pausePosition;

    /// <summary>
    /// Set when a DLC item sends the graph to its dialog choice node, and cleared by OnDLCSelect or
    /// OnDone. While it is set, Update skips input handling and ResetHoverObject keeps the current
    /// index.
    /// </summary>
    public static bool s_DLCOutfitSelect = false;
    /// <summary>
    /// Index 0..3 into DLCChoiceVariables (Left, Right, Up, Down). It is reset to 3 on each DLC
    /// selection and in OnDone.
    /// </summary>
    public static int s_DLCChoiceValue = 3;
    /// <summary>
    /// The outfit value picked through a DLC choice. int.MinValue means none has been picked.
    /// </summary>
    public static int s_DLCOutfitValue = int.MinValue;

    //Bools
    public static bool s_returnedFromDLC = false;
    /// <summary>
    /// Set by OnBackToCustomizationObject. The next SetCustomizationContainerObj call with the same
    /// container reapplies the camera and then clears this flag.
    /// </summary>
    private bool m_resetting = false;
    /// <summary>
    /// While true, the buttons and hover label are hidden and Update ignores input and clears the
    /// highlight every frame.
    /// </summary>
    private bool m_hidingUI = true;
    /// <summary>
    /// Set by a DLC selection so that the next highlight change plays the hover effect's Chosen
    /// feedback. Each CheckForFurthestChild call clears it.
    /// </summary>
    private bool m_bWasChosenThisFrame = false;

    // keyed by CustomizationObject index to their occlusion state
    private Dictionary<int, NarrativeDLCOcclusionState> m_DLCOcclusionAreas = new Dictionary<int, NarrativeDLCOcclusionState> ();

    //Member Variables
    public const string c_dlcOutfitGroupNameKey = "OUTFIT_BONUS";
    /// <summary>
    /// Name of the last outfit applied by DoChangeOutfit. OnDone logs it to analytics.
    /// </summary>
    private string m_lastCustomization;
    /// <summary>
    /// Outfit currently shown at the mirror. Selections compare against it to choose between the
    /// mirror-only sequence and the changing sequence. int.MinValue means none.
    /// </summary>
    private int m_mirroredOutfitID = int.MinValue;

    // gaze detect
    Camera m_gazeDetectCam = null;
    /// <summary>
    /// Filled by GrabExtendedView each frame. Its camera supplies the origin and projection for the
    /// gaze ray.
    /// </summary>
    ExtendedViewFirstPerson m_viewExtension = null;

    public override void Awake () {
        base.Awake ();
        // The hover label stays hidden until ReturnColor first highlights an item.
        m_hoverEffect.gameObject.SetActive (false);
    }

    public override void OnOpen () {
        base.OnOpen ();
        // Button visibility is recomputed whenever the input scheme changes. OnDestroy removes
        // this handler.
        UICamera.onSchemeChange += UpdateUIButtons;
        OLSManager.UpdateSEMStatusForUserChange (true, false);
    }

    /// <summary>
    /// Recomputes button, cursor and hover visibility from three flags: m_returningFromMirror
    /// (browsing versus mirror), m_hidingUI and m_resetting. Call it after changing any of them.
    /// </summary>
    public void UpdateUIButtons () {
        switch (T_408CFC35.CurrentScheme) {
            case UICamera.ControlScheme.Mouse:
                m_backButton.SetControlType ();
                // With the mouse, Back appears only at the mirror and only while the UI is shown.
                m_backButton.gameObject.SetActive (!m_returningFromMirror && !m_hidingUI);

                m_selectButton.SetControlType();
                m_doneButton.SetControlType();
                break;

            case UICamera.ControlScheme.Controller:
                m_selectButton.SetControlType();
                m_backButton.SetControlType();
                m_doneButton.SetControlType();
                m_selectButton.gameObject.SetActive (m_returningFromMirror && !m_hidingUI);
                m_backButton.gameObject.SetActive (!m_returningFromMirror && !m_hidingUI);
                m_hoverEffect.UpdateSprite();
                break;
        }

        // This block runs after the scheme switch and overrides it. While browsing or resetting,
        // the cursor is hidden and Done and Select are forced off. At the mirror, the cursor and
        // Done follow m_hidingUI.
        if (m_resetting || m_returningFromMirror)
        {
            m_usesMouse = false;
            if (m_acceptingInput) { T_7240AD8F.Singleton.ShowMouse(m_usesMouse, m_mouseColor); }
            m_doneButton.gameObject.SetActive(false);
            m_selectButton.gameObject.SetActive(false);
        }
        else
        {
            m_usesMouse = !m_hidingUI;
            if (m_acceptingInput) { T_7240AD8F.Singleton.ShowMouse(m_usesMouse, m_mouseColor); }
            m_doneButton.gameObject.SetActive (!m_hidingUI);
        }

        // The table is repositioned after visibility changes so that the remaining buttons close
        // any gaps.
        m_buttonTable.Reposition();

        // The hover label exists only while browsing with the UI shown.
        m_hoverEffect.gameObject.SetActive(m_returningFromMirror && !m_hidingUI);
        m_hoverEffect.enabled = m_returningFromMirror && !m_hidingUI;
    }

    public void UnhideUI()
    {
        m_hidingUI = false;
        UpdateUIButtons();
    }

    /// <summary>
    /// The first call, when no container is set, initialises everything: it reads the current graph
    /// node, collects items and sets up the camera. A later call with the same container only
    /// reapplies the camera after a mirror visit or a reset. Every call then refreshes the
    /// highlight and records the worn outfit.
    /// </summary>
    public void SetCustomizationContainerObj(CustomizationContainer container, _169E4A3E.T_4B84CB26 node = null)
    {
        if (m_container == null)
        {

            UnhideUI();
            m_currentNode = T_A6E913D1.Instance.m_graphManager.CurrentGraphNode as JALVEVIA._14FDF87F1.T_425E4DF5;
            m_currentNode.ResetInternalValues();
            // This must be set before UpdateUIButtons so that the buttons reflect the browsing
            // state.
            m_returningFromMirror = true;
            m_container = container;
            UpdateUIButtons();
            // Items must be collected before SetupCamera, which locks the camera to a line between
            // the first and last item. An empty list there would index out of range.
            FindAllCustomizedNodes(node);
            SetupCamera();
        }
        else if (container == m_container)
        {
            if (m_returningFromMirror || m_resetting)
            {
                SetupCamera();
                // After a reset, the hover label returns with the cursor hidden, and Done and
                // Select are turned off.
                if (m_resetting)
                {
                    m_usesMouse = false;
                    m_hoverEffect.gameObject.SetActive (true);
                    m_hoverEffect.enabled = true;
                    m_hoverEffect.UpdateSprite ();
                    T_7240AD8F.Singleton.ShowMouse (m_usesMouse, m_mouseColor);
                    m_doneButton.gameObject.SetActive (false);
                    m_selectButton.gameObject.SetActive (false);
                    m_buttonTable.Reposition ();
                }
                m_resetting = false;
            }
        }

        CheckForFurthestChild();

        // This overwrites the int.MinValue set by FindAllCustomizedNodes, so that the first
        // selection of the already-worn outfit goes straight to the mirror sequence.
        m_mirroredOutfitID = T_A6E913D1.Instance.m_gameDataManager.GetCurrentOutfitID();
    }

    private void SetupCamera()
    {
        // Camera setup is skipped entirely while s_returnedFromDLC is true.
        if (s_returnedFromDLC)
        {
            return;
        }
        m_followCamera = T_A6E913D1.Instance.m_followCamera;
        if (m_followCamera == null && T_A6E913D1.Instance.m_followCamera != null)
        {
            m_followCamera = T_A6E913D1.Instance.m_followCamera;
        }
        // The follow camera is driven by the node's free-look camera and limited to the node's aim
        // limits. It is then constrained to slide between the leftmost and rightmost item
        // positions using the node's reverse and flatten options. Focal length and sensitivity
        // overrides also come from the node.
        _15C6DD6D9.CameraTimelineObject newCam = m_currentNode.FreeLookCam;

        m_followCamera.m_isCustomizationFreeLook = true;
        m_followCamera.SetDrivenCam(newCam);
        m_followCamera.LockCameraToPoint (newCam.localPosition);
        m_followCamera.rotationPivotLimit = m_currentNode.CameraAimLimits;
        m_followCamera.LockCameraToLine (
            CustomizableNodes[0].gameObject.transform.position, 
            CustomizableNodes[CustomizableNodes.Count-1].gameObject.transform.position, 
            m_currentNode.ReverseLinearControls, 
            m_currentNode.FlattenLinearControls);
        m_followCamera.m_camera.focalLength = m_currentNode.FreeLookCam.focalLength;
        PrototyperClient.s_instance.camMgr.ActivateCamera(m_followCamera.m_camera);
        m_followCamera.SetDrivableValues(m_currentNode.MouseSensitivityOverride, m_currentNode.JoystickSensitivityOverride, m_currentNode.MomentumCarrythroughOverride, T_A6E913D1.Instance.m_followCamera.m_camMomentumMax);

    }

    /// <summary>
    /// Rebuilds CustomizableNodes and the occlusion map. The optional target supplies the occlusion
    /// states; when it is null, the map stays empty.
    /// </summary>
    private void FindAllCustomizedNodes(_169E4A3E.T_4B84CB26 target = null)
    {
        CustomizableNodes.Clear();

        m_DLCOcclusionAreas.Clear();

        Vector3 camR = m_container.m_charTransformObj.transform.right;
        // Passing true includes inactive children, so items hidden earlier by Awake are still
        // considered.
        CustomizationObject[] children = m_container.gameObject.GetComponentsInChildren<CustomizationObject>(true);
        for (int i = 0; i < children.Length; ++i)
        {
            _15C6DD6D9._14FDF87F1.T_74A043F9 dlcChoiceObject = null;
            // DLCDialogChoiceObjectIndex values 0, 1 and 2 map to the node's three DLC choices.
            // Any other value yields null, which makes CanShowDLCItem reject a DLC item. Non-DLC
            // items ignore the choice object.
            switch (children[i].DLCDialogChoiceObjectIndex)
            {
                case 0:
                    dlcChoiceObject = m_currentNode.DLCDialogChoice01;
                    break;
                case 1:
                    dlcChoiceObject = m_currentNode.DLCDialogChoice02;
                    break;
                case 2:
                    dlcChoiceObject = m_currentNode.DLCDialogChoice03;
                    break;
                default:
                    dlcChoiceObject = null;
                    break;
            }
            if (!children[i].ShouldShow() || (children[i].isDLCItem && !CanShowDLCItem(dlcChoiceObject)))
            {
                continue;
            }
            children[i].gameObject.SetActive (true);
            // Each item's signed offset along the character's right axis is its sort key.
            float child = Vector3.Dot(children[i].gameObject.transform.position - m_container.m_charTransformObj.transform.position, camR);

            // This is an insertion sort on the key. For example, children with keys 1.2, -0.5 and
            // 0.3 end up as [-0.5, 0.3, 1.2]. Because the comparison is strict, an equal key is
            // inserted after the existing item.
            int insertIndex = 0;
            for (; insertIndex < CustomizableNodes.Count; insertIndex++)
            {
                if (child < Vector3.Dot(CustomizableNodes[insertIndex].gameObject.transform.position - m_container.m_charTransformObj.transform.position, camR))
                {
                    break;
                }
            }
            CustomizableNodes.Insert(insertIndex, children[i]);
        }

        // gather occlusion areas when the target is not null
        if(target != null) { 
            // Pairing is greedy in sorted order. Each item takes the nearest occlusion state still
            // unclaimed, and that state is removed, so no state is shared. Items beyond the number
            // of states get no entry.
            List<NarrativeDLCOcclusionState> occlusionObjects = new List<NarrativeDLCOcclusionState>();
            target.Instance.GetComponentsInChildren(occlusionObjects);

            for (int i = 0; i < CustomizableNodes.Count; ++i)
            {
                int index = -1;
                float bestDist = float.PositiveInfinity;
                for (int j = 0; j < occlusionObjects.Count; ++j)
                {
                    float dist = (occlusionObjects[j].transform.position - CustomizableNodes[i].transform.position).magnitude;
                    if (dist < bestDist)
                    {
                        index = j; 
                        bestDist = dist; 
                    }
                }

                if (index >= 0)
                {
                    m_DLCOcclusionAreas.Add (i, occlusionObjects[index]);
                    occlusionObjects.RemoveAt (index);
                }
            }
        }

        // A previous index of -1 deselects nothing. If m_currentIndex is not -1 and items exist,
        // that item is highlighted; on the first setup, the field's default of 0 highlights the
        // leftmost item.
        m_mirroredOutfitID = int.MinValue;
        ReturnColor(-1);
    }

    /// <summary>
    /// NewIndex is the previously highlighted index, not the new one. The method deselects that
    /// item and its occlusion state, then highlights m_currentIndex and anchors the hover label on
    /// it. Nothing happens when the list is empty or the two indices match.
    /// </summary>
    private void ReturnColor(int NewIndex)
    {
        if (CustomizableNodes.Count > 0 && NewIndex != m_currentIndex)
        {
            if (NewIndex != -1)
            {
                CustomizableNodes[NewIndex].UISelect(false);
                if(m_DLCOcclusionAreas.ContainsKey(NewIndex))
                {
                    m_DLCOcclusionAreas[NewIndex].UISelect (false);
                }
            }

            // DLC items show the DLC group key as their label. Other items show their outfit name,
            // or "Unnamed" when no data manager is available.
            string outfitName = "Unnamed";
            if(CustomizableNodes[m_currentIndex].isDLCItem)
            {
                outfitName = c_dlcOutfitGroupNameKey;
            }
            else if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_gameDataManager != null)
            {
                outfitName = T_A6E913D1.Instance.m_gameDataManager.GetOutfitItemName(CustomizableNodes[m_currentIndex].m_outfitVariable);
            }
            m_hoverEffect.gameObject.SetActive(true);
            m_hoverEffect.Initialize (CustomizableNodes[m_currentIndex].m_AnchorObj, outfitName, outfitName, eUIPivot.kBottomRight);
            CustomizableNodes[m_currentIndex].UISelect(true);
            if (m_DLCOcclusionAreas.ContainsKey (m_currentIndex))
            {
                m_DLCOcclusionAreas [m_currentIndex].UISelect (true);
            }
        }
    }

    private void ResetHoverObject()
    {
        // The index is cleared only while browsing outside DLC selection. This keeps the chosen
        // item's index available to OnDLCSelect and to the mirror flow.
        if (m_returningFromMirror && !s_DLCOutfitSelect)
        {
            m_currentIndex = -1;
        }
        m_hoverEffect.ClearHoverObject();
        m_hoverEffect.gameObject.SetActive(false);
        for (int i = 0; i < CustomizableNodes.Count; ++i)
        {
            CustomizableNodes[i].UISelect(false);
            if (m_DLCOcclusionAreas.ContainsKey (i))
            {
                m_DLCOcclusionAreas[i].UISelect(false);
            }
        }
    }

    /// <summary>
    /// The call is ignored while a popup is open or nothing valid is highlighted. A DLC item hands
    /// control to its dialog choice node, while a regular item goes to the mirror, swapping outfits
    /// when the outfit differs.
    /// </summary>
    public void OnSelect()
    {
        if (T_7240AD8F.Singleton.PopupEnabled ())
        {
            return;
        }
        if (m_currentIndex >= CustomizableNodes.Count || m_currentIndex < 0)
        {
            return;
        }

        if(CustomizableNodes[m_currentIndex].isDLCItem)
        {
            int choiceIndex = CustomizableNodes[m_currentIndex].DLCDialogChoiceObjectIndex;
            // The range 0..2 matches the node's three DLC choice slots.
            if (choiceIndex >= 0 && choiceIndex < 3)
            {
                _15C6DD6D9._14FDF87F1.T_74A043F9 dlcChoiceObject = null;
                if (m_currentNode != null)
                {
                    switch (choiceIndex)
                    {
                        case 0:
                            dlcChoiceObject = m_currentNode.DLCDialogChoice01;
                            break;
                        case 1:
                            dlcChoiceObject = m_currentNode.DLCDialogChoice02;
                            break;
                        case 2:
                            dlcChoiceObject = m_currentNode.DLCDialogChoice03;
                            break;
                        default:
                            dlcChoiceObject = null;
                            break;
                    }
                }
                if (dlcChoiceObject != null)
                {
                    // The choice is checked again here, since conditionals may have changed since
                    // the items were collected.
                    if (!CanShowDLCItem(dlcChoiceObject))
                    {
                        return;
                    }
                    // From here on, OnDLCSelect is expected to apply the result. The choice index
                    // defaults to Down, the UI hides, and camera interaction stays blocked until
                    // OnDLCSelect, OnDLCReturn or OnDone clears it.
                    s_DLCOutfitSelect = true;
                    s_DLCChoiceValue = 3;
                    m_hidingUI = true;
                    m_hoverEffect.ClearHoverObject();
                    UpdateUIButtons();
                    T_A6E913D1.Instance.m_graphManager.SetNextAndExitCurrent(dlcChoiceObject);
                    T_A6E913D1.Instance.m_followCamera.m_isInteractionBlocked = true;
                    m_bWasChosenThisFrame = true;
                }
                else
                {
                    _1A25B0A83.T_EF48DC26.ErrorMsg("CustomizationWindow.OnSelect: DLC Choice at index " + choiceIndex + " was not defined on graph object, or graph object was null");
                }
            }
            else
            {
                _1A25B0A83.T_EF48DC26.ErrorMsg("CustomizationWindow.OnSelect: DLC Choice Object Index was out of range: " + choiceIndex);
            }
        }
        else
        {
            m_hidingUI = true;
            // Leaving free-look and marking the node as at the mirror stops CheckForFurthestChild
            // from highlighting items while at the mirror.
            T_A6E913D1.Instance.m_followCamera.m_isCustomizationFreeLook = false;
            T_A6E913D1.Instance.m_followCamera.SetDrivenCam(null);
            m_returningFromMirror = false;
            CustomizableNodes[m_currentIndex].UISelect (false);
            if (m_DLCOcclusionAreas.ContainsKey (m_currentIndex))
            {
                m_DLCOcclusionAreas [m_currentIndex].UISelect (false);
            }
            m_hoverEffect.ClearHoverObject ();
            UpdateUIButtons ();

            m_currentNode.m_bIsAtMirror = true;
            // Outfits are compared by item name. When the names match, the mirror sequence plays
            // without a swap; otherwise the changing sequence plays and the outfit is swapped.
            if (T_A6E913D1.Instance.m_gameDataManager.GetOutfitItemName(CustomizableNodes[m_currentIndex].m_outfitVariable).Equals(T_A6E913D1.Instance.m_gameDataManager.GetOutfitItemName(m_mirroredOutfitID)))
            {
                T_A6E913D1.Instance.m_graphManager.SetNextAndExitCurrent (m_currentNode.sequenceToMirror);
            } else
            {
                T_A6E913D1.Instance.m_graphManager.SetNextAndExitCurrent (m_currentNode.sequenceChanging);
                T_A6E913D1.Instance.m_gameDataManager.SwapOutfits(CustomizableNodes[m_currentIndex].m_outfitVariable, false);
            }
            // The mirrored outfit is recorded after both branches, so choosing the same item again
            // next time skips the swap.
            m_mirroredOutfitID = CustomizableNodes[m_currentIndex].m_outfitVariable;

        }
        if (T_E7B3064D.Singleton != null)
        {
            T_64B68373 tutorial = T_E7B3064D.Singleton.GetWindow<T_64B68373>("TutorialWindow");
            if (tutorial != null)
            {
                tutorial.SetInteracting (true, false);
            }
        }
    }

    /// <summary>
    /// Returns true when at least one choice outside the Down position passes its conditional,
    /// where a null conditional counts as passing. For example, Left (conditional false), Right (no
    /// conditional) and Down gives true through Right. A null object or a null dialogChoice gives
    /// false.
    /// </summary>
    private bool CanShowDLCItem(_15C6DD6D9._14FDF87F1.T_74A043F9 dlcChoiceObject)
    {
        if (dlcChoiceObject != null && dlcChoiceObject.dialogChoice != null)
        {
            bool foundValidChoice = false;
            for (int i = 0; i < dlcChoiceObject.dialogChoice.m_choices.Count; ++i)
            {
                if (dlcChoiceObject.dialogChoice.m_choices[i].preferredChoice != _15C6DD6D9.T_5B75ACD9.eChoicePositions.kDown)
                {
                    if (dlcChoiceObject.dialogChoice.m_choices[i].conditional == null || T_A6E913D1.Instance.m_gameStateManager.EvaluateConditional(dlcChoiceObject.dialogChoice.m_choices[i].conditional))
                    {
                        foundValidChoice = true;
                    }
                }
            }
            return foundValidChoice;
        }
        return false;
    }

    /// <summary>
    /// Restores the UI and highlight after returning from a DLC choice, unblocks camera interaction
    /// and clears the selection index.
    /// </summary>
    public void OnDLCReturn()
    {
        UnhideUI();
        CheckForFurthestChild();

        T_A6E913D1.Instance.m_followCamera.m_isInteractionBlocked = false;
        m_currentIndex = -1;
    }
    /// <summary>
    /// Returns true when there is nothing to apply: either no DLC selection is pending or the item
    /// lacks exactly four choice variables. Otherwise it applies the picked variable, goes to the
    /// mirror and returns false.
    /// </summary>
    public bool OnDLCSelect()
    {
        if(!s_DLCOutfitSelect)
        {
            return true;
        }
        s_DLCOutfitSelect = false;
        T_A6E913D1.Instance.m_followCamera.m_isInteractionBlocked = false;

        if (CustomizableNodes[m_currentIndex].DLCChoiceVariables != null && CustomizableNodes[m_currentIndex].DLCChoiceVariables.Count == 4)
        {
            // Out-of-range choices are clamped, so 5 becomes 3 (Down) and -1 becomes 0 (Left).
            s_DLCChoiceValue = Mathf.Clamp(s_DLCChoiceValue, 0, 3);
            s_DLCOutfitValue = CustomizableNodes[m_currentIndex].DLCChoiceVariables[s_DLCChoiceValue];
        }
        else
        {
            return true;
        }
        m_hidingUI = true;
        T_A6E913D1.Instance.m_followCamera.m_isCustomizationFreeLook = false;
        T_A6E913D1.Instance.m_followCamera.SetDrivenCam(null);
        m_returningFromMirror = false;
        CustomizableNodes[m_currentIndex].UISelect(false);
        if (m_DLCOcclusionAreas.ContainsKey(m_currentIndex))
        {
            m_DLCOcclusionAreas[m_currentIndex].UISelect(false);
        }
        m_hoverEffect.ClearHoverObject();
        UpdateUIButtons();

        m_currentNode.m_bIsAtMirror = true;
        // Unlike OnSelect, this compares raw outfit IDs rather than names.
        if (s_DLCOutfitValue == m_mirroredOutfitID)
        {
            T_A6E913D1.Instance.m_graphManager.SetNextAndExitCurrent(m_currentNode.sequenceToMirror);
        }
        else
        {
            T_A6E913D1.Instance.m_graphManager.SetNextAndExitCurrent(m_currentNode.sequenceChanging);
            // The item keeps the picked variable, so later name lookups and DoChangeOutfit see the
            // DLC outfit.
            CustomizableNodes[m_currentIndex].m_outfitVariable = s_DLCOutfitValue;
            T_A6E913D1.Instance.m_gameDataManager.SwapOutfits(s_DLCOutfitValue, false);
        }
        m_mirroredOutfitID = s_DLCOutfitValue;

        // With m_returningFromMirror now false, ResetHoverObject clears the highlight but keeps
        // m_currentIndex.
        ResetHoverObject();
        return false;
    }

    /// <summary>
    /// Writes the worn outfit into the game state model and records its name for analytics. It does
    /// nothing when no valid item is highlighted.
    /// </summary>
    public void DoChangeOutfit()
    {
        if (m_currentIndex >= CustomizableNodes.Count || m_currentIndex < 0)
        {
            return;
        }
        if(s_DLCOutfitSelect && m_currentNode != null)
        {
            // During DLC selection, the model receives the picked DLC value.
            T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().SetValue("chloe_outfit", s_DLCOutfitValue, false);
            if (CustomizableNodes[m_currentIndex] != null)
            {
                m_lastCustomization = T_A6E913D1.Instance.m_gameDataManager.GetOutfitItemName(CustomizableNodes[m_currentIndex].m_outfitVariable);
            }
        }
        else
        {
            // Both branches store currentOutfitObject's value, since the else branch runs only
            // when that value equals the item's variable.
            if (T_A6E913D1.Instance.m_gameDataManager.currentOutfitObject.variableValue != CustomizableNodes[m_currentIndex].m_outfitVariable)
            {
                T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().SetValue("chloe_outfit", T_A6E913D1.Instance.m_gameDataManager.currentOutfitObject.variableValue, false);
            }
            else {
                T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().SetValue("chloe_outfit", CustomizableNodes[m_currentIndex].m_outfitVariable, false);
            }
            if(CustomizableNodes[m_currentIndex] != null)
            {
                m_lastCustomization = T_A6E913D1.Instance.m_gameDataManager.GetOutfitItemName(CustomizableNodes[m_currentIndex].m_outfitVariable);
            }
        }

        m_hoverEffect.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns from the mirror to browsing. It clears the node's choice, done and at-mirror flags,
    /// so the node behaves as freshly entered, and sets m_resetting so that the next
    /// SetCustomizationContainerObj reapplies the camera.
    /// </summary>
    public void OnBackToCustomizationObject ()
    {
        // This is set before ResetHoverObject so that the index is cleared there, unless a DLC
        // selection is pending.
        m_returningFromMirror = true;
        ResetHoverObject ();

        //If we choose back, or close the window at mirror
        m_resetting = true;

        m_currentNode.m_bChoiceMade = false;
        m_currentNode.m_bIsDone = false;
        m_currentNode.m_bIsAtMirror = false;

        m_currentIndex = -1;
        m_hidingUI = true;
        UpdateUIButtons();
        T_A6E913D1.Instance.m_graphManager.SetNextAndExitCurrent(m_currentNode.sequenceBackFromMirror);
    }

    public void Update()
    {
        // manipulate transform
        if (MainCameraUtility.main != null && T_A6E913D1.Instance.m_followCamera != null)
        {
            // set
            pauseRotation = MainCameraUtility.main.transform.rotation;
            pausePosition = MainCameraUtility.main.transform.transform.position;

            // When eye-tracking world interaction is available and the gaze sample is recent, the
            // main camera is pointed along the gaze ray from the extended-view camera for the rest
            // of this frame. The highlight check then follows where the player looks.
            ExtendedViewBase.GrabExtendedView<ExtendedViewFirstPerson>(MainCameraUtility.main, ref m_gazeDetectCam, ref m_viewExtension);
            if (m_viewExtension != null && Opt_GraphicsPrefs.EyeTracking.IsWorldInteractionAvailable())
            {
                var gazePoint = Tobii.Gaming.TobiiAPI.GetGazePoint();
                if (gazePoint.IsRecent())
                {
                    Vector3 gazePointVector = new Vector3(gazePoint.Viewport.x, gazePoint.Viewport.y, 10);
                    Ray ray = m_viewExtension.CameraWithExtendedView.ViewportPointToRay(gazePointVector);
                    Quaternion gazeRot = Quaternion.LookRotation(ray.direction);

                    MainCameraUtility.main.transform.position = m_viewExtension.CameraWithExtendedView.transform.position;
                    MainCameraUtility.main.transform.rotation = gazeRot;

                }
            }
        }
        // Input is read only while the UI is shown and the window accepts input. During a DLC
        // selection, input is skipped but the highlight is still rechecked.
        if (!m_hidingUI && m_acceptingInput)
        {
            if (!s_DLCOutfitSelect)
            {
                switch (UICamera.currentScheme)
                {
                    case UICamera.ControlScheme.Mouse:
                        // With the mouse, an action-down press selects the highlighted item, but
                        // only while browsing.
                        if (m_returningFromMirror && T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kActionDown, true, true, true) == eInputState.kDown)
                        {
                            OnSelect();
                        }
                        break;
                    default:
                        // On other schemes, menu-select pressed without interact goes back from
                        // the mirror or selects while browsing. Menu-back at the mirror finishes
                        // with OnDone.
                        if (T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kMenuSelect, true, true, true) == eInputState.kDown && T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kInteract, true, true, true) != eInputState.kDown)
                        {
                            if (!m_returningFromMirror)
                            {
                                OnBackToCustomizationObject();
                            }
                            else
                            {
                                OnSelect();
                            }
                        }
                        else if (!m_returningFromMirror && T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kMenuBack, true, true, true) == eInputState.kDown)
                        {
                            OnDone(false);
                        }
                        break;
                }
            }

            CheckForFurthestChild();
        } else
        {
            ResetHoverObject();
        }
        
        // The camera transform saved at the top of Update is restored, undoing any gaze override.
        MainCameraUtility.main.transform.rotation = this.pauseRotation;
        MainCameraUtility.main.transform.position = this.pausePosition;
    }

    /// <summary>
    /// Highlights the item whose direction from the camera best matches the camera's forward
    /// vector. It considers only items that pass ShouldHighlight and whose dot product exceeds
    /// 0.85, roughly within 32 degrees. For example, dots of 0.9 and 0.95 select the 0.95 item. If
    /// none qualifies, the previous highlight stays. At the mirror, the hover is cleared instead.
    /// </summary>
    private void CheckForFurthestChild()
    {
        if (!m_currentNode.m_bIsAtMirror)
        {
            float nearCheck = 0.85f;
            int closestIndex = -1;

            for (int i = 0; i < CustomizableNodes.Count; ++i)
            {
                if (CustomizableNodes[i].ShouldHighlight() == false)
                {
                    continue;
                }
                Vector3 normal = CustomizableNodes[i].gameObject.transform.position - MainCameraUtility.main.transform.position;
                normal.Normalize();
                float dot = Vector3.Dot(MainCameraUtility.main.transform.forward, normal);
                if (dot > nearCheck)
                {
                    nearCheck = dot;
                    closestIndex = i;
                }
            }

            if (closestIndex > -1)
            {
                if (closestIndex != m_currentIndex)
                {
                    int lastindex = m_currentIndex;

                    m_currentIndex = closestIndex;

                    ReturnColor(lastindex);
                    // The Chosen feedback plays only on a highlight change in the same call that
                    // follows a DLC selection.
                    if (m_bWasChosenThisFrame) {
                        m_hoverEffect.Chosen ();
                    }
                }
            }
        }
        else
        {
            ResetHoverObject();
        }
        // Cleared on every call, so the Chosen feedback cannot carry over to a later frame.
        m_bWasChosenThisFrame = false;
    }

    private void DoMouseRaycast()
    {
        // Casts up to 100 units against the Environment layer. A hit CustomizationObject becomes
        // current through its m_Index, and releasing menu-select selects it.
        Ray ray = MainCameraUtility.main.ScreenPointToRay(T_A6E913D1.Instance.m_inputManager.GetMousePosition());
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 100, 1 << LayerMask.NameToLayer("Environment")))
        {
            CustomizationObject item = hit.collider.gameObject.GetComponent<CustomizationObject>();
            if (item != null)
            {
                int lastindex = m_currentIndex;
                m_currentIndex = item.m_Index;
                ReturnColor(lastindex);
                if (T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kMenuSelect, true, true, true) == eInputState.kUp)
                {
                    OnSelect();
                }
            }
        }
    }

    /// <summary>
    /// Closes customization. With debugReset false, it logs analytics, marks the node done and
    /// advances the graph if the node is at the mirror. With debugReset true, it resets the node's
    /// values instead and does not advance.
    /// </summary>
    public void OnDone(bool debugReset)
    {
        if(!debugReset)
        {
            AnalyticsOnlineSuite.LogCustomization(m_lastCustomization);
        }
        m_hidingUI = true;
        UpdateUIButtons();
        ResetHoverObject();
        // Clearing the container makes the next SetCustomizationContainerObj call a full
        // initialisation.
        m_container = null;
        if (!debugReset)
        {
            m_currentNode.m_bIsDone = true;
        } else
        {
            m_currentNode.ResetInternalValues();
        }
        
        this.m_followCamera = T_A6E913D1.Instance.m_followCamera;
        m_followCamera.m_isCustomizationFreeLook = false;
        // -Vector4.one is written as the pivot limit in place of the node's aim limits. The camera
        // is then re-aimed, unlocked, and its drivable values are reverted.
        m_followCamera.rotationPivotLimit = -Vector4.one;
        this.m_followCamera.AimCamera(Vector3.zero);
        this.m_followCamera.UnlockCamera();
        this.m_followCamera.RevertDrivableValues();
        m_followCamera.SetDrivenCam(null);
        // The static DLC state is cleared here so that nothing carries into a later customization.
        s_DLCOutfitValue = int.MinValue;
        s_DLCChoiceValue = 3;
        if (s_DLCOutfitSelect)
        {
            // Camera interaction is unblocked only if a DLC selection had blocked it.
            this.m_followCamera.m_isInteractionBlocked = false;
        }
        s_DLCOutfitSelect = false;

        if (!debugReset)
        {
            if(m_currentNode.m_bIsAtMirror)
            {
                T_A6E913D1.Instance.m_graphManager.SetNextAndExitCurrent (m_currentNode.GetNext (false));        
            }
        }
        Back();
    }

    /// <summary>
    /// Resets an active customization through OnDone(true). It does nothing when the window or its
    /// node is absent.
    /// </summary>
    public static void ResetCustomization()
    {
        CustomizationWindow window = T_E7B3064D.Singleton.GetWindow<CustomizationWindow>("CustomizationWindow");
        if (window != null && window.m_currentNode != null)
        {
            window.OnDone(true);
        }
    }

    public override void UpdateAcceptingInput ()
    {
        base.UpdateAcceptingInput ();

        // The window's input state is mirrored to all three buttons, and the cursor is reapplied
        // when input is accepted.
        m_backButton.AcceptingInput = m_acceptingInput;
        m_selectButton.AcceptingInput = m_acceptingInput;
        m_doneButton.AcceptingInput = m_acceptingInput;

        if (m_acceptingInput) { T_7240AD8F.Singleton.ShowMouse (m_usesMouse, m_mouseColor); }
    }

    private void OnDestroy ()
    {
        // Removes the scheme-change handler added in OnOpen.
        UICamera.onSchemeChange -= UpdateUIButtons;
    }
}
